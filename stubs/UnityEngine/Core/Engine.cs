// The host driver of the engine stand-in (Unity itself is the host of the game's scripts): it registers scenes, steps frames and sends
// Unity's messages in Unity's order: Awake/OnEnable on creation, Start before the first Update, then FixedUpdate, Update, coroutines and
// Invoke, LateUpdate, end of frame, and Destroy at the end of the frame. An exception in a message is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Object> s_Live = new List<Object>();
        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static List<MonoBehaviour> s_Deferred;
        static float s_FixedAccumulator;

        internal class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;
        }

        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<Object> LiveObjects() { return s_Live.Where(o => !o.m_Destroyed).ToList(); }

        // The host tells the engine which code builds each scene's objects.
        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

        public static void Run(int frames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Step(deltaTime);
        }

        // Runs frames until the condition holds; false when maxFrames pass first.
        public static bool RunUntil(Func<bool> condition, int maxFrames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < maxFrames && !QuitRequested; i++)
            {
                if (condition()) return true;
                Step(deltaTime);
            }
            return condition();
        }

        public static void Step(float deltaTime = 1f / 60f)
        {
            try
            {
                Time.BeginFrame(deltaTime);
                SceneManagement.SceneManager.ProcessPending();
                ProcessDestroys(false);
                foreach (var b in Snapshot())
                    if (!b.m_Started && b.enabled && Alive(b)) { b.m_Started = true; Send(b, "Start"); }
                s_FixedAccumulator += Time.deltaTime;
                // At most eight FixedUpdate steps run in one frame, and any time left stays in the
                // accumulator for later frames; Unity bounds this catch-up by
                // Time.maximumDeltaTime rather than by a count of steps.
                for (int n = 0; s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && n < 8; n++)
                {
                    s_FixedAccumulator -= Time.fixedDeltaTime;
                    Time.s_InFixed = true;
                    foreach (var b in Snapshot()) if (Ticks(b)) Send(b, "FixedUpdate");
                    ResumeCoroutines(w => w is WaitForFixedUpdate);
                    Time.s_InFixed = false;
                }
                foreach (var b in Snapshot()) if (Ticks(b)) Send(b, "Update");
                RunInvokes();
                ResumeCoroutines(w => !(w is WaitForFixedUpdate) && !(w is WaitForEndOfFrame));
                foreach (var b in Snapshot()) if (Ticks(b)) Send(b, "LateUpdate");
                ResumeCoroutines(w => w is WaitForEndOfFrame);
                ProcessDestroys(true);
                Input.EndFrame();
            }
            finally
            {
                Time.s_InFixed = false;
            }
        }

        // Destroys every object, forgets scenes, time, input and quit, so that a test starts from an empty engine.
        public static void Reset()
        {
            foreach (var go in s_GameObjects.ToList())
                if (go.transform.m_Parent == null) DestroyNow(go);
            s_Live.Clear();
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_Scenes.Clear();
            s_FixedAccumulator = 0f;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
        }

        static List<MonoBehaviour> Snapshot() { return s_Behaviours.ToList(); }

        static bool Alive(MonoBehaviour b) { return !b.m_Destroyed && b.gameObject.activeInHierarchy; }

        static bool Ticks(MonoBehaviour b) { return b.m_Started && b.enabled && Alive(b); }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition);
                if (m != null) return m;
            }
            return null;
        }

        static MethodInfo Message(Type type, string name)
        {
            if (!s_Messages.TryGetValue(type, out var map)) s_Messages[type] = map = new Dictionary<string, MethodInfo>();
            if (!map.TryGetValue(name, out var m))
            {
                m = FindMethod(type, name);
                if (m != null && m.GetParameters().Length != 0) m = null;
                map[name] = m;
            }
            return m;
        }

        internal static void Send(Object target, string message)
        {
            MethodInfo m = Message(target.GetType(), message);
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, null);
                // Any message whose method returns an IEnumerator is started as a coroutine here,
                // Awake and Update included; Unity runs only some messages, such as Start, as
                // coroutines.
                if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            s_Behaviours.Add(b);
            if (!c.gameObject.activeInHierarchy) return;
            if (s_Deferred != null) { s_Deferred.Add(b); return; }
            Awaken(b);
        }

        static void Awaken(MonoBehaviour b)
        {
            if (b.m_Destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.m_Awoken) { b.m_Awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.m_OnEnableSent && !b.m_Destroyed && b.gameObject.activeInHierarchy) { b.m_OnEnableSent = true; Send(b, "OnEnable"); }
        }

        static void Disable(MonoBehaviour b)
        {
            if (!b.m_OnEnableSent) return;
            b.m_OnEnableSent = false;
            Send(b, "OnDisable");
        }

        // Builds objects (a scene, a copy) with Awake/OnEnable held until all of them exist, as Unity does for a loaded scene.
        internal static void Build(Action build)
        {
            bool outer = s_Deferred == null;
            if (outer) s_Deferred = new List<MonoBehaviour>();
            try { build(); }
            finally
            {
                if (outer)
                {
                    var list = s_Deferred;
                    s_Deferred = null;
                    foreach (var b in list) Awaken(b);
                }
            }
        }

        internal static void BehaviourEnabledChanged(Behaviour behaviour, bool enabled)
        {
            if (!(behaviour is MonoBehaviour b)) return;
            if (enabled) Awaken(b); else Disable(b);
        }

        internal static void HierarchyActivationChanged(GameObject root, bool active)
        {
            var behaviours = new List<MonoBehaviour>();
            CollectActive(root.transform, behaviours, true);
            foreach (var b in behaviours)
            {
                if (active) Awaken(b);
                else
                {
                    Disable(b);
                    StopCoroutines(b, c => true);
                }
            }
        }

        // The root is the object whose activeSelf just changed; below it, objects that are inactive themselves are left alone.
        static void CollectActive(Transform t, List<MonoBehaviour> list, bool root = false)
        {
            if (!root && !t.gameObject.m_ActiveSelf) return;
            list.AddRange(t.gameObject.m_Components.OfType<MonoBehaviour>());
            foreach (var c in t.m_Children.ToList()) CollectActive(c, list);
        }

        internal static void AddRequiredComponents(GameObject go, Type type)
        {
            // Only the first type named by each RequireComponent is added here, while Unity's
            // attribute can name up to three types and adds them all.
            foreach (RequireComponent attr in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (attr.m_Type0 != null && go.GetComponent(attr.m_Type0) == null && !attr.m_Type0.IsAbstract) go.AddComponent(attr.m_Type0);
            if (!(go.transform is RectTransform) && IsUiType(type)) Transform.ConvertToRect(go);
        }

        static bool IsUiType(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (t.FullName == "UnityEngine.EventSystems.UIBehaviour" || t.FullName == "UnityEngine.Canvas") return true;
            return false;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroys(bool endOfFrame)
        {
            var due = s_PendingDestroy.Where(p => p.Value <= Time.time || (!endOfFrame && p.Value <= Time.time + 1e-6f)).ToList();
            foreach (var p in due)
            {
                s_PendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                CollectTree(go.transform, all);
                if (go.activeInHierarchy)
                    foreach (var g in all)
                        if (g.activeInHierarchy) foreach (var b in g.m_Components.OfType<MonoBehaviour>()) Disable(b);
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToList()) DestroyComponent(c);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                foreach (var g in all)
                {
                    g.m_Destroyed = true;
                    s_GameObjects.Remove(g);
                    s_Live.Remove(g);
                }
            }
            else if (obj is Transform)
            {
                DestroyNow(((Transform)obj).gameObject);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && c.gameObject.activeInHierarchy) Disable(b);
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
                s_Live.Remove(obj);
                if (obj is ScriptableObject) { Send(obj, "OnDisable"); Send(obj, "OnDestroy"); }
            }
        }

        static void CollectTree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (var c in t.m_Children) CollectTree(c, list);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                StopCoroutines(b, x => true);
                s_Invokes.RemoveAll(i => i.target == b);
                if (b.m_Awoken) Send(b, "OnDestroy");
                s_Behaviours.Remove(b);
            }
            c.m_Destroyed = true;
            s_Live.Remove(c);
        }

        // ---- coroutines and invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName, m_Resumed = Time.frameCount };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in s_Coroutines.Where(c => c.m_Owner == owner && which(c)).ToList()) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            s_Coroutines.Remove(co);
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Advance(Coroutine co)
        {
            co.m_Wait = null;
            while (!co.m_Done && co.m_Stack.Count > 0)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                if (y is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
                co.m_Wait = y ?? s_NextFrame;
                return;
            }
            Finish(co);
        }

        static readonly object s_NextFrame = new object();

        static bool Ready(Coroutine co)
        {
            object w = co.m_Wait;
            if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
            if (w is CustomYieldInstruction c) return !c.keepWaiting;
            if (w is Coroutine other) return other.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        static void ResumeCoroutines(Func<object, bool> phase)
        {
            foreach (var co in s_Coroutines.ToList())
            {
                if (co.m_Done || !phase(co.m_Wait) || co.m_Resumed == Time.frameCount && !(co.m_Wait is WaitForEndOfFrame)) continue;
                if (!Ready(co)) continue;
                co.m_Resumed = Time.frameCount;
                Advance(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (var inv in s_Invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                if (!s_Invokes.Contains(inv)) continue;
                if (inv.repeat > 0f) inv.time += inv.repeat; else s_Invokes.Remove(inv);
                if (inv.target.m_Destroyed) continue;
                MethodInfo m = FindMethod(inv.target.GetType(), inv.method);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
                try { m.Invoke(inv.target, null); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            }
        }
    }
}
