// Stand-in for UnityEngine.SceneManagement: scenes are built by the host's builders (registered by
// name, as the scenes of a player build are listed), loaded over a few frames; and the empty
// namespaces UnityEngine.UI and UnityEngine.Rendering that the scripts name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress;
        public bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Additive
    }

    public static class SceneManager
    {
        internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            Loader.Begin(op, builders[sceneName]);
            return op;
        }

        // The loading scene stays: the host has no scene list, so nothing is unloaded.
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            Loader.Begin(op, null);
            return op;
        }

        // Runs the load as a coroutine on its own object: progress in steps over a few frames,
        // then the builder, then done.
        class Loader : MonoBehaviour
        {
            internal static void Begin(AsyncOperation op, Action build)
            {
                Loader loader = new GameObject("SceneLoader").AddComponent<Loader>();
                loader.StartCoroutine(loader.Load(op, build));
            }

            System.Collections.IEnumerator Load(AsyncOperation op, Action build)
            {
                for (int i = 1; i <= 9; i++)
                {
                    yield return null;
                    op.progress = i / 10f;
                }
                if (build != null)
                {
                    build();
                }
                op.progress = 1f;
                op.isDone = true;
                Destroy(gameObject);
            }
        }
    }
}

namespace UnityEngine.UI
{
}

namespace UnityEngine.Rendering
{
}
