/*
 * Describes one selectable player class as an asset: a numeric Id, a display name, and the
 * primary, secondary and melee inventory weapons it brings.
 */
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    [CreateAssetMenu(menuName = "Game/New class", order = 0)]
    public class Class : ScriptableObject
    {
        /// <summary>
        /// GameConfig.TryGetClass and the save data match classes on this Id.
        /// </summary>
        [field: SerializeField]
        public int Id { get; private set; }

        [field: SerializeField]
        public string DisplayName { get; private set; }

        [field: SerializeField]
        public InventoryWeapon PrimaryWeapon { get; private set; }

        [field: SerializeField]
        public InventoryWeapon SecondaryWeapon { get; private set; }

        [field: SerializeField]
        public InventoryWeapon MeleeWeapon { get; private set; }
    }
}
