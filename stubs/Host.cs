// Stand-in for the Unity engine's player loop: what Unity does between the scripts. It loads the
// scene that the program built (Awake, OnEnable), runs frames (Start, FixedUpdate, Update, coroutines,
// Invoke, tweens, Destroy), clones objects, and prints and counts the exceptions the scripts throw,
// as Unity's console shows them. Not part of Unity's API: the program and tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame lasts exactly this much unscaled time, unlike Unity, where frame times vary
        /// from frame to frame.
        /// </summary>
        public const float FrameTime = 0.02f;

        /// <summary>Exceptions thrown in messages, and Debug.LogError calls, since the last Reset.</summary>
        public static int Errors;
        public static bool Loaded { get; private set; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();
        static double time, unscaledTime;

        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public readonly Coroutine handle = new Coroutine();
            public Coroutine waitFor;
            public double until;
            public bool realtime;
            public int frame;
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        /// <summary>The file PlayerPrefs are kept in; setting it loads what the file holds.</summary>
        public static string PrefsFile
        {
            get { return PlayerPrefs.file; }
            set { PlayerPrefs.file = value; PlayerPrefs.Load(); }
        }

        /// <summary>Empties the scene and the engine's state, as a new start of the program would.</summary>
        public static void Reset()
        {
            objects.Clear();
            pendingDestroy.Clear();
            routines.Clear();
            invokes.Clear();
            Loaded = false;
            Errors = 0;
            time = unscaledTime = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.keysDown.Clear();
            Input.touchList.Clear();
            PlayerPrefs.file = null;
            PlayerPrefs.values.Clear();
            DG.Tweening.DOTween.Clear();
            Unibill.Unibiller.Reset();
        }

        /// <summary>Holds the object outside the scene: not found, not updated; Instantiate gives a copy in the scene.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        /// <summary>Loads the scene made so far: Awake, then OnEnable, on every active object.</summary>
        public static void Load()
        {
            Loaded = true;
            Activate(new List<GameObject>(objects));
        }

        /// <summary>Runs frames of 0.02 s for the given seconds.</summary>
        public static void Step(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>A key pressed down in the next frame.</summary>
        public static void Key(KeyCode key) { Input.keysDown.Add(key); }

        /// <summary>A touch seen in the next frame.</summary>
        public static void Touch(Vector2 position, Vector2 delta, TouchPhase phase)
        {
            Input.touchList.Add(new Touch { position = position, deltaPosition = delta, phase = phase });
        }

        static void Frame()
        {
            Time.frameCount++;
            float dt = FrameTime * Time.timeScale;
            time += dt;
            unscaledTime += FrameTime;
            Time.time = (float)time;
            Time.unscaledTime = (float)unscaledTime;
            Time.unscaledDeltaTime = FrameTime;

            foreach (MonoBehaviour b in Behaviours(null))
            {
                if (b.started || !b.awoken || !b.isActiveAndEnabled || b.destroyed) continue;
                b.started = true;
                Call(b, Method(b.GetType(), "Start", 0), null);
            }
            // Here FixedUpdate runs exactly once a frame whenever timeScale is above zero. Unity
            // instead runs it once for each fixed step the scaled time has covered, so at
            // timeScale 0.5 it would run about every other frame.
            if (Time.timeScale > 0)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            Time.deltaTime = dt;
            Broadcast("Update");

            foreach (Routine r in new List<Routine>(routines))
            {
                if (r.handle.done) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.handle.done = true; continue; }
                if (r.frame >= Time.frameCount || (r.waitFor != null && !r.waitFor.done)) continue;
                if ((r.realtime ? unscaledTime : time) < r.until) continue;
                Advance(r);
            }
            routines.RemoveAll(r => r.handle.done);

            foreach (Invocation inv in new List<Invocation>(invokes))
            {
                if (!invokes.Contains(inv) || time < inv.due) continue;
                invokes.Remove(inv);
                // A name with no parameterless method is skipped silently here, while Unity logs
                // an error that the invoked method couldn't be called.
                if (!inv.owner.destroyed) Call(inv.owner, Method(inv.owner.GetType(), inv.method, 0), null);
            }

            DG.Tweening.DOTween.Update(dt, FrameTime);

            Input.keysDown.Clear();
            // Each key or touch given to Host is seen in exactly one frame, whereas a touch held
            // in Unity keeps appearing in Input.touches every frame until it ends.
            Input.touchList.Clear();
            DestroyPending();
        }

        static List<MonoBehaviour> Behaviours(string message)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (!InScene(go) || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && !b.destroyed && (message == null || Method(b.GetType(), message, 0) != null)) list.Add(b);
                }
            }
            return list;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours(message))
                if (!b.destroyed && b.isActiveAndEnabled && InScene(b.gameObject)) Call(b, Method(b.GetType(), message, 0), null);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        static bool InScene(GameObject go) { return !go.destroyed && !go.transform.root.gameObject.prefab; }

        static List<GameObject> Tree(GameObject go)
        {
            List<GameObject> list = new List<GameObject> { go };
            foreach (Transform child in go.transform.children) list.AddRange(Tree(child.gameObject));
            return list;
        }

        // Awake on every component not yet awake, then OnEnable on the enabled scripts.
        static void Activate(List<GameObject> list)
        {
            foreach (GameObject go in list)
            {
                if (!InScene(go) || !go.activeInHierarchy) continue;
                foreach (Component c in new List<Component>(go.components))
                {
                    if (c.awoken || c.destroyed || !go.activeInHierarchy) continue;
                    c.awoken = true;
                    if (c is MonoBehaviour) Call(c, Method(c.GetType(), "Awake", 0), null);
                }
            }
            foreach (GameObject go in list)
            {
                if (!InScene(go) || !go.activeInHierarchy) continue;
                foreach (Component c in new List<Component>(go.components))
                {
                    Behaviour b = c as Behaviour;
                    if (b == null || !b.awoken || b.enableSent || !b.isEnabled || b.destroyed || !go.activeInHierarchy) continue;
                    b.enableSent = true;
                    if (b is MonoBehaviour) Call(b, Method(b.GetType(), "OnEnable", 0), null);
                }
            }
        }

        static void Deactivate(List<GameObject> list)
        {
            foreach (GameObject go in list)
            {
                foreach (Component c in new List<Component>(go.components))
                {
                    Behaviour b = c as Behaviour;
                    if (b == null || !b.enableSent) continue;
                    b.enableSent = false;
                    if (b is MonoBehaviour) Call(b, Method(b.GetType(), "OnDisable", 0), null);
                }
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            if (!Loaded || !InScene(go)) { go.active = value; return; }
            if (value)
            {
                go.active = true;
                if (go.activeInHierarchy) Activate(Tree(go));
            }
            else
            {
                bool was = go.activeInHierarchy;
                List<GameObject> tree = Tree(go);
                go.active = false;
                if (was) Deactivate(tree);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.isEnabled == value) return;
            b.isEnabled = value;
            if (!Loaded || !InScene(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            if (value) Activate(new List<GameObject> { b.gameObject });
            else Deactivate(new List<GameObject> { b.gameObject });
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(go.transform)) ReplaceTransform(go, type);
                return go.transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            Fill(c, 0);
            if (Loaded && InScene(go) && go.activeInHierarchy) Activate(new List<GameObject> { go });
            return c;
        }

        static void ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.transform;
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.gameObject = go;
            t.lpos = old.lpos;
            t.lrot = old.lrot;
            t.lscale = old.lscale;
            t.parentTransform = old.parentTransform;
            if (t.parentTransform != null) t.parentTransform.children[t.parentTransform.children.IndexOf(old)] = t;
            foreach (Transform child in old.children)
            {
                child.parentTransform = t;
                t.children.Add(child);
            }
            go.components[go.components.IndexOf(old)] = t;
            go.transform = t;
            old.destroyed = true;
        }

        // What Unity's serializer keeps: public or [SerializeField] fields of serializable types
        // (every field of the stand-in's own parts), not [NonSerialized] or readonly ones.
        static List<FieldInfo> Serialized(Type type)
        {
            List<FieldInfo> fields;
            if (serialized.TryGetValue(type, out fields)) return fields;
            fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializable(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Host).Assembly) fields.Add(f);
                }
            }
            serialized[type] = fields;
            return fields;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Jagged arrays and nested lists pass this check, but Unity's serializer does not keep
            // arrays or lists whose elements are themselves arrays or lists.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // As Unity's loader does: null arrays, lists and serializable-class fields start as new empty ones.
        static void Fill(object o, int depth)
        {
            // Nesting stops after eight levels, shallower than Unity's serialization depth limit
            // of 10.
            if (depth > 7) return;
            foreach (FieldInfo f in Serialized(o.GetType()))
            {
                Type t = f.FieldType;
                if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) continue;
                object v = f.GetValue(o);
                if (v == null)
                {
                    v = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : New(t);
                    f.SetValue(o, v);
                }
                if (!t.IsArray && !t.IsGenericType) Fill(v, depth + 1);
            }
        }

        /// <summary>Instantiate: copies the whole hierarchy; references inside it point at the copy.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component[]> pairs = new List<Component[]>();
            Transform copy = CopyTree(root.transform, null, map, pairs);
            copy.name = root.name + "(Clone)";
            copy.localScale = root.transform.localScale;
            copy.position = position ?? root.transform.position;
            copy.rotation = rotation ?? root.transform.rotation;
            foreach (Component[] pair in pairs) CopyFields(pair[0], pair[1], map, 0);
            if (Loaded) Activate(Tree(copy.gameObject));
            return map[original];
        }

        static Transform CopyTree(Transform src, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject go = new GameObject(src.name);
            go.active = src.gameObject.active;
            if (src.GetType() != typeof(Transform)) ReplaceTransform(go, src.GetType());
            Transform t = go.transform;
            map[src.gameObject] = go;
            map[src] = t;
            t.lpos = src.lpos;
            t.lrot = src.lrot;
            t.lscale = src.lscale;
            if (src is RectTransform) ((RectTransform)t).sizeDelta = ((RectTransform)src).sizeDelta;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
            }
            foreach (Component c in src.gameObject.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                if (c is Behaviour) ((Behaviour)n).isEnabled = ((Behaviour)c).isEnabled;
                go.components.Add(n);
                map[c] = n;
                pairs.Add(new[] { c, n });
            }
            foreach (Transform child in src.children) CopyTree(child, t, map, pairs);
            return t;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Serialized(from.GetType())) f.SetValue(to, CloneValue(f.GetValue(from), map, depth));
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            Object o = v as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = v as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (depth > 7) return null;
            object result = New(v.GetType());
            IList list = v as IList;
            if (list != null)
            {
                foreach (object item in list) ((IList)result).Add(CloneValue(item, map, depth));
                return result;
            }
            CopyFields(v, result, map, depth + 1);
            return result;
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            List<Object> list = new List<Object>(pendingDestroy);
            pendingDestroy.Clear();
            foreach (Object obj in list)
            {
                if (obj.destroyed) continue;
                GameObject go = obj as GameObject;
                if (go == null)
                {
                    DestroyComponent((Component)obj);
                    continue;
                }
                List<GameObject> tree = Tree(go);
                if (go.activeInHierarchy) Deactivate(tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in new List<Component>(g.components)) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            }
        }

        static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.enableSent)
            {
                b.enableSent = false;
                Call(b, Method(b.GetType(), "OnDisable", 0), null);
            }
            if (c.awoken && c is MonoBehaviour) Call(c, Method(c.GetType(), "OnDestroy", 0), null);
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        /// <summary>Components of the type (or game objects) on active objects in the scene.</summary>
        internal static List<Object> FindAll(Type type, bool first)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in objects)
            {
                if (!InScene(go) || !go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) found.Add(go);
                else foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
                if (first && found.Count > 0) break;
            }
            return found;
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in new List<Component>(go.components))
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = value != null ? Method(c.GetType(), name, 1) ?? Method(c.GetType(), name, 0) : Method(c.GetType(), name, 0) ?? Method(c.GetType(), name, 1);
                // If no component has the method, nothing happens; Unity's default SendMessage
                // requires a receiver and logs an error when none is found.
                if (m != null) Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
            methods[key] = found;
            return found;
        }

        static void Call(Component c, MethodInfo m, object[] args)
        {
            if (m == null) return;
            try
            {
                IEnumerator routine = m.Invoke(c, args) as IEnumerator;
                if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, c.GetType().Name + "." + m.Name);
            }
        }

        /// <summary>Prints and counts an exception, as Unity's console does; the frame goes on.</summary>
        internal static void Report(Exception e, string where)
        {
            Errors++;
            Console.WriteLine("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        // Runs the routine to its next yield; a nested IEnumerator runs inside it.
        static void Advance(Routine r)
        {
            while (true)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Report(e, r.owner.GetType().Name + " coroutine");
                    r.handle.done = true;
                    return;
                }
                if (!moved)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { r.handle.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
                r.frame = Time.frameCount;
                r.waitFor = y as Coroutine;
                // Any yielded value other than an IEnumerator, a Coroutine or a wait object
                // resumes in the next frame's coroutine pass after Update. Unity resumes
                // WaitForEndOfFrame later in the same frame and WaitForFixedUpdate after the next
                // physics step.
                r.realtime = y is WaitForSecondsRealtime;
                r.until = y is WaitForSeconds ? time + ((WaitForSeconds)y).seconds
                    : r.realtime ? unscaledTime + ((WaitForSecondsRealtime)y).seconds : double.MinValue;
                return;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines) if (ReferenceEquals(r.owner, owner)) r.handle.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = time + delay });
        }
    }
}
