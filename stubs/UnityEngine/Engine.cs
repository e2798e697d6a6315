// Stand-in for the Unity engine: the frame loop, time, input and levels. Engine.Step, Engine.Reset,
// Input.PressKey, Input.SetAxis and Application.AddLevel are host calls, not Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frame;
        static float fixedClock;
        const float Epsilon = 1e-5f;

        /// <summary>Empties the world: no objects, levels, keys or time.</summary>
        public static void Reset()
        {
            objects.Clear();
            destroys.Clear();
            routines.Clear();
            frame = 0;
            fixedClock = 0;
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Random.seed = 0;
        }

        /// <summary>Plays one frame of the given real seconds.</summary>
        public static void Step(float seconds)
        {
            frame++;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.gameObject.activeInHierarchy) Wake(behaviour);
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.awoken && !behaviour.started && Running(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            float scaled = seconds * Time.timeScale;
            fixedClock += scaled;
            // Every fixed step that fits in the accumulated time runs here, with no cap such as
            // Unity's maximum delta time, so a long frame runs many FixedUpdates.
            while (Time.fixedDeltaTime > 0 && fixedClock + Epsilon >= Time.fixedDeltaTime)
            {
                fixedClock -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                {
                    body.Move(Time.fixedDeltaTime);
                }
            }
            Time.deltaTime = scaled;
            Time.time += scaled;
            Send("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (frame > routine.frame && Time.time + Epsilon >= routine.resumeAt)
                {
                    routines.Remove(routine);
                    Resume(routine);
                }
            }
            foreach (Component component in Object.FindObjectsOfType<Component>())
            {
                component.Tick();
            }
            Send("LateUpdate");
            var due = destroys.Where(d => d.Value <= Time.time + Epsilon).ToList();
            destroys.RemoveAll(due.Contains);
            foreach (KeyValuePair<Object, float> pair in due)
            {
                DestroyNow(pair.Key);
            }
            Application.FinishLoad();
            Input.Release();
        }

        static MonoBehaviour[] Behaviours()
        {
            return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        static bool Running(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && Running(behaviour)) Call(behaviour, message);
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        internal static void Call(MonoBehaviour behaviour, string message)
        {
            // The return value is dropped, so a Start or other message declared as IEnumerator
            // never runs its body, whereas Unity starts it as a coroutine.
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null) Invoke(method, behaviour, null);
        }

        internal static object Invoke(MethodInfo method, object target, object[] arguments)
        {
            // Exceptions pass straight out and end the whole step, while Unity logs them and goes
            // on with the other scripts.
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        // Runs a coroutine to its next yield; a WaitForSeconds holds it for that much scaled time.
        internal static void Resume(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                var wait = routine.body.Current as WaitForSeconds;
                // Only WaitForSeconds delays the routine; any other yielded value, including
                // another coroutine, resumes on the next frame, whereas Unity waits for a yielded
                // coroutine to finish.
                routine.resumeAt = Time.time + (wait != null ? wait.seconds : 0);
                routine.frame = frame;
                routines.Add(routine);
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target == null || target is Transform) return;
            var gameObject = target as GameObject;
            if (gameObject != null)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component component in gameObject.components.ToArray())
                {
                    DestroyNow(component);
                }
                gameObject.transform.SetParent(null, false);
                gameObject.destroyed = true;
                gameObject.transform.destroyed = true;
                objects.Remove(gameObject);
                return;
            }
            var behaviour = target as MonoBehaviour;
            if (behaviour != null && behaviour.awoken)
            {
                Call(behaviour, "OnDestroy");
            }
            target.destroyed = true;
            ((Component)target).gameObject.components.Remove((Component)target);
        }

        // The application ends: every behaviour is told, and what waits for the frame's end goes now.
        internal static void Quit()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.awoken) Call(behaviour, "OnApplicationQuit");
            }
            foreach (KeyValuePair<Object, float> pair in destroys.ToArray())
            {
                DestroyNow(pair.Key);
            }
            destroys.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; }
        public static float fixedDeltaTime { get; set; }

        internal static void Reset()
        {
            deltaTime = time = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }

        static Time() { Reset(); }
    }

    public enum KeyCode { Space, R, F }

    /// <summary>The keyboard and mouse: the host presses keys and holds axes.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static float GetAxis(string axisName)
        {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }

        /// <summary>The key is down for the next frame only.</summary>
        public static void PressKey(KeyCode key) { down.Add(key); }

        /// <summary>The axis holds the value until it is set again.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void Release() { down.Clear(); }

        internal static void Reset()
        {
            down.Clear();
            axes.Clear();
        }
    }

    public static class Application
    {
        static readonly List<string> names = new List<string>();
        static readonly List<Action> builders = new List<Action>();
        static int pending = -1;

        public static string loadedLevelName { get; private set; }
        public static int loadedLevel { get; private set; }

        /// <summary>Appends a scene to the build settings' list; the host builds it in code.</summary>
        public static void AddLevel(string name, Action build)
        {
            names.Add(name);
            builders.Add(build);
        }

        public static void LoadLevel(int index) { pending = index; }

        /// <summary>
        /// An unknown name gives -1, so nothing loads and no error is logged, while Unity reports
        /// the scene as missing.
        /// </summary>
        public static void LoadLevel(string name) { pending = names.IndexOf(name); }

        // A level load waits for the frame's end, as in Unity.
        internal static void FinishLoad()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (GameObject gameObject in Engine.objects.ToArray())
            {
                if (gameObject.transform.parent == null && !gameObject.keepOnLoad) Engine.DestroyNow(gameObject);
            }
            loadedLevel = index;
            loadedLevelName = names[index];
            builders[index]();
        }

        public static void Quit() { Engine.Quit(); }

        /// <summary>Nothing is rendered, so the screenshot is a blank 1x1 PNG.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, new byte[]
            {
                0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52,
                0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x00, 0x00, 0x00, 0x00, 0x3A, 0x7E, 0x9B,
                0x55, 0x00, 0x00, 0x00, 0x0A, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0x60, 0x00, 0x00, 0x00,
                0x02, 0x00, 0x01, 0x48, 0xAF, 0xA4, 0x71, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44, 0xAE,
                0x42, 0x60, 0x82
            });
        }

        internal static void Reset()
        {
            names.Clear();
            builders.Clear();
            pending = -1;
            loadedLevelName = string.Empty;
            loadedLevel = 0;
        }

        static Application() { Reset(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
