// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready, and a shown ad
// plays for one frame, then reports ShowResult.Finished to the show options' callback.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId)
        {
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            new GameObject("Advertisement").AddComponent<AdPlayback>().options = options;
        }
    }

    /// <summary>
    /// The ad on screen: finishes on its first frame.
    /// </summary>
    public class AdPlayback : MonoBehaviour
    {
        public ShowOptions options;

        void Update()
        {
            Destroy(gameObject);
            options.resultCallback(ShowResult.Finished);
        }
    }
}
