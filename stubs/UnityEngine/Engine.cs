// Stand-in for the Unity player's frame loop (not a Unity API): the host and the tests step it.
// Each frame runs the pending Starts, Update, the coroutines that are due, LateUpdate and the
// end-of-frame coroutines, then advances game time by a fixed frame time scaled by Time.timeScale.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        // Game time in a double, so that no frame's time is lost to float rounding.
        static double clock;

        public static bool quitRequested;

        // Every live object, roots first, each followed by its children in sibling order.
        public static IEnumerable<GameObject> AllObjects
        {
            get { return roots.ToArray().SelectMany(r => r.Tree()); }
        }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static bool Has(MonoBehaviour mb, string message)
        {
            return MonoBehaviour.Method(mb.GetType(), message) != null;
        }

        static bool Running(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        public static void Step()
        {
            behaviours.RemoveAll(mb => mb.destroyed);
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.started && Running(mb))
                {
                    mb.started = true;
                    mb.Call("Start", null);
                }
            }
            foreach (MonoBehaviour mb in list)
            {
                if (mb.started && Has(mb, "Update") && Running(mb))
                {
                    mb.Call("Update", null);
                }
            }
            RunCoroutines(false);
            foreach (MonoBehaviour mb in list)
            {
                if (mb.started && Has(mb, "LateUpdate") && Running(mb))
                {
                    mb.Call("LateUpdate", null);
                }
            }
            RunCoroutines(true);
            coroutines.RemoveAll(c => c.done);
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            clock += Time.deltaTime;
            Time.time = (float)clock;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Ready(endOfFrame))
                {
                    c.Step();
                }
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime) && !quitRequested; i++)
            {
                Step();
            }
        }

        // Destroys every object and clears the engine's state, as a fresh start of the player.
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                Object.Destroy(go);
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            frame = 0;
            Input.releasedFrame = -1;
            quitRequested = false;
            clock = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Time.deltaTime = FrameTime;
            Debug.unityLogger.logEnabled = true;
            PlayerPrefs.DeleteAll();
            SceneManagement.SceneManager.builders.Clear();
        }
    }
}
