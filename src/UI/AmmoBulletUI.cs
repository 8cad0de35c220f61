/*
 * A single bullet icon whose Image sprite switches between an active and an inactive sprite. The
 * owning ammo display gives it the sprite pair and then toggles its state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RenraTro.SurvivalEndlessGame.UI
{
    public class AmmoBulletUI : MonoBehaviour
    {
        [SerializeField] private Image imageComponent = default;

        private Sprite activeSprite = default;
        private Sprite inactiveSprite = default;
        private bool isActive = default;

        private void OnValidate()
        {
            // Fills in the Image reference from the same object when the inspector field is left
            // empty.
            if (imageComponent is null)
                imageComponent = GetComponent<Image>();
        }

        public void SetSprites(Sprite active, Sprite inactive)
        {
            activeSprite = active;
            inactiveSprite = inactive;
            imageComponent.sprite = isActive ? activeSprite : inactiveSprite;
        }

        public void SetState(bool active)
        {
            isActive = active;
            imageComponent.sprite = isActive ? activeSprite : inactiveSprite;
        }
    }
}
