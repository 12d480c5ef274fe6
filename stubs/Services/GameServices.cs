// Stand-in for Google Play Games: sign-in signs in a local player; leaderboards keep the best score
// reported to each; achievements are kept once unlocked; the cloud save keeps the uploaded string
// in cloud_save.txt in Stubs.Host.DataFolder and hands it back on load. Everything but sign-in
// needs a signed-in player, as the service does.
using System;
using System.Collections.Generic;
using System.IO;

namespace Services
{
    public static class GameServices
    {
        private static Dictionary<string, long> scores;
        private static List<string> achievements;

        public static bool SignedIn { get; private set; }

        public static string CloudFile
        {
            get { return Path.Combine(Stubs.Host.DataFolder, "cloud_save.txt"); }
        }

        public static void SignIn(Action<bool> onResult)
        {
            SignedIn = true;
            Stubs.Host.Print("GameServices: signed in");
            onResult(true);
        }

        /// <summary>
        /// Keeps the higher of this score and the one already on the leaderboard; answers false
        /// when signed out.
        /// </summary>
        public static void ReportScore(long score, string leaderboardId, Action<bool> onResult)
        {
            if (!SignedIn)
            {
                onResult(false);
                return;
            }
            if (scores == null)
            {
                scores = new Dictionary<string, long>();
            }
            long best;
            if (!scores.TryGetValue(leaderboardId, out best) || score > best)
            {
                scores[leaderboardId] = score;
            }
            Stubs.Host.Print("GameServices: score " + score + " to " + leaderboardId);
            onResult(true);
        }

        /// <summary>
        /// The score kept on the leaderboard, or -1 when nothing was reported to it.
        /// </summary>
        public static long Score(string leaderboardId)
        {
            long best;
            if (scores != null && scores.TryGetValue(leaderboardId, out best))
            {
                return best;
            }
            return -1;
        }

        public static void ShowLeaderboard(string leaderboardId)
        {
            Stubs.Host.Print("GameServices: leaderboard " + leaderboardId);
        }

        public static void UnlockAchievement(string achievementId)
        {
            if (!SignedIn)
            {
                return;
            }
            if (achievements == null)
            {
                achievements = new List<string>();
            }
            if (!achievements.Contains(achievementId))
            {
                achievements.Add(achievementId);
                Stubs.Host.Print("GameServices: achievement " + achievementId);
            }
        }

        public static bool IsUnlocked(string achievementId)
        {
            return achievements != null && achievements.Contains(achievementId);
        }

        public static void CloudUpload(string data)
        {
            if (!SignedIn)
            {
                return;
            }
            Directory.CreateDirectory(Stubs.Host.DataFolder);
            File.WriteAllText(CloudFile, data);
            Stubs.Host.Print("GameServices: cloud save uploaded");
        }

        /// <summary>
        /// Hands back the uploaded string, or null when there is none or the player is signed out.
        /// </summary>
        public static void CloudLoad(Action<string> onLoaded)
        {
            if (!SignedIn || !File.Exists(CloudFile))
            {
                onLoaded(null);
                return;
            }
            Stubs.Host.Print("GameServices: cloud save loaded");
            onLoaded(File.ReadAllText(CloudFile));
        }
    }
}
