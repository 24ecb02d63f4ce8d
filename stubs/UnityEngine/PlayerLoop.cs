// Plain stand-in for Unity's player loop: the object registry, the lifecycle messages called by
// name (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy),
// coroutines, Invoke, deferred Destroy and scene switching, on simulated frames. Not the real
// engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs simulated frames over a registry of objects and scripts. Each Frame advances the
    /// clocks, applies a queued scene load and calls Start on newly ready scripts, then runs the
    /// FixedUpdate steps, Update, due Invoke calls, coroutines, LateUpdate and end-of-frame
    /// coroutines, and last the queued destroys. Lifecycle messages are found by name through
    /// reflection and cached, and the per-frame ones are compiled into delegates for each script
    /// type. Refresh keeps each script's awoken and enabledState flags in step with its object's
    /// activity, and holds Awake and OnEnable back while suspend is above zero, so LoadNow and
    /// Cloner raise suspend while they build objects and then refresh them together. Each coroutine
    /// keeps a stack of enumerators, so a yielded enumerator runs nested inside it, and Due resumes
    /// a coroutine when its wait matches the current frame phase.
    /// </summary>
    internal sealed class SceneData
    {
        public readonly string name;
        public SceneData(string name) { this.name = name; }
    }

    internal static class Engine
    {
        internal const double Tolerance = 1e-5;

        // registry (creation order)
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<KeyValuePair<Object, double>> timedDestroy = new List<KeyValuePair<Object, double>>();

        // scenes
        internal static readonly Dictionary<int, KeyValuePair<string, Action>> registeredScenes = new Dictionary<int, KeyValuePair<string, Action>>();
        internal static SceneData activeScene = new SceneData("");
        internal static SceneData ddolScene = new SceneData("DontDestroyOnLoad");
        internal static SceneData prefabScene = new SceneData("");
        internal static int? pendingLoad;
        /// <summary>While above 0, Awake and OnEnable wait (scene build, Instantiate's copying).</summary>
        internal static int suspend;

        // time
        internal static double time, realtime, fixedTime, fixedAccum;
        internal static float deltaTime, unscaledDeltaTime, timeScale = 1f;
        internal static float? fixedDeltaSetting;
        internal static int frameCount;
        internal static bool inFixed, inEndOfFrame;
        /// <summary>
        /// With no fixedDeltaSetting the fixed step equals the frame time, whereas Unity's fixed
        /// timestep defaults to 0.02 seconds.
        /// </summary>
        internal static float FixedDelta => fixedDeltaSetting ?? EngineHost.FrameTime;

        // ---- messages by name ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>An instance method declared on the script classes (any visibility, inherited too).</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount) { found = m; break; }
                    if (n == 0 && argCount == 1) found = m;
                }
            }
            methodCache[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour b, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = FindMethod(b.GetType(), name, withArg ? 1 : 0);
            if (m == null) return null;
            try { return m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, b); }
            catch (ArgumentException e) { Debug.LogException(e, b); }
            return null;
        }

        internal static bool SendByName(MonoBehaviour b, string name, object arg)
        {
            if (FindMethod(b.GetType(), name, 1) == null) return false;
            Call(b, name, arg, true);
            return true;
        }

        // ---- lifecycle ----
        /// <summary>Brings a script's Awake/OnEnable/OnDisable state in line with its object's activity.</summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed || b.go is null) return;
            bool active = b.go.activeInHierarchy;
            if (!active) StopCoroutines(b);
            if (active && !b.awoken)
            {
                if (suspend > 0) return;
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed) return;
                active = b.go.activeInHierarchy;
            }
            bool want = active && b.awoken && b.enabledFlag;
            if (want && !b.enabledState)
            {
                if (suspend > 0) return;
                b.enabledState = true;
                Call(b, "OnEnable");
            }
            else if (!want && b.enabledState)
            {
                b.enabledState = false;
                Call(b, "OnDisable");
            }
        }

        internal static void RefreshObjects(IEnumerable<GameObject> list)
        {
            foreach (GameObject g in list.ToArray())
            {
                if (g.destroyed) continue;
                foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b) Refresh(b); else if (c is AudioSource a) a.Awake();
            }
        }

        internal static void RefreshHierarchy(GameObject root) => RefreshObjects(root.Subtree(true));

        static bool Ready(MonoBehaviour b) => b.started && b.enabledState && !b.destroyed;

        // Per-frame messages go through compiled delegates cached per script type (reflection
        // Invoke and name lookups are slow over long runs).
        internal sealed class MessageTable { public Action<MonoBehaviour> fixedUpdate, update, lateUpdate; }
        static readonly Dictionary<Type, MessageTable> tables = new Dictionary<Type, MessageTable>();
        static MessageTable Table(MonoBehaviour b)
        {
            if (b.messages != null) return b.messages;
            Type type = b.GetType();
            if (!tables.TryGetValue(type, out MessageTable t))
                tables[type] = t = new MessageTable { fixedUpdate = Compile(type, "FixedUpdate"), update = Compile(type, "Update"), lateUpdate = Compile(type, "LateUpdate") };
            return b.messages = t;
        }
        static Action<MonoBehaviour> Compile(Type type, string name)
        {
            MethodInfo m = FindMethod(type, name, 0);
            if (m == null) return null;
            if (m.GetParameters().Length != 0 || m.ReturnType != typeof(void)) return b => Call(b, name);
            var p = System.Linq.Expressions.Expression.Parameter(typeof(MonoBehaviour), "b");
            var call = System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Convert(p, m.DeclaringType), m);
            return System.Linq.Expressions.Expression.Lambda<Action<MonoBehaviour>>(call, p).Compile();
        }

        static void RunMessage(Func<MessageTable, Action<MonoBehaviour>> pick)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!Ready(b)) continue;
                Action<MonoBehaviour> a = pick(Table(b));
                if (a == null) continue;
                try { a(b); }
                catch (Exception e) { Debug.LogException(e, b); }
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started || !b.awoken || !b.enabledState || b.destroyed || pendingDestroy.Contains(b) || pendingDestroy.Contains(b.go)) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e);
            }
        }

        // ---- the frame ----
        internal static void Frame()
        {
            frameCount++;
            unscaledDeltaTime = EngineHost.FrameTime;
            // deltaTime is never clamped here; Unity caps it at Time.maximumDeltaTime.
            deltaTime = EngineHost.FrameTime * timeScale;
            time += deltaTime; realtime += unscaledDeltaTime;
            Input.BeginFrame();

            if (pendingLoad.HasValue) { int index = pendingLoad.Value; pendingLoad = null; LoadNow(index); }
            RunStarts();

            fixedAccum += deltaTime;
            int steps = 0;
            while (fixedAccum >= FixedDelta - Tolerance && FixedDelta > 0 && steps < 10)
            {
                fixedAccum -= FixedDelta; steps++; fixedTime += FixedDelta;
                inFixed = true;
                try { RunMessage(t => t.fixedUpdate); } finally { inFixed = false; }
            }
            // After ten fixed steps in one frame the leftover time is dropped; Unity has no such
            // step count and bounds catch-up only through Time.maximumDeltaTime.
            if (steps == 10) fixedAccum = 0;

            RunMessage(t => t.update);
            RunInvokes();
            RunCoroutines(Coroutine.Wait.NextFrame);
            RunMessage(t => t.lateUpdate);
            inEndOfFrame = true;
            try { RunCoroutines(Coroutine.Wait.EndOfFrame); } finally { inEndOfFrame = false; }
            ProcessDestroys();
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(e => e.cancelled);
            Input.EndFrame();
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (b.destroyed || !b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = b };
            co.stack.Push(routine);
            b.coroutines.Add(co);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            co.done = true;
            co.owner.coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in b.coroutines.ToArray()) Stop(c);
        }

        static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    Stop(co);
                    // Coroutines waiting on this one continue in the same frame, as in Unity.
                    foreach (Coroutine w in coroutines.ToArray())
                        if (!w.done && w.wait == Coroutine.Wait.Routine && ReferenceEquals(w.waitFor, co)) Resume(w);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, co.owner); Stop(co); return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is WaitForSecondsRealtime)) { co.stack.Push(nested); continue; }
                co.waitFrame = frameCount;
                co.waitFor = null;
                switch (y)
                {
                    case WaitForSeconds w: co.wait = Coroutine.Wait.Scaled; co.waitUntil = time + w.seconds; break;
                    case WaitForSecondsRealtime r: co.wait = Coroutine.Wait.Realtime; co.waitUntil = realtime + r.waitTime; break;
                    case WaitForEndOfFrame _: co.wait = Coroutine.Wait.EndOfFrame; if (inEndOfFrame) co.waitFrame++; break;
                    case Coroutine c: co.wait = Coroutine.Wait.Routine; co.waitFor = c; break;
                    default: co.wait = Coroutine.Wait.NextFrame; break;
                }
                return;
            }
        }

        static bool Due(Coroutine co, Coroutine.Wait phase)
        {
            switch (co.wait)
            {
                case Coroutine.Wait.EndOfFrame: return phase == Coroutine.Wait.EndOfFrame && frameCount >= co.waitFrame;
                case Coroutine.Wait.Routine: return phase == Coroutine.Wait.NextFrame && (co.waitFor.done || co.waitFor.owner.destroyed);
                case Coroutine.Wait.Scaled: return phase == Coroutine.Wait.NextFrame && frameCount > co.waitFrame && time >= co.waitUntil - Tolerance;
                case Coroutine.Wait.Realtime: return phase == Coroutine.Wait.NextFrame && frameCount > co.waitFrame && realtime >= co.waitUntil - Tolerance;
                default: return phase == Coroutine.Wait.NextFrame && frameCount > co.waitFrame;
            }
        }

        static void RunCoroutines(Coroutine.Wait phase)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (!co.done && Due(co, phase)) Resume(co);
        }

        // ---- Invoke ----
        internal static void CancelInvokes(MonoBehaviour b)
        {
            foreach (InvokeEntry e in invokes) if (ReferenceEquals(e.owner, b)) e.cancelled = true;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled) continue;
                if (e.owner.destroyed) { e.cancelled = true; continue; }
                if (frameCount <= e.frame || time < e.at - Tolerance) continue;
                e.cancelled = true;
                if (FindMethod(e.owner.GetType(), e.method, 0) == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); continue; }
                Call(e.owner, e.method);
            }
        }

        // ---- destruction ----
        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                for (int i = timedDestroy.Count - 1; i >= 0; i--)
                {
                    if (timedDestroy[i].Value > time + Tolerance) continue;
                    pendingDestroy.Add(timedDestroy[i].Key);
                    timedDestroy.RemoveAt(i);
                }
                if (pendingDestroy.Count == 0) break;
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject go)
            {
                List<GameObject> all = go.Subtree(true).ToList();
                List<MonoBehaviour> scripts = all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
                foreach (MonoBehaviour b in scripts)
                {
                    StopCoroutines(b); CancelInvokes(b);
                    if (b.enabledState) { b.enabledState = false; Call(b, "OnDisable"); }
                }
                foreach (MonoBehaviour b in scripts) if (b.awoken && !b.destroyed) Call(b, "OnDestroy");
                if (go.transform.parentT != null) { go.transform.parentT.children.Remove(go.transform); go.transform.parentT = null; }
                foreach (GameObject g in all) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
                objects.RemoveAll(g => g.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    StopCoroutines(b); CancelInvokes(b);
                    if (b.enabledState) { b.enabledState = false; Call(b, "OnDisable"); }
                    if (b.awoken) Call(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.go?.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- scenes ----
        internal static void LoadNow(int buildIndex)
        {
            if (!registeredScenes.TryGetValue(buildIndex, out var entry))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && g.sceneData != ddolScene && g.sceneData != prefabScene) DestroyNow(g);
            activeScene = new SceneData(entry.Key);
            suspend++;
            try { entry.Value?.Invoke(); }
            finally { suspend--; }
            RefreshObjects(objects);
        }

        // ---- finding ----
        /// <summary>Objects of the loaded scenes and DontDestroyOnLoad (never prefab templates), scene ones first.</summary>
        internal static IEnumerable<GameObject> Roots()
        {
            GameObject[] all = objects.Where(g => !g.destroyed && g.transform.parentT == null && g.sceneData != prefabScene).ToArray();
            return all.Where(g => g.sceneData != ddolScene).Concat(all.Where(g => g.sceneData == ddolScene));
        }

        internal static IEnumerable<GameObject> LiveObjects(bool includeInactive) => Roots().SelectMany(r => r.Subtree(includeInactive));

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject g in LiveObjects(includeInactive).ToArray())
            {
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject FindByPath(string path, bool includeInactive)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool rootOnly = path.StartsWith("/");
            string[] segs = path.Trim('/').Split('/');
            foreach (GameObject g in LiveObjects(includeInactive))
            {
                if (g.name != segs[0] || (rootOnly && g.transform.parentT != null)) continue;
                Transform t = g.transform;
                for (int i = 1; i < segs.Length && t != null; i++)
                {
                    Transform next = null;
                    foreach (Transform c in t.children) if (c.name == segs[i] && (includeInactive || c.gameObject.activeSelf)) { next = c; break; }
                    t = next;
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }
    }
}
