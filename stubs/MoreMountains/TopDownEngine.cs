// Stand-in for the MoreMountains top-down framework: characters with health, inventories and
// weapons fed from the inventory, a button-activated zone with its prompt, the GUI manager and
// the 2D orientation. Written from the game's calls; not the vendor's code.
using MoreMountains.Feedbacks;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.TopDownEngine
{
    public class Character : MonoBehaviour
    {
        public string PlayerID = "Player1";
    }

    public struct MMDamageTakenEvent
    {
        public Character AffectedCharacter;
        public float CurrentHealth;

        public static void Trigger(Character affectedCharacter, float currentHealth)
        {
            MMEventManager.TriggerEvent(new MMDamageTakenEvent { AffectedCharacter = affectedCharacter, CurrentHealth = currentHealth });
        }
    }

    public class Health : MonoBehaviour
    {
        public float CurrentHealth = 10f;

        /// <summary>
        /// Raises MMDamageTakenEvent with the health left; at 0 the character dies and goes.
        /// </summary>
        public void Damage(float damage)
        {
            CurrentHealth = Mathf.Max(CurrentHealth - damage, 0f);
            MMDamageTakenEvent.Trigger(GetComponent<Character>(), CurrentHealth);
            if (CurrentHealth <= 0f)
            {
                Destroy(gameObject);
            }
        }
    }

    public class InventoryWeapon : InventoryItem
    {
        public Weapon EquippableWeapon;
    }

    /// <summary>
    /// Equips its starting weapon on Start.
    /// </summary>
    public class CharacterInventory : MonoBehaviour
    {
        public Inventory MainInventory;
        public Inventory WeaponInventory;
        public InventoryWeapon StartingWeapon;

        protected virtual void Start()
        {
            GetComponent<CharacterHandleWeapon>().ChangeWeapon(StartingWeapon.EquippableWeapon);
            WeaponInventory.EquipItem(StartingWeapon);
        }
    }

    public class CharacterHandleWeapon : MonoBehaviour
    {
        public Weapon CurrentWeapon { get; private set; }

        public void ChangeWeapon(Weapon newWeapon)
        {
            if (CurrentWeapon != null)
            {
                Destroy(CurrentWeapon.gameObject);
            }
            CurrentWeapon = Instantiate(newWeapon, transform);
            CurrentWeapon.Initialization();
        }
    }

    public class Weapon : MonoBehaviour
    {
        public bool MagazineBased;
        public int MagazineSize;
        public int CurrentAmmoLoaded;

        public WeaponAmmo WeaponAmmo => GetComponent<WeaponAmmo>();

        public void Initialization()
        {
            foreach (MMFeedback feedback in GetComponentsInChildren<MMFeedback>())
            {
                feedback.Initialization(gameObject);
            }
        }

        /// <summary>
        /// Uses a loaded round, when magazine based, and plays the feedbacks. False when empty.
        /// </summary>
        public bool Shoot()
        {
            if (MagazineBased && CurrentAmmoLoaded <= 0)
            {
                return false;
            }
            if (MagazineBased)
            {
                CurrentAmmoLoaded--;
            }
            foreach (MMFeedback feedback in GetComponentsInChildren<MMFeedback>())
            {
                feedback.Play(transform.position);
            }
            return true;
        }

        /// <summary>
        /// Moves rounds from the ammo inventory into the magazine.
        /// </summary>
        public void Reload()
        {
            if (!MagazineBased || WeaponAmmo == null)
            {
                return;
            }
            int rounds = Mathf.Min(MagazineSize - CurrentAmmoLoaded, WeaponAmmo.CurrentAmmoAvailable);
            WeaponAmmo.AmmoInventory.RemoveItemByID(WeaponAmmo.AmmoID, rounds);
            CurrentAmmoLoaded += rounds;
        }
    }

    public class WeaponAmmo : MonoBehaviour
    {
        public string AmmoID;
        public int MaxAmmo;

        public Inventory AmmoInventory => GetComponentInParent<CharacterInventory>().MainInventory;

        public int CurrentAmmoAvailable => AmmoInventory.GetQuantity(AmmoID);
    }

    public class ButtonPrompt : MonoBehaviour
    {
        public virtual void SetText(string newText)
        {
        }

        public virtual void SetTextColor(Color newColor)
        {
        }
    }

    /// <summary>
    /// A zone that shows its prompt when a character walks in, and acts when the button is pressed
    /// while one is inside.
    /// </summary>
    public class ButtonActivated : MonoBehaviour
    {
        public string ButtonPromptText = "E";
        public ButtonPrompt ButtonPromptPrefab;

        protected Character _currentCharacter;
        protected ButtonPrompt _buttonPrompt;

        protected virtual void OnTriggerEnter2D(GameObject collider)
        {
            TriggerEnter(collider);
        }

        protected virtual void TriggerEnter(GameObject collider)
        {
            if (_currentCharacter == null)
            {
                _currentCharacter = collider.GetComponent<Character>();
            }
            ShowPrompt();
        }

        public virtual void ShowPrompt()
        {
            if (_buttonPrompt == null)
            {
                _buttonPrompt = Instantiate(ButtonPromptPrefab, transform);
            }
            _buttonPrompt.SetText(ButtonPromptText);
        }

        public virtual void TriggerButtonAction()
        {
            if (_currentCharacter != null)
            {
                ActivateZone();
            }
        }

        protected virtual void ActivateZone()
        {
        }
    }

    public class GUIManager : MonoBehaviour
    {
    }

    public class CharacterOrientation2D : MonoBehaviour
    {
        public bool IsFacingRight = true;
    }
}
