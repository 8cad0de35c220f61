/*
 * Sends the engine button prompt's text to a TextMeshPro label. Both overrides write to
 * PromptTextPro instead of the base text component and do nothing when no label is assigned.
 */
using MoreMountains.TopDownEngine;
using TMPro;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame.UI
{
    [AddComponentMenu("RenraTro/UI/ButtonPrompt")]
    public class ButtonPrompt : MoreMountains.TopDownEngine.ButtonPrompt
    {
        [Header("Bindings")]
        /// the Text component of the prompt
        [Tooltip("the Text component of the prompt")]
        public TMP_Text PromptTextPro;

        public override void SetText(string newText)
        {
            if (PromptTextPro == null)
            {
                return;
            }
            PromptTextPro.text = newText;
        }

        public override void SetTextColor(Color newColor)
        {
            if (PromptTextPro == null)
            {
                return;
            }
            PromptTextPro.color = newColor;
        }
    }
}
