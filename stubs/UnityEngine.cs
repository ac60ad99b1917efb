// Stand-in for the Unity engine, not the engine: a plain replacement with just the members that
// src/ calls, plus what the start needs to play the engine's part (new GameObject(name),
// AddComponent, SendMessage). The host's part is the stand-in-only call Host.Step(seconds), one
// frame. No physics, rendering or scene files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y) => x is null || y is null ? !Alive(x) && !Alive(y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        static bool Alive(Object o) => !(o is null) && !o.destroyed;

        /// <summary>
        /// Only a GameObject can be cloned in this stub, and a component passed here throws
        /// NullReferenceException; Unity instead clones the component's whole GameObject and
        /// returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject;
            return Instantiate(original, source.transform.position, source.transform.rotation);
        }

        // Clones the object with its tag and scripts; each script's fields are copied.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
            clone.SetActive(source.activeSelf);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var component in source.components.ToList())
            {
                clone.Add((Component)component.MemberwiseClone());
            }
            return clone as T;
        }

        /// <summary>
        /// With t of 0 this stub destroys the object at once, runs OnDestroy and makes it compare
        /// equal to null immediately, while Unity waits until the end of the current frame; the
        /// argument is also cast to GameObject, so a component throws here, whereas Unity would
        /// remove only that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            var target = (GameObject)obj;
            if (t > 0f)
            {
                Host.timers.Add((target, Time.time + t));
            }
            else
            {
                target.Remove();
            }
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        /// <summary>
        /// An undefined tag gives an empty array here, whereas Unity throws for a tag that the
        /// project does not define.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                foreach (var script in components.OfType<MonoBehaviour>().ToList())
                {
                    script.Wake();
                }
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => Add((Component)Activator.CreateInstance(componentType));

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour script)
            {
                script.awake = script.started = false;
                if (activeSelf)
                {
                    script.Wake();
                }
            }
            return component;
        }

        // Calls the named method, public or private, on each script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is skipped without a word, unlike Unity's SendMessage,
            // which logs an error when nothing receives it.
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                script.Call(methodName, value);
            }
        }

        internal void Remove()
        {
            foreach (var script in components.OfType<MonoBehaviour>().Where(s => s.awake && !destroyed).ToList())
            {
                script.Call("OnDestroy");
            }
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;

        // Moves along the object's own axes.
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Call("Awake");
            }
        }

        internal void Frame()
        {
            if (!started)
            {
                started = true;
                Call("Start");
            }
            Call("Update");
        }

        // Awake, Start, Update, OnTriggerEnter and OnDestroy are found by name, as the engine finds them.
        internal void Call(string method, object value = null)
        {
            var target = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            target?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, target.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class Collider : Component
    {
    }

    public class Rigidbody : Component
    {
        // Stand-in only: the sum of the forces added; nothing is simulated.
        public Vector3 force { get; private set; }

        public void AddForce(Vector3 force) => this.force += force;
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

        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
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

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Rotates the point: v + w t + u x t, with u the vector part and t = 2 u x v.
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var u = new Vector3(rotation.x, rotation.y, rotation.z);
            var t = Vector3.Cross(u, point) * 2f;
            return point + t * rotation.w + Vector3.Cross(u, t);
        }
    }

    public static class Time
    {
        // Game time; settable in the stand-in only, so that a test may start again from 0.
        public static float time { get; set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        // Finds the placeholder Resources/<path>.prefab beside the program; no file loads null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance != typeof(GameObject) || !File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab")))
            {
                return null;
            }
            var asset = new GameObject(path);
            Host.objects.Remove(asset);
            return asset;
        }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "shooter");

        // Settable in the stand-in only, so that a test may use its own folder.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    // Stand-in only: the host's part, the scene's objects and one frame step.
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject target, float due)> timers = new List<(GameObject, float)>();

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var script in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!script.destroyed && script.gameObject.activeSelf)
                {
                    script.Frame();
                }
            }
            foreach (var timer in timers.Where(t => t.due <= Time.time).ToList())
            {
                timers.Remove(timer);
                timer.target.Remove();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        // No scene files: records the name and destroys every object not kept by DontDestroyOnLoad.
        public static void LoadScene(string sceneName)
        {
            // The objects are removed and the active scene changes at once; Unity finishes a
            // LoadScene only on the next frame.
            foreach (var o in Host.objects.Where(o => !o.kept).ToList())
            {
                o.Remove();
            }
            active = new Scene { name = sceneName };
            Debug.Log("Loaded scene " + sceneName);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
