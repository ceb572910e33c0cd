/*
 * Handles an offline enemy's death: silences its vocals, plays the death sound, removes its
 * minimap marker, updates the shared alive and kill counters and destroys the object two seconds
 * later.
 */
using UnityEngine;


public class OffLineBotController : MonoBehaviour
{
    public AudioSource vocalSound;
    public AudioSource deathSound;
    public bl_MiniMapItem mapItem;
    // Use this for initialization
    void Start()
    {
        // Replaces any inspector-assigned mapItem with the component on this object.
        mapItem = GetComponent<bl_MiniMapItem>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void EnemyDeath()
    {
        vocalSound.mute = true;
        deathSound.Play();
        mapItem.HideItem();
        mapItem.DestroyItem(true);
        GameConstants.aliveCount--;
        GameConstants.playerKillCount++;
        Invoke("DestroyMe", 2f);
        if (GameConstants.isTutorialMode)
            SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.OFFLINEKILLS, 1);
    }

    public void DestroyMe()
    {
        Destroy(gameObject);
    }
}
