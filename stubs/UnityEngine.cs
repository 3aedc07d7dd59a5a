// A plain stand-in for the Unity engine, which is not rebuilt here: only the members that src/ calls,
// and the frame loop (Engine.RunFrame) that a host calls in the engine's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public void Normalize()
        {
            float m = magnitude;
            this = m > 1e-5f ? new Vector3(x / m, y / m, z / m) : new Vector3(0, 0, 0);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>A component of type T on an active object, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in GameObject.scene)
            {
                var c = go.GetComponent<T>();
                if (go.activeSelf && c != null) return c;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        /// <summary>Every object of the loaded scene.</summary>
        internal static readonly List<GameObject> scene = new List<GameObject>();
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        /// <summary>Sees active objects only.</summary>
        public static GameObject Find(string name) => scene.Find(go => go.activeSelf && go.name == name);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public List<T> GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield now; the engine resumes it after each wait.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class Material : Object
    {
        public Material(string name) => this.name = name;
    }

    public class MeshRenderer : Component
    {
        Material[] stored = new Material[0];

        public Material[] materials
        {
            get => (Material[])stored.Clone();
            set => stored = (Material[])value.Clone();
        }
    }

    /// <summary>There is no animation system: Play only keeps the names of the clips played.</summary>
    public class Animation : Behaviour
    {
        public readonly List<string> played = new List<string>();
        public void Play(string animation) => played.Add(animation);
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>A cube of edge size around its object's position.</summary>
    public class Collider : Component
    {
        public float size = 1f;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();

        /// <summary>Orthographic, one world unit a pixel: the ray looks along +z from the camera's depth.</summary>
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, pos.y, transform.position.z), new Vector3(0, 0, 1));
    }

    public static class Physics
    {
        /// <summary>The nearest collider of an active object that the ray crosses; a miss leaves no collider in hitInfo.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (var go in GameObject.scene)
            {
                var c = go.GetComponent<Collider>();
                if (!go.activeSelf || c == null) continue;
                Vector3 d = go.transform.position - ray.origin;
                float t = d.x * ray.direction.x + d.y * ray.direction.y + d.z * ray.direction.z;
                Vector3 off = d - ray.direction * t;
                float half = c.size / 2;
                if (t >= 0 && t < nearest && Math.Abs(off.x) <= half && Math.Abs(off.y) <= half && Math.Abs(off.z) <= half)
                {
                    nearest = t;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class Input
    {
        internal static bool down;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        /// <summary>For the host: a left press at a screen point, seen in the next frame only.</summary>
        public static void Press(Vector3 position)
        {
            mousePosition = position;
            down = true;
        }
    }

    /// <summary>The engine's frame loop, which the host drives.</summary>
    public static class Engine
    {
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> routines =
            new List<(MonoBehaviour, IEnumerator, float)>();

        /// <summary>
        /// One frame: Start on each new enabled behaviour of an active object, then Update on each, then
        /// each coroutine whose wait is over.
        /// </summary>
        public static void RunFrame(float step)
        {
            Time.deltaTime = step;
            Time.time += step;
            foreach (var b in Live()) if (!b.started) { b.started = true; Call(b, "Start"); }
            foreach (var b in Live()) if (b.started) Call(b, "Update");
            Input.down = false;
            foreach (var r in routines.ToArray())
                if (Time.time >= r.resumeAt && routines.Remove(r)) Resume(r.owner, r.routine);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        /// <summary>Destroys every object of the scene, calling OnDestroy on its behaviours.</summary>
        internal static void Unload()
        {
            foreach (var go in GameObject.scene.ToArray())
                foreach (var b in go.GetComponents<MonoBehaviour>()) Call(b, "OnDestroy");
            GameObject.scene.Clear();
            routines.Clear();
        }

        static List<MonoBehaviour> Live()
        {
            var live = new List<MonoBehaviour>();
            foreach (var go in GameObject.scene.ToArray())
                if (go.activeSelf) live.AddRange(go.GetComponents<MonoBehaviour>().FindAll(b => b.enabled));
            return live;
        }

        static void Call(MonoBehaviour b, string method) =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action calls;
            public void AddListener(Action call) => calls += call;
            /// <summary>For the host: a click on the button.</summary>
            public void Invoke() => calls?.Invoke();
        }
    }

    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static int active;

        /// <summary>Set by the host: how many build indices there are, and what builds the scene of one.</summary>
        public static int sceneCountInBuildSettings { get; set; }
        public static Action<int> buildScene;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Unload();
            active = sceneBuildIndex;
            buildScene(sceneBuildIndex);
        }
    }
}
