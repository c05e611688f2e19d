// A stand-in for the Unity engine's core API, not the real engine: only what the game's scripts
// call, behaving as they rely on, plus the frame loop and the scene list that the start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            // Only GameObjects can be destroyed in this stub, since a component fails the cast.
            // Unity's Destroy also removes a single component.
            PlayerLoop.doomed.Add((GameObject)obj);
        }

        public static T FindObjectOfType<T>()
        {
            foreach (var go in PlayerLoop.objects.Where(o => o.activeInHierarchy))
            {
                var found = go.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// Copies the object with its children and components, pointing their references to parts
        /// of the original at the copy's own parts. The copy is in the scene and awake.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var parts = new Dictionary<object, object>();
            var copy = Copy((GameObject)(Object)original, null, parts);
            foreach (var component in parts.Values.OfType<MonoBehaviour>())
            {
                foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var value = field.GetValue(component);
                    if (value != null && parts.TryGetValue(value, out var own))
                    {
                        field.SetValue(component, own);
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            PlayerLoop.Wake(copy);
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> parts)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.activeSelf = original.activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            parts[original] = copy;
            parts[original.transform] = copy.transform;
            foreach (var component in original.components.Skip(1))
            {
                var twin = component.Clone();
                twin.gameObject = copy;
                copy.components.Add(twin);
                parts[component] = twin;
            }
            foreach (var child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, parts);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            PlayerLoop.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            if (value)
            {
                PlayerLoop.Wake(this);
            }
            else
            {
                PlayerLoop.Halt(this);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is MonoBehaviour)
            {
                Serialize(component);
            }
            components.Add(component);
            return component;
        }

        // As the engine's serializer does: null fields of a serializable class get an instance,
        // null arrays an empty one and null strings an empty one.
        static void Serialize(object target)
        {
            foreach (var field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var type = field.FieldType;
                if (field.GetValue(target) != null || (!field.IsPublic && !field.IsDefined(typeof(SerializeField))))
                {
                    continue;
                }
                if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type == typeof(string))
                {
                    field.SetValue(target, string.Empty);
                }
                else if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    var value = Activator.CreateInstance(type);
                    Serialize(value);
                    field.SetValue(target, value);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // Itself first, then its children depth first; active objects only.
        public T GetComponentInChildren<T>()
        {
            if (!gameObject.activeInHierarchy)
            {
                return default;
            }
            var found = GetComponent<T>();
            foreach (var child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.GetComponentInChildren<T>();
            }
            return found;
        }

        // Itself first, then its parents; active objects only.
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.activeInHierarchy ? t.GetComponent<T>() : default;
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var keep = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keep;
            }
        }

        public int childCount => children.Count;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * point;
        }

        // Moves along its own axes.
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T { name = typeof(T).Name };
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }

        public void StopAllCoroutines()
        {
            coroutines.ForEach(c => c.done = true);
        }

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = false;
            copy.coroutines = new List<Coroutine>();
            return copy;
        }
    }

    public class Coroutine
    {
        private readonly IEnumerator routine;
        private float resumeAt;
        internal bool done;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        // Runs to the next yield once it is due: null waits a frame, WaitForSeconds its time.
        internal void Step()
        {
            if (done || Time.time < resumeAt)
            {
                return;
            }
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            // Only WaitForSeconds delays here. Any other yielded value, including a nested
            // coroutine, resumes on the next frame, unlike Unity, which waits for a yielded
            // coroutine to finish.
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The frame loop on game time: scene load, Start, physics, Update, coroutines, LateUpdate,
    /// then the objects destroyed in the frame go.
    /// </summary>
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<(float at, Action action)> timers = new List<(float, Action)>();
        internal static bool loading;
        private static int frames;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> sceneObjects => objects;

        public static void Frame()
        {
            SceneManagement.SceneManager.LoadPending();
            frames++;
            // Each frame adds a fixed 1/60 s whatever the real time taken, unlike Unity, where
            // deltaTime is measured. Here 60 frames are always exactly one second.
            Time.deltaTime = FrameTime;
            Time.time = frames * FrameTime;
            foreach (var timer in timers.Where(t => t.at <= Time.time).ToList())
            {
                timers.Remove(timer);
                timer.action();
            }
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                // One that an earlier Start deactivated starts when it is active again.
                b.started = b.gameObject.activeInHierarchy;
                Call(b, "Start");
            }
            // Physics runs exactly once per frame with the frame's step, unlike Unity, which runs
            // zero or more fixed steps per frame at its own interval.
            Physics.Simulate(FrameTime);
            Behaviours().ForEach(b => Call(b, "Update"));
            foreach (var b in Behaviours())
            {
                foreach (var coroutine in b.coroutines.ToList())
                {
                    if (b.gameObject.activeInHierarchy)
                    {
                        coroutine.Step();
                    }
                }
                b.coroutines.RemoveAll(c => c.done);
            }
            Behaviours().ForEach(b => Call(b, "LateUpdate"));
            foreach (var go in doomed.ToList())
            {
                Halt(go);
                Tree(go).ForEach(o => objects.Remove(o));
            }
            doomed.Clear();
        }

        /// <summary>
        /// Takes a built object and its children out of the scene, as a template to copy.
        /// </summary>
        public static void MakeTemplate(GameObject go)
        {
            Tree(go).ForEach(o => objects.Remove(o));
        }

        internal static void Clear()
        {
            objects.ToList().ForEach(Halt);
            objects.Clear();
            doomed.Clear();
            timers.Clear();
            Physics.contacts.Clear();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static List<GameObject> Tree(GameObject go)
        {
            var tree = new List<GameObject> { go };
            foreach (var child in go.transform.children)
            {
                tree.AddRange(Tree(child.gameObject));
            }
            return tree;
        }

        // Awake for the behaviours of an object of the scene and its children, once each.
        internal static void Wake(GameObject go)
        {
            if (loading || !objects.Contains(go))
            {
                return;
            }
            foreach (var b in Tree(go).Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
        }

        // An inactive or destroyed object's coroutines end.
        internal static void Halt(GameObject go)
        {
            Tree(go).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList().ForEach(b => b.StopAllCoroutines());
        }

        /// <summary>
        /// Calls a message method, public or private, on each behaviour of an active object.
        /// </summary>
        internal static void Send(GameObject go, string message, object argument = null)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy)
                {
                    Call(b, message, argument);
                }
            }
        }

        static void Call(MonoBehaviour b, string message, object argument = null)
        {
            if (!b.gameObject.activeInHierarchy)
            {
                return;
            }
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                method = methods[key] = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 and settable here, unlike Unity, where width and height are
        /// read-only and report the actual screen.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Application
    {
        private static string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "mole");

        /// <summary>
        /// Settable in this stub, unlike Unity, where persistentDataPath is read-only.
        /// </summary>
        public static string persistentDataPath
        {
            get => System.IO.Directory.CreateDirectory(path).FullName;
            set => path = value;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Holds the input of the current frame, set by the start.
    /// </summary>
    public static class Input
    {
        public static bool anyKeyDown { get; set; }
        public static float horizontal, vertical;
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static float GetAxis(string axisName)
        {
            // Any name other than Horizontal reads the vertical value here, unlike Unity, which
            // throws for an axis that is not set up.
            return axisName == "Horizontal" ? horizontal : vertical;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Nothing in this stub reads speed, so event delays never scale with it. In Unity, speed
        /// scales playback and therefore when clip events fire.
        /// </summary>
        public float speed = 1;
        private Dictionary<string, object> parameters = new Dictionary<string, object>();
        private List<(string trigger, float delay, string method)> events = new List<(string, float, string)>();

        public void SetTrigger(string name)
        {
            // A trigger stays true once set here, unlike Unity, where a transition that uses the
            // trigger resets it.
            parameters[name] = true;
            foreach (var e in events.Where(e => e.trigger == name))
            {
                PlayerLoop.timers.Add((Time.time + e.delay, () => PlayerLoop.Send(gameObject, e.method)));
            }
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out var value) && (bool)value;
        }

        public float GetFloat(string name)
        {
            return parameters.TryGetValue(name, out var value) ? (float)value : 0;
        }

        /// <summary>
        /// An event of the clip that a trigger plays: the named method is called on the behaviours
        /// of this object after the delay.
        /// </summary>
        public void AddEvent(string trigger, float delay, string method)
        {
            events.Add((trigger, delay, method));
        }

        internal override Component Clone()
        {
            var copy = (Animator)base.Clone();
            copy.parameters = new Dictionary<string, object>(parameters);
            copy.events = events.ToList();
            return copy;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public List<string> played = new List<string>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip.name);
        }

        /// <summary>
        /// Does nothing in this stub. In Unity it stops the clip the source is playing.
        /// </summary>
        public void Stop()
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        /// <summary>
        /// Every collider here is a circle of this radius on the x/z plane, unlike Unity, where a
        /// base Collider has no radius.
        /// </summary>
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// No gravity and no mass here: velocity changes only through AddForce and drag. In Unity a
        /// Rigidbody falls under gravity by default.
        /// </summary>
        public Vector3 velocity;
        // Slows the body as the floor's friction would.
        public float drag;

        public void AddForce(Vector3 force)
        {
            velocity += force * Time.deltaTime;
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>
    /// Bodies move by their velocity and agents toward their destination; colliders touch when
    /// their circles on the x/z plane overlap, and the touching objects get their messages.
    /// </summary>
    public static class Physics
    {
        private static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore)
            {
                ignored.Add(pair);
            }
            else
            {
                ignored.Remove(pair);
            }
        }

        internal static void Simulate(float deltaTime)
        {
            var live = PlayerLoop.objects.Where(o => o.activeInHierarchy).ToList();
            foreach (var body in live.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
            {
                body.velocity *= Math.Max(0, 1 - body.drag * deltaTime);
                body.transform.position += body.velocity * deltaTime;
            }
            foreach (var agent in live.Select(o => o.GetComponent<AI.NavMeshAgent>()).Where(a => a != null))
            {
                agent.Move(deltaTime);
            }
            var colliders = live.Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    var layers = (Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer));
                    var gap = a.transform.position - b.transform.position;
                    // Any two colliders can touch and get messages here, unlike Unity, where at
                    // least one of the pair needs a Rigidbody.
                    if (!ignored.Contains(layers) && new Vector2(gap.x, gap.z).magnitude < a.radius + b.radius)
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in touching)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (contacts.Contains((a, b)))
                {
                    if (trigger)
                    {
                        Both(a, b, "OnTriggerStay", c => c);
                    }
                }
                else if (trigger)
                {
                    Both(a, b, "OnTriggerEnter", c => c);
                }
                else
                {
                    // Non-trigger colliders only get OnCollisionEnter and are never pushed apart.
                    // Unity separates them and also sends OnCollisionStay and OnCollisionExit.
                    Both(a, b, "OnCollisionEnter", c => new Collision { gameObject = c.gameObject });
                }
            }
            foreach (var (a, b) in contacts.Where(p => !touching.Contains(p)))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Both(a, b, "OnTriggerExit", c => c);
                }
            }
            contacts = touching;
        }

        // Each of the two gets the message about the other.
        static void Both(Collider a, Collider b, string message, Func<Collider, object> about)
        {
            PlayerLoop.Send(a.gameObject, message, about(b));
            PlayerLoop.Send(b.gameObject, message, about(a));
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public void Normalize()
        {
            float length = magnitude;
            if (length > 0)
            {
                x /= length;
                y /= length;
            }
        }

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        // Faces a direction on the x/z plane, turning about the y axis.
        public static Quaternion LookRotation(Vector3 forward)
        {
            // The y component of the direction is ignored, unlike Unity, which also pitches toward
            // it.
            double half = Math.Atan2(forward.x, forward.z) / 2;
            return new Quaternion(0, (float)Math.Sin(half), 0, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(p.x, p.y, p.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color clear => new Color(0, 0, 0, 0);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);

        // Halves go to the even number, as the engine rounds.
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        // The int form leaves out max; the float form can give both ends.
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + random.Next(1 << 24) / (float)((1 << 24) - 1) * (max - min);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }
}
