using UnityEngine;
using Tapdaq;

/// <summary>
/// The game's ad placements over TapdaqManager: the interstitial loaded at the start of a battle and shown
/// at its end or between screens, a cross-promotion shown when no interstitial is in stock, and the banner
/// that menu buttons close.
/// </summary>
public class NORRELIATapdaqHandler : SingeltonBase<NORRELIATapdaqHandler>
{
	/// <summary>
	/// battle is the battle (or level) count the ad is loaded for; it is only logged.
	/// </summary>
	public void LoadAd(int battle)
	{
		Debug.Log("NORRELIATapdaqHandler: loading interstitial for battle " + battle);
		SingeltonBase<TapdaqManager>.Instance.LoadAd(AdTypes.Interstitial);
	}

	public void ShowAd()
	{
		SingeltonBase<TapdaqManager>.Instance.ShowInterstitial();
	}

	public void RequestLevelEndAd(int battle)
	{
		LoadAd(battle);
	}

	public void ShowLevelEndAd()
	{
		ShowAd();
	}

	public void ShowCrossPromotionOnNoInventory(int battle)
	{
		if (!AdManager.IsReady(TDAdType.Interstitial, AdTypes.Interstitial.ToString()))
		{
			Debug.Log("NORRELIATapdaqHandler: no interstitial in stock after battle " + battle + ", showing cross-promotion");
			AdManager.Load(TDAdType.NativeAd, AdTypes.CPOverAll.ToString());
			AdManager.Show(TDAdType.NativeAd, AdTypes.CPOverAll.ToString());
		}
	}

	public void CloseMenuAd()
	{
		AdManager.HideBanner();
	}
}
