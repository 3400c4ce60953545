// Stand-in for the Percent publisher SDK (event tracker, cross promotion, game id, device UUID) with no
// network: the tracker and the promotion print ("[analytics]", "[promo]"), the promotion records what was
// asked; no UUID was ever issued to this device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Percent
{
    public static class Config
    {
        public const int GAME_ID = 0;
    }

    public static class UUIDLoader
    {
        public static bool hasUUID() { return false; }
        /// <summary>The device UUID, or null when there is none.</summary>
        public static string tryGetUUID() { return null; }
    }

    public static class CrossPromotion
    {
        /// <summary>Every call the game made, in order (host/tests may read it).</summary>
        public static readonly List<string> Asked = new List<string>();

        public static void showPrivacyWindow(bool show) { Ask("showPrivacyWindow " + show); }
        public static void addShowAdsToQueue() { Ask("addShowAdsToQueue"); }

        static void Ask(string what)
        {
            Asked.Add(what);
            Console.WriteLine("[promo] " + what);
        }
    }
}

namespace Percent.Event
{
    public class PercentTracker : MonoBehaviour
    {
        public void triggerSeeAdsReward() { Console.WriteLine("[analytics] percent triggerSeeAdsReward"); }
        public void triggerInAppPurchase(string productId) { Console.WriteLine("[analytics] percent triggerInAppPurchase " + productId); }
    }
}
