// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform and ScriptableObject. Not Unity: a plain version that
// lets the game's scripts run in a console, written from what they call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every GameObject in one list with its components and Transform tree; Instantiate
    /// rebuilds hierarchies, and Destroy flags objects so they compare equal to null.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, (Transform)null);

        /// <summary>
        /// Copies the hierarchy with its serialized fields; references inside the copy point at the
        /// copy. The copy wakes once it is whole.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = GameObjectOf(original);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool building = Engine.Building;
            Engine.Building = true;
            GameObject copy = Clone(source, parent, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && pair.Key is not Transform)
                {
                    foreach (FieldInfo field in Engine.SerializedFields(pair.Key.GetType()))
                    {
                        // Values that are not scene objects, such as lists or [Serializable] class
                        // instances, are shared between the original and the copy, whereas Unity
                        // gives the copy its own.
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                }
            }
            Engine.Building = building;
            Engine.Activate(copy);
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform transform = GameObjectOf(copy).transform;
            // Awake and OnEnable of the copy have already run at the original's position, whereas
            // Unity places the object before Awake.
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source name, whereas Unity appends "(Clone)".
            GameObject copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.SetParent(parent);
            foreach (Component component in source.components.Where(c => c is not Transform))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            return value is Object reference && map.TryGetValue(reference, out Object mapped) ? mapped : value;
        }

        /// <summary>
        /// Takes effect at once and never calls OnDestroy, whereas Unity destroys after the frame's
        /// updates and calls OnDestroy; a destroyed component stays listed on its GameObject and
        /// gets no OnDisable.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.DestroyTree();
            }
            obj.destroyed = true;
        }

        public static void Destroy(Object obj, float delay)
        {
            Engine.Later(delay, () => Destroy(obj));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObjectOf(target).transform.root.gameObject.persistent = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// The GameObject itself, or the one that a component is on.
        /// </summary>
        internal static GameObject GameObjectOf(Object obj) => obj is Component component ? component.gameObject : (GameObject)obj;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        internal bool persistent;

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.Objects.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Wake(behaviour);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform current = transform; current is not null; current = current.parent)
            {
                if (current.gameObject.TryGetComponent(out T found))
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// Inactive children are included, unlike Unity's default.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                Engine.Activate(this);
            }
            else if (wasActive && !activeInHierarchy)
            {
                Engine.Deactivate(this);
            }
        }

        /// <summary>
        /// Calls the named method, whatever its access, on every component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // A message that no component handles is ignored, whereas Unity by default logs an
            // error.
            foreach (Component component in components.ToList())
            {
                Engine.Call(component, methodName, value);
            }
        }

        internal void DestroyTree()
        {
            if (activeInHierarchy)
            {
                Engine.Deactivate(this);
            }
            foreach (GameObject gameObject in GetComponentsInChildren<Transform>().Select(t => t.gameObject))
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
                Engine.Objects.Remove(gameObject);
            }
            transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.Later(time, () =>
            {
                if (this != null)
                {
                    Engine.Call(this, methodName);
                }
            });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine keeps running while its object is inactive, since only destruction stops
            // it; Unity stops coroutines when the object is deactivated.
            Engine.Resume(this, routine);
            return new Coroutine();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Transform root => parent is null ? this : parent.root;

        /// <summary>
        /// The world position; a child does not follow its parent.
        /// </summary>
        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Awake and OnEnable are not called, unlike Unity's CreateInstance.
            T asset = Activator.CreateInstance<T>();
            asset.name = typeof(T).Name;
            return asset;
        }
    }

    public sealed class Coroutine
    {
    }
}
