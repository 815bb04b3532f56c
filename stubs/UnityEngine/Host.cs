// Part of the engine stand-in: what Unity's player loop does. The start (stubs/Player) and the tests
// drive it: Host.Frame() runs one frame (Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI,
// end-of-frame coroutines, the destroys due), Host.LevelLoader makes a level's root objects when the
// game loads a level, Host.Roots lists the live root objects, Host.Reset() clears all for a test.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Length of one frame in real seconds.</summary>
        public static float FrameSeconds = 1f / 60;
        /// <summary>Makes the root objects of a level, given its index and name (either may be unknown: -1 / null).</summary>
        public static Func<int, string, IEnumerable<GameObject>> LevelLoader;
        /// <summary>The levels' names by index, as the build lists its scenes.</summary>
        public static string[] LevelNames = new string[0];
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static (int index, string name)? pendingLevel;
        static double fixedTime;
        internal static int Pass;

        /// <summary>The live root GameObjects, in the order they were made.</summary>
        public static IEnumerable<GameObject> Roots { get { return Live().Where(g => g.transform.parent == null).ToList(); } }

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToList(); }
        internal static void Register(GameObject g) { objects.Add(g); }
        internal static void RegisterCoroutine(Coroutine c) { coroutines.Add(c); }

        internal static IEnumerable<Object> FindLive(Type type)
        {
            return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                         .Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>().ToList();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }
        static bool Running(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        // ---- life cycle ----
        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed || b.gameObject.isAsset || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Messages.Call(b, "Awake"); }
            if (b.enabled && !b.onEnableSent && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.onEnableSent = true;
                Messages.Call(b, "OnEnable");
            }
        }

        internal static void Activated(GameObject g)
        {
            foreach (var o in g.Tree(false).ToList())
                foreach (var c in o.components.ToList()) Awaken(c);
        }

        internal static void Deactivated(GameObject g)
        {
            foreach (var o in g.Tree(true).ToList())
                foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) Disable(b);
        }

        static void Disable(MonoBehaviour b)
        {
            if (b.onEnableSent) { b.onEnableSent = false; Messages.Call(b, "OnDisable"); }
            b.StopAllCoroutines();
        }

        internal static void EnabledChanged(Behaviour c)
        {
            if (!(c is MonoBehaviour b)) return;
            if (b.enabled) Awaken(b);
            else if (b.onEnableSent) { b.onEnableSent = false; Messages.Call(b, "OnDisable"); }
        }

        // ---- destroying ----
        // at the end of the frame, or of the first frame at least t (scaled) seconds later
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!Object.IsNull(obj)) doomed.Add((obj, Time.exactTime + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject g)
            {
                var tree = g.Tree(true).ToList();
                foreach (var o in tree)
                    foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) Disable(b);
                foreach (var o in tree)
                    foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                        if (b.awoken) Messages.Call(b, "OnDestroy");
                g.transform.SetParentQuiet(null);
                foreach (var o in tree)
                {
                    foreach (var c in o.components) c.destroyed = true;
                    o.destroyed = true;
                    kept.Remove(o);
                }
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    if (b.awoken) Messages.Call(b, "OnDestroy");
                }
                if (c.gameObject != null) c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        internal static void KeepOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) kept.Add(g.transform.root.gameObject);
        }

        // ---- levels ----
        internal static void RequestLevel(int index, string name)
        {
            if (name == null && index >= 0 && index < LevelNames.Length) name = LevelNames[index];
            if (index < 0 && name != null) index = Array.IndexOf(LevelNames, name);
            pendingLevel = (index, name);
        }

        static void LoadPendingLevel()
        {
            var (index, name) = pendingLevel.Value;
            pendingLevel = null;
            foreach (var root in Roots) if (!kept.Contains(root)) DestroyNow(root);
            Application.loadedLevel = index;
            if (LevelLoader != null) foreach (var _ in LevelLoader(index, name) ?? Enumerable.Empty<GameObject>()) { }
            foreach (var b in Behaviours()) if (!b.destroyed) Messages.Call(b, "OnLevelWasLoaded", index);
        }

        // ---- the frame ----
        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            Time.Advance(FrameSeconds);
            if (pendingLevel != null) LoadPendingLevel();

            foreach (var b in Behaviours())
                if (Running(b) && !b.started) { b.started = true; Messages.Call(b, "Start"); }

            while (fixedTime + Time.fixedDeltaTime <= Time.exactTime + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                foreach (var b in Behaviours()) if (Running(b) && b.started) Messages.Call(b, "FixedUpdate");
                RunCoroutines(Coroutine.Phase.Fixed);
            }

            foreach (var b in Behaviours()) if (Running(b) && b.started) Messages.Call(b, "Update");
            RunCoroutines(Coroutine.Phase.Update);
            foreach (var b in Behaviours()) if (Running(b) && b.started) Messages.Call(b, "LateUpdate");

            foreach (var b in Behaviours()) if (Running(b) && b.started) Messages.Call(b, "OnGUI");

            RunCoroutines(Coroutine.Phase.EndOfFrame);

            var due = doomed.Where(d => d.at <= Time.exactTime + 1e-6).ToList();
            doomed.RemoveAll(d => d.at <= Time.exactTime + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
            Input.HostEndFrame();
        }

        static void RunCoroutines(Coroutine.Phase phase)
        {
            Pass++;
            coroutines.RemoveAll(c => c.finished);
            // a coroutine that waits for another may go on as soon as that one ends, in the same pass
            for (bool again = true; again;)
            {
                again = false;
                foreach (var c in coroutines.ToList())
                    if (c.Ready(phase))
                    {
                        bool nested = c.waitingFor != null;
                        c.Step();
                        again |= nested || c.finished;
                    }
                coroutines.RemoveAll(c => c.finished);
            }
        }

        /// <summary>Ends the player as Unity does at quit: every object destroyed (OnDisable, OnDestroy).</summary>
        public static void Quit()
        {
            foreach (var root in Roots) DestroyNow(root);
        }

        /// <summary>Destroys every object and clears the stand-in's state, for a fresh test.</summary>
        public static void Reset()
        {
            foreach (var root in Roots) DestroyNow(root);
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            kept.Clear();
            pendingLevel = null;
            fixedTime = 0f;
            QuitRequested = false;
            Screen.SetResolution(1920, 1080, true);
            Time.Reset();
            Application.loadedLevel = 0;
            Application.logCallback = null;
            PlayerPrefs.Forget();
            Resources.Forget();
        }
    }
}
