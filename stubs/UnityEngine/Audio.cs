// Stands in for the Unity engine's audio (AudioSource, AudioClip, AudioListener): they keep the
// state they are given and play nothing; a source "plays" for its clip's length on the frame clock.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
    }

    public class AudioSource : Behaviour
    {
        private float _startedAt = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public int priority { get; set; } = 128;
        public bool ignoreListenerVolume { get; set; }

        public float time
        {
            get { return _startedAt < 0f ? 0f : Time.time - _startedAt; }
            set { _startedAt = Time.time - value; }
        }

        public bool isPlaying
        {
            get { return _startedAt >= 0f && clip != null && (loop || Time.time - _startedAt < clip.length); }
        }

        public void Play()
        {
            _startedAt = Time.time;
        }

        public void Play(ulong delay)
        {
            Play();
        }

        /// <summary>
        /// Empty here; Unity plays the clip once over the current sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public void Stop()
        {
            _startedAt = -1f;
        }

        /// <summary>
        /// Clears the start time like Stop, so time drops to 0 and Play restarts; Unity's Pause
        /// keeps the position for UnPause.
        /// </summary>
        public void Pause()
        {
            _startedAt = -1f;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
