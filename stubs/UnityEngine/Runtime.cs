// Stand-in for Unity's time, input, random numbers, resources, camera, animator and sprites (not Unity's code).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, timeScale = 1, time;
    }

    public static class Input
    {
        public static readonly Dictionary<string, float> state = new();
        /// <summary>
        /// An axis that was never set reads 0 here; Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => state.GetValueOrDefault(axisName);
        public static bool GetButton(string buttonName) => GetAxisRaw(buttonName) != 0;
    }

    public static class Random
    {
        static System.Random random = new();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new();

        public static T Add<T>(string path, T asset) where T : Object
        {
            if (asset is GameObject g) GameObject.Remove(g);
            assets[path] = asset;
            return asset;
        }

        public static Object Load(string path) => assets.GetValueOrDefault(path);
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// A fixed 1600 by 900 size, where Unity reports the camera's real pixel size.
        /// </summary>
        public int pixelWidth = 1600, pixelHeight = 900;

        public static Camera main => GameObject.scene.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float scale = pixelHeight / (2 * orthographicSize);
            return new Vector3((position.x - transform.position.x) * scale + pixelWidth / 2f, (position.y - transform.position.y) * scale + pixelHeight / 2f, position.z - transform.position.z);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}
