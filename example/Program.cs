// The start: the host's part for the game's start-up scene. It builds the scene, runs frames and
// prints what the game does: panels shown and hidden, music, the scene asked for, log lines. On the
// agreement screen it taps "accept", as a new player would, and it stops once the start-up scene
// hands over to the next scene, whose objects are not part of the start.
using System;
using Stubs;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        private static bool[] shown;
        private static string music = "none";

        public static void Main()
        {
            Console.WriteLine("Data folder (GAME_DATA_DIR): " + Host.DataFolder);
            Startup.Register();
            Host.LoadScene(Startup.Scene);
            shown = new bool[Enum.GetValues(typeof(UIManager.id)).Length];
            Watch();

            for (int frame = 0; frame < 600 && Host.PendingScene == null; frame++)
            {
                if (Startup.Panel(UIManager.id.menuAgreement).activeSelf)
                {
                    Console.WriteLine("> the player accepts the agreement (MenuAgreement.ApplyAgreement)");
                    Host.Click(MenuAgreement.Instance, "ApplyAgreement");
                }
                else
                {
                    Host.Frame();
                }
                Watch();
            }

            Console.WriteLine("scene asked for: " + Host.PendingScene);
            Console.WriteLine("> the player closes the app");
            Host.Quit();
        }

        /// <summary>
        /// Prints what changed since the last look.
        /// </summary>
        private static void Watch()
        {
            foreach (UIManager.id id in Enum.GetValues(typeof(UIManager.id)))
            {
                bool now = Startup.Panel(id).activeSelf;
                if (now != shown[(int)id])
                {
                    shown[(int)id] = now;
                    Console.WriteLine((now ? "panel shown: " : "panel hidden: ") + id);
                }
            }
            AudioSource source = MusicManager.Instance.GetComponentInChildren<AudioSource>();
            string playing = source.isPlaying ? source.clip.name : "none";
            if (playing != music)
            {
                music = playing;
                Console.WriteLine("music: " + playing);
            }
        }
    }
}
