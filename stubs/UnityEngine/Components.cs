// Stand-in of the game engine's components and services (UnityEngine): not the engine, a plain
// replacement that runs the game's scripts. Physics, particles, looks and sound are kept plain.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public static class Time
    {
        internal static double s_Time { get { return Engine.s_Frame / 60.0; } }
        /// <summary>
        /// Fixed at 1/60 s for every frame, unlike Unity, where it is the measured time of the last
        /// frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get { return (float)s_Time; } }
    }

    public enum KeyCode { None, Return, Space, A, D, P, S, W, UpArrow, DownArrow, RightArrow, LeftArrow, Keypad5, Keypad6 }

    public static class Input
    {
        static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Before = new HashSet<KeyCode>();

        internal static void SetKeys(KeyCode[] held)
        {
            s_Before = s_Held;
            s_Held = new HashSet<KeyCode>(held ?? new KeyCode[0]);
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Held.Contains(key) && !s_Before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_Held.Contains(key) && s_Before.Contains(key); }

        public static float GetAxis(string axisName)
        {
            // Gives exactly -1, 0 or 1 at once, unlike Unity's keyboard axes, which ramp toward
            // the target; holding both the arrow and the letter still gives 1.
            if (axisName == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
            return 0f;
        }

        static float Axis(KeyCode arrow, KeyCode letter) { return GetKey(arrow) || GetKey(letter) ? 1f : 0f; }
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; }
        /// <summary>Stand-in: false unless the host sets it.</summary>
        public static bool isEditor { get; set; }
        /// <summary>Stand-in: set by Quit; the host's loop stops.</summary>
        public static bool quitRequested { get; internal set; }
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, so log lines mix with the host's replies.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class Collider : Component
    {
        /// <summary>Stand-in: every collider is a sphere of this radius at its object.</summary>
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public enum ForceMode { Force, Acceleration }

    // No simulation: forces and torques change the velocities, bodies are not moved.
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Unlike Unity, which applies forces during the next physics step, the velocity
            // changes at once, scaled by the fixed 1/60 s frame time.
            velocity = velocity + Change(force, mode);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = angularVelocity + Change(transform.rotation * torque, mode);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            return mode == ForceMode.Acceleration ? v * Time.deltaTime : v * Time.deltaTime / mass;
        }
    }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection;
        public Vector3 velocity;
    }

    public class ParticleSystem : Component
    {
        /// <summary>Stand-in: how long one Play lasts, in seconds.</summary>
        public float duration = 1f;
        /// <summary>Stand-in: how far its particles reach.</summary>
        public float radius = 1f;
        public float startSpeed = 5f;
        public int particleCount;
        [NonSerialized] double? m_PlayedAt;
        [NonSerialized] Dictionary<GameObject, List<ParticleCollisionEvent>> m_HitsByObject;

        internal Dictionary<GameObject, List<ParticleCollisionEvent>> m_Hits
        {
            get { return m_HitsByObject ?? (m_HitsByObject = new Dictionary<GameObject, List<ParticleCollisionEvent>>()); }
        }

        public void Play() { m_PlayedAt = Time.s_Time; }
        /// <summary>
        /// Alive only for duration seconds after Play and false before any Play, whatever particles
        /// exist; Unity also counts particles still alive.
        /// </summary>
        public bool IsAlive() { return Time.s_Time - m_PlayedAt < duration; }
        public void Emit(int count) { particleCount += count; }

        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            if (m_Hits.TryGetValue(go, out List<ParticleCollisionEvent> hits)) collisionEvents.AddRange(hits);
            return collisionEvents.Count;
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        [NonSerialized] Dictionary<string, object> m_Values;

        Dictionary<string, object> Values { get { return m_Values ?? (m_Values = new Dictionary<string, object>()); } }

        public void SetFloat(string name, float value) { Values[name] = value; }
        public void SetBool(string name, bool value) { Values[name] = value; }
        public void SetTrigger(string name) { Values[name] = true; }
        /// <summary>Also tells whether a trigger was set.</summary>
        public bool GetBool(string name) { return Values.TryGetValue(name, out object v) && (bool)v; }
    }

    public class AudioClip : Object
    {
        public float length;
        /// <summary>Stand-in: a blank clip of that name and length.</summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        [NonSerialized] double? m_PlayedAt;

        public void Play() { m_PlayedAt = Time.s_Time; }
        public bool isPlaying { get { return clip != null && Time.s_Time - m_PlayedAt < clip.length; } }
    }

    public class Shader : Object
    {
        internal static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        /// <summary>Stand-in: the host makes a shader under that name, for Find.</summary>
        public Shader(string name) { this.name = name; s_Shaders[name] = this; }

        public static Shader Find(string name) { return s_Shaders.TryGetValue(name, out Shader shader) ? shader : null; }

        public static int PropertyToID(string name)
        {
            if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        Dictionary<int, float> m_Floats = new Dictionary<int, float>();

        /// <summary>
        /// The shader argument is ignored, unlike Unity, where the material uses it.
        /// </summary>
        public Material(Shader shader) { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            m_Floats = new Dictionary<int, float>(source.m_Floats);
        }

        public void SetFloat(int nameID, float value) { m_Floats[nameID] = value; }
        public float GetFloat(int nameID) { return m_Floats.TryGetValue(nameID, out float v) ? v : 0f; }
    }

    public class Renderer : Component
    {
        Material m_SharedMaterial;
        [NonSerialized] bool m_OwnMaterial;

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; m_OwnMaterial = false; }
        }

        // The first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                // Unity renames such a copy with an " (Instance)" suffix; here the copy keeps its
                // source's name.
                if (!m_OwnMaterial && m_SharedMaterial != null) m_SharedMaterial = new Material(m_SharedMaterial);
                m_OwnMaterial = true;
                return m_SharedMaterial;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.Find<Camera>())
                    if (camera.enabled && camera.tag == "MainCamera") return camera;
                return null;
            }
        }
    }

    public class Sprite : Object
    {
        /// <summary>Stand-in: a blank sprite of that name.</summary>
        public Sprite(string name) { this.name = name; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public static class Gizmos
    {
        public struct Shape
        {
            public string shape;
            public Vector3 center;
            public Vector3 size;
            public Color color;
        }

        public static Color color = Color.white;
        /// <summary>Stand-in: what was drawn, in order.</summary>
        public static readonly List<Shape> drawn = new List<Shape>();

        public static void DrawCube(Vector3 center, Vector3 size) { drawn.Add(new Shape { shape = "cube", center = center, size = size, color = color }); }
        public static void DrawSphere(Vector3 center, float radius) { drawn.Add(new Shape { shape = "sphere", center = center, size = Vector3.one * radius, color = color }); }
    }
}
