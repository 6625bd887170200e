// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI): only what these scripts call,
// acting as Unity does where they rely on it. Engine.Run and Engine.Unload exist only here: they
// run frames on the stand-in's clock and unload the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frame = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static int frames;

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / frame); n > 0; n--)
            {
                Time.deltaTime = frame;
                Time.time = ++frames * frame;
                Each(b => { if (!b.started) { b.started = true; Call(b, "Start"); } });
                Each(b => Call(b, "Update"));
                // OnGUI runs once per frame here, where Unity may call it several times a frame.
                // Awake, FixedUpdate and LateUpdate are never called in this stub.
                Each(b => Call(b, "OnGUI"));
                foreach (Coroutine co in routines.ToArray())
                {
                    if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                        routines.Remove(co);
                    else if (co.due <= Time.time && routines.Contains(co) && !Step(co))
                        routines.Remove(co);
                }
                foreach (var i in invokes.ToArray())
                {
                    if (i.due > Time.time)
                        continue;
                    invokes.Remove(i);
                    if (i.owner)
                        Call(i.owner, i.method);
                }
                foreach (var d in destroys.ToArray())
                {
                    if (d.due > Time.time)
                        continue;
                    destroys.Remove(d);
                    // Due entries are cast to GameObject, so only whole objects are destroyed
                    // here. Unity's Destroy also takes a single component and removes just that
                    // component.
                    Kill((GameObject)d.obj);
                }
            }
        }

        // Disables and destroys every object, as loading another scene does.
        public static void Unload()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.transform.parent)
                    Kill(g);
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
        }

        static void Each(Action<MonoBehaviour> act)
        {
            foreach (MonoBehaviour b in objects.ToArray().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
                if (b && b.enabled && b.gameObject.activeInHierarchy)
                    act(b);
        }

        internal static void Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length)
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static bool Step(Coroutine co)
        {
            if (!co.routine.MoveNext())
                return false;
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            // Only WaitForSeconds delays here; any other yielded value, a nested coroutine
            // included, resumes on the next frame. Unity instead waits for a yielded coroutine to
            // finish.
            co.due = Time.time + (wait == null ? 0 : wait.seconds);
            return true;
        }

        internal static void Notify(GameObject g, bool on)
        {
            foreach (Component c in g.components.ToArray())
                if (c is Behaviour b && b.enabled)
                    Call(b, on ? "OnEnable" : "OnDisable");
            foreach (Transform t in g.transform.children.ToArray())
                if (t.gameObject.active)
                    Notify(t.gameObject, on);
        }

        static void Kill(GameObject g)
        {
            if (!g)
                return;
            // OnDisable is sent but OnDestroy never is, unlike Unity.
            if (g.activeInHierarchy)
                Notify(g, false);
            g.transform.parent = null;
            Mark(g);
        }

        static void Mark(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
            g.transform.children.ForEach(t => Mark(t.gameObject));
        }

        // Copies a hierarchy with its components' fields; references into it point at the copies.
        internal static T Copy<T>(T original) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(src.transform, null, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                    for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                        foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (type != typeof(MonoBehaviour))
                                f.SetValue(pair.Value, Remap(f.GetValue(c), map));
            copy.active = src.active;
            if (copy.active)
                Notify(copy, true);
            return (T)map[original];
        }

        static GameObject Clone(Transform t, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(t.name) { active = false, tag = t.gameObject.tag };
            map[t.gameObject] = g;
            map[t] = g.transform;
            g.transform.parent = parent;
            g.transform.localPosition = parent ? t.localPosition : t.position;
            g.transform.localEulerAngles = t.localEulerAngles;
            foreach (Component c in t.gameObject.components)
                if (!(c is Transform))
                    map[c] = g.Add(c.GetType());
            foreach (Transform child in t.children)
                Clone(child, g.transform, map).active = child.gameObject.active;
            return g;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object key && map.TryGetValue(key, out Object copy))
                return copy;
            if (!(value is Object[] items))
                return value;
            Array array = (Array)items.Clone();
            for (int i = 0; i < items.Length; i++)
                array.SetValue(Remap(items[i], map), i);
            return array;
        }
    }

    public class Object
    {
        string objName;
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return a && b ? ReferenceEquals(a, b) : !a && !b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Copy(original); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Engine.Copy(original);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        // Destroyed at the end of the frame, or once the delay has passed.
        public static void Destroy(Object obj, float t = 0) { Engine.destroys.Add((obj, Time.time + t)); }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Engine.Notify(this, value);
        }

        public T AddComponent<T>() where T : Component { return (T)Add(typeof(T)); }

        internal Component Add(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            // Adding a component sends OnEnable alone; Unity calls Awake first, which this stub
            // never calls at all.
            if (c is Behaviour && activeInHierarchy)
                Engine.Call(c, "OnEnable");
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are included, unlike Unity's GetComponentsInChildren<T>(), which
            // skips inactive objects by default.
            return components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        // Calls the method, private ones too, on every component that has it.
        public void SendMessage(string methodName, object value)
        {
            // This differs from Unity in three ways: a receiver with no parameter is not called, a
            // missing receiver raises no error, and inactive objects still get the call.
            foreach (Component c in components.ToArray())
                Engine.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public bool CompareTag(string value) { return gameObject.tag == value; }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                if (gameObject.activeInHierarchy)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs to the first yield at once.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = this, routine = routine };
            if (Engine.Step(co))
                Engine.routines.Add(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) { Engine.routines.Remove(routine); }

        public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float due;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Position adds the parent's; the parent's rotation and scale are ignored.
    public sealed class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 keep = position;
                if (parentT)
                    parentT.children.Remove(this);
                parentT = value;
                if (value)
                    value.children.Add(this);
                position = keep;
            }
        }

        public Vector3 position
        {
            get { return parentT ? parentT.position + localPosition : localPosition; }
            set { localPosition = parentT ? value - parentT.position : value; }
        }

        public Quaternion rotation
        {
            get { return new Quaternion(localEulerAngles); }
            set { localEulerAngles = value.eulerAngles; }
        }

        public Vector3 forward
        {
            get
            {
                double pitch = localEulerAngles.x * Math.PI / 180, yaw = localEulerAngles.y * Math.PI / 180;
                return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
            }
        }

        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Matches only a direct child by exact name; Unity's Find also accepts a path such as a/b.
        /// </summary>
        public Transform Find(string n) { return children.Find(t => t.name == n); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        /// <summary>
        /// Adds the angles to the Euler values. Unity's Rotate composes a rotation about the local
        /// axes, which agrees with this only in simple cases such as turning about one axis.
        /// </summary>
        public void Rotate(Vector3 eulers) { localEulerAngles = localEulerAngles + eulers; }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
            localEulerAngles = new Vector3((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { return magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
    }

    // Holds Euler angles.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public Quaternion(Vector3 eulerAngles) { this.eulerAngles = eulerAngles; }
    }

    public sealed class Animation : Behaviour
    {
        string playing;

        /// <summary>
        /// Play() records an empty name, so IsPlaying matches no clip. Play(string) accepts any
        /// name, where Unity's returns false for a clip it lacks.
        /// </summary>
        public void Play() { playing = ""; }
        public void Play(string animation) { playing = animation; }
        /// <summary>
        /// Nothing ever ends a clip here, so this stays true after any Play.
        /// </summary>
        public bool isPlaying { get { return playing != null; } }
        public bool IsPlaying(string animation) { return playing == animation; }
    }

    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public class RuntimeAnimatorController : Object { }

    public class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public class Collider : Component { }

    public enum ForceMode { Force, Impulse }

    // Unit mass; a plain force acts over one frame.
    public sealed class Rigidbody : Component
    {
        /// <summary>
        /// In this stub velocity never moves the transform, and there is no gravity.
        /// </summary>
        public Vector3 velocity;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity = velocity + (mode == ForceMode.Impulse ? force : force * Engine.frame); }
    }

    public static class Physics
    {
        /// <summary>
        /// Does nothing in this stub.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) { return rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here, whatever the window.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public sealed class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public readonly GUIStyleState normal = new GUIStyleState();
    }

    public sealed class GUIStyleState
    {
        public Color textColor;
    }

    public enum TextAnchor { UpperLeft }

    public struct Rect
    {
        /// <summary>
        /// The arguments are ignored: Rect and Color hold no values in this stub.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public struct Color
    {
        public Color(float r, float g, float b, float a) { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        /// <summary>
        /// Values live only in memory for the run; nothing is written to disk.
        /// </summary>
        public static void Save() { }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }
    }

    public sealed class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
