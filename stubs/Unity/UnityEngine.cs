// Stand-in for the Unity engine's object model and player loop: objects in a hierarchy with active
// flags, components with Awake/Start/Update/OnApplicationPause/OnDestroy called by name, coroutines,
// Instantiate of prefabs, Find, and delivery of the phone's UnitySendMessage. Not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || ((a is null || a.destroyed) && (b is null || b.destroyed));
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Destruction happens here at once, OnDestroy included, while Unity's Destroy takes effect
        /// only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null) return;
            go.transform.SetParent(null);
            Engine.roots.Remove(go);
            foreach (GameObject g in go.Tree())
            {
                foreach (Component c in g.components) { c.Send("OnDestroy"); c.destroyed = true; }
                g.destroyed = true;
            }
        }

        /// <summary>
        /// Only a GameObject is accepted, so passing a component throws InvalidCastException,
        /// whereas Unity clones the component's whole object and returns the copy's component.
        /// </summary>
        public static Object Instantiate(Object original) { return Engine.Copy((GameObject)original); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.roots.SelectMany(r => r.Tree()).Where(g => g.activeInHierarchy)
                .Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        internal bool active = true;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !asset && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is sent.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake(this);
        }

        /// <summary>
        /// Awake waits here for the first Frame, where Unity sends it as soon as the component is
        /// added to an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (Engine.loaded && activeInHierarchy) c.Awake();
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        /// <summary>The active object of that name in the scene, depth first; null if none.</summary>
        public static GameObject Find(string name)
        {
            return Engine.roots.SelectMany(r => r.Tree()).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Tree()) yield return g;
        }
    }

    public class Component : Object
    {
        GameObject owner;
        internal bool awake, started;
        public GameObject gameObject { get { return owner; } internal set { owner = value; name = value.name; } }
        public Transform transform { get { return owner.transform; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

        internal Component Clone() { return (Component)MemberwiseClone(); }

        internal void Awake()
        {
            if (awake) return;
            awake = true;
            Send("Awake");
        }

        /// <summary>Calls the most derived method of that name and argument count, as Unity's messages do.</summary>
        internal bool Send(string method, params object[] args)
        {
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                try { m.Invoke(this, args); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
                return true;
            }
            return false;
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            if (c.Step()) Engine.coroutines.Add(c);
            return c;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;

        /// <summary>Runs to the next yield; false when the routine ended or threw.</summary>
        internal bool Step()
        {
            // Only a pending WWW holds a routine back. Any other yielded value, WaitForEndOfFrame
            // included, resumes at the next frame's coroutine step rather than when Unity would
            // schedule it.
            if (routine.Current is WWW www && !www.isDone) return true;
            try { return routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); return false; }
        }
    }

    public class WaitForEndOfFrame { }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;
        /// <summary>
        /// Only the parent's offset is added; Unity also applies the parent's rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        /// <summary>
        /// The local position is kept, so the world position moves, while Unity's SetParent keeps
        /// the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parent == null) Engine.roots.Remove(gameObject); else parent.children.Remove(this);
            parent = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.asset) Engine.roots.Add(gameObject);
        }
    }

    /// <summary>
    /// The host's side of the engine: the scene's roots, the player loop that the example and the
    /// tests call frame by frame, application pause, and the phone's messages to named objects.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Queue<string[]> messages = new Queue<string[]>();
        internal static bool loaded;

        public static List<GameObject> Roots() { return roots.ToList(); }

        /// <summary>Takes an object and its children out of the scene, as a prefab asset that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            go.asset = true;
            return go;
        }

        /// <summary>Empties the scene and the clock, for a new scene.</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToList()) Object.Destroy(g);
            coroutines.Clear();
            messages.Clear();
            DG.Tweening.Tweener.tweens.Clear();
            loaded = false;
            Time.time = 0;
        }

        /// <summary>What the phone's UnitySendMessage does: the named object's method gets the text on the next frame.</summary>
        public static void SendMessage(string objectName, string method, string text)
        {
            lock (messages) messages.Enqueue(new[] { objectName, method, text });
        }

        /// <summary>One frame: messages, Awake on load, Start, Update, coroutines, tweens; then the clock moves on.</summary>
        public static void Frame()
        {
            string[][] pending;
            lock (messages) { pending = messages.ToArray(); messages.Clear(); }
            foreach (string[] m in pending)
            {
                GameObject target = GameObject.Find(m[0]);
                if (target == null) Debug.Log("SendMessage: no active object " + m[0]);
                else foreach (Component c in target.components.ToList()) c.Send(m[1], m[2]);
            }
            if (!loaded)
            {
                loaded = true;
                foreach (GameObject r in roots.ToList()) Wake(r);
            }
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour b in live)
                if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; b.Send("Start"); }
            // Update is the only per-frame message; LateUpdate and FixedUpdate are never sent,
            // unlike in Unity.
            foreach (MonoBehaviour b in live)
                if (b.gameObject.activeInHierarchy) b.Send("Update");
            // As in Unity, a coroutine ends with its object's deactivation.
            foreach (Coroutine c in coroutines.ToList())
                if (!c.owner.gameObject.activeInHierarchy || !c.Step()) coroutines.Remove(c);
            DG.Tweening.Tweener.Step(Time.deltaTime);
            Time.time += Time.deltaTime;
        }

        /// <summary>OnApplicationPause(pause) to every active behaviour, as when the phone leaves or returns to the app.</summary>
        public static void Pause(bool pause)
        {
            foreach (MonoBehaviour b in Live()) b.Send("OnApplicationPause", pause);
        }

        static List<MonoBehaviour> Live()
        {
            return roots.ToList().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(false)).ToList();
        }

        internal static void Wake(GameObject go)
        {
            if (!loaded || !go.activeInHierarchy) return;
            foreach (GameObject g in go.Tree())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) c.Awake();
        }

        /// <summary>Copies a hierarchy with its components; references inside it point at the copy, which wakes at once.</summary>
        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(original, map);
            foreach (object o in map.Values)
            {
                if (!(o is Component c)) continue;
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v != null && map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
                    }
            }
            roots.Add(copy);
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name);
            roots.Remove(copy);
            copy.active = original.activeSelf;
            map[original] = copy;
            map[original.transform] = copy.transform;
            // Rotation is not copied, so the copy has a default rotation, where Unity's copy keeps
            // the original's.
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // Every field is copied, and lists stay shared with the original, whereas Unity
                // copies only serialized fields and duplicates their contents.
                Component clone = c.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }
    }
}
