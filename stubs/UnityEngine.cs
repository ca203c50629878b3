// Stand-in for the Unity engine (UnityEngine), which is not rebuilt here: a plain scene, clock and
// frame loop that let the scene's scripts run. There is no sound device, screen or phone: sounds,
// quitting and going to the background are only kept. Engine is the host's part that Unity plays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Stubs;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Quaternion { }

    public struct Color { public float r, g, b, a; }

    public class GameObject
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; } = new Transform();

        public GameObject(string name) { this.name = name; scene.Add(this); }

        /// <summary>Finds active objects only.</summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(o => o.activeSelf && o.name == name);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // Unlike Unity, which calls Awake and OnEnable inside AddComponent, this stub calls no
            // script method here; Start runs only on the next Engine.Frame.
            if (component is MonoBehaviour script) Engine.scripts.Add(script);
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Calls the named method, private or not, on this active object's scripts.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeSelf) return;
            foreach (var script in GetComponents<MonoBehaviour>()) script.Call(methodName, value);
        }
    }

    public class Transform
    {
        public Vector3 position, eulerAngles, localScale = new Vector3(1, 1, 1);

        /// <summary>Turns the forward axis (+z) to face the point.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.x == 0 && d.y == 0 && d.z == 0) return;
            const float degrees = 180 / MathF.PI;
            eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * degrees, MathF.Atan2(d.x, d.z) * degrees, 0);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A name that no script has is skipped silently, unlike Unity, whose default
            // SendMessage logs an error when no receiver has the method.
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    public class Light : Component { public float intensity; }

    public class Canvas : Component { }

    public class LensFlare : Component { public float brightness = 1; }

    public class TextMesh : Component
    {
        public string text;
        public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    public class Camera : Component
    {
        /// <summary>
        /// Takes the first camera in the scene with no tag or enabled check, unlike Unity, which
        /// returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.scene.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>A plain perspective projection, facing +z, onto a 1920x1080 screen with a 60 degree vertical view.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // The camera's rotation is ignored, unlike Unity, which projects through the camera's
            // orientation; a point 10 units ahead and 1 right lands at x = 960 + 935.3 / 10 ≈
            // 1053.5.
            var d = position - transform.position;
            float focal = 540 / MathF.Tan(MathF.PI / 6);
            return new Vector3(960 + focal * d.x / d.z, 540 + focal * d.y / d.z, d.z);
        }
    }

    public class AudioClip { public string name; }

    public class AudioSource : Component
    {
        /// <summary>The names of the clips played so far.</summary>
        public static readonly List<string> played = new List<string>();
        public AudioClip clip;

        public void Play() => played.Add(clip.name);
        /// <summary>
        /// volumeScale is ignored, unlike Unity, which scales the clip's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip.name);
        public void PlayDelayed(float delay) => new Motion { delay = delay, complete = Play }.Start();
    }

    public static class RenderSettings
    {
        public static float ambientIntensity, reflectionIntensity;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static KeyCode? released;
        public static bool GetKeyUp(KeyCode key) => released == key;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool quitCalled;
        public static void Quit() => quitCalled = true;
    }

    public class AndroidJavaObject
    {
        public static bool movedTaskToBack;

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "moveTaskToBack") movedTaskToBack = true;
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored, and Call runs no Java and returns the type's default, unlike
        /// Unity, which calls into the named Java class.
        /// </summary>
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) => fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject() : default;
    }

    /// <summary>
    /// The host's part: the scene's clock and frame loop, clicks and keys. Each frame advances the clock by
    /// Step, starts the scripts not yet started, updates them, resumes the coroutines that are due, then
    /// advances the tweens in the order they were made.
    /// </summary>
    public static class Engine
    {
        /// <summary>A 64th of a second, exact in binary, so that times add up exactly.</summary>
        public const float Step = 1 / 64f;
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Motion> motions = new List<Motion>();
        static readonly List<(IEnumerator routine, float due)> routines = new List<(IEnumerator, float)>();
        static int frames;

        /// <summary>Empties the scene and sets the clock and the player back, for a fresh load.</summary>
        public static void Clear()
        {
            GameObject.scene.Clear();
            scripts.Clear();
            motions.Clear();
            routines.Clear();
            AudioSource.played.Clear();
            Time.time = frames = 0;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.quitCalled = AndroidJavaObject.movedTaskToBack = false;
        }

        public static void Frame()
        {
            Time.time = ++frames * Step;
            foreach (var script in scripts.ToArray())
                if (script.gameObject.activeSelf && !script.started)
                {
                    script.started = true;
                    script.Call("Start");
                }
            foreach (var script in scripts.ToArray())
                if (script.gameObject.activeSelf && script.started) script.Call("Update");
            foreach (var r in routines.ToArray())
                if (Time.time >= r.due)
                {
                    routines.Remove(r);
                    Resume(r.routine);
                }
            foreach (var motion in motions.ToArray())
                if (motion.Advance(Step) >= 0) motions.Remove(motion);
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Step); n > 0; n--) Frame();
        }

        public static void Click(GameObject target) => target.SendMessage("OnMouseDown");

        /// <summary>Releases the key within one frame, which then runs.</summary>
        public static void Release(KeyCode key)
        {
            Input.released = key;
            Frame();
            Input.released = null;
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }
}
