// Stand-in for the Unity engine's player loop and scene loading, which the example drives: scenes
// are builders registered in build order, and each frame runs the scripts' lifecycle methods,
// coroutines (stopped by name), Invoke calls and delayed Destroys. Methods are found by name,
// private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameLength = 1f / 30f;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(int frame, float due, MonoBehaviour owner, Action action)> timers =
            new List<(int, float, MonoBehaviour, Action)>();
        static int? pending;
        static bool building;
        static int frame;
        static float now;

        public static int ActiveScene { get; private set; } = -1;
        public static string SceneName(int index) => scenes[index].name;
        public static IEnumerable<GameObject> Objects => objects;

        /// <summary>Adds a scene at the next build index, or replaces the one of that name.</summary>
        public static void AddScene(string name, Action build)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) scenes.Add((name, build));
            else scenes[index] = (name, build);
        }
        public static void Load(string name) => pending = scenes.FindIndex(s => s.name == name);
        public static void Load(int index) => pending = index;

        /// <summary>A GameObject outside the scene, for Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>Runs frames for the given seconds, calling eachFrame before each one.</summary>
        public static void Run(float seconds, Action eachFrame = null)
        {
            for (int i = 0; i < Math.Round(seconds / FrameLength); i++)
            {
                eachFrame?.Invoke();
                Frame();
            }
        }

        static void Frame()
        {
            frame++;
            if (pending is int index) LoadNow(index);
            Each(b => !b.awake, Wake);
            Each(b => b.enabled && !b.started, b => { b.started = true; Call(b, "Start"); });
            Each(b => b.enabled && b.started, b => Call(b, "Update"));
            Each(b => b.enabled && b.started, b => Call(b, "LateUpdate"));
            now += Time.deltaTime;
            var due = timers.Where(t => t.frame < frame && t.due <= now + 1e-4f).ToList();
            timers.RemoveAll(due.Contains);
            foreach (var t in due.Where(t => t.owner is null || t.owner)) t.action();
        }

        static void LoadNow(int index)
        {
            pending = null;
            foreach (var o in objects.ToList()) Remove(o);
            timers.Clear();
            ActiveScene = index;
            building = true;
            scenes[index].build();
            building = false;
        }

        static void Each(Func<MonoBehaviour, bool> when, Action<MonoBehaviour> act)
        {
            foreach (var b in objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                if (b.gameObject.activeSelf && !b.destroyed && when(b)) act(b);
        }

        internal static IEnumerable<T> Active<T>() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();
        internal static void Add(GameObject o) => objects.Add(o);
        internal static bool Live(GameObject o) => !building && objects.Contains(o);

        internal static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject o)
            {
                objects.Remove(o);
                o.components.ForEach(c => c.destroyed = true);
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awake)
            {
                b.awake = true;
                Call(b, "Awake");
            }
            if (b.enabled) Call(b, "OnEnable");
        }

        internal static void Later(MonoBehaviour owner, float seconds, Action action) =>
            timers.Add((frame, now + seconds, owner, action));

        /// <summary>Runs a coroutine to its next yield; null waits a frame, WaitForSeconds scaled time.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (!Try(routine.MoveNext))
            {
                owner.running.Remove(routine);
                return;
            }
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0f;
            Later(owner, wait, () => { if (owner.gameObject.activeSelf && owner.running.ContainsKey(routine)) Step(owner, routine); });
        }

        /// <summary>Calls a method by name on a script, if it has one taking that many arguments.
        /// As in Unity, an exception is logged and play goes on.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            var method = target.GetType()
                .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (method == null) return null;
            var types = method.GetParameters().Select(p => p.ParameterType).ToArray();
            object result = null;
            Try(() =>
            {
                args = args.Select((a, i) => types[i].IsInstanceOfType(a) ? a : Convert.ChangeType(a, types[i])).ToArray();
                result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                return true;
            });
            return result;
        }

        static bool Try(Func<bool> action)
        {
            try { return action(); }
            catch (Exception e)
            {
                Debug.Log(e.GetType().Name + ": " + e.Message);
                return false;
            }
        }
    }
}
