/*
 * A demo component whose public methods each forward one request to TapdaqManager.Instance, cached
 * in Start, so Start must run before any of them. It loads and shows interstitial, video and
 * rewarded ads, plus small and large cross-promotion ads, each passed one of the four Image
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapdaqDemoGUI : MonoBehaviour {
	public Image overallImg;
	public Image categoryImg;
	public Image overallImgLarge;
	public Image categoryImgLarge;

	public Text rewardtxt;

	private TapdaqManager mgr;
	/// <summary>
	/// Passed to NORRELIATapdaqHandler.LoadAd and then incremented, so successive calls pass 1, 2,
	/// 3 and so on.
	/// </summary>
	private int levelNo = 1;

	// Use this for initialization
	void Start () {
		this.mgr = TapdaqManager.Instance;
	}

	public void OnAdAvailable (AdTypes type,AdSizes AdSize)
	{
		Debug.Log("Demo: Ad Is Available. [Type: " + type + ", Size: " + AdSize);
	}
	public void onTapdaqInitialized()
	{
	}
	public void Init () {
		Debug.Log("Demo: Init");
		// Registers OnAdAvailable, which only logs, and onTapdaqInitialized, which does nothing.
		mgr.InitTapdaq(OnAdAvailable,onTapdaqInitialized);
	}
	public void RequestoverAll () {
		mgr.LoadCrossPromotion(AdTypes.CPOverAll,AdSizes.Small);
	}
	public void RequestoverAllLarge () {
		mgr.LoadCrossPromotion(AdTypes.CPOverAll,AdSizes.Large);
	}
	public void RequestCategory () {
		mgr.LoadCrossPromotion(AdTypes.CPCategory,AdSizes.Small);
	}
	public void RequestCategoryLarge () {
		mgr.LoadCrossPromotion(AdTypes.CPCategory,AdSizes.Large);
	}

	public void ShowOverAll () {
		mgr.ShowCrosspromotionAd(overallImg,AdTypes.CPOverAll,AdSizes.Small);
	}
	public void ShowOverAllLarge () {
		mgr.ShowCrosspromotionAd(overallImgLarge,AdTypes.CPOverAll,AdSizes.Large);
	}

	public void ShowCategory () {
		mgr.ShowCrosspromotionAd(categoryImg,AdTypes.CPCategory,AdSizes.Small);
	}
	public void ShowCategoryLarge () {
		mgr.ShowCrosspromotionAd(categoryImgLarge,AdTypes.CPCategory,AdSizes.Large);
	}
	public void ClickOverAll () {
		mgr.CrosspromotionAction ("GetItNow", AdTypes.CPOverAll);
	}
	public void ClickCategory () {
		mgr.CrosspromotionAction ("GetItNow", AdTypes.CPCategory);
	}

	public void LoadInterstitial()
	{
		mgr.LoadAd(AdTypes.Interstitial);
	}

	public void ShowInterstitial()
    {
		mgr.ShowInterstitial();
	}


	public void LoadVideo()
	{
		mgr.LoadAd(AdTypes.Video);
	}

	public void ShowVideo()
	{
		mgr.ShowVideo();	
	}
	public void LoadRewardedVideo()
	{
		mgr.LoadAd(AdTypes.Rewarded);
	}

	public void ShowRewardedVideo()
	{
		mgr.ShowRewardedVideo(RewardUser);	
	}

	/// <summary>
	/// Shows the granted amount; for example, an amount of 5 displays "Reward:==5".
	/// </summary>
	public void RewardUser(Tapdaq.TDVideoReward videoReward)
	{
		rewardtxt.text = "Reward:=="+videoReward.RewardAmount;
	}

	public void isRewardedAdready()
	{
		Debug.Log("Demo: isRewardedAdReady" + mgr.IsRewardedAdReady());
	}

	void OnGUI () {
	}

	public void LoadAd()
	{
		NORRELIATapdaqHandler.Instance.LoadAd(levelNo);
		levelNo++;	
	}
	public void ShowAd()
	{
		NORRELIATapdaqHandler.Instance.ShowAd();	
	}
}
