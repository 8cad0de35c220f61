using System;
using UnityEngine.Scripting;
using UnityEngine.Tilemaps;
using UnityEngine.Internal;
using UnityEngine;

namespace UnityEngine.Tilemaps
{
    [Serializable]
    internal enum GridInformationType
    {
        Integer = 0x0,
        /// <summary>
        ///   <para>Signifies that a grid information value is a string.</para>
        /// </summary>
        String = 0x1,
        /// <summary>
        ///   <para>Signifies that a grid information value is a float.</para>
        /// </summary>
        Float = 0x2,
        Double = 0x3,
        /// <summary>
        ///   <para>Signifies that a grid information value is a Unity Object.</para>
        /// </summary>
        UnityObject = 0x4,
        /// <summary>
        ///   <para>Signifies that a grid information value is a color.</para>
        /// </summary>
        Color = 0x5
    }

    [Serializable]
    public struct WeightedSprite
    {
        /// <summary>
        ///   <para>Single Sprite.</para>
        /// </summary>
        public Sprite Sprite;
        /// <summary>
        ///   <para>Weight.</para>
        /// </summary>
        public int Weight;
    }
}
