// Stand-in for Unity's platform services: Application, Debug, PlayerPrefs (in memory, kept in a
// file on Save), Screen, SystemInfo, Input (touches and keys the host sets), Resources (text
// assets from a Resources folder beside the program), SystemLanguage and the IMGUI label.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Stubs.Host.Print(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            // Warnings print exactly like Log here, with no severity marking, unlike Unity's
            // console.
            Log(message);
        }

        public static void LogError(object message)
        {
            // Errors print exactly like Log here, with no severity marking, unlike Unity's
            // console.
            Log(message);
        }
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30,
        Unknown = 42,
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // Nothing is opened in this stub; the address is only printed through the host.
            Stubs.Host.Print("OpenURL: " + url);
        }

        /// <summary>
        /// The quit happens at the end of the frame, after OnApplicationQuit is sent.
        /// </summary>
        public static void Quit()
        {
            Stubs.Host.Print("Application.Quit");
            Engine.quitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 unless set internally, unlike Unity, which reports the
        /// real screen or window size.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class SystemInfo
    {
        private static string deviceId;

        /// <summary>
        /// A stable id of this machine, from its machine-id (or host name).
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId == null)
                {
                    string source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(source));
                    deviceId = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return deviceId;
            }
        }

        public static Rendering.GraphicsDeviceType graphicsDeviceType { get; internal set; } = Rendering.GraphicsDeviceType.OpenGLES3;
    }

    /// <summary>
    /// Values live in memory; Save writes them to prefs.json in Stubs.Host.DataFolder, and the next
    /// start reads them back.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values;

        private static string FilePath
        {
            get { return Path.Combine(Stubs.Host.DataFolder, "prefs.json"); }
        }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        internal static void Reload()
        {
            values = null;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
        }

        public static void SetString(string key, string value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
        }

        public static int GetInt(string key)
        {
            // A key stored with SetFloat comes back here as its truncated number, for example 2.9
            // as 2, while Unity returns the default 0 for a key of another type.
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : 0;
        }

        public static float GetFloat(string key)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : 0f;
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : "";
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void Save()
        {
            Directory.CreateDirectory(Stubs.Host.DataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        LeftArrow = 276,
        RightArrow = 275,
    }

    /// <summary>
    /// Touches and keys are what the host set for the current frame.
    /// </summary>
    public static class Input
    {
        internal static Touch[] current = new Touch[0];
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        public static Touch GetTouch(int index)
        {
            return current[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Loads a text asset from Resources/&lt;path&gt;.txt beside the program; null if absent.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Only TextAsset from a .txt file loads here; any other type gives null, unlike Unity,
            // which loads many asset types and file kinds.
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file))
            {
                return null;
            }
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
        }
    }

    // ===== IMGUI =====
    public enum TextAnchor
    {
        UpperLeft,
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        public static string lastLabel { get; private set; }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            // Nothing is drawn in this stub; the text is only kept in lastLabel.
            lastLabel = text;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        OpenGLES2 = 8,
        OpenGLES3 = 11,
        Metal = 16,
        Vulkan = 21,
    }
}
