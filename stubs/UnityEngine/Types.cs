// Stand-in for the Unity engine, not Unity's code: values, components and engine services that the scripts call.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    // A box of the given size round the object's position
    public class Collider2D : Component
    {
        public Vector2 size;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        // In play and inside the camera's view: x from -2.8 to 2.8, y from -5 to 5
        public bool isVisible => gameObject.activeInHierarchy && System.Math.Abs(transform.position.x) <= 2.8f && System.Math.Abs(transform.position.y) <= 5f;
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        internal float velocity;
    }

    public class Animator : Component
    {
        // The stand-in's own, not Unity's API: the state last played
        public string playedState { get; private set; }
        private Dictionary<string, int> integers = new Dictionary<string, int>();

        public void Play(string stateName, int layer, float normalizedTime)
        {
            playedState = stateName;
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            return integers.GetValueOrDefault(name);
        }
    }

    public static class Input
    {
        internal static bool mouseDown;

        // No touch screen here
        public static int touchCount => 0;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }
    }

    public static class Mathf
    {
        public static int Max(int a, int b)
        {
            return System.Math.Max(a, b);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Every frame here is exactly 1/60 s before scaling, whereas Unity's deltaTime is the
        /// measured frame time.
        /// </summary>
        public static float deltaTime => timeScale / 60f;
        public static float time => (float)Engine.time;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        // The maximum is left out
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        // Both ends are in
        public static float Range(float min, float max)
        {
            return min + (max - min) * random.Next(1000001) / 1000000f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    // Ints kept in a small text file in the working folder
    public static class PlayerPrefs
    {
        private const string file = "playerprefs.txt";
        private static Dictionary<string, int> values;

        public static int GetInt(string key)
        {
            Load();
            return values.GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            Load();
            values[key] = value;
            // Each SetInt rewrites the file at once here; Unity keeps changes in memory until Save
            // or quit.
            File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        private static void Load()
        {
            values ??= File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1])) : new Dictionary<string, int>();
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            // Only raises a flag, which Main checks before reading the next line; Unity closes the
            // player.
            Engine.quitCalled = true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
