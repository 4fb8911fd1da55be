// Stand-in for the Unity engine (not Unity itself): objects, components, the hierarchy, Instantiate,
// Destroy and FindObjectOfType, with only the members the scripts and the Host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null, as in Unity.
        static bool Dead(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored in this stub, unlike Unity, which gives the copy
            // that rotation.
            T copy = Instantiate(original, null);
            Root(copy).transform.position = position;
            return copy;
        }

        /// <summary>
        /// Copies the whole hierarchy: each copy gets its own arrays, lists and state, and references
        /// inside the hierarchy point at the copies. The copy keeps its local position under parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            Copy(Root(original), map);
            foreach (Object copy in map.Values)
            {
                foreach (FieldInfo f in Fields(copy.GetType())) f.SetValue(copy, Remap(f.GetValue(copy), map));
                if (copy is MonoBehaviour b) b.started = false;
            }
            ((GameObject)map[Root(original)]).transform.parent = parent;
            return (T)map[original];
        }

        static GameObject Root(Object o) => o as GameObject ?? ((Component)o).gameObject;

        static void Copy(GameObject g, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name here, unlike Unity, which adds "(Clone)" to the
            // copy's name.
            var copy = (GameObject)g.MemberwiseClone();
            map[g] = copy;
            Engine.objects.Add(copy);
            foreach (Component c in g.components) map[c] = (Component)c.MemberwiseClone();
            foreach (Transform child in g.transform.children) Copy(child.gameObject, map);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object item in l) list.Add(Remap(item, map));
                    return list;
                case IDictionary d:
                    var dict = (IDictionary)Activator.CreateInstance(d.GetType());
                    foreach (DictionaryEntry e in d) dict[Remap(e.Key, map)] = Remap(e.Value, map);
                    return dict;
                default:
                    return value;
            }
        }

        static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();
        static List<FieldInfo> Fields(Type type)
        {
            if (!fields.TryGetValue(type, out List<FieldInfo> list))
            {
                list = new List<FieldInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                fields[type] = list;
            }
            return list;
        }

        /// <summary>Takes effect at the end of the frame; children go too.</summary>
        public static void Destroy(Object obj)
        {
            // Destroying a component does nothing in this stub, unlike Unity, which removes that
            // component from its object.
            if (obj is GameObject g) Engine.toDestroy.Add(g);
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        /// <summary>Made in the loaded scene, as Unity's new GameObject is.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes in this stub, unlike Unity, which also calls OnEnable or OnDisable
        /// on the object's behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs here, unlike Unity, which calls them at once; Start only
            // comes in the next Step.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the method on every MonoBehaviour of this object that has it, with value where it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();

        /// <summary>This object's components first, then its children's.</summary>
        public T[] GetComponentsInChildren<T>() => Tree(transform).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        /// <summary>
        /// The whole subtree is walked, inactive objects included, so GetComponentsInChildren
        /// returns the components of inactive children too, unlike Unity's default, which skips
        /// them.
        /// </summary>
        internal static IEnumerable<Transform> Tree(Transform t) => t.children.SelectMany(Tree).Prepend(t);
    }

    /// <summary>Positions add up along the parents; parent rotation and scale are left out.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        /// <summary>Keeps the local position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public Vector3 eulerAngles
        {
            get => parent is null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = parent is null ? value : value - parent.eulerAngles;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs to the first yield at once; stops when this object is destroyed.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
