/*
 * Sells the player a refill of one ammo item at a fixed price per unit. Entering the zone records
 * the Character found on the collider's root object, and showing the prompt writes the current
 * refill price into it. Activating the zone works out the quantity and price with
 * GetAmmoRefillInfo, adds that quantity to the character's main inventory, charges the price
 * through EndlessGameMode, and then refreshes the prompt. The prompt and the purchase use the same
 * calculation, so the price shown is the price charged.
 */
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    public class AmmoBox : ButtonActivated
    {
        [SerializeField]
        private InventoryItem shotgunAmmo;

        [SerializeField]
        private int pricePerAmmo = 1;

        protected override void TriggerEnter(GameObject collider)
        {
            // Looks on the root of the hierarchy, so a collider on a child object still finds the
            // Character on its top-level object.
            if (collider.transform.root.TryGetComponent<Character>(out Character character))
            {
                _currentCharacter = character;
            }

            // Runs after _currentCharacter is set, so any prompt refresh reached during the base
            // call reads this character.
            base.TriggerEnter(collider);
        }

        public override void ShowPrompt()
        {
            base.ShowPrompt();
            // Runs after the base call, so the price text is written onto the prompt the base has
            // just shown.
            UpdatePromptText();
        }

        protected override void ActivateZone()
        {
            base.ActivateZone();

            GetAmmoRefillInfo(out int finalPrice, out int ammoQuantity);

            if (_currentCharacter.TryGetComponent(out CharacterInventory characterInventory))
            {
                characterInventory.MainInventory.AddItem(shotgunAmmo, ammoQuantity);
            }
            // Charges the same finalPrice that set the quantity above, and passes the character's
            // transform along with it.
            MMSingleton<EndlessGameMode>.Instance.RemoveMoney(_currentCharacter.transform, finalPrice);
            // Ammo and money have both changed, so the price is worked out again; after a full
            // refill it drops to $0.
            UpdatePromptText();
        }

        /// <summary>
        /// Outputs 0 and 0 unless the character is tagged Player and holds a magazine-based weapon
        /// that has WeaponAmmo of the box's ammo.
        /// </summary>
        protected virtual void GetAmmoRefillInfo(out int finalPrice, out int ammoQuantity)
        {
            finalPrice = 0;
            ammoQuantity = 0;

            if(!_currentCharacter.TryGetComponent(out CharacterHandleWeapon characterHandleWeapon))
            {
                return;
            }

            if (!_currentCharacter.CompareTag("Player") || characterHandleWeapon.CurrentWeapon == null || !characterHandleWeapon.CurrentWeapon.MagazineBased || characterHandleWeapon.CurrentWeapon.WeaponAmmo == null || characterHandleWeapon.CurrentWeapon.WeaponAmmo.AmmoID != shotgunAmmo.ItemID)
            {
                return;
            }

            // Buys the missing ammo, limited by how many units the money covers and by MaxAmmo.
            // For example, with MaxAmmo 30, 12 available, 10 money and price 1, this is Clamp(18,
            // 0, Min(10, 30)) = 10 units.
            int ammoQuantityToBuy = Mathf.Clamp(characterHandleWeapon.CurrentWeapon.WeaponAmmo.MaxAmmo - characterHandleWeapon.CurrentWeapon.WeaponAmmo.CurrentAmmoAvailable, 0, Mathf.Min(MMSingleton<EndlessGameMode>.Instance.Money / pricePerAmmo, characterHandleWeapon.CurrentWeapon.WeaponAmmo.MaxAmmo));
            int price = ammoQuantityToBuy * pricePerAmmo;

            // If the player can't afford the price, both outputs stay 0 and nothing is bought.
            if(MMSingleton<EndlessGameMode>.Instance.CanAfford(price))
            {
                finalPrice = price;
                ammoQuantity = ammoQuantityToBuy;
            }
        }

        protected virtual void UpdatePromptText()
        {
            GetAmmoRefillInfo(out int finalPrice, out int ammoQuantity);
            _buttonPrompt.SetText($"({ButtonPromptText}) refill ammo ${finalPrice}");
        }
    }
}
