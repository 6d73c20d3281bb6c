// Stand-in for the Unity engine: the host's frame loop, time, screen, device and saved prefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's part: Awake, Start and Update on the scene's behaviours, Invoke and coroutines, then the physics step.
    public static class Engine
    {
        internal static readonly List<GameObject> mObjects = new List<GameObject>();
        internal static readonly List<Timer> mTimers = new List<Timer>();
        static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();

        internal sealed class Timer
        {
            public float Due;
            public Action Act;
            public MonoBehaviour Owner;
            public bool IsCoroutine;
        }

        // Empties the scene and restarts the clock, as a new start of the game would; the prefs are read again from their file.
        public static void Reset()
        {
            mObjects.Clear();
            mTimers.Clear();
            Time.time = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Application.targetFrameRate = -1;
            PlayerPrefs.Reload();
        }

        // Takes an object and its children out of the scene, to be used as a prefab asset by Instantiate.
        public static void MakePrefab(GameObject prefab) => prefab.SetInScene(false);

        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds - 0.0001f; Time.time < end;)
                Step();
        }

        public static void Step()
        {
            // Each frame lasts exactly 1/targetFrameRate, or 1/60 when none is set, instead of
            // Unity's measured frame time.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Time.deltaTime;
            Time.frameCount++;

            List<MonoBehaviour> behaviours = mObjects.SelectMany(o => o.mComponents.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeInHierarchy))
                b.DoAwake();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.mStarted && Runs(b)))
            {
                b.mStarted = true;
                b.Call("Start", null);
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.mStarted))
                if (Runs(b))
                    b.Call("Update", null);

            foreach (Timer t in mTimers.Where(t => t.Due <= Time.time + 0.0001f).ToList())
            {
                mTimers.Remove(t);
                if (t.Owner is null || (t.Owner.IsAlive && (!t.IsCoroutine || t.Owner.gameObject.activeInHierarchy)))
                    t.Act();
            }
            // Physics moves once per frame, by the frame's length, after Update and the timers.
            // Unity instead steps physics on its fixed timestep before Update.
            Physics2D.Step(Time.deltaTime);
        }

        static bool Runs(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy && b.IsAlive;

        internal static void Schedule(float delay, Action act, MonoBehaviour owner = null, bool isCoroutine = false) =>
            mTimers.Add(new Timer { Due = Time.time + delay, Act = act, Owner = owner, IsCoroutine = isCoroutine });

        internal static MethodInfo Method(Type type, string name)
        {
            if (!sMethods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                sMethods[(type, name)] = method;
            }
            return method;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// This is the working directory, unlike Unity's per-platform data folder.
        /// </summary>
        public static string persistentDataPath => Directory.GetCurrentDirectory();
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080, where Unity reports the real display size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    // The device stand-in.
    public static class Handheld
    {
        /// <summary>
        /// This prints a line instead of vibrating the device.
        /// </summary>
        public static void Vibrate() => Console.WriteLine("vibrate");
    }

    public static class Random
    {
        static System.Random sRandom = new System.Random();

        public static void InitState(int seed) => sRandom = new System.Random(seed);
        public static int Range(int min, int max) => sRandom.Next(min, max);
        public static float Range(float min, float max) => min + (float)sRandom.NextDouble() * (max - min);
    }

    // Saved as "key<TAB>value" lines in a plain file in Application.persistentDataPath; ints and strings alike.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> sValues;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (sValues == null)
                {
                    sValues = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string[] pair in File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2))
                            sValues[pair[0]] = pair[1].Replace("\\n", "\n");
                }
                return sValues;
            }
        }

        internal static void Reload() => sValues = null;

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save() =>
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n")));
    }
}
