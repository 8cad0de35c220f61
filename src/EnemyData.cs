using MoreMountains.TopDownEngine;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    /// <summary>
    /// Enemy definition asset. Prefab is the character that a spawner instantiates.
    /// </summary>
    [CreateAssetMenu(menuName = "Game/Wave System/New enemy", order = 0)]
    public class EnemyData : ScriptableObject
    {
        [field: SerializeField]
        public Character Prefab { get; private set; }
    }
}
