// Stand-in for the Unity engine: the frame loop that its player runs, here called by the host, with the
// time, input and log that the scripts read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;

        // The loaded scene; prefab assets stay outside it.
        public static readonly List<GameObject> Objects = new List<GameObject>();

        internal static int frame, pending = -1;
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Object> destroyed = new List<Object>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static Action[] scenes;

        // The program's start: the builders make the scenes by index, and scene 0 is loaded.
        public static void Boot(params Action[] sceneBuilders)
        {
            scenes = sceneBuilders;
            frame = 0;
            Load(0);
        }

        // Takes a host-made object out of the scene, as a prefab asset.
        public static GameObject Prefab(GameObject asset)
        {
            Objects.Remove(asset);
            return asset;
        }

        public static void Click(GameObject target)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, "OnMouseDown");
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < seconds / Step; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            for (var fresh = Behaviours(false); fresh.Count > 0; fresh = Behaviours(false))
            {
                foreach (var behaviour in fresh)
                {
                    started.Add(behaviour);
                    Send(behaviour, "Start");
                }
            }
            Behaviours(true).ForEach(behaviour => Send(behaviour, "FixedUpdate"));
            foreach (var body in Objects.SelectMany(o => o.components.OfType<Rigidbody>()))
            {
                body.transform.position += body.velocity * Step;
            }
            Behaviours(true).ForEach(behaviour => Send(behaviour, "Update"));
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                Send(due.target, due.method);
            }
            destroyed.ForEach(o => Objects.Remove(o as GameObject));
            destroyed.Clear();
            Input.Clear();
            frame++;
            if (pending >= 0)
            {
                Load(pending);
            }
        }

        static void Load(int index)
        {
            pending = -1;
            Objects.Clear();
            invokes.Clear();
            destroyed.Clear();
            started.Clear();
            scenes[index]();
        }

        static List<MonoBehaviour> Behaviours(bool isStarted) =>
            Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => started.Contains(b) == isStarted).ToList();

        // A script's exception is printed, and the loop goes on.
        static void Send(MonoBehaviour target, string method)
        {
            try
            {
                target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }

    public static class Time
    {
        // Seconds since the program's start, across scene loads.
        public static float time => Engine.frame * Engine.Step;
    }

    // Answered from what the host sets for one frame.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> keysDown = new HashSet<string>(), keysUp = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(string name) => keysDown.Contains(name);
        public static bool GetKeyUp(string name) => keysUp.Contains(name);

        internal static void Clear()
        {
            axes.Clear();
            keysDown.Clear();
            keysUp.Clear();
        }
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Gizmos
    {
        public static Color color;
    }
}
