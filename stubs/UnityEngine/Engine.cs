// Stand-in for the Unity engine: the frame loop the host drives, scene loading, timers and
// coroutines, time, input and the application calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool playing;
        internal static int pendingLevel = -1;
        internal static AsyncOperation pendingAsync;

        class Timer
        {
            public double due;
            public MonoBehaviour owner;
            public bool coroutine;
            public string name;
            public Action act;
        }

        static readonly List<Timer> timers = new List<Timer>();
        static double now;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Schedule(float delay, MonoBehaviour owner, bool coroutine, Action act, string name = null) =>
            timers.Add(new Timer { due = now + delay, owner = owner, coroutine = coroutine, act = act, name = name });

        internal static void Cancel(MonoBehaviour owner, string name) =>
            timers.RemoveAll(t => t.owner == owner && t.name == name);

        // Finds the method by name, private ones included, as Unity does; an exception in a script
        // is printed and the frame goes on.
        internal static object Call(MonoBehaviour script, string name, object value = null)
        {
            var key = (script.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception in " + script.GetType().Name + "." + name + ": " + e.InnerException);
                return null;
            }
        }

        internal static void Step(MonoBehaviour script, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in a coroutine of " + script.GetType().Name + ": " + e);
                return;
            }
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            Schedule(wait, script, true, () =>
            {
                if (script.gameObject.activeInHierarchy)
                    Step(script, routine);
            });
        }

        static void Wake(MonoBehaviour script)
        {
            if (!script.awake)
            {
                script.awake = true;
                Call(script, "Awake");
            }
            Call(script, "OnEnable");
        }

        // The object and those of its children that are active themselves went active or inactive.
        internal static void Activation(GameObject gameObject, bool active)
        {
            foreach (var script in gameObject.GetComponents<MonoBehaviour>())
            {
                if (!active)
                    timers.RemoveAll(t => t.owner == script && t.coroutine);
                else if (playing)
                    Wake(script);
            }
            foreach (Transform child in gameObject.transform)
                if (child.gameObject.activeSelf)
                    Activation(child.gameObject, active);
        }

        // Destroys every object of the open scene, builds the new one, then wakes and starts its
        // active scripts, so that the scene is seen as its scripts set it up.
        internal static void Load(Action build)
        {
            foreach (var o in objects)
                o.destroyed = true;
            objects.Clear();
            timers.Clear();
            pendingLevel = -1;
            pendingAsync = null;
            playing = false;
            build();
            playing = true;
            foreach (var o in objects.ToList())
                if (o.activeInHierarchy)
                    foreach (var script in o.GetComponents<MonoBehaviour>())
                        if (!script.awake)
                            Wake(script);
            StartScripts();
        }

        static List<MonoBehaviour> Running() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

        static void StartScripts()
        {
            foreach (var script in Running())
                if (!script.started && script)
                {
                    script.started = true;
                    Call(script, "Start");
                }
        }

        static void Message(string name)
        {
            foreach (var script in Running())
                if (script.started && script.gameObject.activeInHierarchy)
                    Call(script, name);
        }

        /// <summary>
        /// One frame: Start for scripts that have not started, then (unless time is frozen)
        /// FixedUpdate and the physics step, Update, the timers that are due, and at the end a
        /// scene load that was asked for.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            StartScripts();
            if (Time.timeScale > 0)
            {
                Message("FixedUpdate");
                foreach (var o in objects.Where(o => o.activeInHierarchy).ToList())
                    foreach (var body in o.GetComponents<Rigidbody>())
                        body.Step(Time.deltaTime);
            }
            Message("Update");
            foreach (var timer in timers.Where(t => t.due <= now).ToList())
            {
                timers.Remove(timer);
                if (timer.owner is null || timer.owner)
                    timer.act();
            }
            if (pendingAsync != null && ++pendingAsync.frames == 10)
            {
                pendingAsync.isDone = true;
                pendingLevel = pendingAsync.level;
            }
            if (pendingLevel >= 0)
                SceneManager.LoadScene(pendingLevel);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Loads over ten frames; progress stops at 0.9 until the scene opens, as in Unity.
    public class AsyncOperation
    {
        internal int level, frames;
        public bool isDone;
        public float progress => isDone ? 1 : Math.Min(frames / 10f, 0.9f);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public enum KeyCode { B, Escape }

    public static class Input
    {
        // Set by the host: the keys pressed this frame and the device's tilt.
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 acceleration;

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class Application
    {
        // Read by the host, which then ends.
        public static bool quitRequested;

        public static int loadedLevel => SceneManager.current;

        // Scenes change at the end of the frame.
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
        public static void LoadLevel(string name) => LoadLevel(SceneManager.IndexOf(name));
        public static AsyncOperation LoadLevelAsync(int index) => Engine.pendingAsync = new AsyncOperation { level = index };
        public static AsyncOperation LoadLevelAsync(string name) => LoadLevelAsync(SceneManager.IndexOf(name));

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static int current { get; private set; }

        // The build list: each scene gets the next build index.
        public static void Register(string name, Action build) => scenes.Add((name, build));
        public static int IndexOf(string name) => scenes.FindIndex(s => s.name == name);
        public static string NameOf(int index) => scenes[index].name;

        public static void LoadScene(int index)
        {
            current = index;
            Engine.Load(scenes[index].build);
        }
    }
}
