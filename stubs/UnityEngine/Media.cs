// Stand-in for the Unity engine (not rebuilt): audio, renderers and particles that keep values and draw or sound nothing.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        AudioClip() { }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [NonSerialized] float playStart = -1f;

        public void Play() { playStart = clip != null ? Time.time : -1f; }
        public void Stop() { playStart = -1f; }
        /// <summary>
        /// Unity plays the clip once at this volume; this stub plays nothing and ignores both
        /// arguments.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        public bool isPlaying => playStart >= 0f && clip != null && (loop || Time.time < playStart + clip.length);
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public void Emit(int count) { }
    }
}
