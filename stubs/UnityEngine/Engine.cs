// The host side of the stand-in, not Unity's own API: it holds the scene, runs frames (Start,
// Update, coroutines, OnGUI, then the end of the frame's destroys and level load), delivers
// messages, copies objects for Instantiate, and lets the host register scenes and resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const double Epsilon = 1e-4;

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public int frame;
            public double time;
            public bool done;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static string pendingLevel;
        static int frameCount;

        /// <summary>Scene name -> the builder that Application.LoadLevel runs.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>Resource path -> the object that Resources.Load and LoadAll return.</summary>
        public static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();

        /// <summary>The objects in the scene now.</summary>
        public static IEnumerable<GameObject> Objects { get { return scene.ToArray(); } }

        /// <summary>A GameObject outside the scene (a prefab or a resource): Find skips it, it gets no messages and loads keep it.</summary>
        public static GameObject Asset(string name) { return new GameObject(name, true); }

        /// <summary>Runs 1/30 s frames for the given time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds * 30f - 1e-3); i > 0; i--) Frame(1f / 30f);
        }

        /// <summary>Runs one frame that lasts the given time.</summary>
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.now += Time.deltaTime;
            MonoBehaviour[] behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start", null, false);
                }
            foreach (MonoBehaviour b in behaviours)
                if (b.started && Runs(b)) Call(b, "Update", null, false);
            foreach (Routine r in routines.ToArray())
                if (!r.done && frameCount >= r.frame && Time.now + Epsilon >= r.time) Step(r);
            routines.RemoveAll(r => r.done);
            // OnGUI runs once a frame, after the coroutines. Unity calls it several times a frame,
            // for layout and for each GUI event.
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Runs(b)) Call(b, "OnGUI", null, false);
            EndOfFrame();
        }

        /// <summary>Empties the scene, the scenes, the resources and the coroutines; time goes back to 0, time scale to 1.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            scene.Clear();
            routines.Clear();
            doomed.Clear();
            Scenes.Clear();
            Resources.Clear();
            pendingLevel = null;
            frameCount = 0;
            Time.now = 0;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Application.loadedLevelName = "";
            GUI.lastBoxRect = default(Rect);
            GUI.lastBoxText = null;
            Gizmos.color = Color.white;
            Gizmos.lastSphereColor = default(Color);
            Gizmos.lastSphereCenter = Vector3.zero;
            Gizmos.lastSphereRadius = 0f;
        }

        static MonoBehaviour[] Behaviours()
        {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }

        static bool Runs(MonoBehaviour b) { return b.enabled && !b.destroyed && b.gameObject.Live; }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, double> d in doomed.ToArray())
                if (Time.now + Epsilon >= d.Value)
                {
                    doomed.Remove(d);
                    DestroyNow(d.Key);
                }
            if (pendingLevel == null) return;
            string level = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in scene.ToArray())
                if (!go.transform.root.gameObject.keepOnLoad) DestroyNow(go);
            Application.loadedLevelName = level;
            Scenes[level]();
        }

        internal static void LoadLevel(string name)
        {
            if (Scenes.ContainsKey(name)) pendingLevel = name;
            else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
        }

        internal static void Awake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.awoken) return;
            b.awoken = true;
            Call(b, "Awake", null, false);
        }

        internal static void ActivationChanged(GameObject go)
        {
            foreach (GameObject g in go.Subtree())
            {
                if (g.isAsset) continue;
                foreach (Component c in g.components.ToArray())
                {
                    // Only Awake and coroutine stops follow a change of activation. No OnEnable or
                    // OnDisable is sent, as Unity would send.
                    if (!g.activeInHierarchy) StopRoutines(c as MonoBehaviour, null);
                    else Awake(c);
                }
            }
        }

        static IEnumerable<GameObject> Subtree(this GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in child.gameObject.Subtree()) yield return g;
        }

        static MethodInfo Method(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[key] = found;
        }

        /// <summary>
        /// Calls the named method, whatever its access; one that returns IEnumerator runs as a
        /// coroutine. As in Unity, an exception is logged and the frame goes on.
        /// </summary>
        internal static object Call(MonoBehaviour b, string name, object value, bool coroutine)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { value } : null);
                if (coroutine && result is IEnumerator) StartRoutine(b, (IEnumerator)result, null);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return;
            // When no script has the method, nothing happens. Unity's SendMessage by default logs
            // an error when there is no receiver.
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Call(b, name, value, true);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            if (body == null) return null;
            Routine r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { r.done = true; return; }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                r.done = true;
                return;
            }
            // Only WaitForSeconds delays past the next frame, measured on scaled time. Any other
            // yielded value, a Coroutine included, resumes after next frame's Update, whereas
            // Unity makes a yielded Coroutine wait for that coroutine to finish.
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.frame = frameCount + 1;
            r.time = wait == null ? 0 : Time.now + wait.seconds;
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            if (owner == null) return;
            foreach (Routine r in routines)
                if (r.owner == owner && (name == null || r.name == name)) r.done = true;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if ((object)obj != null) doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.transform.SetParent(null);
                scene.Remove(go);
            }
            else if (component != null && !(component is Transform))
            {
                MonoBehaviour b = component as MonoBehaviour;
                // OnDisable is not sent before OnDestroy here, unlike Unity.
                if (b != null && b.awoken) Call(b, "OnDestroy", null, false);
                StopRoutines(b, null);
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Instantiate: copies a GameObject, or a component's GameObject returning the copy's
        /// component, with its children. Public fields are copied; those that point into the
        /// copied hierarchy point at the copy. Awake then runs on the copy.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : original as GameObject;
            if (source == null) return original.Copy();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            foreach (GameObject g in copy.Subtree())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) Awake(c);
            return component != null ? map[component] : copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            if (!source.activeSelf) copy.SetActive(false);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                {
                    Component made = (Component)Activator.CreateInstance(c.GetType());
                    copy.Attach(made);
                    map[c] = made;
                }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            // Every public, non-readonly field is copied by reference, apart from arrays, which
            // get a fresh array with remapped elements. Unity would also copy [SerializeField]
            // private fields, which here start at their defaults, and would serialize lists and
            // other values anew instead of sharing them.
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsInitOnly) continue;
                object value = f.GetValue(from);
                Array array = value as Array;
                if (array != null)
                {
                    Array copied = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copied.SetValue(Remap(array.GetValue(i), map), i);
                    value = copied;
                }
                f.SetValue(to, Remap(value, map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            return value is Object && map.TryGetValue((Object)value, out mapped) ? mapped : value;
        }
    }
}
