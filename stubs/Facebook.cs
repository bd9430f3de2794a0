// Stand-in for the Facebook SDK for Unity: there is no sign-in and nothing is posted. Sharing
// records the link and logs it.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>The last link shared, or null.</summary>
        public static Uri sharedLink;

        public static void Init() { IsInitialized = true; }

        public static void ShareLink(Uri contentURL)
        {
            sharedLink = contentURL;
            UnityEngine.Debug.Log("Facebook share: " + contentURL);
        }
    }
}
