// Stand-in for the Unity 3 engine (UnityEngine.dll): the frame loop and scene loading (Player, the
// stand-in's only class of its own, which the host drives), Application, Time, Input, Screen, PlayerPrefs, Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine: runs frames, holds the pointer and touches, the build's level names and
    /// the scene builder that makes each level's objects, and resets everything between tests.
    /// </summary>
    public static class Player
    {
        internal class Pending
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Pending> invokes = new List<Pending>();
        private static List<Object> doomed = new List<Object>();
        internal static string pendingLevel;

        public static bool held;
        internal static bool wasHeld;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static List<string> levels = new List<string>();
        public static Action<string> builder;

        /// <summary>One frame: Start, Update, due Invoke calls, OnGUI, then Destroy, the end of JNI local references and a pending LoadLevel.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.time = Time.frameCount * Time.deltaTime;
            Time.fixedTime = Time.time;
            List<MonoBehaviour> scripts = Scripts();
            foreach (MonoBehaviour mb in scripts)
            {
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    mb.Call("Start");
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (Runs(mb) && mb.started)
                {
                    mb.Call("Update");
                }
            }
            foreach (Pending p in invokes.ToArray())
            {
                if (p.due <= Time.time + 0.0001f)
                {
                    invokes.Remove(p);
                    if (p.target)
                    {
                        p.target.Call(p.method);
                    }
                }
            }
            foreach (MonoBehaviour mb in Scripts())
            {
                if (Runs(mb) && mb.started)
                {
                    // OnGUI runs once per frame in this stub, unlike Unity, which calls it once
                    // for each GUI event, so several times a frame.
                    mb.Call("OnGUI");
                }
            }
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                Kill(o);
            }
            AndroidJNI.EndFrame();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
            wasHeld = held;
        }

        public static void Frames(float seconds)
        {
            for (float t = 0; t < seconds; t += Time.deltaTime)
            {
                Frame();
            }
        }

        /// <summary>Destroys every root object not kept by DontDestroyOnLoad, builds the level, tells the survivors.</summary>
        public static void Load(string level)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.kept && go.transform.parentT == null)
                {
                    Kill(go);
                }
            }
            List<GameObject> survivors = new List<GameObject>(objects);
            Application.loadedLevel = levels.IndexOf(level);
            Application.loadedLevelName = level;
            if (builder != null)
            {
                builder(level);
            }
            foreach (GameObject go in survivors)
            {
                go.SendMessage("OnLevelWasLoaded", Application.loadedLevel);
            }
        }

        /// <summary>An object outside the scene, as a prefab is: not found, not run, copied by Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Kill(go);
            }
            objects.Clear();
            invokes.Clear();
            doomed.Clear();
            pendingLevel = null;
            held = wasHeld = false;
            touches = new Touch[0];
            levels = new List<string>();
            builder = null;
            Time.frameCount = 0;
            Time.time = Time.fixedTime = 0;
            Screen.width = 480;
            Screen.height = 854;
            PlayerPrefs.values.Clear();
            UnityPlayer.currentActivity = new Action_DinoActivity();
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null && !doomed.Contains(obj))
            {
                doomed.Add(obj);
            }
        }

        private static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour)
                    {
                        list.Add((MonoBehaviour)c);
                    }
                }
            }
            return list;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.active && !mb.gameObject.destroyed;
        }

        // OnDisable and OnDestroy, children too; then the object is gone.
        private static void Kill(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            GameObject go = o as GameObject;
            if ((object)go == null)
            {
                Finish((Component)o);
                ((Component)o).gameObject.components.Remove((Component)o);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                Finish(c);
            }
            go.destroyed = true;
            if (go.transform.parentT != null)
            {
                go.transform.parentT.children.Remove(go.transform);
            }
            objects.Remove(go);
        }

        private static void Finish(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.gameObject.active)
                {
                    mb.Call("OnDisable");
                }
                mb.Call("OnDestroy");
            }
            c.destroyed = true;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        public static int levelCount { get { return Player.levels.Count; } }

        // At the end of the frame; a level not in the build is refused, as Unity does.
        public static void LoadLevel(string name)
        {
            if (Player.levels.Contains(name))
            {
                Player.pendingLevel = name;
            }
            else
            {
                Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            }
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(Player.levels[index]);
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at 1/30 s in this stub, so Time.time is frameCount/30 (frame 30 gives 1.0
        /// s); Unity's deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 30f; } }
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Player.mousePosition; } }
        public static int touchCount { get { return Player.touches.Length; } }
        /// <summary>
        /// Only the pointer counts here; Unity's anyKey is also true while any keyboard key is
        /// held.
        /// </summary>
        public static bool anyKey { get { return Player.held; } }

        public static bool GetMouseButton(int button)
        {
            // The button argument is ignored in this stub, so every button reads the one pointer
            // state, while Unity tracks the left, right and middle buttons separately.
            return Player.held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Player.held && !Player.wasHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !Player.held && Player.wasHeld;
        }

        public static Touch GetTouch(int index)
        {
            return Player.touches[index];
        }
    }

    public static class Screen
    {
        // Portrait, as the phone the scripts' 854-unit-high world is laid out for.
        public static int width = 480;
        /// <summary>
        /// Both sizes are plain writable fields here, unlike Unity, where Screen.width and
        /// Screen.height are read-only properties.
        /// </summary>
        public static int height = 854;
    }

    /// <summary>In memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
