// Stand-in for the Unity engine (UnityEngine), not the engine: only the members that src/*.cs and
// the host in example/ call, doing the real work: vector and quaternion math, a transform
// hierarchy, the frame that calls Start and Update, and the input state that the host sets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// The tooltip text is dropped here, whereas Unity keeps it to show in the Inspector.
    /// </summary>
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HideInInspector : Attribute { }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static float Tan(float f) => MathF.Tan(f);
        public static float Atan(float f) => MathF.Atan(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
        /// <summary>The shortest turn from current to target, -180..180.</summary>
        public static float DeltaAngle(float current, float target) { float d = ((target - current) % 360 + 360) % 360; return d > 180 ? d - 360 : d; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        N.Quaternion q;
        Quaternion(N.Quaternion q) { this.q = q; }
        internal Quaternion inverse => new Quaternion(N.Quaternion.Inverse(q));

        /// <summary>Turns about z first, then x, then y, as the engine does.</summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(Axis(N.Vector3.UnitY, y) * Axis(N.Vector3.UnitX, x) * Axis(N.Vector3.UnitZ, z));
        static N.Quaternion Axis(N.Vector3 axis, float deg) => N.Quaternion.CreateFromAxisAngle(axis, deg * Mathf.Deg2Rad);
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion r, Vector3 v)
        {
            N.Vector3 w = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), r.q);
            return new Vector3(w.X, w.Y, w.Z);
        }

        /// <summary>Degrees 0..360, read back in the order that Euler builds.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                float x = q.X, y = q.Y, z = q.Z, w = q.W;
                return new Vector3(Deg(MathF.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1))),
                    Deg(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
                    Deg(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
            }
        }
        static float Deg(float rad) => (rad * Mathf.Rad2Deg % 360 + 360) % 360;
    }

    public class Object { public string name; }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        /// <summary>Calls a method by name, private ones too, as the engine calls Start, Update and messages.</summary>
        internal void Call(string method, object[] args) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class Camera : Behaviour { public float fieldOfView = 60; }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal IEnumerable<MonoBehaviour> behaviours => components.OfType<MonoBehaviour>();

        public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); scene.Add(this); }
        public T AddComponent<T>() where T : Component, new() { T c = new T { gameObject = this }; components.Add(c); return c; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;
        /// <summary>
        /// Only a whole-name match counts here, unlike Unity, where a name holding '/' is followed
        /// down the hierarchy like a path.
        /// </summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// A method that no behaviour has is skipped silently, whereas Unity by default logs an
        /// error that the message had no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in behaviours) { b.Call(methodName, value == null ? new object[0] : new[] { value }); }
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.Euler(0, 0, 0);

        public Transform GetChild(int index) => children[index];
        /// <summary>Keeps the world pose, as the engine does by default.</summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            parent?.children.Remove(this); parent = p; p?.children.Add(this);
            position = pos; rotation = rot;
        }
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.inverse * value;
        }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localEulerAngles => localRotation.eulerAngles;
        public Vector3 TransformVector(Vector3 v) => rotation * v;
    }

    public enum TouchPhase { Moved, Stationary }
    public struct Touch { public Vector2 position, deltaPosition; public TouchPhase phase; }

    /// <summary>The devices' state for this frame, set by the host.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        /// <summary>
        /// At most one button number counts as held here, so two buttons can't be down together,
        /// unlike Unity, which reports each button on its own.
        /// </summary>
        public static int mouseButton = -1;
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButton(int button) => button == mouseButton;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    }

    /// <summary>
    /// A plain field that the host sets, unlike Unity, where deltaTime is read-only and measured
    /// between frames.
    /// </summary>
    public static class Time { public static float deltaTime; }
    public static class Screen { public static bool fullScreen; }

    /// <summary>The engine's loop: a new scene, and one frame of it.</summary>
    public static class Engine
    {
        public static void NewScene() => GameObject.scene.Clear();
        /// <summary>Start once on each new behaviour of an active object, then Update on all of them.</summary>
        public static void Frame()
        {
            List<MonoBehaviour> live = GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.behaviours).ToList();
            foreach (MonoBehaviour b in live.Where(m => !m.started).ToList()) { b.started = true; b.Call("Start", null); }
            foreach (MonoBehaviour b in live) { b.Call("Update", null); }
        }
    }
}
