// Stand-in for the engine's UnityEngine namespace: the engine can't be had here, so this holds only
// the members that src/, the example and the tests call. Objects live in one scene (Engine.objects),
// Engine.Frame() runs one frame, and what is drawn or heard is kept as plain data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    /// <summary>The host's part of the engine: the scene, the frame and the scene loads.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string sceneName = "";
        /// <summary>Lays out a scene by name; set by the host.</summary>
        public static Action<string> layout;
        internal static string pending;
        internal static readonly List<(float due, Object owner, Action act)> timers = new List<(float, Object, Action)>();

        public static void Load(string name)
        {
            foreach (GameObject o in objects.ToArray()) o.destroy();
            timers.Clear();
            sceneName = name;
            layout?.Invoke(name);
        }

        /// <summary>Start for behaviours not started yet, Update for the started ones, then due
        /// Invokes and Destroys, then a scene load asked for during the frame.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; b.call("Start"); }
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started))
                if (b && b.gameObject.activeInHierarchy) b.call("Update");
            foreach (var t in timers.FindAll(t => t.due <= Time.time + 0.0001f))
            {
                timers.Remove(t);
                if (t.owner) t.act();
            }
            Input.mouseButtonDown = false;
            Input.keyUp = KeyCode.None;
            CrossPlatformInputManager.buttonDown = null;
            Cardboard.SDK.Triggered = Cardboard.SDK.Tilted = false;
            if (pending != null)
            {
                string name = pending;
                pending = null;
                Load(name);
            }
        }
    }

    public class Object
    {
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        internal virtual void destroy() => destroyed = true;

        /// <summary>A copy of a GameObject with copies of its components and children, in the scene.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject gets past this cast, and passing a component throws
            // InvalidCastException here. Unity's Instantiate instead clones the component's whole
            // object and returns the copied component.
            GameObject copy = ((GameObject)original).copy();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj, float t) => Engine.timers.Add((Time.time + t, obj, obj.destroy));

        /// <summary>The components of type T on the active objects, in scene order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        /// <summary>The object's own components first, then its children's, depth first.</summary>
        public T[] GetComponentsInChildren<T>() where T : Component =>
            GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>"A/B/C" is an active C under B under A at any depth; a plain name any active object of that name.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            return Engine.objects.Find(o => o.activeInHierarchy && matches(o.transform, path, path.Length - 1));
        }

        static bool matches(Transform t, string[] path, int i) =>
            t != null && t.name == path[i] && (i == 0 || matches(t.parent, path, i - 1));

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.Find(o => o.activeInHierarchy && o.tag == tag);

        internal GameObject copy()
        {
            GameObject c = new GameObject(name) { tag = tag };
            c.transform.position = transform.position;
            c.transform.rotation = transform.rotation;
            c.transform.localScale = transform.localScale;
            foreach (Component k in components)
                if (!(k is Transform)) c.components.Add(k.copyTo(c));
            foreach (Transform child in transform.children) child.gameObject.copy().transform.SetParent(c.transform);
            return c;
        }

        internal override void destroy()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            Engine.objects.Remove(this);
            foreach (Transform child in transform.children) child.gameObject.destroy();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() where T : Component => gameObject.GetComponents<T>();

        /// <summary>A copy of this component's field values on another object.</summary>
        internal virtual Component copyTo(GameObject to)
        {
            // MemberwiseClone copies fields shallowly, so a field that points into the copied tree
            // still points at the original. Unity's Instantiate remaps such references to the
            // clones.
            Component c = (Component)MemberwiseClone();
            c.gameObject = to;
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void call(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

        /// <summary>Calls the named method after the given game time, unless this is destroyed by then.</summary>
        public void Invoke(string methodName, float time) => Engine.timers.Add((Time.time + time, this, () => call(methodName)));
    }

    /// <summary>World position and rotation held on each object; children aren't moved with a parent.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Gives the world rotation even under a parent; in Unity, localRotation is relative to the
        /// parent.
        /// </summary>
        public Quaternion localRotation => rotation;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        /// <summary>Turns by Euler angles about the object's own axes.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        public Transform Find(string n) => children.Find(c => c.name == n);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1, 0);
        internal float magnitude => MathF.Sqrt(Dot(this, this));
        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
        }
    }

    /// <summary>Rotations in the engine's convention: left-handed, y up, z forward; Euler applies z, x, then y.</summary>
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion Euler(float x, float y, float z) => about(0, 1, 0, y) * about(1, 0, 0, x) * about(0, 0, 1, z);

        static Quaternion about(float ax, float ay, float az, float degrees)
        {
            float h = degrees * MathF.PI / 360f, s = MathF.Sin(h);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(h));
        }

        /// <summary>The Euler angles, each in 0-360.</summary>
        public Vector3 eulerAngles => new Vector3(
            degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f))),
            degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

        static float degrees(float radians)
        {
            float d = radians * 180f / MathF.PI % 360f;
            return d < 0 ? d + 360f : d;
        }

        /// <summary>Faces along forward with no roll (src/ passes Vector3.up as upwards).</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) => Euler(
            MathF.Atan2(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) * 180f / MathF.PI,
            MathF.Atan2(forward.x, forward.z) * 180f / MathF.PI, 0);

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            float angle = MathF.Acos(Math.Min(dot, 1f)), sin = MathF.Sin(angle);
            float wa = sin < 1e-4f ? 1 - t : MathF.Sin((1 - t) * angle) / sin;
            float wb = sin < 1e-4f ? t : MathF.Sin(t * angle) / sin;
            return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = cross(u, v) * 2;
            return v + t * q.w + cross(u, t);
        }

        static Vector3 cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        /// <summary>An int from min up to max, max excluded.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s, so every frame advances game time by the same step; in Unity, deltaTime
        /// is measured for each frame.
        /// </summary>
        public const float deltaTime = 1 / 60f;
        internal static int frameCount;
        public static float time => frameCount * deltaTime;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction * (1 / direction.magnitude);
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        internal float distance;
    }

    /// <summary>A sphere about its transform's position.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!this || !gameObject.activeInHierarchy) return false;
            Vector3 toCentre = transform.position - ray.origin;
            float along = Vector3.Dot(toCentre, ray.direction);
            float gap = Vector3.Dot(toCentre, toCentre) - along * along;
            if (gap > radius * radius) return false;
            float distance = along - MathF.Sqrt(radius * radius - gap);
            if (distance < 0 || distance > maxDistance) return false;
            hitInfo = new RaycastHit { transform = transform, distance = distance };
            return true;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest active collider on the ray.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.Raycast(new Ray(origin, direction), out RaycastHit h, maxDistance))
                {
                    hitInfo = h;
                    maxDistance = h.distance;
                }
            return hitInfo.transform != null;
        }
    }

    public class Camera : Component
    {
        public float nearClipPlane = 0.3f;
        const float fieldOfView = 60;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        /// <summary>A screen point at depth z; the screen centre is position + forward * z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = MathF.Tan(fieldOfView * MathF.PI / 360f) * p.z / (Screen.height / 2f);
            return transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 screen; in Unity, these give the real display size.
        /// </summary>
        public const int width = 1920, height = 1080;
    }

    public enum KeyCode { None, Escape }

    public enum RuntimePlatform { WindowsEditor, Android }

    /// <summary>Input as the host sets it; the button and key are down for one frame.</summary>
    public static class Input
    {
        public static bool mouseButtonDown;
        public static KeyCode keyUp;
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static readonly Gyroscope gyro = new Gyroscope();

        /// <summary>
        /// Only button 0 can ever read as down here; in Unity, other buttons report their own
        /// presses.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
        public static bool GetKeyUp(KeyCode key) => key == keyUp;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    }

    public class Gyroscope
    {
        public bool enabled;
        public Vector3 rotationRateUnbiased;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope;
    }

    public static class Application
    {
        public static RuntimePlatform platform;
    }

    /// <summary>Kept in memory for the run; 0 and "" when unset.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public class Material
    {
        public string name;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field that gives back whatever was set. Unity's Renderer.material getter instead
        /// makes an instance copy of the material for this renderer.
        /// </summary>
        public Material material;
        public bool enabled = true;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>No sound device: playing is a flag, and a sound plays until stopped.</summary>
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    /// <summary>Parameters only: there is no controller, so no state has a name.</summary>
    public class Animator : Component
    {
        public float speed = 1;
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();

        internal override Component copyTo(GameObject to)
        {
            Animator a = (Animator)base.copyTo(to);
            a.parameters = new Dictionary<string, object>(parameters);
            return a;
        }
    }

    public struct AnimatorStateInfo
    {
        public bool IsName(string name) => false;
    }
}
