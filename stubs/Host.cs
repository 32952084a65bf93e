// Stand-in of the Unity engine's player loop (not Unity's code). The host (the example and the
// tests) drives it: it builds scenes, runs frames or seconds, feeds the mouse and resets the world.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static int frame;
        internal static double time => frame * (double)Time.fixedDeltaTime;

        /// <summary>What EventSystem.current.IsPointerOverGameObject answers for the mouse.</summary>
        public static bool PointerOverUI;
        /// <summary>Set by Application.Quit; no frame runs after it.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Empties the world, as a new run would; prefs are kept in prefsFile, or in memory
        /// only when it is null.</summary>
        public static void Reset(string prefsFile = null)
        {
            foreach (GameObject g in objects) MarkDestroyed(g);
            objects.Clear();
            routines.Clear();
            destroyQueue.Clear();
            frame = 0;
            PointerOverUI = QuitRequested = false;
            Input.Reset();
            Physics2D.touching.Clear();
            LayerMask.Reset();
            SceneManager.Reset();
            PlayerPrefs.Open(prefsFile);
            AudioSource.played.Clear();
            Random.rng = new System.Random(0);
        }

        /// <summary>Builds objects as a scene load does: every Awake runs once all are wired.</summary>
        public static void Build(Action build)
        {
            building = true;
            try { build(); }
            finally { building = false; }
            AwakeAll();
        }

        /// <summary>Sets a field of any access, as a scene file sets a [SerializeField].</summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>Presses the left button at a screen point; it stays held until Release.</summary>
        public static void Press(Vector2 screenPoint)
        {
            Input.mousePosition = screenPoint;
            Input.held = true;
            Input.pressFrame = frame + 1;
        }

        public static void Release() => Input.held = false;

        public static void Seconds(float seconds) => Frames((int)Math.Round(seconds / Time.fixedDeltaTime));

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Frame();
        }

        static void Frame()
        {
            frame++;
            foreach (MonoBehaviour m in Live())
                if (!m.started && m.isActiveAndEnabled) { m.started = true; Send(m, "Start"); }
            Each("FixedUpdate");
            Physics2D.Step();
            Each("Update");
            foreach (Coroutine c in routines.ToArray())
                if (routines.Contains(c) && (c.awaited != null ? c.awaited.done : frame >= c.wakeFrame && time + 1e-6 >= c.wakeTime)) Step(c);
            Each("LateUpdate");
            Renderer.CheckVisibility();
            SceneManager.LoadPending();
            Flush();
        }

        static IEnumerable<MonoBehaviour> Live() => Object.FindObjectsOfType<MonoBehaviour>().Where(m => m.awake).ToList();

        static void Each(string message)
        {
            foreach (MonoBehaviour m in Live())
                if (m.started && m.isActiveAndEnabled) Send(m, message);
        }

        internal static void AwakeAll()
        {
            if (building) return;
            foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>().Where(m => !m.awake).ToList())
                Awake(m);
        }

        internal static void Awake(MonoBehaviour m)
        {
            m.awake = true;
            Send(m, "Awake");
        }

        /// <summary>Calls a script's message method of any access; false when it has none.</summary>
        internal static bool Send(Component c, string message, object argument = null)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
                methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return false;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
            method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }

        /// <summary>Sends a message to every script of the object, enabled or not, as contacts do.</summary>
        internal static void SendAll(GameObject g, string message, object argument)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray()) Send(m, message, argument);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.done = true;
                routines.Remove(c);
                foreach (Coroutine waiter in routines.Where(w => w.awaited == c).ToList()) Step(waiter);
                return;
            }
            object current = c.routine.Current;
            c.awaited = current as Coroutine ?? (current is System.Collections.IEnumerator inner ? StartRoutine(c.owner, inner) : null);
            c.wakeFrame = frame + 1;
            c.wakeTime = time + (current is WaitForSeconds wait ? wait.seconds : 0);
        }

        /// <summary>Destroys at the frame's end what Destroy asked for, with OnDisable first.</summary>
        static void Flush()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    if (o is GameObject g) DestroyNow(g);
                    else if (o is Component c && !c.destroyed)
                    {
                        if (c is MonoBehaviour m && m.awake && m.isActiveAndEnabled) Send(m, "OnDisable");
                        c.gameObject.components.Remove(c);
                        c.destroyed = true;
                    }
                }
                routines.RemoveAll(c => c.owner.destroyed || !c.owner.gameObject.activeInHierarchy);
            }
        }

        internal static void DestroyNow(GameObject root)
        {
            if (root.destroyed) return;
            List<GameObject> tree = root.Tree().ToList();
            foreach (MonoBehaviour m in root.Running().ToList())
                Send(m, "OnDisable");
            root.transform.parent = null;
            foreach (GameObject g in tree)
            {
                MarkDestroyed(g);
                objects.Remove(g);
            }
            routines.RemoveAll(c => c.owner.destroyed);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
        }
    }
}
