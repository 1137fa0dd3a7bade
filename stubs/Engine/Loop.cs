// Stand-in for the Unity engine (not Unity): MonoBehaviour's messages, coroutines, Invoke, and the
// player loop that the host runs once a frame on the real clock.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableCalled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, null);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines) if (c.methodName == methodName) c.done = true;
        }
        public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; }

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.method == methodName);
    }

    /// <summary>Calls the engine messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) by name.</summary>
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Method(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (cache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return cache[key] = m;
        }

        internal static bool Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Method(mb.GetType(), name, arg == null ? 0 : 1) ?? (arg == null ? null : Method(mb.GetType(), name, 0));
            if (m == null) return false;
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        static IEnumerable<MonoBehaviour> Tree(GameObject go)
        {
            // the objects whose activeInHierarchy follows this one's
            if (!go.activeSelf) yield break;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) yield return mb;
            foreach (var child in go.transform.children.ToArray())
                foreach (var mb in Tree(child.gameObject)) yield return mb;
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (active)
            {
                foreach (var mb in Tree(go).ToList())
                {
                    if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                    Awake(mb);
                    if (mb.enabled && !mb.onEnableCalled) Enable(mb);
                }
            }
            else
            {
                foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                    mb.StopAllCoroutines();
                }
            }
        }

        internal static void Created(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
            {
                Awake(mb);
                if (mb.enabled) Enable(mb);
            }
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Engine.behaviours.Add(mb);
            Call(mb, "Awake");
        }
        static void Enable(MonoBehaviour mb)
        {
            mb.onEnableCalled = true;
            Call(mb, "OnEnable");
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
        {
            if (enabled && !mb.onEnableCalled) { Awake(mb); Enable(mb); }
            else if (!enabled && mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
        }

        internal static void Destroyed(MonoBehaviour mb)
        {
            if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
            mb.StopAllCoroutines();
            mb.CancelInvoke();
            if (mb.awoken) Call(mb, "OnDestroy");
            Engine.behaviours.Remove(mb);
        }

        internal static void Start(MonoBehaviour mb)
        {
            mb.started = true;
            Call(mb, "Start");
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal string methodName;
        internal bool done;
        internal object waitingFor;
        internal float resumeAt;
        internal int frame;
    }

    /// <summary>
    /// The player loop. The host calls Tick once a frame: Start of the behaviours made since the last
    /// frame, main-thread work posted by other threads (finished web requests, SDK callbacks), Start
    /// of those that work made, Update, Invoke timers, coroutines, tweens, then end-of-frame coroutines.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
        /// <summary>Per-frame updaters of plug-in stand-ins (tweens).</summary>
        public static event Action Updaters;
        /// <summary>Every exception a script threw, as the engine logs and survives it.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal sealed class InvokeEntry
        {
            public MonoBehaviour owner; public string method; public float at; public float repeat;
        }

        /// <summary>Runs an action on the main thread during the next frame; safe from any thread.</summary>
        public static void Post(Action action) => mainThread.Enqueue(action);

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = name };
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeat = repeat });

        static void Step(Coroutine co)
        {
            co.waitingFor = null;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.waitingFor = y;
                co.frame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            Finish(co);
        }
        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            co.owner.coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.waitingFor)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return co.frame < Time.frameCount;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in running.ToArray())
            {
                if (co.done) { Finish(co); continue; }
                if (endOfFrame != co.waitingFor is WaitForEndOfFrame) continue;
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        public static void Tick()
        {
            Time.Advance();
            StartWaiting();
            while (mainThread.TryDequeue(out var action)) Safe(action);

            var live = StartWaiting();
            foreach (var mb in live)
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Lifecycle.Call(mb, "Update");

            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                if (inv.repeat >= 0) inv.at += Math.Max(inv.repeat, 0.001f); else invokes.Remove(inv);
                if (!inv.owner.destroyed) Lifecycle.Call(inv.owner, inv.method);
            }
            RunCoroutines(false);
            Safe(() => Updaters?.Invoke());
            foreach (var mb in live)
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Lifecycle.Call(mb, "LateUpdate");
            RunCoroutines(true);
        }

        static MonoBehaviour[] StartWaiting()
        {
            var live = behaviours.ToArray();
            foreach (var mb in live)
                if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) Lifecycle.Start(mb);
            return live;
        }

        /// <summary>An immediate-mode GUI event (GUI y runs downward) for every OnGUI.</summary>
        public static void Gui(EventType type, Vector2 mousePosition)
        {
            // Unity itself calls OnGUI at least for the layout and repaint events of every frame,
            // plus once per input event. In this stub, OnGUI runs only when the host calls Gui:
            // each behaviour gets one call with this single event, and Tick never calls it.
            Event.current = new Event { type = type, mousePosition = mousePosition };
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.isActiveAndEnabled) Lifecycle.Call(mb, "OnGUI");
            Event.current = new Event { type = EventType.Layout };
        }

        /// <summary>Clears the scene and all engine state, as a new start of the player does.</summary>
        public static void Reset()
        {
            foreach (var root in Roots.ToArray()) root.DestroyTree();
            Roots.Clear(); behaviours.Clear(); running.Clear(); invokes.Clear();
            while (mainThread.TryDequeue(out _)) { }
            Exceptions.Clear();
            Resources.Clear();
            PlayerPrefs.Load();
            Time.Restart();
        }
    }
}
