// Stand-in for the engine's audio: clips and sources that print each sound they start; nothing is heard.
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length = 1f)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        bool playing;
        double startedAt;

        public bool isPlaying => playing && clip && (loop || Loop.realTime < startedAt + clip.length / pitch);

        void OnEnable()
        {
            if (playOnAwake && clip) Play();
        }

        static void Started(AudioClip clip, float volume) =>
            Loop.Print($"[audio] play {clip.name} volume {volume.ToString("0.00", CultureInfo.InvariantCulture)}");

        public void Play()
        {
            if (!clip) return;
            playing = true;
            startedAt = Loop.realTime;
            Started(clip, volume);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip) Started(clip, volume * volumeScale);
        }

        public void Pause() => playing = false;
        public void Stop() => playing = false;

        /// <summary>
        /// Unity creates a temporary object with an AudioSource at the position and removes it
        /// after the clip; here the position is ignored and only the line is printed.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip) Started(clip, 1f);
        }
    }
}
