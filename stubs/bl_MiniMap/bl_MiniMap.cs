// Stand-in for the bl_MiniMap asset (the minimap and its items), written from the game's calls: it holds
// the minimap's target and each item's icon and hidden/destroyed state; nothing is drawn.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;

    public void SetTarget(GameObject target) { m_Target = target; }
}

public class bl_MiniMapItem : MonoBehaviour
{
    public Sprite Icon;
    public bool isHidden;
    public bool isIconDestroyed;

    public void SetIcon(Sprite icon) { Icon = icon; }
    public void HideItem() { isHidden = true; }
    public void DestroyItem(bool immediate) { isIconDestroyed = true; }
}
