// Stand-in for the Unity engine (not rebuilt): the scene, its lifecycle and frames on a simulated
// clock, driven by the player: Awake and OnEnable for active objects (an inactive object's scripts
// wake when it is first activated), Start before a component's first Update, Update and coroutines
// once a frame, Destroy and scene loads at the end of the frame. Script exceptions are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the imitated engine: it loads scenes, activates objects with Awake and OnEnable, and
    /// runs frames of Start, Update and coroutines. Destruction is deferred to the frame's end, and
    /// a clock advances frameTime per frame.
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>the simulated seconds one frame advances the clock</summary>
        public const float frameTime = 0.05f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static string pendingScene;
        private static bool live;

        /// <summary>composes the named scene's objects; false when there is no such scene</summary>
        public static Func<string, bool> composeScene = _ => false;
        public static string activeScene { get; private set; } = "";
        public static double time { get; private set; }
        public static int frameCount { get; private set; }
        public static bool quitRequested { get; set; }

        /// <summary>replaces the scene at once: what DontDestroyOnLoad kept stays</summary>
        public static void LoadScene(string name)
        {
            foreach (var go in roots.Where(g => !kept.Contains(g)).ToList()) DestroyNow(go);
            coroutines.RemoveAll(c => c.done || !c.owner);
            live = false;
            activeScene = name;
            if (!composeScene(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded");
            live = true;
            foreach (var go in roots.ToList()) Activate(go);
        }

        /// <summary>takes a composed object out of the scene, as a prefab asset</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        public static void PressKey(KeyCode key) => keys.Add(key);

        /// <summary>every object of the scene, active or not, parents before their children</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            var stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        /// <summary>runs a frame; input, a click or a typed value, runs after the updates, as Unity's event system does</summary>
        public static void Frame(Action input = null)
        {
            frameCount++;
            var behaviours = ActiveBehaviours().ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                if (!b.gameObject.activeInHierarchy || b.destroyed) continue;
                b.started = true;
                Call(b, "Start");
            }
            // Only Start and Update are called each frame; LateUpdate and FixedUpdate never run in
            // this stub, unlike Unity.
            foreach (var b in behaviours.Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)) Call(b, "Update");
            if (input != null) Invoke(input);
            foreach (var c in coroutines.ToList())
            {
                if (!c.done && c.lastFrame < frameCount && time + 1e-6 >= c.resumeAt && c.owner) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            time += frameTime;
            // Destroying a component destroys its whole GameObject here, while Unity removes only
            // that component.
            foreach (var o in destroyQueue.ToList()) DestroyNow(o as GameObject ?? ((Component)o).gameObject);
            destroyQueue.Clear();
            keys.Clear();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        internal static bool InScene(GameObject go)
        {
            var t = go.transform;
            while (t.parent != null) t = t.parent;
            return live && roots.Contains(t.gameObject);
        }

        internal static Component FindActive(Type type)
        {
            foreach (var go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                var c = go.components.FirstOrDefault(type.IsInstanceOfType);
                if (c != null) return c;
            }
            return null;
        }

        private static IEnumerable<MonoBehaviour> ActiveBehaviours() =>
            SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awoken);

        private static List<MonoBehaviour> Behaviours(GameObject go)
        {
            var list = new List<MonoBehaviour>(go.components.OfType<MonoBehaviour>());
            foreach (var child in go.transform.children.Where(c => c.gameObject.activeSelf)) list.AddRange(Behaviours(child.gameObject));
            return list;
        }

        internal static void Activate(GameObject go)
        {
            if (!InScene(go) || !go.activeInHierarchy) return;
            foreach (var b in Behaviours(go))
            {
                if (!b.gameObject.activeInHierarchy || b.destroyed) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy)
                {
                    b.onEnabled = true;
                    Call(b, "OnEnable");
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var b in Behaviours(go))
            {
                coroutines.ForEach(c => { if (c.owner == b) c.done = true; });
                if (!b.onEnabled) continue;
                b.onEnabled = false;
                Call(b, "OnDisable");
            }
        }

        /// <summary>
        /// OnDestroy is never called in this stub, unlike Unity.
        /// </summary>
        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            kept.Remove(go);
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ForEach(c => MarkDestroyed(c.gameObject));
        }

        private static void Call(MonoBehaviour b, string method)
        {
            for (var t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                Invoke(() => m.Invoke(b, null));
                return;
            }
        }

        /// <summary>runs a script's code as the engine would: an exception is printed and the frame goes on</summary>
        public static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool done;
        internal double resumeAt;
        internal int lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            lastFrame = PlayerLoop.frameCount;
            bool more = false;
            PlayerLoop.Invoke(() => more = routine.MoveNext());
            done |= !more;
            // Any yielded value other than WaitForSeconds resumes on the next frame. A yielded
            // nested coroutine or IEnumerator is therefore not run and awaited, as Unity would do.
            resumeAt = routine.Current is WaitForSeconds w ? PlayerLoop.time + w.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
