// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics, GAProgressionStatus): a plain analytics
// stand-in, nothing is sent anywhere. Each event is recorded, in order, and logged.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        /// <summary>Every event sent in this run, as "Kind:field:field...".</summary>
        public static readonly List<string> events = new List<string>();

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
        {
            Record("Progression:" + status + ":" + progression01 + ":" + progression02 + ":" + progression03 + ":" + score);
        }

        public static void NewDesignEvent(string eventName) { Record("Design:" + eventName); }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Record("Business:" + currency + ":" + amount + ":" + itemType + ":" + itemId + ":" + cartType);
        }

        static void Record(string e)
        {
            events.Add(e);
            Debug.Log("GameAnalytics: " + e);
        }
    }
}
