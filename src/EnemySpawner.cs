/*
 * Marks a spawn point: it tells whether an enemy definition is on its list, and places a new copy
 * of that definition's prefab at its own position, unrotated.
 */
using System;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    /// <summary>
    /// Spawn point for the enemies listed in permittedEnemies.
    /// </summary>
    public class EnemySpawner : MonoBehaviour
    {
        [SerializeField]
        private EnemyData[] permittedEnemies = Array.Empty<EnemyData>();

        public bool IsEnemyPermittedToSpawn(EnemyData enemy)
        {
            // The test compares references, so only the listed assets pass; the default empty list
            // permits none.
            return Array.IndexOf(permittedEnemies, enemy) >= 0;
        }

        public Character Spawn(EnemyData enemy)
        {
            return Instantiate(enemy.Prefab, transform.position, Quaternion.identity);
        }
    }
}
