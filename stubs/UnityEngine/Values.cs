// Stand-in for the Unity engine's value types and small services: Mathf, Random, Vector3,
// Quaternion, Color, Sprite, AnimationCurve, Cursor, Debug, WaitForSeconds, UnityEvent<T>,
// UI.Image and the attributes the scripts use. Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Value types and small services for the scripts; most act as Unity's do, but Quaternion only
    /// stores Euler angles and does no rotation math.
    /// </summary>
    public static class Mathf
    {
        public static int Min(int a, int b) => Math.Min(a, b);

        public static float Max(float a, float b) => Math.Max(a, b);

        public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));

        public static int FloorToInt(float f) => (int)Math.Floor(f);

        public static float Ceil(float f) => MathF.Ceiling(f);
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>
        /// The maximum is exclusive.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);

        /// <summary>
        /// Never returns the maximum, whereas Unity's float Range can.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
    }

    [Serializable]
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => $"({x:0.#}, {y:0.#}, {z:0.#})";
    }

    [Serializable]
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => default;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;
    }

    public class Sprite : Object
    {
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField]
        private Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        /// <summary>
        /// Hermite interpolation between the keys around the time, clamped at both ends.
        /// </summary>
        public float Evaluate(float time)
        {
            // An empty curve throws here, whereas Unity's Evaluate gives 0.
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    Keyframe b = keys[i];
                    float span = b.time - a.time;
                    float s = (time - a.time) / span;
                    float s2 = s * s;
                    float s3 = s2 * s;
                    return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * span * a.outTangent + (3 * s2 - 2 * s3) * b.value + (s3 - s2) * span * b.inTangent;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }

        public int order { get; set; }
    }

    public sealed class AddComponentMenuAttribute : Attribute
    {
        public AddComponentMenuAttribute(string menuName)
        {
        }
    }
}

namespace UnityEngine.Serialization
{
    public sealed class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.Scripting
{
    public sealed class PreserveAttribute : System.Attribute
    {
    }
}

namespace UnityEngine.Internal
{
    public sealed class ExcludeFromDocsAttribute : System.Attribute
    {
    }
}

namespace UnityEngine.Events
{
    [System.Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<System.Action<T0>> listeners = new List<System.Action<T0>>();

        public void AddListener(System.Action<T0> call)
        {
            listeners.Add(call);
        }

        /// <summary>
        /// Only listeners added in code run; there are no serialized listeners and no
        /// RemoveListener, unlike Unity's UnityEvent.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            listeners.ForEach(listener => listener(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}
