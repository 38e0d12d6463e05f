// Stand-in for Unity's player loop (not Unity's code): the host calls Frame() once for each frame of 0.02 s.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> destroyed = new();
        static readonly HashSet<MonoBehaviour> started = new();
        static readonly HashSet<string> logged = new();

        public static void Frame()
        {
            if (SceneManager.pending != null) Load();
            foreach (var b in Behaviours())
                if (started.Add(b)) Send(b, "Start");
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            if (Time.timeScale > 0)
            {
                foreach (var b in Behaviours().Where(started.Contains)) Send(b, "FixedUpdate");
                Physics2D.Simulate(Time.deltaTime);
            }
            foreach (var b in Behaviours().Where(started.Contains)) Send(b, "Update");
            foreach (var g in destroyed)
            {
                g.transform.parent = null;
                GameObject.Remove(g);
            }
            destroyed.Clear();
        }

        static void Load()
        {
            GameObject.scene.Clear();
            started.Clear();
            destroyed.Clear();
            Physics2D.touching.Clear();
            var build = SceneManager.builders[SceneManager.pending];
            SceneManager.pending = null;
            build();
        }

        static List<MonoBehaviour> Behaviours() =>
            GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        internal static void Send(GameObject g, string message, object arg)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Send(b, message, arg);
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            try
            {
                b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                var log = $"{b.GetType().Name}.{message}: {e.InnerException.Message}";
                // Each distinct failure is printed once and then dropped, whereas Unity logs an
                // exception every time it is thrown.
                if (logged.Add(log)) Console.WriteLine(log);
            }
        }
    }
}
