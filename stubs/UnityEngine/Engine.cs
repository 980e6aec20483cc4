// Stand-in of the game engine's player loop (UnityEngine): not the engine, a plain replacement that
// runs the game's scripts. The host registers scenes and runs frames; the scripts never call Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<Routine> s_Routines = new List<Routine>();
        static readonly Dictionary<int, Action> s_Scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> s_Overlaps = new HashSet<(Collider, Collider)>();
        static int s_PendingScene = -1;
        static bool s_Building;
        internal static int s_Frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int frame;
            public double time;
        }

        /// <summary>Host: the builder of scene <paramref name="index"/>, for SceneManager.LoadScene.</summary>
        public static void RegisterScene(int index, Action build) { s_Scenes[index] = build; }

        /// <summary>Host: forgets every object, scene, key and time, as a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects) go.m_Destroyed = true;
            s_Objects.Clear();
            s_PendingDestroy.Clear();
            s_Routines.Clear();
            s_Scenes.Clear();
            s_Overlaps.Clear();
            s_PendingScene = -1;
            s_Frame = 0;
            Input.SetKeys(null); // no key held now,
            Input.SetKeys(null); // nor the frame before
            Application.isPlaying = false;
            Application.isEditor = false;
            Application.quitRequested = false;
            Shader.s_Shaders.Clear();
            Gizmos.drawn.Clear();
            UI.Button.s_Selected = null;
            Random.InitState(0);
        }

        /// <summary>Host: destroys every scene object, then builds and wakes the scene at once.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in s_Objects) Destroy(go);
            ApplyDestroys();
            s_Routines.Clear();
            s_Overlaps.Clear();
            s_Building = true;
            try { s_Scenes[index](); }
            finally { s_Building = false; }
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.parent == null) Wake(go);
        }

        internal static void RequestScene(int index) { s_PendingScene = index; }

        /// <summary>Host: one frame of Time.deltaTime with these keys held.</summary>
        public static void Frame(params KeyCode[] held)
        {
            Input.SetKeys(held);
            Application.isPlaying = true;
            s_Frame++;
            List<MonoBehaviour> behaviours = Find<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours)
                if (!b.m_Started && Live(b) && b.enabled)
                {
                    b.m_Started = true;
                    Send(b, "Start");
                }
            // Triggers and particle hits are checked once per rendered frame, unlike Unity, which
            // runs physics on its own fixed timestep.
            Physics();
            UI.Button.Navigate();
            foreach (MonoBehaviour b in behaviours)
                if (b.m_Started && Live(b) && b.enabled) Send(b, "Update");
            RunRoutines();
            foreach (AI.NavMeshAgent agent in Find<AI.NavMeshAgent>())
                if (agent.enabled) agent.Step();
            foreach (MonoBehaviour b in behaviours)
                if (b.m_Started && Live(b) && b.enabled) Send(b, "LateUpdate");
            ApplyDestroys();
            if (s_PendingScene >= 0)
            {
                int index = s_PendingScene;
                s_PendingScene = -1;
                LoadScene(index);
            }
        }

        /// <summary>Host: sends OnDrawGizmos to every scene behaviour, as the editor does.</summary>
        public static void DrawGizmos()
        {
            foreach (MonoBehaviour b in Find<MonoBehaviour>()) Send(b, "OnDrawGizmos");
        }

        static bool Live(Component c) { return c && c.gameObject.activeInHierarchy; }

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static List<T> Find<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in s_Objects)
                if (go && go.activeInHierarchy && !go.isPrefab)
                    foreach (Component c in go.m_Components)
                        if (c is T t) found.Add(t);
            return found;
        }

        // Awake, once, for each behaviour of an active scene object; the scene waits to be built.
        internal static void Wake(GameObject root)
        {
            if (s_Building || root.isPrefab || !root || !s_Objects.Contains(root)) return;
            foreach (GameObject go in root.Hierarchy())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour b && !b.m_Awoken)
                    {
                        b.m_Awoken = true;
                        Send(b, "Awake");
                    }
            }
        }

        internal static void SendAll(GameObject go, string message, object arg)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && b) Send(b, message, arg);
        }

        // Messages go by name at any access level, declared on the class or a base class.
        static void Send(MonoBehaviour b, string message, object arg = null)
        {
            Type type = b.GetType();
            if (!s_Methods.TryGetValue((type, message), out MethodInfo method))
            {
                int count = arg == null ? 0 : 1;
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.Name == message && m.GetParameters().Length == count) method = m;
                s_Methods[(type, message)] = method;
            }
            if (method == null) return;
            try { method.Invoke(b, arg == null ? null : new[] { arg }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject root = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Object> originals = new List<Object>();
            foreach (GameObject go in root.Hierarchy())
            {
                originals.Add(go);
                originals.AddRange(go.m_Components);
            }
            foreach (Object o in originals) map[o] = (Object)RuntimeHelpers.GetUninitializedObject(o.GetType());
            foreach (Object o in originals)
                for (Type t = o.GetType(); t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsNotSerialized) f.SetValue(map[o], Remap(f.GetValue(o), map));
            GameObject copy = (GameObject)map[root];
            copy.transform.m_Parent = null;
            copy.name = root.name + "(Clone)";
            s_Objects.AddRange(copy.Hierarchy());
            Wake(copy);
            return (T)map[original];
        }

        // What points into the copied hierarchy points to the copy; arrays and lists are copied.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }

        static void ApplyDestroys()
        {
            foreach (Object obj in s_PendingDestroy.ToArray())
            {
                if (obj is GameObject go)
                {
                    foreach (GameObject child in go.Hierarchy())
                    {
                        child.m_Destroyed = true;
                        foreach (Component c in child.m_Components) c.m_Destroyed = true;
                    }
                    if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                }
                else if (obj is Component component)
                {
                    component.gameObject.m_Components.Remove(component);
                }
                obj.m_Destroyed = true;
            }
            s_PendingDestroy.Clear();
            s_Objects.RemoveAll(go => go.m_Destroyed);
        }

        // A coroutine runs to its first yield at once, then resumes in the frames after.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, routine = routine };
            if (Step(r)) s_Routines.Add(r);
            return new Coroutine();
        }

        static bool Step(Routine r)
        {
            if (!r.routine.MoveNext()) return false;
            r.frame = s_Frame + 1;
            r.time = r.routine.Current is WaitForSeconds wait ? Time.s_Time + wait.m_Seconds - 1e-6 : 0;
            return true;
        }

        static void RunRoutines()
        {
            foreach (Routine r in s_Routines.ToArray())
            {
                if (!Live(r.owner)) s_Routines.Remove(r);
                else if (s_Frame >= r.frame && Time.s_Time >= r.time && !Step(r)) s_Routines.Remove(r);
            }
        }

        // Triggers: a trigger that starts to overlap a collider of another object; then particle hits.
        static void Physics()
        {
            List<Collider> colliders = Find<Collider>();
            HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> enters = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Unlike Unity, no Rigidbody is needed for a trigger pair, and only
                    // OnTriggerEnter is sent, never OnTriggerStay or OnTriggerExit.
                    if (a.gameObject == b.gameObject || (!a.isTrigger && !b.isTrigger)) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    overlaps.Add((a, b));
                    if (!s_Overlaps.Contains((a, b))) enters.Add((a, b));
                }
            s_Overlaps = overlaps;
            foreach ((Collider a, Collider b) in enters)
            {
                if (Live(a) && Live(b)) SendAll(a.gameObject, "OnTriggerEnter", b);
                if (Live(a) && Live(b)) SendAll(b.gameObject, "OnTriggerEnter", a);
            }

            foreach (ParticleSystem ps in Find<ParticleSystem>())
            {
                ps.m_Hits.Clear();
                if (!ps.IsAlive()) continue;
                Vector3 centre = ps.transform.position;
                foreach (Collider c in colliders)
                {
                    Vector3 towards = c.transform.position - centre;
                    if (!Live(c) || c.gameObject == ps.gameObject || towards.magnitude - c.radius > ps.radius) continue;
                    if (!ps.m_Hits.ContainsKey(c.gameObject)) ps.m_Hits.Add(c.gameObject, new List<ParticleCollisionEvent>());
                    ps.m_Hits[c.gameObject].Add(new ParticleCollisionEvent
                    {
                        intersection = c.transform.position - towards.normalized * c.radius,
                        velocity = towards.normalized * ps.startSpeed
                    });
                }
                // Only the particle system's object gets OnParticleCollision; Unity also sends it
                // to the object that was hit.
                foreach (GameObject hit in new List<GameObject>(ps.m_Hits.Keys))
                    if (Live(ps) && hit) SendAll(ps.gameObject, "OnParticleCollision", hit);
            }
        }
    }
}
