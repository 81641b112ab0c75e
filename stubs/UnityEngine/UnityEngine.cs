// Stand-in for the Unity engine, written from the game scripts' calls: the scene and its frame, box triggers,
// a camera looking straight down, UI components and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();

        public static IEnumerable<T> Find<T>()
        {
            return scene.SelectMany(o => o.components).OfType<T>();
        }

        public static void Frame(float step)
        {
            Time.deltaTime = step;
            List<MonoBehaviour> behaviours = Find<MonoBehaviour>().ToList();
            List<MonoBehaviour> fresh = behaviours.Where(b => !b.awoken).ToList();
            foreach (MonoBehaviour b in fresh)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (MonoBehaviour b in fresh)
                Call(b, "Start");
            foreach (MonoBehaviour b in behaviours)
                if (b.enabled && scene.Contains(b.gameObject))
                    Call(b, "Update");
            Input.leftClick = false;
        }

        internal static void Call(Component target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public readonly List<Component> components = new List<Component>();

        public GameObject(string name, Vector3 position, params Component[] add)
        {
            this.name = name;
            foreach (Component c in add.Prepend(new Transform { position = position, rotation = Quaternion.identity }))
                AddComponent(c);
            Engine.scene.Add(this);
        }

        public Transform transform
        {
            get { return GetComponent<Transform>(); }
        }

        public void AddComponent(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToList())
                Engine.Call(c, methodName, value);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.scene.Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public bool enabled = true;
        internal bool awoken;

        public string tag
        {
            get { return gameObject.tag; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Removes the object from the scene at once; Unity defers destruction to the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            Engine.scene.Remove(obj);
        }

        /// <summary>
        /// Unlike Unity, the copy keeps the original's name without a (Clone) suffix, its
        /// non-Transform components are member-wise copies, and Awake, if it runs, comes at a later
        /// Frame instead of inside this call.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name, position) { tag = original.tag };
            foreach (Component c in original.components.Skip(1))
                copy.AddComponent(c.Clone());
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x
                && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y
                && Math.Abs(a.z - b.z) * 2 < size.z + other.size.z;
        }
    }

    public class CharacterController : Collider
    {
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public void Move(Vector3 motion)
        {
            if (!enabled)
                return;
            transform.position = transform.position + motion;
            foreach (Collider trigger in Engine.Find<Collider>().Where(c => c.isTrigger).ToList())
            {
                bool touching = Overlaps(trigger);
                if (Engine.scene.Contains(gameObject) && (touching ? contacts.Add((this, trigger)) : contacts.Remove((this, trigger))))
                    trigger.gameObject.SendMessage(touching ? "OnTriggerEnter" : "OnTriggerExit", this);
            }
        }
    }

    public class Camera : Component
    {
        public static Camera main
        {
            get { return Engine.Find<Camera>().FirstOrDefault(); }
        }

        /// <summary>
        /// Maps screen x and y straight onto world x and z at the camera's height, with none of the
        /// perspective projection Unity applies.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray { origin = new Vector3(pos.x, transform.position.y, pos.y) };
        }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// The ray has no direction here: this returns the collider whose top is highest under the
        /// ray origin, while Unity casts along the ray's direction.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float highest = float.MinValue;
            foreach (Collider c in Engine.Find<Collider>())
            {
                Vector3 p = c.transform.position;
                float top = p.y + c.size.y / 2;
                if (Math.Abs(ray.origin.x - p.x) * 2 <= c.size.x && Math.Abs(ray.origin.z - p.z) * 2 <= c.size.z && top <= ray.origin.y && top > highest)
                {
                    highest = top;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Material
    {
        public string name;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool leftClick;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && leftClick;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting; unlike Unity, the process keeps running.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString()
        {
            return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>
        /// Rebuilds the scene immediately within the call, where Unity finishes the load on a later
        /// frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Action build = builders[sceneName];
            Engine.scene.Clear();
            active.name = sceneName;
            build();
        }
    }
}
