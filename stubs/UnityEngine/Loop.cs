// Stand-in for the engine (UnityEngine): the player loop — object registry, messages found by name, activation,
// the frame phases, coroutines and their yield instructions, destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Realtime, EndOfFrame, Other, Async }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal Wait wait;
        internal int frame;
        internal double until;
        internal object on;
        internal Coroutine waiter;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<ScriptableObject> assets = new List<ScriptableObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static SceneData building;
        internal static List<GameObject> built;
        static bool endOfFrame, quitSent;

        internal static void Clear()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            foreach (var a in assets) a.destroyed = true;
            objects.Clear(); assets.Clear(); behaviours.Clear(); coroutines.Clear(); unstarted.Clear(); destroys.Clear();
            building = null; built = null; endOfFrame = quitSent = false;
        }

        // ---- registry
        internal static bool Live(GameObject g) => !ReferenceEquals(g, null) && g.sceneData != null && !g.sceneData.building;

        internal static SceneData NewObjectScene() => building ?? SceneManager.ActiveOrDefault();

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            if (building != null && ReferenceEquals(g.sceneData, building)) built.Add(g);
        }

        static int Order(MonoBehaviour mb) => orders.TryGetValue(mb.GetType(), out var o) ? o
            : orders[mb.GetType()] = mb.GetType().GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();

        // ---- messages
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Method(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }

        // Calls the named method (any access level, the most derived declaration); with an argument, the one-parameter
        // form is preferred over the parameterless one. Exceptions are printed and swallowed, as the engine does.
        internal static bool Send(Object target, string name, object arg = null, bool withArg = false)
        {
            var m = withArg ? Method(target.GetType(), name, 1) : null;
            if (m != null && arg != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) m = null;
            bool one = m != null;
            m ??= Method(target.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(target, one ? new[] { arg } : null);
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
            return true;
        }

        // ---- activation
        internal static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            int o = Order(mb), i = behaviours.Count;
            while (i > 0 && Order(behaviours[i - 1]) > o) i--;
            behaviours.Insert(i, mb);
            unstarted.Add(mb);
            Send(mb, "Awake");
        }

        internal static void TurnOn(MonoBehaviour mb)
        {
            if (!mb.awoken) Awaken(mb);
            if (mb.destroyed || mb.isOn || !mb._enabled || !mb.go.activeInHierarchy) return;
            mb.isOn = true;
            Send(mb, "OnEnable");
        }

        internal static void TurnOff(MonoBehaviour mb, bool stopCoroutines)
        {
            if (stopCoroutines) StopCoroutines(mb);
            if (!mb.isOn) return;
            mb.isOn = false;
            Send(mb, "OnDisable");
        }

        static List<GameObject> Tree(GameObject root)
        {
            var list = new List<GameObject>();
            void Walk(GameObject g) { list.Add(g); foreach (var c in g._transform._children) Walk(c.go); }
            Walk(root);
            return list;
        }

        internal static void Activate(GameObject root)
        {
            if (!Live(root)) return;
            foreach (var g in Tree(root))
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy) TurnOn(mb);
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (now == was || !Live(g)) return;
            if (now) { Activate(g); return; }
            foreach (var t in Tree(g))
                foreach (var c in t.components.ToArray())
                    if (c is MonoBehaviour mb && !t.activeInHierarchy) TurnOff(mb, true);
        }

        // Awake/OnEnable of a scene's objects once its builder has made all of them.
        internal static void AwakenBuilt(List<GameObject> made)
        {
            var mbs = made.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in mbs.OrderBy(Order).ToArray())
                if (!mb.destroyed && Live(mb.go) && mb.go.activeInHierarchy) TurnOn(mb);
        }

        // ---- destroy
        internal static void QueueDestroy(Object o, float delay)
        {
            destroys.Add((o, Time.t + delay));
            if (delay <= 0) o.dying = true;
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            switch (o)
            {
                case GameObject g:
                    var tree = Tree(g);
                    foreach (var t in tree) foreach (var c in t.components.ToArray()) if (c is MonoBehaviour mb) TurnOff(mb, true);
                    foreach (var t in tree) foreach (var c in t.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                    g._transform._parent?._children.Remove(g._transform);
                    g._transform._parent = null;
                    foreach (var t in tree) { t.destroyed = true; foreach (var c in t.components) c.destroyed = true; }
                    objects.RemoveAll(x => x.destroyed);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                case MonoBehaviour mb:
                    TurnOff(mb, true);
                    if (mb.awoken) Send(mb, "OnDestroy");
                    mb.destroyed = true;
                    mb.go.components.Remove(mb);
                    break;
                case Component c:
                    c.destroyed = true;
                    c.go.components.Remove(c);
                    break;
                case ScriptableObject so:
                    Send(so, "OnDisable");
                    Send(so, "OnDestroy");
                    so.destroyed = true;
                    assets.Remove(so);
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
            behaviours.RemoveAll(b => b.destroyed);
            unstarted.RemoveAll(b => b.destroyed);
        }

        static void RunDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var due = destroys.Where(d => d.due <= Time.t).ToArray();
                if (due.Length == 0) return;
                destroys.RemoveAll(d => d.due <= Time.t);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        // ---- coroutines
        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (ReferenceEquals(c.owner, mb)) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Run(Coroutine c)
        {
            while (c != null && !c.done)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (c.done) return; // stopped while it ran
                if (!more)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    var w = c.waiter;
                    c = w != null && !w.done ? w : null;
                    continue;
                }
                var y = c.routine.Current;
                c.frame = Time.frameCount;
                c.on = y;
                switch (y)
                {
                    case WaitForSeconds s: c.wait = Coroutine.Wait.Seconds; c.until = Time.t + s.seconds; return;
                    case WaitForSecondsRealtime r: c.wait = Coroutine.Wait.Realtime; c.until = Time.ut + r.seconds; return;
                    case WaitForEndOfFrame _: c.wait = Coroutine.Wait.EndOfFrame; if (endOfFrame) c.frame++; return;
                    case Coroutine inner:
                        if (inner.done) continue;
                        c.wait = Coroutine.Wait.Other; inner.waiter = c; return;
                    case AsyncOperation _: c.wait = Coroutine.Wait.Async; return;
                    case IEnumerator e:
                        c.wait = Coroutine.Wait.Other;
                        var child = new Coroutine(c.owner, e) { waiter = c };
                        coroutines.Add(child);
                        c = child;
                        continue;
                    default: c.wait = Coroutine.Wait.Frame; return;
                }
            }
        }

        static void ResumeCoroutines(bool eof)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool ready = c.wait switch
                {
                    Coroutine.Wait.Frame => !eof && c.frame < Time.frameCount,
                    Coroutine.Wait.Seconds => !eof && c.frame < Time.frameCount && Time.t >= c.until,
                    Coroutine.Wait.Realtime => !eof && c.frame < Time.frameCount && Time.ut >= c.until,
                    Coroutine.Wait.Async => !eof && ((AsyncOperation)c.on).isDone,
                    Coroutine.Wait.EndOfFrame => eof && c.frame <= Time.frameCount,
                    _ => false,
                };
                if (ready) Run(c);
            }
        }

        // ---- the frame
        static void Phase(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.isOn && !mb.destroyed) Send(mb, message);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10 && unstarted.Count > 0; pass++)
            {
                var ready = unstarted.Where(mb => !mb.destroyed && mb.isOn && !mb.dying && !mb.go.dying).OrderBy(Order).ToArray();
                if (ready.Length == 0) return;
                foreach (var mb in ready)
                {
                    if (mb.destroyed || !mb.isOn) continue;
                    unstarted.Remove(mb);
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        static GameObject mouseOver;

        // OnMouseEnter/Over/Exit/Down on the object whose collider lies under the pointer, as the main camera sees it
        // (the Ignore Raycast layer is skipped, triggers only while queries hit them).
        static void MouseMessages()
        {
            GameObject hit = null;
            if (Camera.main is Camera cam)
            {
                Vector2 p = cam.ScreenToWorldPoint(Input.mousePosition);
                foreach (var c in PhysicsWorld2D.ActiveColliders())
                {
                    if (c.gameObject.layer == 2 || (c.isTrigger && !Physics2D.queriesHitTriggers)) continue;
                    c.World(out var cen, out var h, out var r);
                    if (PhysicsWorld2D.Inside(p, cen, h, r)) { hit = c.gameObject; break; }
                }
            }
            if (mouseOver != hit)
            {
                if (mouseOver) mouseOver.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
                mouseOver = hit;
                if (hit) hit.SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
            }
            if (!hit) return;
            hit.SendMessage("OnMouseOver", null, SendMessageOptions.DontRequireReceiver);
            if (Input.GetMouseButtonDown(0)) hit.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            SceneManager.RunPending();
            RunStarts();
            MouseMessages();
            while (Time.ft + Time.fixedDeltaTime <= Time.t + 1e-6)
            {
                Time.ft += Time.fixedDeltaTime;
                Time.inFixed = true;
                try { PhysicsWorld2D.Step(Time.fixedDeltaTime); ParticleSystem.StepCollisions(Time.fixedDeltaTime); }
                catch (Exception e) { Debug.LogException(e); }
                Phase("FixedUpdate");
                Time.inFixed = false;
            }
            RunStarts();
            Phase("Update");
            ResumeCoroutines(false);
            try { Animator.UpdateAll(Time.deltaTime); }
            catch (Exception e) { Debug.LogException(e); }
            Phase("LateUpdate");
            endOfFrame = true;
            ResumeCoroutines(true);
            endOfFrame = false;
            RunDestroys();
            if (Application.quit && !quitSent)
            {
                quitSent = true;
                foreach (var mb in behaviours.ToArray()) if (!mb.destroyed) Send(mb, "OnApplicationQuit");
            }
        }
    }
}
