// Stand-in for the Tapdaq ads SDK (AdManager, TDCallbacks, TDAdEvent, TDVideoReward): a plain ads stand-in, no
// ad network is reached and nothing is drawn. Init starts a session with no ad loaded; a requested ad is ready
// at once; showing it completes at once; a rewarded video then pays its reward.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tapdaq
{
    public enum TDAdType { Interstitial, Video, RewardedVideo, NativeAd }

    public class TDAdEvent
    {
        public TDAdType adType;
        public string tag;
    }

    public class TDVideoReward
    {
        public int RewardAmount;
        public bool RewardValid;
    }

    public static class TDCallbacks
    {
        public static event Action<TDAdEvent> AdAvailable;
        public static event Action<TDVideoReward> RewardVideoValidated;

        internal static void Available(TDAdEvent e) { AdAvailable?.Invoke(e); }
        internal static void Rewarded(TDVideoReward r) { RewardVideoValidated?.Invoke(r); }
    }

    public static class AdManager
    {
        /// <summary>The reward that a rewarded video pays, as its placement is set up.</summary>
        public const int RewardAmount = 100;
        static readonly HashSet<string> ready = new HashSet<string>();

        public static void Init() { ready.Clear(); Debug.Log("Tapdaq: initialised"); }

        public static void Load(TDAdType type, string tag)
        {
            ready.Add(type + "/" + tag);
            TDCallbacks.Available(new TDAdEvent { adType = type, tag = tag });
        }

        public static bool IsReady(TDAdType type, string tag) { return ready.Contains(type + "/" + tag); }

        public static void Show(TDAdType type, string tag)
        {
            if (!ready.Remove(type + "/" + tag))
            {
                Debug.Log("Tapdaq: no " + type + " ready for " + tag);
                return;
            }
            Debug.Log("Tapdaq: showed " + type + " " + tag);
            if (type == TDAdType.RewardedVideo)
                TDCallbacks.Rewarded(new TDVideoReward { RewardAmount = RewardAmount, RewardValid = true });
        }

        public static void Click(TDAdType type, string tag) { Debug.Log("Tapdaq: clicked " + type + " " + tag); }

        public static void HideBanner() { Debug.Log("Tapdaq: banner hidden"); }
    }
}
