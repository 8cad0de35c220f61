/*
 * Pairs an inclusive range of wave numbers with a value. WaveEnemyGenerationData uses it to give a
 * spawn chance per range of waves.
 */
using System;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    [Serializable]
    public class WaveBracket<T>
    {
        [field: SerializeField]
        public int StartWave { get; private set; }

        [field: SerializeField]
        public int EndWave { get; private set; }

        [field: SerializeField]
        public T Value { get; private set; }

        /// <summary>
        /// The parameterless form covers waves 1 to 5 and leaves Value at the default for T.
        /// </summary>
        public WaveBracket()
        {
            StartWave = 1;
            EndWave = 5;
        }

        public WaveBracket(int startWave, int endWave)
        {
            StartWave = startWave;
            EndWave = endWave;
        }

        public WaveBracket(int startWave, int endWave, T value)
        {
            StartWave = startWave;
            EndWave = endWave;
            Value = value;
        }
    }

}
