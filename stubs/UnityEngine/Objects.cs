// Stand-in for the Unity engine (not Unity's code): objects, components and behaviours, and the frame that the host steps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A copy in the scene: same name and tag, each component a new instance with the original's public fields.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Unlike Unity, only a GameObject can be copied here. The copy keeps the source's name
            // without "(Clone)", gets no children, carries public fields only, and still refers to
            // the source's own components where Unity would point them at the copy's.
            var source = original as GameObject;
            var copy = new GameObject(source.name) { tag = source.tag };
            foreach (var c in source.components.Skip(1))
            {
                var n = copy.Add((Component)Activator.CreateInstance(c.GetType()));
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) f.SetValue(n, f.GetValue(c));
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        /// <summary>
        /// Only a GameObject may be passed here, and its children stay in the scene; Unity also
        /// accepts components and destroys children along with their parent.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add(((GameObject)obj, Time.time + t));

        public static T[] FindObjectsOfType<T>() where T : Component => Engine.Live.SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, born;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) { this.name = name; Add(new Transform()); Engine.objects.Add(this); }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        /// <summary>
        /// Children of an inactive object stay active here, while in Unity they stop being found
        /// and updated along with their parent.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        internal Component Add(Component c) { c.gameObject = this; components.Add(c); return c; }
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.Live.FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live.FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live.Where(g => g.tag == tag).ToArray();

        // Host: takes the object out of the scene, as a prefab to instantiate.
        public GameObject Prefab() { Engine.objects.Remove(this); return this; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Call { behaviour = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(c => c.behaviour == this);
    }

    public class Transform : Component
    {
        public Transform parent;   // set by the host: the child keeps its offset
        public Vector3 localPosition;
        /// <summary>
        /// The rotation belongs to this object alone and does not follow its parent's, as a Unity
        /// child's does.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 up => rotation * Vector3.up;
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    // Host: one frame of 0.02 s.
    public static class Engine
    {
        internal sealed class Call { public MonoBehaviour behaviour; public string method; public float due, repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();
        static readonly HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        const float Epsilon = 1e-4f;

        internal static IEnumerable<GameObject> Live => objects.Where(g => g.active);

        public static void Step()
        {
            Time.time = ++frame * Time.deltaTime;
            var all = objects.ToList();
            // Awake waits for the next Step here, whereas Unity calls it as soon as the object is
            // instantiated or the component is added.
            foreach (var mb in all.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => !mb.awake).ToList())
            {
                mb.awake = true;
                Send(mb, "Awake");
            }
            foreach (var g in all.Where(g => g.active && !g.born))
            {
                g.born = true;
                Message(g, "Start");
            }
            var born = all.Where(g => g.born).ToList();
            foreach (var g in born) Message(g, "FixedUpdate");
            Physics(born);
            foreach (var g in born) Message(g, "Update");

            for (Call c; (c = invokes.Where(i => i.due <= Time.time + Epsilon).OrderBy(i => i.due).FirstOrDefault()) != null;)
            {
                if (c.repeat > 0) c.due += c.repeat; else invokes.Remove(c);
                Send(c.behaviour, c.method);
            }
            foreach (var d in destroys.Where(d => d.due <= Time.time + Epsilon).ToList())
            {
                destroys.Remove(d);
                objects.Remove(d.obj);
                invokes.RemoveAll(c => c.behaviour.gameObject == d.obj);
            }
            SceneManager.LoadPending();
        }

        internal static void Clear()
        {
            objects.Clear(); invokes.Clear(); destroys.Clear(); touching.Clear();
        }

        static void Physics(List<GameObject> born)
        {
            foreach (var g in born.Where(g => g.active))
            {
                var rb = g.GetComponent<Rigidbody2D>();
                // Velocity only moves the body here; no gravity is applied, though Unity applies
                // it by default.
                if (rb != null) g.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            }
            var colliders = born.Where(g => g.active).SelectMany(g => g.components.OfType<CircleCollider2D>()).Where(c => c.enabled).ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    // Any two enabled circles are tested without the Rigidbody2D that Unity
                    // requires, and overlapping bodies are never pushed apart.
                    if (((Vector2)a.transform.position - (Vector2)b.transform.position).magnitude >= a.radius + b.radius) touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                    {
                        Contact(a, b);
                        Contact(b, a);
                    }
                }
        }

        static void Contact(CircleCollider2D self, CircleCollider2D other)
        {
            if (self.isTrigger || other.isTrigger) Message(self.gameObject, "OnTriggerEnter2D", other);
            else Message(self.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
        }

        // The message to every enabled behaviour of an active object.
        static void Message(GameObject g, string name, params object[] args)
        {
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                if (g.active && mb.enabled) Send(mb, name, args);
        }

        static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out var m)) methods[key] = m = mb.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }
    }
}
