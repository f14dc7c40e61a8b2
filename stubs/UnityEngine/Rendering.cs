// Stands in for the Unity engine: sprites, animation, particles, sound and the camera, kept as
// plain state that the host can show.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Material material;
    }

    public class Camera : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// The state last played.
        /// </summary>
        public string currentState { get; private set; }

        public void Play(string stateName) { currentState = stateName; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
    }

    /// <summary>
    /// Plays for duration seconds of game time after Play.
    /// </summary>
    public class ParticleSystem : Component
    {
        const float duration = 1f;
        float playedAt = float.NegativeInfinity;

        public bool isPlaying { get { return Time.time < playedAt + duration; } }

        public void Play() { playedAt = Time.time; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Each sound played is recorded in Engine.soundsPlayed by its clip's name.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play() { Record(clip); }
        public void PlayOneShot(AudioClip sound, float volumeScale = 1f) { Record(sound); }
        public static void PlayClipAtPoint(AudioClip sound, Vector3 position, float soundVolume = 1f) { Record(sound); }

        static void Record(AudioClip sound)
        {
            Engine.soundsPlayed.Add(sound ? sound.name : "(no clip)");
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}
