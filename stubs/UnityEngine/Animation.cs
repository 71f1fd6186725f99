// Stands in for the Unity engine's legacy animation (Animation, AnimationState, AnimationClip,
// AnimationCurve, Animator): clips and states keep their settings; playing advances the state's
// time with the frame clock and stops a non-looping state at its end. Nothing is drawn or moved.
// An Animation of a view from data/prefabs stands for a model's animation, whose clips are art: it
// holds a blank one-second clip under any name asked for, with the events its view gives (clipEvents).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }

    public class AnimationState : TrackedReference
    {
        internal Animation _owner;
        internal float _startedAt;
        internal bool _playing;
        internal float _eventTime = -1f;

        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public bool enabled { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length
        {
            get { return clip == null ? 0f : clip.length; }
        }

        public float time
        {
            get { return _playing ? (Time.time - _startedAt) * speed : 0f; }
            set { _startedAt = Time.time - (speed == 0f ? 0f : value / speed); }
        }

        public float normalizedTime
        {
            get { return length == 0f ? 0f : time / length; }
            set { time = value * length; }
        }

        internal bool Loops
        {
            get
            {
                WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : _owner.wrapMode != WrapMode.Default ? _owner.wrapMode : clip != null ? clip.wrapMode : WrapMode.Default;
                return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever;
            }
        }

        internal bool IsPlaying
        {
            get { return _playing && (Loops || speed == 0f || Mathf.Abs(time) < length); }
        }
    }

    public class TrackedReference
    {
    }

    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> _states = new List<AnimationState>();
        internal bool _blankClips;

        /// <summary>
        /// The clips' events, which a model's clips (art) hold in Unity, as its view describes them:
        /// "clip time function [int]". When a playing clip's time passes an event's, the function is
        /// sent to the object (SendMessage), with the int when given.
        /// </summary>
        public string[] clipEvents;

        internal void StepEvents()
        {
            foreach (AnimationState state in _states.Where(s => s._playing && clipEvents != null))
            {
                float time = state.Loops && state.length > 0f ? state.time % state.length : Mathf.Min(state.time, state.length);
                foreach (string[] e in clipEvents.Select(e => e.Split(' ')).Where(e => e[0] == state.name))
                {
                    float at = float.Parse(e[1], System.Globalization.CultureInfo.InvariantCulture);
                    if ((state._eventTime < at || time < state._eventTime) && at <= time)
                    {
                        if (e.Length > 3)
                        {
                            gameObject.SendMessage(e[2], int.Parse(e[3]));
                        }
                        else
                        {
                            gameObject.SendMessage(e[2]);
                        }
                    }
                }
                state._eventTime = time;
            }
        }

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public bool animatePhysics { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state = _states.FirstOrDefault(s => s.name == name);
                if (state == null && _blankClips && !string.IsNullOrEmpty(name))
                {
                    AddClip(new AnimationClip { name = name }, name);
                    state = _states[_states.Count - 1];
                }
                return state;
            }
        }

        public bool isPlaying
        {
            get { return _states.Any(s => s.IsPlaying); }
        }

        internal void CopyStatesFrom(Animation source)
        {
            _blankClips = source._blankClips;
            foreach (AnimationState state in source._states)
            {
                AddClip(state.clip, state.name);
                AnimationState copy = this[state.name];
                copy.speed = state.speed;
                copy.wrapMode = state.wrapMode;
                copy.layer = state.layer;
            }
        }

        public int GetClipCount()
        {
            return _states.Count;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state == null ? null : state.clip;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            AnimationState state = new AnimationState();
            state._owner = this;
            state.clip = clip;
            state.name = newName;
            state.wrapMode = clip == null ? WrapMode.Default : clip.wrapMode;
            _states.Add(state);
            if (this.clip == null)
            {
                this.clip = clip;
            }
        }

        public void RemoveClip(string clipName)
        {
            _states.RemoveAll(s => s.name == clipName);
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.IsPlaying;
        }

        public bool Play()
        {
            return clip != null && Play(StateOf(clip).name);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            // The mode is ignored, and the default clip plays as it would with StopSameLayer.
            return Play();
        }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            // Every state is stopped, whatever the mode and layer. In Unity, StopSameLayer, the
            // default mode, stops only the states on the played state's layer, and only StopAll
            // stops every state.
            foreach (AnimationState other in _states)
            {
                other._playing = false;
                other.enabled = false;
            }
            state._playing = true;
            state.enabled = true;
            state._startedAt = Time.time;
            state._eventTime = -1f;
            return true;
        }

        public void CrossFade(string animation)
        {
            // All three CrossFade overloads switch to the animation at once, ignoring the fade
            // length and the mode. Unity fades the other states out and this one in over the fade
            // length.
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            Play(animation);
        }

        public AnimationState PlayQueued(string animation)
        {
            // The animation starts at once and stops the others, whereas Unity queues it to begin
            // only after the current animations finish.
            Play(animation);
            return this[animation];
        }

        public AnimationState CrossFadeQueued(string animation)
        {
            return PlayQueued(animation);
        }

        public void Blend(string animation)
        {
        }

        public void Blend(string animation, float targetWeight)
        {
        }

        public void Stop()
        {
            foreach (AnimationState state in _states)
            {
                state._playing = false;
                state.enabled = false;
            }
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            if (state != null)
            {
                state._playing = false;
                state.enabled = false;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState state in _states)
            {
                state._startedAt = Time.time;
            }
        }

        public void Sample()
        {
        }

        private AnimationState StateOf(AnimationClip clip)
        {
            AnimationState state = _states.FirstOrDefault(s => ReferenceEquals(s.clip, clip));
            if (state == null)
            {
                AddClip(clip, clip.name);
                state = this[clip.name];
            }
            return state;
        }

        public IEnumerator GetEnumerator()
        {
            return _states.ToArray().GetEnumerator();
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys { get; set; }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        public int length
        {
            get { return keys.Length; }
        }

        /// <summary>Evaluates the curve at a time, linearly between its keys.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    Keyframe b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : Mathf.Lerp(a.value, b.value, (time - a.time) / span);
                }
            }
            return keys[keys.Length - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // This gives a straight line here. Unity's EaseInOut curve has flat tangents at both
            // ends, and Unity evaluates curves with their tangents rather than linearly.
            return Linear(timeStart, valueStart, timeEnd, valueEnd);
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public bool GetBool(string name) { object v; return _parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
        public float GetFloat(string name) { object v; return _parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public void SetInteger(string name, int value) { _parameters[name] = value; }
        public int GetInteger(string name) { object v; return _parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public void SetTrigger(string name) { _parameters[name] = true; }
        public void ResetTrigger(string name) { _parameters.Remove(name); }
        /// <summary>
        /// Playing only records the state name here. There is no state machine, so parameters and
        /// triggers drive no transitions.
        /// </summary>
        public void Play(string stateName) { _parameters["@state"] = stateName; }
        /// <summary>
        /// The layer and normalized time are ignored here.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
    }
}
