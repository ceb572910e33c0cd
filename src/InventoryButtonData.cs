using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One inventory slot holding either a gun or a health kit, with its icon and highlight.
/// </summary>
public class InventoryButtonData : MonoBehaviour
{
    public Text healthText; // get here health kit text
    public Sprite defaultImage; // pass sprite from here
    public Image image; // get sprite because image is garbageed
    public GameObject highlightSprite;
    public InventoryUIController inventoryController;
    public InventoryGunController gunInventory;

    private WeaponInfo.weaponCategory category;
    private WeaponInfo.weaponName name;
    private Sprite weaponSprite;
    private float healthVal;
    public Text ammoText;
    public AudioSource selectSound, healthSelect;
    void Start()
    {
        // Temp marks an empty slot name; the slot counts as empty while weaponSprite is null.
        name = WeaponInfo.weaponName.Temp;
        if (!GameConstants.isTutorialMode)
        {
            // Tutorial mode skips this lookup; it is done later on first gun selection.
            gunInventory = GameObject.FindGameObjectWithTag("Player").GetComponent<InventoryGunController>();
        }
    }

    /// <summary>
    /// On Weapon Selected.
    /// </summary>
    /// <param name="weaponCategory">Weapon category.</param>
    /// <param name="weaponName">Weapon name.</param>
    /// <param name="sprite">Sprite.<param>
    public void onWeaponSelected(WeaponInfo.weaponCategory weaponCategory, WeaponInfo.weaponName weaponName, Sprite sprite)
    {
        category = weaponCategory;
        name = weaponName;
        weaponSprite = sprite;

        image.sprite = weaponSprite;
    }

    /// <summary>
    /// Sets the health.
    /// </summary>
    /// <param name="val">Value.</param>
    public void setHealth(float val)
    {
        healthVal = val;
    }

    /// <summary>
    /// Weapon Used ,reset all fields.
    /// </summary>
    private void healthIsUsed()
    {
        category = WeaponInfo.weaponCategory.Gun;
        name = WeaponInfo.weaponName.Temp;
        weaponSprite = null;

        image.sprite = defaultImage;
    }

    /// <summary>
    /// Determines whether this instance is available.
    /// </summary>
    /// <returns><c>true</c> if this instance is available; otherwise, <c>false</c>.</returns>
    public bool isAvailable()
    {
        // Availability depends only on the sprite, so a slot given a null sprite still counts as
        // free.
        return weaponSprite == null;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns>The name.</returns>
    public WeaponInfo.weaponName getName()
    {
        return name;
    }

    /// <summary>
    /// Removes highlighting.
    /// </summary>
    public void unHighlight()
    {
        highlightSprite.SetActive(false);
    }

    /// <summary>
    /// Hightlight current button.
    /// </summary>
    private void highlight()
    {
        highlightSprite.SetActive(true);
    }

    /// <summary>
    /// On Weapon Select.
    /// </summary>
    public void onSelect()
    {
        if (weaponSprite == null)
        {
            return;
        }
        // Switching or healing is blocked during a reload.
        if (GameConstants.isReload)
        {
            return;
        }
        if (category == WeaponInfo.weaponCategory.Gun)
        {
            selectSound.Play();
            inventoryController.onWeaponSelected(category, name);
            if(gunInventory == null)
            {
                gunInventory = GameObject.FindGameObjectWithTag("Player").GetComponent<InventoryGunController>();
            }
            gunInventory.EnableBackWeapon(name);
            highlight();
        }
        else if (category == WeaponInfo.weaponCategory.Health)
        {
            healthSelect.Play();
            // Exact comparison with 100; any lower health, fractional or not, lets the kit be
            // used.
            if (inventoryController.getPlayerHealth() != 100)
            {
                    if (!GameConstants.isOffLineMode)
                    {
                        inventoryController.onHealthSelected(healthVal);
                    }
                    else
                    {
                        // Offline play heals a fixed 20 and ignores the kit's stored value.
                        inventoryController.SetPlayerHealthInOffline(20);
                    }
                    // Using a kit empties the slot; its category is reset to Gun with no sprite.
                    healthIsUsed();
                hideText();
            }

            else
            {
                healthText.text = "Health Already 100%";
                // Cancelling first restarts the full 5 second display on each repeated tap.
                CancelInvoke("hideText");
                Invoke("hideText", 5f);
            }
        }
    }

    private void hideText()
    {
        healthText.text = string.Empty;
    }
}
