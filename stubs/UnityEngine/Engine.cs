// Stand-in for the Unity engine: the host's side, which owns the scene, the frames and the quit request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string active, pending;
        public static bool quit;
        static int frames;

        public static void AddScene(string name, Action build) => scenes[name] = build;

        // Begins afresh at time 0 with no input held, then loads the scene.
        public static void Start(string scene)
        {
            frames = 0;
            Time.time = 0;
            quit = false;
            Input.Clear();
            Load(scene);
        }

        static void Load(string scene)
        {
            foreach (var o in GameObject.scene.ToList()) o.Remove();
            destroys.Clear();
            Physics2D.contacts.Clear();
            active = scene;
            pending = null;
            scenes[scene]();
        }

        // One frame of 1/60 s, in the engine's order.
        public static void Frame()
        {
            Time.deltaTime = 1 / 60f;
            Time.time = ++frames / 60f;
            foreach (var b in GameObject.All<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            Physics2D.Step(Time.deltaTime);
            foreach (var message in new[] { "Update", "LateUpdate" })
                foreach (var b in GameObject.All<MonoBehaviour>().Where(b => b.enabled && b.started))
                    Send(b, message);
            foreach (var due in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(due);
                due.obj.Remove();
            }
            Input.EndFrame();
            if (pending != null) Load(pending);
        }

        // Calls the behaviour's method of that name, private or not, as the engine's messages do;
        // a script's exception is reported and the frame goes on.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(b, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }
    }
}
