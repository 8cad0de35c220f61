/*
 * Holds the game's class database and the prefab used for floating money text. TryGetClass looks
 * up a class by Id with a linear search.
 */
using DamageNumbersPro;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    [CreateAssetMenu(menuName = "Game/New config", order = 0)]
    public class GameConfig : ScriptableObject
    {
        [field: Header("[Databases]")]
        [field: SerializeField]
        public Class[] Classes { get; private set; }

        [field: Header("[Floating Text]")]
        [field: SerializeField]
        public DamageNumber MoneyFloatingTextPrefab { get; private set; }

        public bool TryGetClass(int classId, out Class foundClass)
        {
            // The first class with a matching Id wins. If none matches, the method returns false
            // with a null result.
            foreach (Class playerClass in Classes)
            {
                if (playerClass.Id == classId)
                {
                    foundClass = playerClass;
                    return true;
                }
            }

            foundClass = null;
            return false;
        }
    }
}
