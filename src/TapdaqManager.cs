using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Tapdaq;

/// <summary>
/// The game's ads over Tapdaq: loads and shows interstitials, videos, rewarded videos and cross-promotion
/// ads, and hands a rewarded video's reward to whoever asked to show it. Each ad type has one placement,
/// tagged with its AdTypes name.
/// </summary>
public class TapdaqManager : SingeltonBase<TapdaqManager>
{
	AdAvailableDelegate onAdAvailable;
	RewardUserDelegate onReward;
	Dictionary<AdTypes, AdSizes> crossPromotionSizes = new Dictionary<AdTypes, AdSizes>();

	public override void Awake()
	{
		base.Awake();
		if (Instance == this)
		{
			AdManager.Init();
		}
	}

	void OnEnable()
	{
		TDCallbacks.AdAvailable += OnAdAvailable;
		TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
	}

	void OnDisable()
	{
		TDCallbacks.AdAvailable -= OnAdAvailable;
		TDCallbacks.RewardVideoValidated -= OnRewardVideoValidated;
	}

	public void InitTapdaq(AdAvailableDelegate adAvailable, Action initialized)
	{
		onAdAvailable = adAvailable;
		initialized();
	}

	public void LoadAd(AdTypes type)
	{
		AdManager.Load(ToTapdaq(type), type.ToString());
	}

	public void LoadCrossPromotion(AdTypes type, AdSizes size)
	{
		crossPromotionSizes[type] = size;
		AdManager.Load(TDAdType.NativeAd, type.ToString());
	}

	/// <summary>
	/// The ad is shown in the given image once it is loaded; otherwise the image stays as it is.
	/// </summary>
	public void ShowCrosspromotionAd(Image image, AdTypes type, AdSizes size)
	{
		if (AdManager.IsReady(TDAdType.NativeAd, type.ToString()))
		{
			AdManager.Show(TDAdType.NativeAd, type.ToString());
			image.gameObject.SetActive(true);
		}
	}

	public void CrosspromotionAction(string action, AdTypes type)
	{
		Debug.Log("TapdaqManager: " + action + " on " + type);
		AdManager.Click(TDAdType.NativeAd, type.ToString());
	}

	public void ShowInterstitial()
	{
		AdManager.Show(TDAdType.Interstitial, AdTypes.Interstitial.ToString());
	}

	public void ShowVideo()
	{
		AdManager.Show(TDAdType.Video, AdTypes.Video.ToString());
	}

	/// <summary>
	/// rewardUser is called once, when the video has been watched; nothing is called if no video is ready.
	/// </summary>
	public void ShowRewardedVideo(RewardUserDelegate rewardUser)
	{
		onReward = rewardUser;
		AdManager.Show(TDAdType.RewardedVideo, AdTypes.Rewarded.ToString());
	}

	public bool IsRewardedAdReady()
	{
		return AdManager.IsReady(TDAdType.RewardedVideo, AdTypes.Rewarded.ToString());
	}

	void OnAdAvailable(TDAdEvent e)
	{
		AdTypes type = (AdTypes)Enum.Parse(typeof(AdTypes), e.tag);
		AdSizes size;
		crossPromotionSizes.TryGetValue(type, out size);
		if (onAdAvailable != null)
		{
			onAdAvailable(type, size);
		}
	}

	void OnRewardVideoValidated(TDVideoReward reward)
	{
		RewardUserDelegate rewardUser = onReward;
		onReward = null;
		if (reward.RewardValid && rewardUser != null)
		{
			rewardUser(reward);
		}
	}

	static TDAdType ToTapdaq(AdTypes type)
	{
		switch (type)
		{
			case AdTypes.Interstitial: return TDAdType.Interstitial;
			case AdTypes.Video: return TDAdType.Video;
			case AdTypes.Rewarded: return TDAdType.RewardedVideo;
			default: return TDAdType.NativeAd;
		}
	}
}
