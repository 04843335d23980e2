// Stands in for the Unity player loop and its static services: the host builds the scenes, runs frames and loads
// levels through Engine; Time, Application, Input, Screen, SleepTimeout and AudioListener are read and set by the
// scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double at;
            public Object destroy;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static double time;
        internal static int levelToLoad = -1;
        public static Action[] scenes;

        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
                Prefab(child.gameObject);
        }

        public static void Load(int level)
        {
            foreach (GameObject go in objects.ToList())
                if (go) DestroyNow(go);
            invokes.Clear();
            destroyQueue.Clear();
            levelToLoad = -1;
            Application.loadedLevel = level;
            scenes[level]();
        }

        public static void Frame(float length)
        {
            Time.deltaTime = length * Time.timeScale;
            time += Time.deltaTime;
            List<MonoBehaviour> behaviours = objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started || !behaviour.isActiveAndEnabled) continue;
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            // OnGUI runs exactly once per frame here, after all Update calls. Unity calls it once
            // for each GUI event, which can be several times a frame.
            foreach (string callback in new[] { "Update", "OnGUI" })
                foreach (MonoBehaviour behaviour in behaviours)
                    if (behaviour.started && behaviour.isActiveAndEnabled) Call(behaviour, callback);
            List<Invocation> due = invokes.Where(invocation => invocation.at <= time + 1e-6).OrderBy(invocation => invocation.at).ToList();
            invokes.RemoveAll(due.Contains);
            foreach (Invocation invocation in due)
                if (invocation.destroy) destroyQueue.Add(invocation.destroy);
                else if (invocation.target) Call(invocation.target, invocation.method);
            foreach (Object obj in destroyQueue.ToList())
            {
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Component component && obj)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
            destroyQueue.Clear();
            if (levelToLoad >= 0) Load(levelToLoad);
        }

        static void DestroyNow(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList())
                DestroyNow(child.gameObject);
            go.transform.parent?.children.Remove(go.transform);
            foreach (Component component in go.components)
                component.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null) Call(behaviour, method, null);
        }

        internal static void Call(MonoBehaviour behaviour, MethodInfo method, object[] arguments)
        {
            try
            {
                method.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        public static void Log(Exception e)
        {
            string where = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n  " + where);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static int loadedLevel;

        public static void LoadLevel(int index)
        {
            Engine.levelToLoad = index;
        }

        /// <summary>
        /// Only prints the call, and frames and scenes keep running. Unity's player closes on Quit.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
        }

        /// <summary>
        /// Prints the address and opens nothing, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL " + url);
        }
    }

    /// <summary>
    /// Only eight key codes exist here, far fewer than in Unity's KeyCode. Input answers only from
    /// keysDown and keysUp as the host fills them, never from a device.
    /// </summary>
    public enum KeyCode { E, F, Q, R, Mouse0, Mouse1, Mouse2, Mouse4 }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class AudioListener
    {
        public static bool pause;
    }
}
