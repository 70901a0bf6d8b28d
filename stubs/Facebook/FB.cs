// Stand-in for the Facebook SDK (Facebook.Unity): Init marks the SDK initialised and calls back;
// ActivateApp prints and records that it was sent.
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized;

        /// <summary>
        /// Host and tests only: the app activation was sent.
        /// </summary>
        public static bool activated;

        /// <summary>
        /// Host and tests only: the game's handler for the SDK hiding or showing the game.
        /// </summary>
        public static HideUnityDelegate onHideUnity;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            FB.onHideUnity = onHideUnity;
            onInitComplete();
        }

        public static void ActivateApp()
        {
            System.Console.WriteLine("[facebook] ActivateApp");
            activated = true;
        }
    }
}
