// Stand-in for the Unity engine (not Unity itself): the player loop that the Host steps, coroutines,
// time, old-input buttons, logging, Random and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The loop: each Step is one fixed step and one frame: Start for behaviours new since the last
    /// frame, FixedUpdate, trigger messages, the input events, Update, coroutines, then Destroy and
    /// LoadScene take effect. Only enabled behaviours on active objects are called; their message
    /// methods are called by name.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> toDestroy = new List<GameObject>();
        internal static int frame, loadFrame, sceneToLoad = -1;
        static List<(MonoBehaviour owner, IEnumerator routine, int frame, double time)> coroutines = new List<(MonoBehaviour, IEnumerator, int, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && g.activeInHierarchy);

        public static void Step(Action input = null)
        {
            Each(b => !b.started, b => { b.started = true; Call(b, "Start"); });
            Each(b => b.started, b => Call(b, "FixedUpdate"));
            Physics2D.SendTriggers();
            input?.Invoke();
            Each(b => b.started, b => Call(b, "Update"));
            foreach (var c in coroutines.ToList())
            {
                if (c.owner.gameObject.destroyed) coroutines.Remove(c);
                else if (frame >= c.frame && Time.time >= c.time - 1e-4)
                {
                    coroutines.Remove(c);
                    Resume(c.owner, c.routine);
                }
            }
            while (toDestroy.Count > 0)
            {
                var gone = toDestroy.SelectMany(g => Component.Tree(g.transform)).Select(t => t.gameObject).Where(g => !g.destroyed).Distinct().ToList();
                toDestroy.Clear();
                Kill(gone);
            }
            if (sceneToLoad >= 0)
            {
                Kill(objects.Where(g => !g.destroyed).ToList());
                objects.Clear();
                coroutines.Clear();
                loadFrame = frame + 1;
                SceneManagement.SceneManager.Build(sceneToLoad);
                sceneToLoad = -1;
            }
            objects.RemoveAll(g => g.destroyed);
            Input.down.Clear();
            frame++;
        }

        static void Each(Func<MonoBehaviour, bool> when, Action<MonoBehaviour> call)
        {
            foreach (MonoBehaviour b in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                if (b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy && when(b)) call(b);
        }

        /// <summary>Everything counts as destroyed before any OnDestroy runs; then it leaves the hierarchy.</summary>
        static void Kill(List<GameObject> gone)
        {
            foreach (GameObject g in gone) foreach (Object o in g.components.Prepend<Object>(g)) o.destroyed = true;
            foreach (GameObject g in gone)
                if (g.activeInHierarchy) foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>()) Call(b, "OnDestroy");
            foreach (GameObject g in gone) g.transform.parent?.children.Remove(g.transform);
        }

        /// <summary>Calls a message method by name, with arg where it takes one; an exception is logged, as Unity does.</summary>
        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m))
                methods[(b.GetType(), name)] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>yield return null resumes next frame; WaitForSeconds once that much game time has passed.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                    coroutines.Add((owner, routine, frame + 1, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime => fixedDeltaTime;
        public static float fixedDeltaTime => 0.02f;
        public static float time => (float)(Engine.frame * 0.02);
        public static float timeSinceLevelLoad => (float)((Engine.frame - Engine.loadFrame) * 0.02);
    }

    public static class Input
    {
        internal static HashSet<string> down = new HashSet<string>();
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        /// <summary>Holds the button down for the coming frame.</summary>
        public static void SetButtonDown(string buttonName) => down.Add(buttonName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);

        /// <summary>The upper bound is excluded; an empty range gives min.</summary>
        public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Screen
    {
        public static int width => 1920;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>The Host registers the scenes in build order, each with the code that builds its objects.</summary>
    public static class SceneManager
    {
        static (string name, Action build)[] scenes;
        static int active = -1;

        public static void Register(params (string name, Action build)[] buildOrder) => scenes = buildOrder;
        public static Scene GetActiveScene() => new Scene { name = active < 0 ? null : scenes[active].name, buildIndex = active };

        /// <summary>The scene is built anew at the end of this frame, once every live object is destroyed.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
        public static void LoadScene(string sceneName) => LoadScene(Array.FindIndex(scenes, s => s.name == sceneName));

        internal static void Build(int index)
        {
            active = index;
            scenes[index].build();
        }
    }
}
