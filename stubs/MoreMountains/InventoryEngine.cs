// Stand-in for the MoreMountains inventory module: items, inventories found by name and player,
// and MMInventoryEvent raised when the content changes or an item is equipped. Written from the
// game's calls; not the vendor's code.
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.InventoryEngine
{
    public enum ItemClasses
    {
        Neutral,
        Weapon
    }

    public enum MMInventoryEventType
    {
        ContentChanged,
        ItemEquipped
    }

    public class InventoryItem : ScriptableObject
    {
        public string ItemID;
        public ItemClasses ItemClass;
        public Sprite Icon;
    }

    public struct MMInventoryEvent
    {
        public MMInventoryEventType InventoryEventType;
        public InventoryItem EventItem;
        public string TargetInventoryName;
        public string PlayerID;

        public static void Trigger(MMInventoryEventType eventType, InventoryItem eventItem, string targetInventoryName, string playerID)
        {
            MMEventManager.TriggerEvent(new MMInventoryEvent { InventoryEventType = eventType, EventItem = eventItem, TargetInventoryName = targetInventoryName, PlayerID = playerID });
        }
    }

    /// <summary>
    /// Named by its GameObject. Holds a quantity per item id.
    /// </summary>
    public class Inventory : MonoBehaviour
    {
        public GameObject Owner;
        public string PlayerID = "Player1";

        private readonly Dictionary<string, int> content = new Dictionary<string, int>();

        public static Inventory FindInventory(string inventoryName, string playerID)
        {
            return FindObjectsOfType<Inventory>().FirstOrDefault(i => i.gameObject.name == inventoryName && i.PlayerID == playerID);
        }

        public int GetQuantity(string itemID) => content.TryGetValue(itemID, out int quantity) ? quantity : 0;

        /// <summary>
        /// This stub always adds the whole quantity and returns true, with no capacity check,
        /// whereas the library's AddItem returns false when the item does not fit.
        /// </summary>
        public bool AddItem(InventoryItem itemToAdd, int quantity)
        {
            ChangeQuantity(itemToAdd.ItemID, quantity, itemToAdd);
            return true;
        }

        public bool RemoveItemByID(string itemID, int quantity)
        {
            if (GetQuantity(itemID) < quantity)
            {
                return false;
            }
            ChangeQuantity(itemID, -quantity, null);
            return true;
        }

        public void EquipItem(InventoryItem item)
        {
            MMInventoryEvent.Trigger(MMInventoryEventType.ItemEquipped, item, gameObject.name, PlayerID);
        }

        private void ChangeQuantity(string itemID, int change, InventoryItem item)
        {
            content[itemID] = GetQuantity(itemID) + change;
            MMInventoryEvent.Trigger(MMInventoryEventType.ContentChanged, item, gameObject.name, PlayerID);
        }
    }
}
