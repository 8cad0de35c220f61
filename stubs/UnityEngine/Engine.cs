// Stand-in for what the Unity engine does around the scripts: the scene and its lifecycle calls
// (Awake, OnEnable, Start, Update, OnDisable), the frame loop with Time, Invoke and coroutines,
// scene loading, Application.persistentDataPath, and a helper that sets serialized fields as scene
// and asset files would. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using MoreMountains.Tools;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's own entry for the start and the tests: scenes, the frame loop and the
    /// serialized-field helper.
    /// </summary>
    public static class Engine
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<(float Time, int Frame, Action Action)> timers = new List<(float, int, Action)>();
        private static int frame;

        /// <summary>
        /// While true, new objects do not wake: a scene or a copy is being put together.
        /// </summary>
        internal static bool Building;

        public static void RegisterScene(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        /// <summary>
        /// Unloads the scene, keeping the objects marked DontDestroyOnLoad, builds the named one and
        /// wakes it once it is whole.
        /// </summary>
        internal static void LoadScene(string sceneName)
        {
            DestroyRoots(keepPersistent: true);
            int first = Objects.Count;
            Building = true;
            scenes[sceneName]();
            Building = false;
            foreach (GameObject root in Objects.Skip(first).Where(o => o.transform.parent is null).ToList())
            {
                Activate(root);
            }
        }

        /// <summary>
        /// Empties the scene, the timers, the event listeners and the time.
        /// </summary>
        public static void Reset()
        {
            DestroyRoots(keepPersistent: false);
            timers.Clear();
            MMEventManager.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Cursor.lockState = CursorLockMode.None;
        }

        /// <summary>
        /// Takes an object out of the scene, as a prefab: it is copied by Instantiate and never
        /// wakes itself.
        /// </summary>
        public static T Prefab<T>(T original) where T : Object
        {
            foreach (GameObject gameObject in Object.GameObjectOf(original).GetComponentsInChildren<Transform>().Select(t => t.gameObject))
            {
                gameObject.inScene = false;
                Objects.Remove(gameObject);
            }
            return original;
        }

        /// <summary>
        /// Sets a serialized field, or the backing field of a [field: SerializeField] property.
        /// </summary>
        public static T Set<T>(T target, string fieldName, object value)
        {
            FieldInfo field = SerializedFields(target.GetType()).FirstOrDefault(f => f.Name == fieldName || f.Name == $"<{fieldName}>k__BackingField");
            if (field == null)
            {
                throw new MissingFieldException(target.GetType().Name, fieldName);
            }
            field.SetValue(target, value);
            return target;
        }

        /// <summary>
        /// One frame: Start where it is due, Update, then the due Invoke calls and coroutines.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
            {
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (var timer in timers.Where(t => t.Time <= Time.time && t.Frame < frame).OrderBy(t => t.Time).ToList())
            {
                timers.Remove(timer);
                timer.Action();
            }
        }

        internal static void Later(float delay, Action action)
        {
            timers.Add((Time.time + delay, frame, action));
        }

        /// <summary>
        /// Runs a coroutine to its next yield; null waits a frame, WaitForSeconds its time.
        /// </summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner != null && routine.MoveNext())
            {
                Later(routine.Current is WaitForSeconds wait ? wait.Seconds : 0f, () => Resume(owner, routine));
            }
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Members))
                {
                    if ((field.IsPublic && !field.IsInitOnly) || field.IsDefined(typeof(SerializeField)))
                    {
                        yield return field;
                    }
                }
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (Building || !behaviour.gameObject.inScene || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!behaviour.awake)
            {
                behaviour.awake = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.isActiveAndEnabled)
            {
                Call(behaviour, "OnEnable");
            }
        }

        internal static void Activate(GameObject gameObject)
        {
            if (Building || !gameObject.inScene || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Wake(behaviour);
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.awake && b.enabled).ToList())
            {
                Call(behaviour, "OnDisable");
            }
            foreach (Transform child in gameObject.transform.children.Where(c => c.gameObject.activeSelf).ToList())
            {
                Deactivate(child.gameObject);
            }
        }

        /// <summary>
        /// Calls the most derived method of that name and arity, whatever its access.
        /// </summary>
        internal static void Call(Component target, string methodName, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(Members).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(target, args);
                    }
                    catch (TargetInvocationException exception)
                    {
                        ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                    }
                    return;
                }
            }
        }

        private static void DestroyRoots(bool keepPersistent)
        {
            foreach (GameObject root in Objects.Where(o => o.transform.parent is null && !(keepPersistent && o.persistent)).ToList())
            {
                Object.Destroy(root);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// Where the game keeps its saves; a test points it at a folder of its own.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "RenraTro", "SurvivalEndlessGame");
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
