using UnityEngine;
using GameAnalyticsSDK;

/// <summary>
/// Sends the game's analytics to GameAnalytics: progression steps, design events and in-app purchases.
/// </summary>
public class GAManager : SingeltonBase<GAManager>
{
	public void LogProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
	{
		GameAnalytics.NewProgressionEvent(status, progression01, progression02, progression03, score);
	}

	public void LogDesignEvent(string eventName)
	{
		GameAnalytics.NewDesignEvent(eventName);
	}

	/// <summary>
	/// amount is in cents of USD, e.g. 99 for 0.99.
	/// </summary>
	public void LogBusinessEvent(int amount, string itemType, string itemId, string receipt, string signature)
	{
		GameAnalytics.NewBusinessEventGooglePlay("USD", amount, itemType, itemId, "InApp", receipt, signature);
	}
}
