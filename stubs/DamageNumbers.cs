// Stand-in for the damage-number asset: a prefab whose Spawn makes a live copy that shows a number
// where it is spawned, then goes after its lifetime.
using UnityEngine;

namespace DamageNumbersPro
{
    public class DamageNumber : MonoBehaviour
    {
        public float number;
        public float lifetime = 1f;

        public DamageNumber Spawn(Vector3 newPosition, float newNumber)
        {
            DamageNumber copy = Instantiate(this, newPosition, Quaternion.identity);
            copy.number = newNumber;
            Destroy(copy.gameObject, lifetime);
            return copy;
        }
    }
}
