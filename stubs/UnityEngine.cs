// Stand-in for the Unity engine, so that the scripts in src/ build and run without it. It holds only
// the members that src/, the example and the tests use, and does plainly what the engine does for
// them: the frame loop, coroutines, objects and their transforms, one ray against box colliders.
// Nothing is rendered or played. Engine is the stand-in's own: it does the engine's part of running.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's own calls: a fresh world, a key press for the next frame, and one frame.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> doomed = new List<Object>();
        internal static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();
        internal static int frame;
        internal static bool inFrame;
        internal static double now;

        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            pressed.Clear();
            down.Clear();
            frame = 0;
            now = 0;
            Time.deltaTime = 0;
            Screen.SetResolution(1920, 1080, true);
            Application.Reset();
        }

        public static void PressKey(string name)
        {
            pressed.Add(name);
        }

        /// <summary>
        /// Runs pending Starts, then every Update, then the coroutines that are due, then those
        /// waiting for the end of the frame; objects destroyed meanwhile leave the loop last.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frame++;
            inFrame = true;
            Time.deltaTime = deltaTime;
            now += deltaTime;
            down = pressed;
            pressed = new HashSet<string>();

            foreach (MonoBehaviour behaviour in Running().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in Running().ToList())
            {
                if (behaviour.started && behaviour.isRunning)
                {
                    behaviour.Call("Update");
                }
            }
            Resume(c => !(c.wait is WaitForEndOfFrame) && (!(c.wait is WaitForSeconds) || now >= c.until));
            Resume(c => c.wait is WaitForEndOfFrame);

            foreach (Object doomedObject in doomed)
            {
                doomedObject.Remove();
            }
            doomed.Clear();
            down.Clear();
            inFrame = false;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.isRunning);
        }

        static void Resume(Func<Coroutine, bool> isDue)
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.done && coroutine.due <= frame && isDue(coroutine))
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    public class Object
    {
        internal bool destroyed;

        public static void Destroy(Object obj)
        {
            Engine.doomed.Add(obj);
        }

        /// <summary>
        /// Unity also takes a component and keeps its GameObject; this stub casts to GameObject, so
        /// a component argument throws, and all it does is rename the scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).scene.name = "DontDestroyOnLoad";
        }

        internal virtual void Remove()
        {
            destroyed = true;
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = a is null || a.destroyed, bIsNull = b is null || b.destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public SceneManagement.Scene scene;
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// Unity adds a component of each listed type; this stub reads the list only to choose a
        /// RectTransform as the transform and adds nothing else.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes; Unity also sends OnEnable or OnDisable and runs Awake on first
        /// activation, which this stub never does for a component added while the object was
        /// inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// Public lists start empty, as the serializer leaves them; Awake runs at once on an active
        /// object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                behaviour.Call("Awake");
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        internal override void Remove()
        {
            base.Remove();
            Engine.objects.Remove(this);
            components.ForEach(c => c.Remove());
            transform.children.ForEach(c => c.gameObject.Remove());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    /// <summary>
    /// Positions and angles add up along the parents; a parent's rotation and scale are not applied.
    /// </summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Vector3 localAngles;

        public Vector3 localPosition;

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public Vector3 eulerAngles
        {
            // Angles are summed as they are; Unity returns each angle wrapped into 0 to 360.
            get => parent is null ? localAngles : parent.eulerAngles + localAngles;
            set => localAngles = parent is null ? value : value - parent.eulerAngles;
        }

        public Vector3 forward
        {
            get
            {
                Vector3 angles = eulerAngles * Mathf.Deg2Rad;
                return new Vector3(Mathf.Sin(angles.y) * Mathf.Cos(angles.x), -Mathf.Sin(angles.x), Mathf.Cos(angles.y) * Mathf.Cos(angles.x));
            }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 oldPosition = position, oldAngles = eulerAngles;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = oldPosition;
                eulerAngles = oldAngles;
            }
        }

        /// <summary>
        /// Only a direct child whose whole name matches is found; Unity's Find also follows a path
        /// such as a/b down to grandchildren.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal bool isRunning => enabled && !destroyed && gameObject.activeInHierarchy;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }

        /// <summary>
        /// Calls a message such as Update by name, private ones too, from the most derived class up.
        /// </summary>
        internal void Call(string message)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal int due;
        internal double until;
        internal bool done;

        internal void Step()
        {
            // Only a destroyed owner ends a coroutine here; Unity also stops it when the owner's
            // GameObject is deactivated.
            if (owner.destroyed || !routine.MoveNext())
            {
                done = true;
                return;
            }
            wait = routine.Current;
            // The end of this frame, or of the next one when yielded between frames; all else waits
            // for a later frame.
            due = wait is WaitForEndOfFrame && Engine.inFrame ? Engine.frame : Engine.frame + 1;
            until = Engine.now + ((wait as WaitForSeconds)?.seconds ?? 0);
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

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time => (float)Engine.now;
    }

    public static class Input
    {
        public static bool GetKeyDown(string name) => Engine.down.Contains(name);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only the quitting event is raised; unlike a Unity player, nothing exits and Frame can
        /// still be called.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }

        internal static void Reset()
        {
            quitting = null;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;

        public static int height { get; private set; } = 1080;

        /// <summary>
        /// fullscreen is ignored and the new size applies at once, whereas Unity switches the
        /// resolution when the current frame has finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }

        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box on an active object that the ray enters within maxDistance; a box that
        /// holds the origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 unit = direction * (1 / Vector3.Distance(Vector3.zero, direction));
            float nearest = maxDistance;
            foreach (GameObject gameObject in Engine.objects.Where(o => o.activeInHierarchy))
            {
                foreach (BoxCollider box in gameObject.components.OfType<BoxCollider>())
                {
                    // The box stays aligned to the world axes at the object's position; a Unity
                    // box collider also turns and scales with its transform.
                    Vector3 min = gameObject.transform.position + box.center - box.size * 0.5f, max = min + box.size;
                    float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                    for (int axis = 0; axis < 3; axis++)
                    {
                        float toMin = (min[axis] - origin[axis]) / unit[axis], toMax = (max[axis] - origin[axis]) / unit[axis];
                        enter = Math.Max(enter, Math.Min(toMin, toMax));
                        exit = Math.Min(exit, Math.Max(toMin, toMax));
                    }
                    if (enter > 0 && enter <= exit && enter <= nearest)
                    {
                        nearest = enter;
                        hitInfo = new RaycastHit { point = origin + unit * enter, collider = box };
                    }
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[2];

        public bool enabled = true;
        public bool useWorldSpace = true;
        public Material material;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Material
    {
        public Color color;

        public void Lerp(Material start, Material end, float t)
        {
            color = Color.Lerp(start.color, end.color, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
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

        /// <summary>
        /// Any index other than 0 or 1 gives z; Unity throws for an index outside 0 to 2.
        /// </summary>
        public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);

        public static float Sin(float f) => (float)Math.Sin(f);

        public static float Cos(float f) => (float)Math.Cos(f);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; set; }
    }
}
