// Stand-in for the Unity engine's object model (UnityEngine): not the engine, just enough of it for
// the game's scripts to run as Unity runs them. Objects, components and their lifecycle messages,
// Instantiate and Destroy, invokes and coroutines, scenes built by builders that the host registers,
// and the frame loop that the host (player/, tests/) steps through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            // worldPositionStays is ignored: Copy always parents with false, so the clone keeps
            // the original's local position under parent even where Unity, given true, would keep
            // its world position.
            return Engine.Copy(original, parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation is dropped; the clone is only moved to position.
            return Engine.Copy(original, null, position);
        }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // The root of the target's hierarchy is kept even when target is a child, where Unity
            // keeps only root objects and warns for others.
            Engine.kept.Add(Engine.ObjectOf(target).Root);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.roots.ToList().SelectMany(r => r.GetComponentsInChildren<T>()).FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; }

        /// <summary>A new object is a root of the loaded scene; Engine.Asset makes it an asset.</summary>
        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.roots.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        internal bool Live => !destroyed && !Engine.building && Engine.roots.Contains(Root);

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && Live && activeInHierarchy)
            {
                Engine.Wake(behaviour);
            }
            return component;
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            // Deactivating sends no OnDisable here, as Unity would for each enabled behaviour.
            if (!wasActive && activeInHierarchy && Live)
            {
                Engine.Wake(this);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return new T[0];
            }
            return components.OfType<T>()
                .Concat(transform.children.ToList().SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive)))
                .ToArray();
        }

        public T GetComponentInParent<T>()
        {
            var here = GetComponent<T>();
            return here != null || transform.parent == null ? here : transform.parent.gameObject.GetComponentInParent<T>();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // World position here is the sum of the local positions up the chain, ignoring the
            // parents' scale and rotation that Unity applies.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                Engine.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends neither OnEnable nor OnDisable, unlike Unity's
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.time + time, rate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.invokes.Exists(i => i.owner == this && i.method == methodName);
        }

        /// <summary>Runs to its first yield now, then resumes each frame (after a WWW once it is done).</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever the routine yields, it resumes next frame, except a WWW still loading;
            // Unity waits on yield instructions such as WaitForSeconds or a nested coroutine, and
            // will not start one on an inactive object.
            if (routine.MoveNext())
            {
                Engine.coroutines.Add((this, routine));
            }
        }
    }

    /// <summary>
    /// The host's side of the engine: time goes on in frames of FrameLength seconds, and each Frame
    /// runs pending Starts, Update, due invokes and coroutines, then end-of-frame destroys and scene
    /// loads, whose objects are started before the frame ends.
    /// </summary>
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public double rate;
        }

        public const float FrameLength = 0.02f;

        internal static double time;
        internal static bool building;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();

        /// <summary>Set by Application.Quit: the host ends its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The active objects of the loaded scenes, roots first.</summary>
        public static IEnumerable<GameObject> ActiveObjects => roots.ToList().SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return go.activeSelf ? go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)).Prepend(go) : Enumerable.Empty<GameObject>();
        }

        static IEnumerable<MonoBehaviour> Behaviours => ActiveObjects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Makes an object an asset (a prefab): it belongs to no scene, gets no messages and outlives loads.</summary>
        public static GameObject Asset(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        public static void Frame()
        {
            time += FrameLength;
            StartPending();
            foreach (var b in Behaviours.Where(b => b.started && Runs(b)))
            {
                Send(b, "Update");
            }
            foreach (var i in invokes.ToList().Where(i => i.due <= time + 1e-6))
            {
                if (!invokes.Contains(i))
                {
                    continue;
                }
                if (i.rate < 0 || i.owner.destroyed)
                {
                    invokes.Remove(i);
                }
                else
                {
                    i.due += i.rate;
                }
                if (!i.owner.destroyed)
                {
                    Call(i.owner, i.method);
                }
            }
            foreach (var c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                }
                else if (!(c.routine.Current is WWW www && !www.isDone) && !Step(c.routine))
                {
                    coroutines.Remove(c);
                }
            }
            foreach (var obj in destroyQueue.ToList())
            {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
            Input.keysDown.Clear();
            SceneManager.LoadPending();
            StartPending();
        }

        /// <summary>Start for each live behaviour that has not had it: a scene loaded at the end of a frame is started before input.</summary>
        static void StartPending()
        {
            foreach (var b in Behaviours.Where(b => !b.started && Runs(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        static bool Runs(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        /// <summary>The application is paused or resumed: every live behaviour gets OnApplicationPause.</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in Behaviours)
            {
                Send(b, "OnApplicationPause", paused);
            }
        }

        /// <summary>
        /// Ends this run of the game and starts it fresh, as a restart of the application does:
        /// every object is gone and the saved preferences are read again.
        /// </summary>
        public static void Restart()
        {
            kept.Clear();
            foreach (var root in roots.ToList())
            {
                DestroyNow(root);
            }
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
            QuitRequested = false;
            SceneManager.Reset();
            PlayerPrefs.Load();
            EazyTools.SoundManager.SoundManager.globalVolume = 1f;
        }

        internal static GameObject ObjectOf(Object obj) => obj is Component c ? c.gameObject : (GameObject)obj;

        /// <summary>
        /// No OnDisable or OnDestroy is sent to the destroyed behaviours, which Unity sends before
        /// removing them.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            var go = (GameObject)obj;
            if (go.destroyed)
            {
                return;
            }
            foreach (var child in go.transform.children.ToList())
            {
                DestroyNow(child.gameObject);
            }
            go.transform.SetParent(null);
            roots.Remove(go);
            kept.Remove(go);
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
        }

        /// <summary>Awake (once) and OnEnable for the behaviours of a live object that became active, then its children.</summary>
        internal static void Wake(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                Wake(b);
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (!go.destroyed && child.gameObject.activeSelf)
                {
                    Wake(child.gameObject);
                }
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.destroyed && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (!b.destroyed && b.enabled)
            {
                Send(b, "OnEnable");
            }
        }

        /// <summary>
        /// Instantiate: a deep copy of the hierarchy, in which every reference into the original
        /// (serialized fields and the listeners on UnityEvents) points into the copy.
        /// </summary>
        internal static T Copy<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(ObjectOf(original), map);
            copy.name += "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            if (copy.Live && copy.activeInHierarchy)
            {
                Wake(copy);
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform.GetType());
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly)
                    {
                        // Values that are not Objects or UnityEvents are assigned as they are, so
                        // a list or array field is shared by original and clone, where Unity's
                        // serialization gives the clone its own copy.
                        f.SetValue(target, Remap(f.GetValue(source), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped))
            {
                return mapped;
            }
            if (value is Events.UnityEventBase e)
            {
                return e.Copy(target => target is Object t && map.TryGetValue(t, out var m) ? m : target);
            }
            return value;
        }

        static bool Step(IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
        }

        static MethodInfo Find(Type type, string method, int parameters)
        {
            for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == parameters);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>A message: the method is called when the behaviour has one, as Unity does.</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = Find(b.GetType(), message, args.Length);
            if (m != null)
            {
                // The return value is dropped, so a Start written as an IEnumerator only builds
                // its iterator and none of its body runs, while Unity runs it as a coroutine.
                Run(b, m, args);
            }
        }

        /// <summary>An invoke by name: a missing method is an error, as Unity logs it.</summary>
        static void Call(MonoBehaviour b, string method)
        {
            var m = Find(b.GetType(), method, 0);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            Run(b, m, new object[0]);
        }

        static void Run(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
