// Stand-in for the Unity engine's AudioSource and AudioClip: nothing sounds; every play is recorded in
// AudioSource.Played so a host or test can see what would have sounded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        // Host handle for blank clips: length = lengthSamples / frequency seconds.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        // Host handle: each Play / PlayOneShot in order (source, clip, volume).
        public static readonly List<(AudioSource source, AudioClip clip, float volume)> Played =
            new List<(AudioSource source, AudioClip clip, float volume)>();

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;

        public void Play()
        {
            Played.Add((this, clip, volume));
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Played.Add((this, clip, volume * volumeScale));
        }
    }
}
