// Stand-in for the StartApp ad plugin (StartApp.StartAppWrapper): plain, no ad network.
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        static bool loaded;

        public static void loadAd()
        {
            loaded = true;
            Debug.Log("StartApp: ad loaded");
        }

        public static void showAd() => Debug.Log(loaded ? "StartApp: ad shown" : "StartApp: no ad loaded");

        /// <summary>No ad takes the back press.</summary>
        public static bool onBackPressed(string gameObjectName) => false;
    }
}
