// Stand-in for the Unity engine: what the engine itself does (object lifetime, messages, frames,
// scenes), plus the calls a host uses to drive it. EngineHost is the stand-in's own, not an engine name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static Action<string> Log = Console.WriteLine;

        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static List<GameObject> objects = new List<GameObject>();
        static List<Component> all = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static int hold, frame, nextId, pendingLoad = -1, asyncLoad = -1, asyncFrame;
        static float fixedTime;
        internal static int current = -1;

        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void ClearScenes()
        {
            scenes.Clear();
        }

        /// <summary>A GameObject outside the scene: it gets no messages and is only copied.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.asset = true;
            return go;
        }

        /// <summary>Every scene object's root, in creation order.</summary>
        public static IEnumerable<GameObject> Roots()
        {
            return Live().Where(g => g.transform.parentT == null).ToList();
        }

        /// <summary>Destroys everything and forgets all state, as a new start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parentT == null)
                {
                    DestroyNow(go);
                }
            }
            objects = new List<GameObject>();
            all = new List<Component>();
            doomed.Clear();
            pendingLoad = asyncLoad = current = -1;
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = fixedTime = 0f;
            Input.Clear();
            Physics.contacts.Clear();
            PlayerPrefs.DeleteAll();
        }

        public static void Load(int index)
        {
            LoadNow(index);
        }

        public static void PressKey(KeyCode key)
        {
            Input.next.Add(key);
        }

        public static void Mouse(int button, bool down)
        {
            Input.next.Add((down ? "down" : "up") + button);
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.awoken))
            {
                Send(b, "OnApplicationPause", paused);
            }
        }

        /// <summary>Runs frames of the given length until the time has passed.</summary>
        public static void Run(float seconds, float frameTime = 1f / 30f)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += frameTime)
            {
                Frame(frameTime);
            }
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.unscaledTime += seconds;
            Input.NextFrame();
            StartPending();
            Time.time += Time.deltaTime;
            // Unity limits catch-up through Time.maximumDeltaTime. The stub instead runs at most
            // 17 fixed steps per frame, and the line after the loop drops any fixed time still
            // owed.
            for (int steps = 0; fixedTime + Time.fixedDeltaTime <= Time.time && steps < 17; steps++)
            {
                fixedTime += Time.fixedDeltaTime;
                float delta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.deltaTime = delta;
            }
            fixedTime = Math.Max(fixedTime, Time.time - Time.fixedDeltaTime);
            StartPending();
            Broadcast("Update");
            foreach (MonoBehaviour b in Behaviours())
            {
                RunTimers(b);
            }
            Broadcast("LateUpdate");
            foreach (AudioSource source in Live().SelectMany(g => g.components).OfType<AudioSource>().ToList())
            {
                source.Advance(seconds);
            }
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            DestroyDue();
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                LoadNow(index);
            }
            else if (asyncLoad >= 0 && frame > asyncFrame)
            {
                int index = asyncLoad;
                asyncLoad = -1;
                LoadNow(index);
            }
        }

        static void DestroyDue()
        {
            foreach (KeyValuePair<Object, float> d in doomed.ToList())
            {
                if (d.Value <= Time.time)
                {
                    doomed.Remove(d);
                    if (d.Key is GameObject go)
                    {
                        DestroyNow(go);
                    }
                    else if (d.Key is Component c && !(c is Transform))
                    {
                        DestroyComponent(c);
                    }
                }
            }
        }

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => s.Key == name);
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < scenes.Count ? scenes[index].Key : string.Empty;
        }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingLoad = index;
        }

        internal static AsyncOperation RequestLoadAsync(int index)
        {
            asyncLoad = index;
            asyncFrame = frame;
            return new AsyncOperation();
        }

        static void LoadNow(int index)
        {
            foreach (GameObject root in Roots())
            {
                if (!root.keep)
                {
                    DestroyNow(root);
                }
            }
            current = index;
            int first = all.Count;
            hold++;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                hold--;
            }
            foreach (MonoBehaviour b in all.Skip(first).OfType<MonoBehaviour>().ToList())
            {
                Wake(b);
            }
            // An object destroyed in Awake is gone before the scene's first Start.
            DestroyDue();
        }

        internal static void Register(GameObject go)
        {
            go.id = nextId++;
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => !g.destroyed && !g.transform.root.gameObject.asset);
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject g in Tree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return all.OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList();
        }

        internal static Component AddRaw(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            c.id = nextId++;
            if (c is RectTransform rect && go.components.Count > 0)
            {
                Transform old = go.transform;
                rect.localPosition = old.localPosition;
                rect.localRotation = old.localRotation;
                rect.parentT = old.parentT;
                rect.children.AddRange(old.children);
                rect.children.ForEach(t => t.parentT = rect);
                old.parentT?.children.Insert(old.parentT.children.IndexOf(old), rect);
                old.parentT?.children.Remove(old);
                go.components[0] = rect;
            }
            else
            {
                go.components.Add(c);
            }
            all.Add(c);
            return c;
        }

        /// <summary>Sends Awake, OnEnable and OnDisable as the objects below go change state.</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (MonoBehaviour b in Tree(go).SelectMany(g => g.components).OfType<MonoBehaviour>().OrderBy(b => b.id).ToList())
            {
                Wake(b);
            }
        }

        static void Wake(MonoBehaviour b)
        {
            if (hold > 0 || b.destroyed || b.gameObject.transform.root.gameObject.asset)
            {
                return;
            }
            bool live = b.gameObject.activeInHierarchy;
            if (live && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (!live)
            {
                b.routines.Clear();
            }
            bool on = live && b.enabled && b.awoken && !b.destroyed;
            if (on != b.on)
            {
                b.on = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
        }

        static void StartPending()
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.on && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        static void Broadcast(string message)
        {
            // Where is evaluated lazily, so a behaviour that an earlier one turned off is skipped.
            foreach (MonoBehaviour b in Behaviours().Where(b => b.on && b.started))
            {
                Send(b, message);
            }
        }

        static void RunTimers(MonoBehaviour b)
        {
            foreach (KeyValuePair<string, float> i in b.invokes.ToList())
            {
                if (i.Value <= Time.time && b.invokes.Remove(i) && !b.destroyed)
                {
                    Send(b, i.Key);
                }
            }
            foreach (MonoBehaviour.Routine r in b.routines.ToList())
            {
                if (r.frame < frame && r.scaledAt <= Time.time && r.realAt <= Time.unscaledTime && b.routines.Contains(r) && !b.destroyed)
                {
                    Step(b, r);
                }
            }
        }

        internal static void Step(MonoBehaviour b, MonoBehaviour.Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                more = false;
            }
            r.frame = frame;
            r.scaledAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : float.MinValue;
            r.realAt = r.body.Current is WaitForSecondsRealtime rt ? Time.unscaledTime + rt.seconds : float.MinValue;
            if (!more)
            {
                b.routines.Remove(r);
            }
        }

        /// <summary>Calls a message method found by name at any access level on the runtime type.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            string key = target.GetType().FullName + "." + message;
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[key] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            List<GameObject> tree = Tree(go).ToList();
            foreach (MonoBehaviour b in tree.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                Finish(b);
            }
            go.transform.parentT?.children.Remove(go.transform);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.RemoveAll(g => g.destroyed);
            all.RemoveAll(c => c.destroyed);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is MonoBehaviour b)
            {
                Finish(b);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            all.Remove(c);
        }

        static void Finish(MonoBehaviour b)
        {
            if (b.on)
            {
                b.on = false;
                Send(b, "OnDisable");
            }
            if (b.awoken && !b.destroyed)
            {
                Send(b, "OnDestroy");
            }
            b.routines.Clear();
            b.destroyed = true;
        }

        /// <summary>
        /// Copies a whole hierarchy; references inside it (fields, arrays, lists and [Serializable]
        /// classes) point at the copies.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (!source)
            {
                // Unity throws an ArgumentException with this message, while the stub only logs it
                // and returns null.
                Debug.LogError("The Object you want to instantiate is null.");
                return null;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            hold++;
            try
            {
                copy = CopyObject(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map.ToList())
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                if (place != null)
                {
                    copy.transform.position = place.Item1;
                    copy.transform.rotation = place.Item2;
                }
                if (parent)
                {
                    copy.transform.SetParent(parent, worldPositionStays);
                }
            }
            finally
            {
                hold--;
            }
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                map[c] = c is Transform && !(c is RectTransform) ? copy.transform : AddRaw(copy, c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CopyObject(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static readonly object Skip = new object();

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Non-public fields of project types are skipped even when they carry
                    // [SerializeField], so copies keep their initial values. Unity copies such
                    // fields on Instantiate.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(engine || f.IsPublic))
                    {
                        continue;
                    }
                    object value = Clone(f.GetValue(source), map);
                    if (value != Skip)
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static object Clone(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Clone(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Clone(item, map));
                }
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return Skip;
        }
    }
}
