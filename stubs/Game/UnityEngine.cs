// Stand-in for the Unity engine: the scene, its objects and components, input, the main camera's
// ray and the frame loop, with only the members that the plug-in, the host and the tests call.
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public class Object
    {
        public string name;

        internal bool destroyed;

        /// <summary>
        /// False for null and for an object that was destroyed, as the engine answers.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return obj is not null && !obj.destroyed;
        }

        /// <summary>
        /// A copy of the GameObject with a copy of each of its components, added to the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            foreach (Component component in original.components.Where(c => c is not Transform))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                GameObject.scene.Remove(gameObject);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Calls the named method of a component when it has one, private or not, as the engine
        /// does for Awake and Update.
        /// </summary>
        internal static void Send(Component component, string method)
        {
            MethodInfo found = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (found != null)
            {
                ((Action)Delegate.CreateDelegate(typeof(Action), component, found))();
            }
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Every object of the scene, in the order it joined.
        /// </summary>
        internal static List<GameObject> scene = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";

        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            this.transform = new Transform { gameObject = this };
            this.components.Add(this.transform);
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            this.components.Add(component);
            Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return this.GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return this.components.OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            return scene.Find(o => o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return scene.Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => this.gameObject.transform;

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)this.MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
    }

    public enum LightType
    {
        Directional
    }

    public class Light : Behaviour
    {
        public LightType type;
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

        public override string ToString()
        {
            return FormattableString.Invariant($"({this.x:F2}, {this.y:F2}, {this.z:F2})");
        }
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

        public override string ToString()
        {
            return FormattableString.Invariant($"({this.x:F2}, {this.y:F2}, {this.z:F2}, {this.w:F2})");
        }
    }

    public enum KeyCode
    {
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, X, Z
    }

    /// <summary>
    /// Answers from what is held in the current frame. A key or button is up in the first frame
    /// after one in which it was held.
    /// </summary>
    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        internal static HashSet<int> buttons = new HashSet<int>(), buttonsBefore = new HashSet<int>();

        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        public static bool GetKeyUp(KeyCode key) => keysBefore.Contains(key) && !keys.Contains(key);

        public static bool GetMouseButton(int button) => buttons.Contains(button);

        public static bool GetMouseButtonUp(int button) => buttonsBefore.Contains(button) && !buttons.Contains(button);
    }

    /// <summary>
    /// The engine's frame loop, one call a frame.
    /// </summary>
    public static class Frame
    {
        /// <summary>
        /// Sets what is held in this frame, then calls Update on every MonoBehaviour of every
        /// scene object.
        /// </summary>
        public static void Run(IEnumerable<KeyCode> keys, IEnumerable<int> buttons, Vector3 mousePosition)
        {
            Input.keysBefore = Input.keys;
            Input.buttonsBefore = Input.buttons;
            Input.keys = new HashSet<KeyCode>(keys);
            Input.buttons = new HashSet<int>(buttons);
            Input.mousePosition = mousePosition;
            foreach (MonoBehaviour behaviour in GameObject.scene.ToList().SelectMany(o => o.GetComponents<MonoBehaviour>()))
            {
                Object.Send(behaviour, "Update");
            }
        }
    }

    /// <summary>
    /// Objects registered under a path, as the game's resource folders hold them.
    /// </summary>
    public static class Resources
    {
        internal static Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return registered.GetValueOrDefault(path);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// A ray from the camera straight at the table (+z), screen x and y taken as world x and y.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 point)
        {
            return new Ray { origin = new Vector3(point.x, point.y, this.transform.position.z) };
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest scene object in front of the ray's origin that lies within 1 unit of the ray
        /// in x and in y.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            GameObject nearest = GameObject.scene
                .Where(o => o.transform.position.z > ray.origin.z)
                .Where(o => Math.Abs(o.transform.position.x - ray.origin.x) < 1 && Math.Abs(o.transform.position.y - ray.origin.y) < 1)
                .OrderBy(o => o.transform.position.z)
                .FirstOrDefault();
            hit = new RaycastHit { transform = nearest?.transform };
            return nearest != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string ActiveSceneName;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Empty: the plug-in imports this namespace but uses nothing of it.
    /// </summary>
    public class Graphic
    {
    }
}
