// Stand-in for the Unity player loop: the driver that the host and the tests run frames with, plus Time, Input and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Runs frames as the Unity player does; the host and the tests drive it.</summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal class Invocation { public MonoBehaviour target; public string method; public double due; public float repeat; }
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double resumeAt; }
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Routine> coroutines = new List<Routine>();
        static List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static long frames;
        // Kept as a frame count, so timers stay exact however long the program runs.
        internal static double Now { get { return frames * 0.02; } }
        static GameObject tapped;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame of 0.02 s.</summary>
        public static void Frame()
        {
            frames++;
            List<MonoBehaviour> live = Running();
            foreach (MonoBehaviour b in live) if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times per
            // frame to keep a fixed step.
            foreach (MonoBehaviour b in live) if (Started(b)) Call(b, "FixedUpdate");
            if (tapped != null && tapped.activeInHierarchy)
                foreach (MonoBehaviour b in tapped.components.OfType<MonoBehaviour>().ToList()) if (Runs(b)) Call(b, "OnMouseDown");
            foreach (MonoBehaviour b in live) if (Started(b)) Call(b, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (MonoBehaviour b in live) if (Started(b)) Call(b, "LateUpdate");
            GUI.labels.Clear();
            // OnGUI runs once per frame here; Unity calls it at least twice per frame, once for
            // layout and once for repaint, and again for input events.
            foreach (MonoBehaviour b in live) if (Started(b)) Call(b, "OnGUI");
            foreach (KeyValuePair<Object, double> d in pendingDestroys.Where(d => d.Value <= Now + 1e-6).ToList())
            {
                pendingDestroys.Remove(d);
                DestroyNow(d.Key);
            }
            Input.keysDown.Clear();
            Input.mouseUp = false;
            tapped = null;
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

        /// <summary>A tap at a screen point for the next frame: the mouse button goes up there, and the object hit gets OnMouseDown.</summary>
        public static void Tap(Vector3 screenPoint, GameObject hit)
        {
            Input.mousePosition = screenPoint;
            Input.mouseUp = true;
            tapped = hit;
        }

        /// <summary>Destroys every object and forgets every timer, as unloading the scene does.</summary>
        public static void Unload()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            tapped = null;
            Input.keysDown.Clear();
            Input.mouseUp = false;
            GUI.labels.Clear();
        }

        static List<MonoBehaviour> Running()
        {
            return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static bool Started(MonoBehaviour b) { return b.started && Runs(b); }

        internal static MethodInfo Find(Type t, string name)
        {
            (Type, string) key = (t, name);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type s = t; s != null && m == null; s = s.BaseType)
                m = s.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[key] = m;
            return m;
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, null);
                if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void AwakeTree(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            if (!g.awakened)
            {
                g.awakened = true;
                // Only Awake is called here; Unity also calls OnEnable right after each Awake.
                foreach (Component c in g.components.ToList()) Awake(c);
            }
            foreach (Transform child in g.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, "Awake");
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat)
        {
            if (Find(b.GetType(), method) == null) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + method + " couldn't be called."); return; }
            invokes.Add(new Invocation { target = b, method = method, due = Now + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(i) || i.due > Now + 1e-6) continue;
                if (i.target == null) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                Call(i.target, i.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Step(r)) coroutines.Add(r);
            return new Coroutine();
        }

        static bool Step(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            WaitForSeconds w = r.body.Current as WaitForSeconds;
            // Any yielded value other than WaitForSeconds, a yielded Coroutine included, waits a
            // single frame here, where Unity waits for that coroutine to finish.
            r.resumeAt = Now + (w != null ? w.seconds : FrameTime / 2);
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Routine r in coroutines.ToList())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy) { coroutines.Remove(r); continue; }
                if (r.resumeAt <= Now + 1e-6 && !Step(r)) coroutines.Remove(r);
            }
        }

        internal static void ScheduleDestroy(Object o, float delay) { pendingDestroys.Add(new KeyValuePair<Object, double>(o, Now + delay)); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                if (!(g.transform._parent is null)) g.transform._parent.children.Remove(g.transform);
                // Only OnDestroy is called here; Unity calls OnDisable before it on each enabled
                // behaviour.
                if (g.awakened) foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, "OnDestroy");
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
            }
            else
            {
                Component c = o as Component;
                // Destroying a Transform is skipped silently here; Unity refuses too but logs an
                // error.
                if (c is Transform) return;
                if (c is MonoBehaviour && c.gameObject.awakened) Call((MonoBehaviour)c, "OnDestroy");
                o.destroyed = true;
                if (c != null && c.gameObject != null) c.gameObject.components.Remove(c);
            }
            invokes.RemoveAll(i => i.target.destroyed);
            coroutines.RemoveAll(r => r.owner.destroyed);
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.Now; } }
        /// <summary>
        /// Every frame lasts exactly 0.02 s here, so deltaTime always equals fixedDeltaTime; in
        /// Unity deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float fixedDeltaTime { get { return Engine.FrameTime; } }
    }

    public enum KeyCode { None, Escape, Space, Return, O, P, U }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseUp;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 can report up here, and other buttons always give false; Unity reports the
        /// right and middle buttons as well.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
    }

    public sealed class Coroutine { }
    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}
