// Stand-in for the Unity engine (not Unity's code): physics, camera, and the devices, which only keep
// what they are given and write one line about it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;   // mass 1
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// This is always an orthographic mapping that ignores the camera's rotation, whereas Unity
        /// also applies the rotation and, for a perspective camera, the field of view.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float k = 2 * orthographicSize / Screen.height;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float k = Screen.height / (2 * orthographicSize);
            return new Vector3(Screen.width / 2f + (p.x - c.x) * k, Screen.height / 2f + (p.y - c.y) * k, p.z - c.z);
        }
    }

    public class Canvas : Behaviour { }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class AudioSource : Behaviour
    {
        public List<AudioClip> played { get; } = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
            Console.WriteLine("sound: " + clip?.name);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Always 0.02 here, while Unity measures each frame's duration.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedTime => time;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float value => (float)random.NextDouble();
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1); while (v.magnitude > 1);
                return v;
            }
        }
    }

    // The host sets axes and buttons (mouse button n is "mouse n") and the mouse in screen pixels.
    public static class Input
    {
        static readonly Dictionary<string, float> held = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static void Set(string name, float value) => held[name] = value;
        /// <summary>
        /// A name that was never set reads 0 here, where Unity throws for an axis or button that is
        /// not in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => held.TryGetValue(axisName, out var v) ? v : 0;
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
        public static bool GetMouseButton(int button) => GetButton("mouse " + button);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 800;
        public static int height { get; private set; } = 480;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            Console.WriteLine($"window: {width} x {height}");
        }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D texture;
        public static Vector2 hotspot;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
            Console.WriteLine($"cursor: {texture?.name ?? "default"} {hotspot}");
        }
    }

    public static class Application
    {
        public static string url;
        public static void OpenURL(string url)
        {
            Application.url = url;
            Console.WriteLine("open: " + url);
        }
    }
}
