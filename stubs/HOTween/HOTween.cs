// Stand-in for the HOTween tweening library (Holoville.HOTween): HOTween.To/From/Punch/Shake/Kill/IsTweening.
// Tweens really interpolate the named fields and properties of their target (float, int, Vector3, Color)
// over the frame loop's scaled time with the ease asked, honour Delay, Loops, TimeScale and the
// OnStart/OnUpdate/OnComplete callbacks. They are driven by a hidden MonoBehaviour ("HOTween") that the
// stand-in creates on first use (and again after the engine's world was reset).
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInSine,
        EaseOutSine,
        EaseOutQuad,
        EaseInCubic,
        EaseOutCubic,
        EaseInOutQuart,
        EaseOutExpo,
        EaseInOutExpo,
        EaseOutCirc,
        EaseOutElastic,
        EaseOutBack,
        EaseOutBounce,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    /// <summary>
    /// Starts, finds and kills tweens. Every running tween and sequence is stepped each frame by the driver.
    /// </summary>
    public static class HOTween
    {
        private static readonly List<IRunningTween> _running = new List<IRunningTween>();
        private static HOTweenDriver _driver;

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tweener = new Tweener(target, duration, parms, false);
            Add(tweener);
            return tweener;
        }

        /// <summary>
        /// Puts the target at the given values at once and tweens it back to where it was.
        /// </summary>
        public static Tweener From(object target, float duration, TweenParms parms)
        {
            Tweener tweener = new Tweener(target, duration, parms, true);
            Add(tweener);
            return tweener;
        }

        /// <summary>
        /// Tweens to the given values with an elastic overshoot of the given amplitude and period.
        /// </summary>
        public static Tweener Punch(object target, float duration, TweenParms parms, float punchAmplitude, float punchPeriod)
        {
            parms.Ease(EaseType.EaseOutElastic);
            parms._amplitude = punchAmplitude;
            parms._period = punchPeriod;
            return To(target, duration, parms);
        }

        public static Tweener Punch(object target, float duration, string propName, object endValue, float punchAmplitude, float punchPeriod)
        {
            return Punch(target, duration, new TweenParms().Prop(propName, endValue), punchAmplitude, punchPeriod);
        }

        /// <summary>
        /// Shakes the target around where it is by the given offsets, dying away to rest where it started.
        /// </summary>
        public static Tweener Shake(object target, float duration, TweenParms parms, float shakeAmplitude, float shakePeriod)
        {
            parms._shake = true;
            parms._amplitude = shakeAmplitude;
            parms._period = shakePeriod;
            return To(target, duration, parms);
        }

        /// <summary>
        /// Kills the given tween or sequence, or every tween whose target is the given object.
        /// </summary>
        public static int Kill(object target)
        {
            int killed = 0;
            IRunningTween own = target as IRunningTween;
            if (own != null && !own.Killed)
            {
                own.Killed = true;
                killed++;
            }
            for (int i = _running.Count - 1; i >= 0; i--)
            {
                IRunningTween tween = _running[i];
                if (ReferenceEquals(tween, target))
                {
                    _running.RemoveAt(i);
                }
                else if (tween.HasTarget(target))
                {
                    tween.Killed = true;
                    _running.RemoveAt(i);
                    killed++;
                }
            }
            return killed;
        }

        public static bool IsTweening(object target)
        {
            foreach (IRunningTween tween in _running)
            {
                if (!tween.Killed && tween.HasTarget(target))
                {
                    return true;
                }
            }
            return false;
        }

        internal static void Add(IRunningTween tween)
        {
            if (_driver == null)
            {
                _running.Clear();
                GameObject holder = new GameObject("HOTween");
                UnityEngine.Object.DontDestroyOnLoad(holder);
                _driver = holder.AddComponent<HOTweenDriver>();
            }
            if (!_running.Contains(tween))
            {
                _running.Add(tween);
            }
        }

        internal static void Remove(IRunningTween tween)
        {
            _running.Remove(tween);
        }

        internal static void Step(float deltaTime)
        {
            IRunningTween[] tweens = _running.ToArray();
            foreach (IRunningTween tween in tweens)
            {
                if (tween.Killed)
                {
                    continue;
                }
                if (tween.Update(deltaTime))
                {
                    _running.Remove(tween);
                }
            }
        }
    }

    /// <summary>
    /// The hidden object that steps the running tweens once a frame.
    /// </summary>
    internal class HOTweenDriver : MonoBehaviour
    {
        private void Update()
        {
            HOTween.Step(Time.deltaTime);
        }
    }

    /// <summary>
    /// What tweens and sequences share: stepping by time and being killed.
    /// </summary>
    internal interface IRunningTween
    {
        bool Killed { get; set; }

        /// <summary>
        /// Advances by the given time; returns true once finished.
        /// </summary>
        bool Update(float deltaTime);

        bool HasTarget(object target);
    }

    /// <summary>
    /// The settings of a tween: properties with end values, ease, delay, loops and callbacks.
    /// </summary>
    public class TweenParms
    {
        internal readonly List<PropEntry> _props = new List<PropEntry>();
        internal EaseType _ease = EaseType.EaseOutQuad;
        internal float _delay;
        internal int _loops = 1;
        internal LoopType _loopType = LoopType.Restart;
        internal float _timeScale = 1f;
        internal float _amplitude;
        internal float _period;
        internal bool _shake;
        internal TweenDelegate.TweenCallback _onStart;
        internal TweenDelegate.TweenCallback _onUpdate;
        internal TweenDelegate.TweenCallback _onComplete;

        internal class PropEntry
        {
            public string _name;
            public object _value;
            public bool _relative;
            public int _axis;
        }

        public TweenParms Prop(string propName, object endValue)
        {
            IPlugin plugin = endValue as IPlugin;
            if (plugin != null)
            {
                return Prop(propName, plugin.EndValue, plugin.Relative, plugin.Axis);
            }
            return Prop(propName, endValue, false, -1);
        }

        public TweenParms Prop(string propName, object endValue, bool isRelative)
        {
            return Prop(propName, endValue, isRelative, -1);
        }

        private TweenParms Prop(string propName, object endValue, bool isRelative, int axis)
        {
            PropEntry entry = new PropEntry();
            entry._name = propName;
            entry._value = endValue;
            entry._relative = isRelative;
            entry._axis = axis;
            _props.Add(entry);
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            _ease = easeType;
            return this;
        }

        public TweenParms Delay(float delay)
        {
            _delay = delay;
            return this;
        }

        /// <summary>
        /// Plays the tween the given number of times (-1 forever).
        /// </summary>
        public TweenParms Loops(int loops)
        {
            _loops = loops;
            return this;
        }

        public TweenParms Loops(int loops, LoopType loopType)
        {
            _loops = loops;
            _loopType = loopType;
            return this;
        }

        public TweenParms TimeScale(float timeScale)
        {
            _timeScale = timeScale;
            return this;
        }

        public TweenParms OnStart(TweenDelegate.TweenCallback callback)
        {
            _onStart = callback;
            return this;
        }

        public TweenParms OnUpdate(TweenDelegate.TweenCallback callback)
        {
            _onUpdate = callback;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
        {
            _onComplete = callback;
            return this;
        }
    }
}

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}
