// Stand-in for the Unity engine's services (Time, PlayerPrefs, Debug, Input, Application, Screen,
// Resources): what the scripts call, plus the host's PlayerPrefs file and key presses.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime = Engine.FrameTime;
        public static float timeScale = 1f;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        /// <summary>
        /// Writes nothing in this stub, whereas Unity writes the preferences to disk; values reach
        /// a file only through Save(file).
        /// </summary>
        public static void Save()
        {
        }

        // The host's save file: one key a line, "key<TAB>type<TAB>value" (i for int, s for string).
        public static void Load(string file)
        {
            values.Clear();
            if (!File.Exists(file))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] p = line.Split('\t');
                if (p.Length == 3)
                {
                    values[p[0]] = p[1] == "i" ? int.Parse(p[2]) : (object)p[2];
                }
            }
        }

        public static void Save(string file)
        {
            File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t"
                + kv.Value.ToString().Replace('\t', ' ').Replace('\n', ' ')));
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger unityLogger = new Logger();

        public static void Log(object message)
        {
            if (unityLogger.logEnabled)
            {
                System.Console.WriteLine(message);
            }
        }

        public static void LogError(object message)
        {
            if (unityLogger.logEnabled)
            {
                System.Console.WriteLine("Error: " + message);
            }
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        internal static int releasedFrame = -1;

        public static bool GetKeyUp(KeyCode key)
        {
            return releasedFrame == Engine.frame && released.Contains(key);
        }

        // The host's key: released during the next frame.
        public static void PressKey(KeyCode key)
        {
            if (releasedFrame != Engine.frame)
            {
                released.Clear();
            }
            releasedFrame = Engine.frame;
            released.Add(key);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer, IPhonePlayer, LinuxPlayer
    }

    public enum SystemLanguage
    {
        English, Korean
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        public static void Quit()
        {
            Engine.quitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public static class Resources
    {
        // Art is not shipped: a blank placeholder sprite named after the path.
        public static T Load<T>(string path) where T : Object
        {
            // Never returns null here, whereas Unity returns null when no asset exists at the path
            // or when the asset is not of type T.
            return new Sprite(path) as T;
        }
    }
}
