// Stand-in for the Unity engine's player loop: the scene tree, MonoBehaviour messages, coroutines,
// Invoke timers, Destroy, levels and prefabs. The console player (stubs/Player) drives it frame by
// frame and supplies the level and prefab tables, since the scenes themselves are not written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

[assembly: InternalsVisibleTo("Player")]
[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine
{
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal int yieldFrame;
        internal bool done;
    }

    internal sealed class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal double next;
        internal double repeat;
    }

    /// <summary>Runs continuations of the cloud SDK's tasks on the frame loop, in order.</summary>
    internal sealed class FrameScheduler : TaskScheduler
    {
        readonly Queue<Task> queue = new Queue<Task>();
        internal Thread thread;

        protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }
        protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }
        protected override bool TryExecuteTaskInline(Task task, bool previouslyQueued)
        {
            return Thread.CurrentThread == thread && TryExecuteTask(task);
        }

        internal void Drain()
        {
            while (true)
            {
                Task t;
                lock (queue) { if (queue.Count == 0) return; t = queue.Dequeue(); }
                TryExecuteTask(t);
            }
        }
    }

    public static class Engine
    {
        /// <summary>
        /// Each frame run here adds exactly this step, 1/32 s, to game time, with no clock
        /// involved, and Frame sends FixedUpdate exactly once per frame. In Unity the frame time
        /// varies, and FixedUpdate runs zero or more times a frame on its own fixed step (0.02 s by
        /// default). So the player's "wait 1" comes to 32 frames: ceil(1 / 0.03125) = 32, that is
        /// 31 in the loop plus the one after the command.
        /// </summary>
        internal const float Step = 1f / 32f;

        internal static readonly List<Transform> roots = new List<Transform>();
        static readonly List<Component> scripts = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<Component> pending;
        static readonly List<AsyncOperation> loaders = new List<AsyncOperation>();
        static readonly FrameScheduler scheduler = new FrameScheduler();

        internal static double time;
        internal static int frame;
        internal static string levelName = "";
        internal static string nextLevel;
        internal static AsyncOperation nextLevelOp;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool quit;

        /// <summary>For a level name, the lines "path: Script Script" of the objects it holds.</summary>
        internal static Func<string, string[]> LevelTable;
        /// <summary>For a prefab path, the lines "childPath: Script Script" of what it carries (root is "").</summary>
        internal static Func<string, string[]> PrefabTable;
        /// <summary>Folder that holds Resources/ (the data the game loads).</summary>
        internal static string ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>
        /// This is a fixed answer that changes only when code sets this field, as the player's net
        /// command does. Unity instead reports the device's actual connection.
        /// </summary>
        internal static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static bool QuitRequested { get { return quit; } }

        // ---------------------------------------------------------------- frames

        /// <summary>Runs one frame under the frame scheduler, then the task continuations it queued.</summary>
        internal static void RunFrame()
        {
            scheduler.thread = Thread.CurrentThread;
            Task t = Task.Factory.StartNew(Frame, CancellationToken.None, TaskCreationOptions.None, scheduler);
            scheduler.Drain();
            // Only Call and the coroutine steps catch what game code throws. An exception escaping
            // from anything else in Frame (DOTween's tick, say) skips the rest of that frame,
            // including its destroys and any level switch, and is logged only here after Drain.
            // Unity keeps such an error to the one callback that threw.
            if (t.IsFaulted) Debug.LogException(t.Exception.InnerException);
        }

        /// <summary>Runs an action on the frame loop (so its tasks continue there), then the continuations.</summary>
        internal static void RunOnLoop(Action action)
        {
            scheduler.thread = Thread.CurrentThread;
            Task t = Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, scheduler);
            scheduler.Drain();
            if (t.IsFaulted) Debug.LogException(t.Exception.InnerException);
        }

        static void Frame()
        {
            frame++;
            time += Step;
            StartPending();
            Broadcast("FixedUpdate");
            Broadcast("Update");
            DG.Tweening.DOTween.Tick();
            RunInvokes();
            RunLoaders();
            RunCoroutines();
            Broadcast("LateUpdate");
            keys.Clear();
            ProcessDestroy();
            if (nextLevel != null)
            {
                string name = nextLevel;
                AsyncOperation op = nextLevelOp;
                nextLevel = null;
                nextLevelOp = null;
                LoadLevelNow(name);
                if (op != null) { op.progress = 1f; op.isDone = true; }
            }
        }

        static void StartPending()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Component c in scripts.ToArray())
                {
                    if (c.started || !c.awoken || !Live(c)) continue;
                    c.started = true;
                    any = true;
                    object r = Call(c, "Start", null);
                    if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
                }
            }
        }

        static bool Live(Component c)
        {
            Behaviour b = c as Behaviour;
            return !c.destroyed && c.live && (b == null || b.enabled) && c.m_go.activeInHierarchy;
        }

        static void Broadcast(string message)
        {
            foreach (Component c in scripts.ToArray())
                if (c.started && Live(c) && Method(c.GetType(), message) != null) Call(c, message, null);
        }

        // ---------------------------------------------------------------- messages

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod) { m = mi; break; }
            methods[key] = m;
            return m;
        }

        /// <summary>Sends a message; an exception is logged, as the engine does, and the frame goes on.</summary>
        internal static object Call(Component c, string name, object arg)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Calls game code from the player (a touch handler, say), logging what it throws.</summary>
        internal static void Safe(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---------------------------------------------------------------- components and activity

        internal static Component NewComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.m_go = go;
            go.components.Add(c);
            if (!go.isAsset) scripts.Add(c);
            return c;
        }

        internal static void Wake(Component c)
        {
            if (c.m_go.isAsset) return;
            if (pending != null) { pending.Add(c); return; }
            if (!c.m_go.activeInHierarchy || c.awoken) return;
            c.awoken = true;
            Call(c, "Awake", null);
            Enable(c);
        }

        static void Enable(Component c)
        {
            Behaviour b = c as Behaviour;
            if (c.live || c.destroyed || (b != null && !b.enabled) || !c.m_go.activeInHierarchy) return;
            c.live = true;
            Call(c, "OnEnable", null);
        }

        static void Disable(Component c)
        {
            if (!c.live) return;
            c.live = false;
            Call(c, "OnDisable", null);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || b.m_go.isAsset) return;
            if (b.enabled) Enable(b); else Disable(b);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now || go.isAsset) return;
            foreach (GameObject g in Subtree(go))
            {
                if (g != go && !g.m_active) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (now)
                    {
                        if (!c.awoken) Wake(c); else Enable(c);
                    }
                    else
                    {
                        Disable(c);
                        StopCoroutines(c as MonoBehaviour);
                    }
                }
            }
        }

        static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(go.transform, list, true);
            return list;
        }

        // Children under an inactive child are left out when activity alone is followed.
        static void Collect(Transform t, List<GameObject> list, bool activeOnly)
        {
            list.Add(t.m_go);
            foreach (Transform c in t.children.ToArray())
                if (!activeOnly || c.m_go.m_active) Collect(c, list, activeOnly);
        }

        internal static void SetParent(Transform t, Transform parent)
        {
            if (t.m_parent == parent) return;
            bool was = t.m_go.activeInHierarchy;
            if (t.m_parent != null) t.m_parent.children.Remove(t); else roots.Remove(t);
            t.m_parent = parent;
            if (parent != null) parent.children.Add(t); else if (!t.m_go.isAsset) roots.Add(t);
            if (t.m_go.isAsset && parent != null && !parent.m_go.isAsset) MakeLive(t);
            ActiveChanged(t.m_go, was);
        }

        // An object first made as an asset (a blank child of a template) joins the scene.
        static void MakeLive(Transform t)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(t, list, false);
            foreach (GameObject g in list)
            {
                g.isAsset = false;
                foreach (Component c in g.components) scripts.Add(c);
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The flag is set on whatever object is given, root or child, with none of the warning
            // Unity gives for a non-root object. LoadLevelNow reads the flag only on roots, so a
            // flagged child is still destroyed with its root.
            if (go != null) go.keepOnLoad = true;
        }

        // ---------------------------------------------------------------- destroy

        internal static void Destroy(Object obj)
        {
            if (obj != null && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void ProcessDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed) continue;
                // A Transform falls through to the last branch and is only marked destroyed, with
                // no message and still attached. Unity refuses to destroy a Transform and logs an
                // error.
                GameObject go = obj as GameObject;
                if (go != null) DestroyNow(go);
                else if (obj is Component && !(obj is Transform))
                {
                    Component c = (Component)obj;
                    Disable(c);
                    // OnDestroy is sent here whether or not the component was ever awoken.
                    // DestroyNow below checks awoken first, and Unity calls OnDestroy only for
                    // components whose object was once active.
                    Call(c, "OnDestroy", null);
                    Forget(c);
                    c.m_go.components.Remove(c);
                }
                else obj.destroyed = true;
            }
        }

        internal static void DestroyNow(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(go.transform, list, false);
            foreach (GameObject g in list)
                foreach (Component c in g.components.ToArray())
                {
                    Disable(c);
                    if (c.awoken) Call(c, "OnDestroy", null);
                }
            Transform t = go.transform;
            if (t.m_parent != null) t.m_parent.children.Remove(t); else roots.Remove(t);
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components) Forget(c);
                g.destroyed = true;
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            scripts.Remove(c);
            StopCoroutines(c as MonoBehaviour);
            invocations.RemoveAll(i => i.owner == c);
        }

        // ---------------------------------------------------------------- coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.m_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            if (owner == null) return;
            foreach (Coroutine co in coroutines)
                if (co.owner == owner) co.done = true;
            coroutines.RemoveAll(co => co.owner == owner);
        }

        static bool Ready(Coroutine co)
        {
            object w = co.wait;
            if (frame <= co.yieldFrame) return false;
            if (w is WaitForSeconds) return time >= co.resumeAt - 1e-9;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is WWW) return ((WWW)w).isDone;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && Ready(co)) Advance(co);
            coroutines.RemoveAll(co => co.done);
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                // Whatever it waits for, a coroutine resumes on a later frame, not later in this one.
                co.wait = y;
                co.yieldFrame = frame;
                if (y is WaitForSeconds) co.resumeAt = time + ((WaitForSeconds)y).seconds;
                return;
            }
            co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            Invocation i = new Invocation();
            i.owner = owner;
            i.method = method;
            i.next = time + delay;
            i.repeat = repeat;
            invocations.Add(i);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == owner && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invocations.ToArray())
            {
                if (time < i.next - 1e-9 || !invocations.Contains(i)) continue;
                i.next += i.repeat;
                Call(i.owner, i.method, null);
            }
        }

        // ---------------------------------------------------------------- levels

        internal static void RunLoader(AsyncOperation op) { loaders.Add(op); }

        // A level loads to 90 % in half a second, then waits for its activation.
        static void RunLoaders()
        {
            foreach (AsyncOperation op in loaders.ToArray())
            {
                op.progress = Math.Min(0.9f, op.progress + Step * 1.8f);
                if (op.progress >= 0.9f && op.allowSceneActivation) op.Activate();
                if (op.isDone || Engine.nextLevelOp == op) loaders.Remove(op);
            }
        }

        internal static void LoadLevelNow(string name)
        {
            string[] lines = LevelTable == null ? null : LevelTable(name);
            if (lines == null)
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the level table.");
                return;
            }
            foreach (Transform t in roots.ToArray())
                if (!t.m_go.keepOnLoad) DestroyNow(t.m_go);
            levelName = name;
            pending = new List<Component>();
            foreach (string line in lines) Populate(null, line, false);
            FinishBatch();
        }

        static void FinishBatch()
        {
            List<Component> batch = pending;
            pending = null;
            foreach (Component c in batch.ToArray()) FillBlanks(c, batch);
            foreach (Component c in batch) Wake(c);
        }

        /// <summary>Makes the object a line names ("path: Script Script") and adds its scripts.</summary>
        static void Populate(Transform root, string line, bool asset)
        {
            int colon = line.IndexOf(':');
            string path = line.Substring(0, colon).Trim();
            Transform t = root;
            if (path.Length > 0)
            {
                string[] parts = path.Split(new[] { '/' }, 2);
                if (t == null)
                {
                    t = roots.Find(r => r.name == parts[0] && !r.destroyed);
                    if (t == null) t = new GameObject(parts[0]).transform;
                    if (parts.Length > 1) t = t.FindChild(parts[1]);
                }
                else t = t.FindChild(path);
            }
            foreach (string name in line.Substring(colon + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Type type = FindType(name);
                if (type == null) { Debug.LogError("Script '" + name + "' is not in the build."); continue; }
                Component c = NewComponent(t.m_go, type);
                if (!asset) pending.Add(c);
            }
        }

        internal static Type FindType(string name)
        {
            Type type;
            if (types.TryGetValue(name, out type)) return type;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in SafeTypes(a))
                    if ((t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)) type = t;
            types[name] = type;
            return type;
        }

        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
        }

        // ---------------------------------------------------------------- prefabs and instantiation

        internal static GameObject Prefab(string path)
        {
            GameObject go;
            if (prefabs.TryGetValue(path, out go)) return go;
            go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true);
            string[] lines = PrefabTable == null ? null : PrefabTable(path);
            if (lines != null) foreach (string line in lines) Populate(go.transform, line, true);
            prefabs[path] = go;
            return go;
        }

        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool outer = pending == null;
            if (outer) pending = new List<Component>();
            GameObject copy = Clone(src.transform, null, map).m_go;
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Value is Component) Remap((Component)kv.Value, map);
            if (outer) FinishBatch();
            return original is GameObject ? (Object)copy : (Object)map[original];
        }

        static Transform Clone(Transform src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.m_active = src.m_go.m_active;
            go.layer = src.m_go.layer;
            Transform t = go.transform;
            if (parent != null) { roots.Remove(t); t.m_parent = parent; parent.children.Add(t); }
            t.localPosition = src.localPosition;
            t.localRotation = src.localRotation;
            t.localScale = src.localScale;
            map[src.m_go] = go;
            map[src] = t;
            foreach (Component c in src.m_go.components)
            {
                if (c is Transform || c.destroyed) continue;
                // MemberwiseClone copies every field of the original, private and non-serialized
                // ones included; Remap then redirects references into the copied tree and copies
                // generic lists. Unity's Instantiate copies only serialized fields, so a
                // non-serialized field's value is not carried over to the copy there.
                Component n = (Component)CloneMember.Invoke(c, null);
                n.m_go = go;
                n.awoken = n.started = n.live = false;
                go.components.Add(n);
                scripts.Add(n);
                pending.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.children.ToArray())
                if (!child.destroyed) Clone(child, t, map);
            return t;
        }

        static readonly MethodInfo CloneMember = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // References into the copied tree point at the copies; lists are copied, as serialization would;
        // delegates (UIEventListener's handlers) are not serialized, so a copy has none.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    Object o = v as Object;
                    Object n;
                    if (v is Delegate) f.SetValue(c, null);
                    else if (o is object && map.TryGetValue(o, out n)) f.SetValue(c, n);
                    else if (v is IList && v.GetType().IsGenericType && !f.IsInitOnly)
                    {
                        IList copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in (IList)v) copy.Add(e is Object && map.ContainsKey((Object)e) ? map[(Object)e] : e);
                        f.SetValue(c, copy);
                    }
                }
        }

        // ---------------------------------------------------------------- blank fill

        /// <summary>
        /// Null serialized fields of a game script that hold engine objects get blank children named
        /// after the field (arrays get ten), standing in for what the scene or prefab would have held.
        /// </summary>
        static void FillBlanks(Component c, List<Component> batch)
        {
            Type own = c.GetType();
            if (own.Assembly == typeof(Engine).Assembly) return;
            for (Type type = own; type != null && type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray && IsEngineObject(ft.GetElementType()))
                    {
                        Array arr = Array.CreateInstance(ft.GetElementType(), 10);
                        for (int i = 0; i < 10; i++) arr.SetValue(Blank(c, f.Name + i, ft.GetElementType(), batch), i);
                        f.SetValue(c, arr);
                    }
                    else if (IsEngineObject(ft)) f.SetValue(c, Blank(c, f.Name, ft, batch));
                }
        }

        static bool IsEngineObject(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Object);
        }

        static Object Blank(Component owner, string name, Type type, List<Component> batch)
        {
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
                return (Object)Activator.CreateInstance(type);
            if (type == typeof(UIAtlas)) return NewComponent(new GameObject(name, true), type);
            GameObject go = new GameObject(name, owner.m_go.isAsset);
            SetParent(go.transform, owner.transform);
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform)) return go.transform;
            Component c = NewComponent(go, type);
            // A popup list in a scene holds at least one item; a blank one holds a blank item.
            if (c is UIPopupList) ((UIPopupList)c).items.Add("");
            batch.Add(c);
            return c;
        }

        // ---------------------------------------------------------------- lookups

        internal static GameObject FindActive(string path)
        {
            if (path.Contains("/"))
            {
                string[] parts = path.TrimStart('/').Split('/');
                foreach (Transform r in roots.ToArray())
                {
                    if (r.name != parts[0]) continue;
                    Transform t = Descend(r, parts, 1);
                    if (t != null) return t.m_go;
                }
                return null;
            }
            foreach (Transform r in roots.ToArray())
            {
                Transform t = Search(r, path);
                if (t != null) return t.m_go;
            }
            return null;
        }

        static Transform Descend(Transform t, string[] parts, int i)
        {
            if (!t.m_go.activeInHierarchy) return null;
            if (i == parts.Length) return t;
            foreach (Transform c in t.children)
                if (c.name == parts[i])
                {
                    Transform r = Descend(c, parts, i + 1);
                    if (r != null) return r;
                }
            return null;
        }

        static Transform Search(Transform t, string name)
        {
            if (!t.m_go.activeInHierarchy) return null;
            if (t.name == name) return t;
            foreach (Transform c in t.children)
            {
                Transform r = Search(c, name);
                if (r != null) return r;
            }
            return null;
        }
    }
}
