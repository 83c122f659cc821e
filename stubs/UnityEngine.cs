// Stand-in for the Unity engine, which can't be had here: only the members that the project,
// the example and the tests call. There is no scene, renderer, sound or camera device; the
// example plays the engine's part and drives Awake, Start and Update through SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in the engine, an object tests true when it is there.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public GameObject(string name) { this.name = name; activeSelf = true; }

        public bool activeSelf { get; private set; }

        public void SetActive(bool value)
        {
            bool disabling = activeSelf && !value;
            activeSelf = value;
            if (disabling)
                Call("OnDisable");
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Calls the method of that name, private ones too, on each behaviour of an active object.
        public void SendMessage(string methodName)
        {
            if (activeSelf)
                Call(methodName);
        }

        void Call(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (method != null)
                    method.Invoke(component, null);
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // No sound device: what is played and stopped is written through Debug.Log.
    public class AudioSource : Behaviour
    {
        public float spatialBlend;
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("sound: play " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (isPlaying)
                Debug.Log("sound: stop " + clip.name);
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Debug.Log("sound: play " + oneShot.name);
        }
    }

    // No camera device: only whether it runs.
    public class WebCamTexture : Object
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    // The host sets deltaTime each frame to the frame's length times timeScale.
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    // Kept in memory for the life of the process.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { ints[key] = value; }

        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.Advertisements
{
    // Only so that the namespace exists: the project uses AdMob for its videos.
    public static class Advertisement { }
}
