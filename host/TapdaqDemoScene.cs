// The ads plugin's demo scene, which the game never loads (the host's `load TapdaqDemo` does): the ad manager,
// the game's ad placements and the demo screen, with a button for each of its handlers wired as the inspector
// would (named after the handler, e.g. `LoadRewardedVideoBtn`), its reward text and the four cross-promotion
// images, hidden until an ad is shown in them.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildTapdaqDemo()
    {
        new GameObject("TapdaqManager").AddComponent<TapdaqManager>();
        new GameObject("NORRELIATapdaqHandler").AddComponent<NORRELIATapdaqHandler>();
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        Transform t = canvas.transform;
        TapdaqDemoGUI demo = Ui<TapdaqDemoGUI>("TapdaqDemoGUI", t);
        demo.rewardtxt = Label("RewardText", t);
        Image[] images = { demo.overallImg = Ui<Image>("OverAllImage", t), demo.overallImgLarge = Ui<Image>("OverAllImageLarge", t),
                           demo.categoryImg = Ui<Image>("CategoryImage", t), demo.categoryImgLarge = Ui<Image>("CategoryImageLarge", t) };
        foreach (Image image in images) image.gameObject.SetActive(false);
        foreach (string handler in new[]
        {
            "Init", "RequestoverAll", "RequestoverAllLarge", "RequestCategory", "RequestCategoryLarge", "ShowOverAll", "ShowOverAllLarge",
            "ShowCategory", "ShowCategoryLarge", "ClickOverAll", "ClickCategory", "LoadInterstitial", "ShowInterstitial", "LoadVideo",
            "ShowVideo", "LoadRewardedVideo", "ShowRewardedVideo", "isRewardedAdready", "LoadAd", "ShowAd"
        })
            Btn(handler + "Btn", t, null).onClick.AddPersistentListener(demo, handler);
    }
}
