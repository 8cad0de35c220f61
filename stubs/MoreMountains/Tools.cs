// Stand-in for the MoreMountains Tools module: the event manager with its listener interface and
// extension methods, MMGameEvent, the singletons, the scene loader and the timed debug log.
// Written from the game's calls; not the vendor's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MoreMountains.Tools
{
    public interface MMEventListener<T>
    {
        void OnMMEvent(T eventType);
    }

    /// <summary>
    /// Hands each event to every listener of its type.
    /// </summary>
    public static class MMEventManager
    {
        private static readonly Dictionary<Type, List<object>> listeners = new Dictionary<Type, List<object>>();

        public static void AddListener<T>(MMEventListener<T> listener) where T : struct
        {
            if (!listeners.TryGetValue(typeof(T), out List<object> list))
            {
                listeners[typeof(T)] = list = new List<object>();
            }
            if (!list.Contains(listener))
            {
                list.Add(listener);
            }
        }

        public static void RemoveListener<T>(MMEventListener<T> listener) where T : struct
        {
            if (listeners.TryGetValue(typeof(T), out List<object> list))
            {
                list.Remove(listener);
            }
        }

        public static void TriggerEvent<T>(T newEvent) where T : struct
        {
            if (!listeners.TryGetValue(typeof(T), out List<object> list))
            {
                return;
            }
            foreach (MMEventListener<T> listener in list.ToList())
            {
                if (list.Contains(listener))
                {
                    listener.OnMMEvent(newEvent);
                }
            }
        }

        internal static void Clear()
        {
            listeners.Clear();
        }
    }

    public static class EventRegister
    {
        public static void MMEventStartListening<T>(this MMEventListener<T> caller) where T : struct
        {
            MMEventManager.AddListener(caller);
        }

        public static void MMEventStopListening<T>(this MMEventListener<T> caller) where T : struct
        {
            MMEventManager.RemoveListener(caller);
        }
    }

    public struct MMGameEvent
    {
        public string EventName;

        public static void Trigger(string newName)
        {
            MMEventManager.TriggerEvent(new MMGameEvent { EventName = newName });
        }
    }

    /// <summary>
    /// Instance is the live one in the scene, or a new one when there is none.
    /// </summary>
    public class MMSingleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }
    }

    /// <summary>
    /// A singleton that survives scene loads.
    /// </summary>
    public class MMPersistentSingleton<T> : MMSingleton<T> where T : Component
    {
        protected virtual void Awake()
        {
            _instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
    }

    public static class MMSceneLoadingManager
    {
        public static void LoadScene(string sceneToLoad)
        {
            SceneManager.LoadScene(sceneToLoad);
        }
    }

    public static class MMDebug
    {
        public static void DebugLogTime(object message, string color = "", int timePrecision = 3, bool displayFrameCount = true)
        {
            Debug.Log($"[{Time.time.ToString($"F{timePrecision}")}] {message}");
        }
    }
}
