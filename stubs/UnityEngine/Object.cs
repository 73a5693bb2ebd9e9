// Stand-in for the Unity engine: a plain replacement with only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's object model: a destroyed object compares equal to null and is false
    /// as a bool. A game object keeps an ordered component list whose first entry is its Transform.
    /// Destruction, instantiation, registration and refreshes after state changes are handed to
    /// EngineHost.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Gives only the name, whereas Unity's Object.ToString adds the type in parentheses
            // after the name.
            return name;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            EngineHost.Destroy(obj, t);
        }

        public static void DestroyObject(Object obj)
        {
            EngineHost.Destroy(obj, 0f);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go)
            {
                // Marks the root of a child object's hierarchy, whereas Unity applies
                // DontDestroyOnLoad only to root game objects and warns for others.
                go.transform.root.gameObject.keep = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return EngineHost.Instantiate(original, null, false, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return EngineHost.Instantiate(original, null, false, Tuple.Create(position, rotation));
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return EngineHost.Instantiate(original, parent, worldPositionStays, null);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool keep;
        [NonSerialized] internal bool asset;
        [NonSerialized] internal int id;

        /// <summary>
        /// Any string is accepted here, whereas Unity throws when a tag that is not defined in the
        /// tag manager is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            EngineHost.Register(this);
            AddComponent<Transform>();
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                EngineHost.Refresh(this);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (components.All(c => !r.type.IsInstanceOfType(c)))
                {
                    AddComponent(r.type);
                }
            }
            Component added = EngineHost.AddRaw(this, type);
            EngineHost.Refresh(this);
            return added;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return transform.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal int id;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return EngineHost.Tree(go).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag != value)
                {
                    enabledFlag = value;
                    EngineHost.Refresh(go);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal class Routine
        {
            public IEnumerator body;
            public int frame;
            public float scaledAt = float.MinValue;
            public float realAt = float.MinValue;
        }

        [NonSerialized] internal bool awoken, started, on;
        [NonSerialized] internal readonly List<Routine> routines = new List<Routine>();
        [NonSerialized] internal readonly List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

        /// <summary>
        /// Returns nothing in this stub, whereas Unity's StartCoroutine returns a Coroutine handle
        /// that can be passed to StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return;
            }
            Routine r = new Routine { body = routine };
            routines.Add(r);
            EngineHost.Step(this, r);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            routines.RemoveAll(r => r.body == routine);
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.Key == methodName);
        }
    }

    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.position + parentT.rotation * localPos; }
            set { localPos = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentT == null ? this : parentT.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            EngineHost.Refresh(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => c.name == part);
            }
            return t;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }

        public void Rotate(Vector3 eulers)
        {
            localRot = localRot * Quaternion.Euler(eulers);
        }
    }

    public class RectTransform : Transform
    {
    }
}
