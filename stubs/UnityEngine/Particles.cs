// Stands in for the Unity engine's particle system: it keeps its settings and its play state and
// emits nothing; a non-looping system stops after its duration plus start lifetime on the frame clock.
namespace UnityEngine
{
    /// <summary>
    /// Tracks play time as a stored offset plus the frame time since starting, scaled by
    /// playbackSpeed; Pause folds the elapsed time into the offset.
    /// </summary>
    public class ParticleSystem : Component
    {
        private float _startedAt = -1f;
        private float _time;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startLifetime { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float startDelay { get; set; }
        public Color startColor { get; set; } = Color.white;
        public float startRotation { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public int maxParticles { get; set; } = 1000;
        public float gravityModifier { get; set; }

        public int particleCount
        {
            get { return 0; }
        }

        public float time
        {
            get { return _startedAt < 0f ? _time : _time + (Time.time - _startedAt) * playbackSpeed; }
            set
            {
                _time = value;
                if (_startedAt >= 0f)
                {
                    _startedAt = Time.time;
                }
            }
        }

        public bool isPlaying
        {
            get { return _startedAt >= 0f && (loop || time < duration + startLifetime); }
        }

        public bool isStopped
        {
            get { return !isPlaying; }
        }

        public bool isPaused { get; private set; }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            if (_startedAt < 0f)
            {
                _startedAt = Time.time;
            }
            isPaused = false;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    if (!ReferenceEquals(child, this))
                    {
                        child.Play(false);
                    }
                }
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            _startedAt = -1f;
            _time = 0f;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
                {
                    if (!ReferenceEquals(child, this))
                    {
                        child.Stop(false);
                    }
                }
            }
        }

        public void Pause()
        {
            _time = time;
            _startedAt = -1f;
            isPaused = true;
        }

        public void Clear()
        {
        }

        public void Clear(bool withChildren)
        {
        }

        /// <summary>
        /// Only adds t to the stored time; Unity's Simulate by default restarts the system and
        /// leaves it paused after fast-forwarding.
        /// </summary>
        public void Simulate(float t)
        {
            _time += t;
        }

        public void Emit(int count)
        {
        }

        public bool IsAlive()
        {
            return isPlaying;
        }

        public bool IsAlive(bool withChildren)
        {
            return isPlaying;
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; }
    }
}
