/*
 * Draws the player's ammo: a row of bullet icons for the loaded magazine, a count of reserve ammo
 * and the equipped weapon's icon. Inventory events for the configured player ID pick up the weapon
 * when one is equipped and refresh the display when contents change. Update polls the weapon's
 * loaded ammo every frame and redraws only when the value differs from the last one seen. Bullet
 * icons come from a pool that grows to the largest magazine shown.
 */
using System.Collections.Generic;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RenraTro.SurvivalEndlessGame.UI
{
    public class AmmoUI : MonoBehaviour, MMEventListener<MMInventoryEvent>
    {
        [SerializeField] private RectTransform ammoContainer = default;
        [SerializeField] private AmmoBulletUI ammoPrefab = default;
        [SerializeField] private TMP_Text leftoverAmmoLabel = default;
        [SerializeField] private Image weaponRenderer = default;
        [SerializeField] private Sprite activeBulletSprite = default;
        [SerializeField] private Sprite inactiveBulletSprite = default;
        [SerializeField] private string playerID = "Player1";
        
        /// <summary>
        /// Bullet icons created so far. Entries are hidden rather than destroyed, so a smaller
        /// magazine reuses the first entries.
        /// </summary>
        private readonly List<AmmoBulletUI> ammoPool = new List<AmmoBulletUI>();
        private Weapon currentWeapon = default;
        /// <summary>
        /// The last loaded-ammo value seen by Update, used to skip redraws on frames where the
        /// loaded count has not changed.
        /// </summary>
        private int cachedCurrentAmmo = default;

        private void OnEnable()
        {
            this.MMEventStartListening<MMInventoryEvent>();
        }
    
        private void OnDisable()
        {
            this.MMEventStopListening<MMInventoryEvent>();
        }

        private void Update()
        {
            if (currentWeapon == null)
                return;

            if (currentWeapon.CurrentAmmoLoaded != cachedCurrentAmmo)
            {
                cachedCurrentAmmo = currentWeapon.CurrentAmmoLoaded;
                UpdateVisibleAmmoCount(currentWeapon);
            }
        }


        private void UpdateVisibleAmmoCount(Weapon weapon)
        {
            if (weapon.MagazineBased)
            {
                ammoContainer.gameObject.SetActive(true);
                
                // Every pooled icon is hidden first, so icons left over from a larger earlier
                // magazine stay hidden.
                foreach (AmmoBulletUI ammoBulletUI in ammoPool)
                    ammoBulletUI.gameObject.SetActive(false);
                
                for (int i = 0; i < weapon.MagazineSize; i++)
                {
                    AmmoBulletUI activeAmmoUI = null;
                    
                    // The pool grows only when the magazine needs more icons than exist. New icons
                    // are created under the container.
                    if (ammoPool.Count <= i)
                    {
                        activeAmmoUI = Instantiate(ammoPrefab, ammoContainer);
                        activeAmmoUI.gameObject.SetActive(false);
                        ammoPool.Add(activeAmmoUI);
                    }
                    else
                    {
                        activeAmmoUI = ammoPool[i];
                    }

                    activeAmmoUI.SetSprites(activeBulletSprite, inactiveBulletSprite);
                    activeAmmoUI.gameObject.SetActive(true);
                    // Icon i is lit when more than i rounds are loaded. A magazine of 6 with 4
                    // loaded lights icons 0 to 3 and dims 4 and 5.
                    activeAmmoUI.SetState(weapon.CurrentAmmoLoaded > i);
                }
            }
            else
            {
                ammoContainer.gameObject.SetActive(false);
            }

            // The reserve count comes from the weapon's ammo component. Without one, the label
            // text is set to null.
            leftoverAmmoLabel.text = weapon.WeaponAmmo?.CurrentAmmoAvailable.ToString();
        }

        private void UpdateWeaponIcon(InventoryItem inventoryItem)
        {
            weaponRenderer.sprite = inventoryItem.Icon;
        }

        private void OnWeaponEquipped(MMInventoryEvent inventoryEvent)
        {
            // Resolves the equipping inventory and its owner's character, then reads the weapon
            // that character now holds rather than the inventory item itself.
            Inventory inventory = Inventory.FindInventory(inventoryEvent.TargetInventoryName, inventoryEvent.PlayerID);
            
            if(inventory == null)
                return;

            if(!inventory.Owner.GetComponentInParent<Character>().TryGetComponent(out CharacterHandleWeapon characterHandleWeapon))
                return;

            currentWeapon = characterHandleWeapon.CurrentWeapon;
            UpdateVisibleAmmoCount(currentWeapon);
            UpdateWeaponIcon(inventoryEvent.EventItem);
        }
        
        public void OnMMEvent(MMInventoryEvent eventType)
        {
            if(eventType.PlayerID != playerID)
                return;
        
            switch (eventType.InventoryEventType)
            {
                case MMInventoryEventType.ItemEquipped :
                    if(eventType.EventItem.ItemClass == ItemClasses.Weapon)
                        OnWeaponEquipped(eventType);
                    break;
                case MMInventoryEventType.ContentChanged :
                    if(currentWeapon != null)
                        UpdateVisibleAmmoCount(currentWeapon);
                    break;
            }
        }
    }
}
