// Stand-in for the Unity engine's components and services the scripts touch: audio that only
// records whether it plays, blank textures, bodies without physics, contacts the host delivers,
// in-memory PlayerPrefs, and a level load that only records the name. Logs go to standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        /// <summary>The delay, in samples, is not kept: the source counts as playing at once.</summary>
        public void Play(ulong delay) { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    /// <summary>A blank placeholder: it has a name and no pixels.</summary>
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material[] materials { get; set; } = { new Material() };
        public Material material { get { return materials[0]; } }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
    }

    public class Collider : Component
    {
    }

    public struct ContactPoint
    {
        public Collider thisCollider;
        public Collider otherCollider;
    }

    /// <summary>A contact as the engine reports it to the object touched: the other body's collider and object.</summary>
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; }

        /// <summary>Records the level asked for; no scene is loaded.</summary>
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Debug.Log("LoadLevel " + name);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Saved settings, kept in memory for as long as the program runs.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) { return ints.TryGetValue(key, out int value) ? value : 0; }

        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    /// <summary>There is no network here: the download at url yields a blank texture.</summary>
    public class WWW
    {
        public readonly Texture2D texture;

        public WWW(string url) { texture = new Texture2D { name = url }; }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
    }
}
