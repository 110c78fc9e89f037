// Stand-in for the Unity engine (UnityEngine): objects, components and the scene's hierarchy,
// enough for the game's scripts to run outside the engine. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_destroyed;
            bool bNull = b is null || b.m_destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.m_destroyed;

        /// <summary>
        /// Carried out at the end of the frame; an object already destroyed is left alone.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                PlayerLoop.s_pendingDestroys.Add(obj);
            }
        }

        /// <summary>
        /// Empty in this stub; Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.s_all.Where(g => g && g.activeInHierarchy)
                .SelectMany(g => g.m_components).OfType<T>().Where(c => c).ToArray();
        }

        /// <summary>
        /// Clones a GameObject (or the GameObject of a component) with its children and components;
        /// references that point inside the clone are remapped to the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // The copy keeps the source's name; Unity adds a "(Clone)" suffix.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            copy.transform.SetParent(parent, false);
            foreach (var pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopySerializedFields(from, (Component)pair.Value, map);
                }
            }
            copy.AwakeAll();
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform.GetType());
            copy.m_activeSelf = source.m_activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.m_components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.m_children)
            {
                Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// Values that are not mapped Objects are assigned as they are, so a list or serializable
        /// class ends up shared by original and copy; Unity's Instantiate gives the copy its own.
        /// </summary>
        static void CopySerializedFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(from.GetType()))
            {
                object value = field.GetValue(from);
                if (value is Object reference && map.TryGetValue(reference, out var mapped))
                {
                    value = mapped;
                }
                field.SetValue(to, value);
            }
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly)
                    {
                        yield return field;
                    }
                }
            }
        }

        internal virtual void OnDestroyed()
        {
            m_destroyed = true;
        }

        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> s_all = new List<GameObject>();
        internal List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;

        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            s_all.Add(this);
            Type transformType = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Attach((Component)Activator.CreateInstance(transformType));
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy => m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            m_activeSelf = value;
            if (activeInHierarchy)
            {
                AwakeAll();
            }
        }

        internal Component Attach(Component component)
        {
            component.m_gameObject = this;
            // The name is copied once; in Unity a component's name is its GameObject's name and
            // follows renames.
            component.name = name;
            m_components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Null serializable fields get their default instances, as the engine's serializer gives
        /// them; Awake runs at once on an active object.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            foreach (var field in SerializedFields(type).Where(f => f.GetValue(component) == null))
            {
                Type fieldType = field.FieldType;
                if (fieldType == typeof(string))
                {
                    field.SetValue(component, "");
                }
                else if (fieldType.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
                }
                else if (!typeof(Object).IsAssignableFrom(fieldType) && !fieldType.IsAbstract && fieldType.IsDefined(typeof(SerializableAttribute))
                    && fieldType.GetConstructor(Type.EmptyTypes) != null)
                {
                    field.SetValue(component, Activator.CreateInstance(fieldType));
                }
            }
            Attach(component);
            if (activeInHierarchy)
            {
                (component as MonoBehaviour)?.CallAwake();
            }
            return component;
        }

        internal void AwakeAll()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in m_components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.CallAwake();
            }
            foreach (var child in transform.m_children.ToList())
            {
                child.gameObject.AwakeAll();
            }
        }

        public T GetComponent<T>() => m_components.Where(c => c).OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive objects are searched too; without includeInactive, Unity only returns
        /// components on active GameObjects, and GetComponentInParent below behaves the same way.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (var child in transform.m_children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            if (found == null && transform.parent != null)
            {
                return transform.parent.gameObject.GetComponentInParent<T>();
            }
            return found;
        }

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            foreach (var component in m_components)
            {
                component.OnDestroyed();
            }
            foreach (var child in transform.m_children.ToList())
            {
                child.gameObject.OnDestroyed();
            }
            transform.parent?.m_children.Remove(transform);
            s_all.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;

        public Transform transform => m_gameObject.transform;

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            if (!m_gameObject.m_destroyed)
            {
                m_gameObject.m_components.Remove(this);
            }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            // Only stores the flag; Unity also calls OnEnable or OnDisable when it changes on an
            // active object.
            set { m_enabled = value; }
        }

        public bool isActiveAndEnabled => m_enabled && gameObject.activeInHierarchy;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera object of the scene: the first camera that is active.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class ScriptableObject : Object
    {
    }
}
