/*
 * Ad category and size enums, plus callbacks for ad availability and user rewards.
 */
using UnityEngine;
using Tapdaq;

public enum AdTypes { CPOverAll, CPCategory, Video, Interstitial, Rewarded, None };
public enum AdSizes { Small, Medium, Large}

public delegate void AdAvailableDelegate(AdTypes ad, AdSizes size);
public delegate void RewardUserDelegate(TDVideoReward ad);
