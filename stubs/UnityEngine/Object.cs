// Stand-in of the Unity engine for building and running the game scripts here: scene objects,
// components and the messages Unity sends them. It behaves as Unity does in what the scripts rely
// on and holds nothing beyond that.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.destroyed;
        }

        /// <summary>
        /// Clones the original's GameObject with its children. Public fields are copied, and those
        /// that point inside the cloned hierarchy are pointed at the clones.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var clones = new Dictionary<Object, Object>();
            GameObject copy = GameObject.Clone(source, clones);
            foreach (KeyValuePair<Object, Object> pair in clones.Where(p => p.Key is Component))
            {
                // Only public fields are copied, unlike Unity, which also copies private fields
                // marked SerializeField.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), clones));
                }
            }
            copy.transform.localPosition = source.transform.position;
            foreach (GameObject go in clones.Values.OfType<GameObject>().Where(go => go.activeSelf))
            {
                go.WakeAll();
            }
            return (T)clones[original];
        }

        private static object Remap(object value, Dictionary<Object, Object> clones)
        {
            Object obj = value as Object;
            Object clone;
            if (obj != null)
            {
                return clones.TryGetValue(obj, out clone) ? clone : obj;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), clones), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, clones));
                }
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Sends OnDestroy to every component of the object and its children and detaches it.
        /// A component alone is removed from its GameObject.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once here and only OnDestroy is sent. Unity waits until
            // the end of the frame and first sends OnDisable to enabled Behaviours on an active
            // object.
            Component component = obj as Component;
            if (component != null)
            {
                GameObject.Call(component, "OnDestroy", null);
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = (GameObject)obj;
            go.DestroyTree();
            go.transform.parent = null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Checks each GameObject's own active flag only, so an active child of an inactive
            // parent is found here; Unity skips it.
            return GameObject.all.Where(go => go.activeSelf).Select(go => go.GetComponent<T>())
                .FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            Attach(transform);
            all.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            if (value)
            {
                WakeAll();
            }
            // OnEnable or OnDisable reaches this object's own components only, unlike Unity, which
            // also sends them to children whose state in the hierarchy changes.
            SendMessage(value ? "OnEnable" : "OnDisable");
        }

        /// <summary>
        /// Awake runs at once when the GameObject is active, else at its first SetActive(true).
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            // Only Awake is sent, unlike Unity, which also sends OnEnable at once to a new enabled
            // Behaviour.
            if (activeSelf)
            {
                WakeAll();
            }
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the method, whatever its access, on every component that has one by that name:
        /// without a parameter when value is null, else with value.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component receives passes silently here, unlike Unity's default,
            // which logs an error.
            foreach (Component component in components.ToArray())
            {
                Call(component, methodName, value);
            }
        }

        internal static void Call(Component component, string methodName, object value)
        {
            object[] arguments = value == null ? new object[0] : new[] { value };
            for (Type type = component.GetType(); type != null && !component.destroyed; type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == arguments.Length);
                if (method != null)
                {
                    method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
                    return;
                }
            }
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal void WakeAll()
        {
            foreach (Component component in components.Where(c => !c.awake).ToArray())
            {
                component.awake = true;
                Call(component, "Awake", null);
            }
        }

        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> clones)
        {
            var copy = new GameObject(source.name) { activeSelf = source.activeSelf, layer = source.layer };
            clones[source] = copy;
            clones[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                var componentCopy = (Component)Activator.CreateInstance(component.GetType());
                copy.Attach(componentCopy);
                clones[component] = componentCopy;
            }
            foreach (Transform child in source.transform)
            {
                Clone(child.gameObject, clones).transform.parent = copy.transform;
            }
            return copy;
        }

        internal void DestroyTree()
        {
            SendMessage("OnDestroy");
            foreach (Transform child in transform)
            {
                child.gameObject.DestroyTree();
            }
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awake;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here sends neither OnEnable nor OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// Position only: no rotation, and scale does not reach the children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        internal Transform()
        {
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = world;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
