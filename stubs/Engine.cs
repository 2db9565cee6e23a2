// Stand-in for the Unity engine's player loop: not Unity. The host (the example, or a test) registers the
// scenes' build actions in build order, sets the input and contacts, and calls Step once a frame; Step sends
// the scripts' messages in the engine's order. Messages are found by name on the component's class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs one frame per Step in a set order, keeping objects, input, contacts and timers in
    /// shared lists; messages are dispatched by name through Send, and a scene load or destruction
    /// takes effect only inside Step, not where it is asked for.
    /// </summary>
    public static class Engine
    {
        public const float step = 1f / 60;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        // What OnGUI drew in the last frame, and every line printed by Debug, OpenURL and the ad stand-ins.
        public static readonly List<string> screen = new List<string>(), log = new List<string>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static float axis, tilt;
        public static Vector2? pointer;
        public static int level = -1;
        internal static Vector2? released;
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Pair> contacts = new List<Pair>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int next = -1;

        internal class Timer { public MonoBehaviour owner; public string method; public float rate; public IEnumerator routine; public double wait; }
        class Pair { public GameObject a, b; public bool entered, parted; }

        public static void Press(KeyCode key) => keys.Add(key);
        public static void Release(KeyCode key) { keys.Remove(key); keysUp.Add(key); }
        public static void Lift() { released = pointer; pointer = null; }
        public static void Contact(GameObject a, GameObject b) => contacts.Add(new Pair { a = a, b = b });
        public static void Part(GameObject a, GameObject b)
        {
            foreach (var c in contacts.Where(c => c.a == a && c.b == b).ToList())
                if (c.entered) c.parted = true; else contacts.Remove(c);
        }
        public static void Trigger(GameObject a, GameObject b)
        {
            foreach (var c in a.components.ToList()) Send(c, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
        }

        public static void Load(string name)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build");
            else Load(i);
        }
        public static void Load(int index) => next = index;

        public static void Print(string line) { Console.WriteLine(line); log.Add(line); }

        /// <summary>One frame: a pending scene load, Awake and Start, physics, Update, timers, LateUpdate, OnGUI.</summary>
        public static void Step()
        {
            if (next >= 0)
            {
                foreach (var o in objects.ToList()) if (!Root(o).kept) Remove(o);
                contacts.Clear();
                level = next; next = -1;
                scenes[level].build();
            }
            var live = Live();
            foreach (var c in live.Where(c => !c.awoken)) { c.awoken = true; Send(c, "Awake"); }
            foreach (var c in live.Where(c => !c.started)) { c.started = true; Send(c, "Start"); }
            Time.unscaledDeltaTime = step;
            Time.deltaTime = step * Time.timeScale;
            // FixedUpdate runs exactly once per frame here, and after the contact messages, unlike
            // Unity, which may run it zero or several times a frame and sends contact messages
            // after it.
            if (Time.timeScale > 0)
            {
                foreach (var c in contacts.ToList())
                {
                    string kind = c.parted ? "Exit" : c.entered ? "Stay" : "Enter";
                    c.entered = true;
                    if (c.parted) contacts.Remove(c);
                    Collide(c.a, c.b, kind);
                    Collide(c.b, c.a, kind);
                }
                Broadcast("FixedUpdate");
            }
            Broadcast("Update");
            foreach (var t in timers.ToList())
            {
                if (!timers.Contains(t) || t.owner.destroyed || (t.wait -= Time.deltaTime) > 1e-5) continue;
                if (t.routine == null) { t.wait += t.rate; Send(t.owner, t.method); }
                else { timers.Remove(t); Resume(t); }
            }
            timers.RemoveAll(t => t.owner.destroyed);
            Broadcast("LateUpdate");
            screen.Clear();
            // OnGUI is called once per frame here, unlike Unity, which calls it once per GUI
            // event, several times a frame.
            foreach (var c in Live().Where(c => c.started)) { GUI.matrix = Matrix4x4.identity; Send(c, "OnGUI"); }
            foreach (var o in doomed.ToList()) Remove(o);
            doomed.Clear();
            keysUp.Clear();
            released = null;
        }

        /// <summary>Clears every object and all engine state, and sets the scripts' statics back to their
        /// defaults, as a fresh start of the player would.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToList()) Remove(o);
            foreach (var f in AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(Engine).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes()).Where(t => t.IsSubclassOf(typeof(MonoBehaviour)))
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            scenes.Clear(); screen.Clear(); log.Clear(); keys.Clear(); keysUp.Clear();
            timers.Clear(); contacts.Clear(); doomed.Clear(); PlayerPrefs.values.Clear();
            axis = tilt = 0; pointer = released = null; level = next = -1;
            Time.timeScale = AudioListener.volume = 1;
            Screen.width = 1280; Screen.height = 800;
            Application.quitRequested = false;
            admob.Admob.instance = null;
        }

        static GameObject Root(GameObject o) => o.transform.parent == null ? o : Root(o.transform.parent.gameObject);

        static List<Component> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();

        static void Broadcast(string message)
        {
            foreach (var c in Live().Where(c => c.started)) Send(c, message);
        }

        static void Collide(GameObject self, GameObject other, string kind)
        {
            foreach (var c in self.components.ToList())
                if (!Send(c, "OnCollision" + kind + "2D", new Collision2D { gameObject = other }))
                    Send(c, "OnCollision" + kind, new Collision { gameObject = other });
        }

        internal static void Resume(Timer t)
        {
            if (!t.routine.MoveNext()) return;
            // Any yielded value other than WaitForSeconds resumes the routine next frame, unlike
            // Unity, where WaitForEndOfFrame resumes the same frame. A routine also goes on while
            // its object is inactive, unlike Unity, which stops coroutines when the object is
            // deactivated.
            t.wait = (t.routine.Current as WaitForSeconds)?.seconds ?? 0;
            timers.Add(t);
        }

        /// <summary>Calls the named method, public or not, with the argument where it takes one, unless the
        /// component is destroyed or its object inactive. Tells whether the class has the method. An
        /// exception is printed and the frame goes on, as in the engine.</summary>
        internal static bool Send(Component c, string name, object arg = null)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            if (c.destroyed || !c.gameObject.activeInHierarchy) return true;
            try { m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException.GetType().Name + " in " + key + ": " + e.InnerException.Message); }
            return true;
        }

        internal static void Remove(GameObject o)
        {
            if (o.destroyed) return;
            foreach (var child in o.transform.children.ToList()) Remove(child.gameObject);
            foreach (var c in o.components) { Send(c, "OnDestroy"); c.destroyed = true; }
            o.destroyed = true;
            objects.Remove(o);
            o.transform.parent?.children.Remove(o.transform);
        }
    }
}
