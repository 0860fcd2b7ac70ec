// Stand-in for the Unity engine's scripting types (UnityEngine): Unity cannot be had here, so this
// holds only what the game's scripts call. Host.cs runs the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;
        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Dead(a) && Dead(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Clone();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
        public static void Destroy(Object obj, float t = 0f) => Host.Later(null, t, () => Host.Remove(obj));
        public static T FindObjectOfType<T>() where T : Object => Host.Active<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.Add(this);
        }
        public bool activeSelf => active;
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (!Host.Live(this)) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                if (value) Host.Wake(b);
                else if (b.awake && b.enabled) Host.Call(b, "OnDisable");
            }
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits here for the next frame's pass in Host, whereas Unity runs Awake on a
            // component added to an active object inside AddComponent.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>As in Unity, an inactive object gets no messages.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!active) return;
            // A message that no script takes is dropped silently here, whereas Unity by default
            // logs that it has no receiver.
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                Host.Call(b, methodName, value == null ? new object[0] : new[] { value });
        }

        internal GameObject Clone()
        {
            var copy = (GameObject)MemberwiseClone();
            copy.name = name + "(Clone)";
            copy.components = new List<Component>();
            foreach (var c in components) c.CloneTo(copy);
            copy.transform = copy.GetComponent<Transform>();
            Host.Add(copy);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        internal void CloneTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            // The copy gets no children, unlike Unity's Instantiate, which copies the whole
            // hierarchy under the original.
            if (c is Transform t) t.children = new List<Transform>();
            // Awake and Start then run in the next frame, while Unity runs Awake and OnEnable of
            // an active copy inside Instantiate.
            if (c is MonoBehaviour b) b.awake = b.started = false;
            owner.components.Add(c);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        internal readonly Dictionary<IEnumerator, string> running = new Dictionary<IEnumerator, string>();

        public void StartCoroutine(IEnumerator routine) => Begin(routine, null);
        public void StartCoroutine(string methodName) => Begin((IEnumerator)Host.Call(this, methodName), methodName);
        public void StopCoroutine(string methodName)
        {
            foreach (var routine in running.Where(r => r.Value == methodName).Select(r => r.Key).ToList()) running.Remove(routine);
        }
        void Begin(IEnumerator routine, string methodName)
        {
            running[routine] = methodName;
            Host.Step(this, routine);
        }
        public void Invoke(string methodName, float time) => Host.Later(this, time, () => Host.Call(this, methodName));
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();

        // Objects keep world positions; a parent only lists its children for GetChild.
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// A former parent keeps the child in its list here, whereas Unity moves it to the new
        /// parent.
        /// </summary>
        public void SetParent(Transform parent) => parent.children.Add(this);
        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            rotation = Quaternion.Euler(new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Quaternion.Rad2Deg,
                MathF.Atan2(d.x, d.z) * Quaternion.Rad2Deg, 0f));
        }
    }

    /// <summary>A sphere of this radius around the object's position, for Physics.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collision(GameObject other) { gameObject = other; }
    }

    /// <summary>
    /// There is no simulation here: a body never moves or falls, unlike in Unity.
    /// </summary>
    public class Rigidbody : Component { public bool isKinematic; }
    public class Animation : Behaviour { }
    public class Animator : Behaviour { }
    public class MeshRenderer : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only a flag is set and no sound plays; isPlaying stays true until Stop, while Unity
        /// clears it when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        bool emitting;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 0f ? this * (1f / magnitude) : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            return d.magnitude <= maxDistanceDelta ? target : current + d.normalized * maxDistanceDelta;
        }
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        internal const float Rad2Deg = 180f / MathF.PI;
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        static Quaternion Axis(float degrees, Vector3 axis)
        {
            float s = MathF.Sin(degrees / Rad2Deg / 2f);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(degrees / Rad2Deg / 2f));
        }
        // Unity's order: about z, then x, then y.
        public static Quaternion Euler(Vector3 e) =>
            Axis(e.y, new Vector3(0f, 1f, 0f)) * Axis(e.x, new Vector3(1f, 0f, 0f)) * Axis(e.z, new Vector3(0f, 0f, 1f));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public Vector3 eulerAngles
        {
            get
            {
                static float Deg(float r) => (r * Rad2Deg % 360f + 360f) % 360f;
                return new Vector3(Deg(MathF.Asin(Math.Clamp(2f * (w * x - y * z), -1f, 1f))),
                    Deg(MathF.Atan2(2f * (w * y + x * z), 1f - 2f * (x * x + y * y))),
                    Deg(MathF.Atan2(2f * (w * z + x * y), 1f - 2f * (x * x + z * z))));
            }
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0f, 0f, 0f);
        public static Color red => new Color(1f, 0f, 0f);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Each frame is a fixed 1/30 s times timeScale, where Unity measures the real frame time.
        /// At timeScale 0.5, each frame is about 0.0167 s.
        /// </summary>
        public static float deltaTime => Host.FrameLength * timeScale;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing here, where Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>Ints kept in memory; Save writes them to a file beside the binaries, read back at the next start.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static readonly Dictionary<string, int> prefs = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        public static void DeleteAll()
        {
            prefs.Clear();
            Save();
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    /// <summary>Casts against the active colliders' spheres.</summary>
    public static class Physics
    {
        static IEnumerable<Collider> Colliders(int layerMask) =>
            Host.Active<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0);
        static IEnumerable<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var d = direction.normalized;
            foreach (var c in Colliders(layerMask))
            {
                var toCentre = c.transform.position - origin;
                float along = Vector3.Dot(toCentre, d);
                float inside = c.radius * c.radius - (toCentre.sqrMagnitude - along * along);
                float distance = along - MathF.Sqrt(Math.Max(inside, 0f));
                if (inside >= 0f && distance >= 0f && distance <= maxDistance)
                    yield return new RaycastHit { collider = c, distance = distance, point = origin + d * distance };
            }
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = Cast(start, end - start, (end - start).magnitude, ~0).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => (c.transform.position - position).magnitude <= radius + c.radius).ToArray();
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Cast(origin, direction, maxDistance, layerMask).ToArray();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum FullScreenMovieControlMode { CancelOnInput }

    public static class Handheld
    {
        // No video here: the movie is only named.
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) =>
            Debug.Log("Playing movie " + path);
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Host.Load(name);
    }
}
