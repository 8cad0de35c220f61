/*
 * Counts down to a wave start on screen. InitiateCountdown sets the remaining seconds, and Update
 * subtracts frame time and prints the rounded-up value into the format string until the time runs
 * out.
 */
using System.Globalization;
using TMPro;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame.UI
{
    public class WaveCountdownUI : MonoBehaviour
    {
        [SerializeField] private string format = "Starts in {0}";
        [SerializeField] private TMP_Text textLabel = default;

        private float time = default;
        private bool isCountdownActive = default;
    
        private void Update()
        {
            if(!isCountdownActive)
                return;
        
            time -= Time.deltaTime;
            // Rounding up makes 2.3 remaining seconds read "Starts in 3". The invariant culture
            // keeps the number format fixed.
            textLabel.text = string.Format(format, Mathf.Ceil(time).ToString(CultureInfo.InvariantCulture));

            if (time <= 0)
                isCountdownActive = false;
        }

        public void InitiateCountdown(float timeInSeconds)
        {
            time = timeInSeconds;
            isCountdownActive = true;
        }
    }
}
