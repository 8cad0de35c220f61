/*
 * Turns a UI toggle being switched on into a selection event that carries this component's Class
 * asset.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace RenraTro.SurvivalEndlessGame
{
    public class ClassSelectorUI : MonoBehaviour
    {
        [FormerlySerializedAs("Selected")]
        [SerializeField]
        private UnityEvent<Class> selected = new UnityEvent<Class>();

        [SerializeField]
        private Class classToRepresent;

        public void OnToggleChanged(bool isOn)
        {
            // Switching off raises nothing, so in a toggle group only the toggle that was turned
            // on reports a selection.
            if(!isOn)
            {
                return;
            }

            selected.Invoke(classToRepresent);
        }
    }
}
