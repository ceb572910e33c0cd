/*
 * Forwards ad load and show requests to the NORRELIATapdaqHandler singleton; loading passes the
 * current battle count.
 */
using UnityEngine;

public class Admanager : SingeltonBase<Admanager> {
    public void loadAd()
    {
        SingeltonBase<NORRELIATapdaqHandler>.Instance.LoadAd(GameConstants.currentBattleCount);
    }
    public void showAd()
    {
        SingeltonBase<NORRELIATapdaqHandler>.Instance.ShowAd();
    }
}
