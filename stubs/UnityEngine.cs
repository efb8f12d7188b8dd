// Stand-in for the Unity engine, not Unity: the types and members that the scripts in src/ call;
// the frame loop is in Engine.cs. Rotations are kept as Euler angles, as set, and Rotate adds to
// them (exact for the one-axis turns the scripts make); forward and right follow the yaw alone.
// Positions are world positions: a child does not follow its parent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object exists) => exists != null;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.CompareTag(tag));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // This object first, then up its parents.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public void StartCoroutine(string methodName, object value) => StartCoroutine((IEnumerator)Engine.Send(this, methodName, value));

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localEulerAngles;
        public Transform parent;

        public Quaternion localRotation { set => localEulerAngles = value.eulerAngles; }

        float Yaw => localEulerAngles.y * MathF.PI / 180;
        public Vector3 forward => new Vector3(MathF.Sin(Yaw), 0, MathF.Cos(Yaw));
        public Vector3 right => new Vector3(MathF.Cos(Yaw), 0, -MathF.Sin(Yaw));

        public void Rotate(float xAngle, float yAngle, float zAngle) => localEulerAngles += new Vector3(xAngle, yAngle, zAngle);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public void Normalize() => this = this * (1 / magnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:F2},{y:F2},{z:F2})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public enum KeyCode { Tab, Escape }

    public static class Input
    {
        // Host: the axis values by name, and Press, which holds these keys and buttons alone, each
        // down on the next frame.
        public static readonly Dictionary<string, float> axes = new();
        static HashSet<string> held = new();
        internal static HashSet<string> down = new();

        public static void Press(params string[] keys)
        {
            held = new HashSet<string>(keys);
            down = new HashSet<string>(keys);
        }

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    // In place of a controller asset, the scene lists the states: each is entered when SetBool
    // gives its parameter its value while the animator is enabled.
    public class Animator : Behaviour
    {
        public readonly List<(string parameter, bool value, int layer, StateMachineBehaviour behaviour)> states = new();
        readonly Dictionary<string, bool> bools = new();
        readonly Dictionary<int, float> weights = new();

        public bool GetBool(string name) => bools.GetValueOrDefault(name);

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            foreach (var state in states)
            {
                if (enabled && state.parameter == name && state.value == value)
                    state.behaviour.OnStateEnter(this, new AnimatorStateInfo(), state.layer);
            }
        }

        public void SetLayerWeight(int layerIndex, float weight) => weights[layerIndex] = weight;
        public float GetLayerWeight(int layerIndex) => weights.GetValueOrDefault(layerIndex);
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Camera : Behaviour { }

    public enum ForceMode { Acceleration }

    // Moves its object by its velocity unless kinematic; no gravity.
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force * Time.deltaTime;
    }

    // Box-shaped, centred on its object and not turned with it.
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class HideInInspectorAttribute : Attribute { }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    // Loads text assets only, from Resources/<path>.txt beside the program.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt")) } as T;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Random
    {
        static readonly System.Random random = new();

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // Play marks the clip as playing.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.Audio
{
    // One mixer: TransitionTo makes this snapshot its current one at once.
    public class AudioMixerSnapshot : Object
    {
        public static AudioMixerSnapshot current;

        public void TransitionTo(float timeToReach) => current = this;
    }
}

namespace UnityEngine.AI
{
    // Moves its object by its velocity while enabled; no navigation mesh.
    public class NavMeshAgent : Behaviour
    {
        public Vector3 velocity;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;

        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Color color;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new();

        // Host: a click, which does nothing while the button is not interactable.
        public void Click()
        {
            if (interactable) onClick.Invoke();
        }
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }

    public class InputField : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Host: the builder of each scene, by its build index.
        public static readonly Dictionary<int, Action> builders = new();
        internal static int? next;

        // The scene is built again at the start of the next frame.
        public static void LoadScene(int sceneBuildIndex) => next = sceneBuildIndex;
    }
}
