// Stand-in for HOTween's Tweener: one tween of one target's fields or properties (float, int, Vector3, Color)
// from where they are to the end values (or, for From, from the given values back), over time with an ease.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class Tweener : IRunningTween
    {
        private readonly object _target;
        private readonly float _duration;
        private readonly TweenParms _parms;
        private readonly bool _isFrom;
        private readonly List<PropTween> _props = new List<PropTween>();
        private float _elapsed;
        private bool _started;

        /// <summary>
        /// The time left over from the last Update after the tween finished.
        /// </summary>
        internal float _overflow;

        public bool Killed { get; set; }

        /// <summary>
        /// Resumes the tween. Tweens run from their creation and nothing here pauses them, so there is
        /// nothing to resume.
        /// </summary>
        public void Play()
        {
        }

        private class PropTween
        {
            public PropertyInfo _property;
            public FieldInfo _field;
            public TweenParms.PropEntry _entry;
            public object _start;
            public object _end;

            public object Get(object target)
            {
                return _property != null ? _property.GetValue(target, null) : _field.GetValue(target);
            }

            public void Set(object target, object value)
            {
                if (_property != null)
                {
                    _property.SetValue(target, value, null);
                }
                else
                {
                    _field.SetValue(target, value);
                }
            }
        }

        internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
        {
            _target = target;
            _duration = duration;
            _parms = parms;
            _isFrom = isFrom;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (TweenParms.PropEntry entry in parms._props)
            {
                PropTween prop = new PropTween();
                prop._entry = entry;
                for (Type type = target.GetType(); type != null && prop._property == null && prop._field == null; type = type.BaseType)
                {
                    prop._property = type.GetProperty(entry._name, flags | BindingFlags.DeclaredOnly);
                    if (prop._property == null)
                    {
                        prop._field = type.GetField(entry._name, flags | BindingFlags.DeclaredOnly);
                    }
                }
                if (prop._property == null && prop._field == null)
                {
                    Debug.LogError("HOTween: " + target.GetType().Name + " has no field or property " + entry._name);
                    continue;
                }
                _props.Add(prop);
            }
            if (_isFrom)
            {
                foreach (PropTween prop in _props)
                {
                    prop._end = prop.Get(_target);
                    prop._start = Target(prop._end, prop._entry);
                    prop.Set(_target, prop._start);
                }
            }
        }

        bool IRunningTween.HasTarget(object target)
        {
            return ReferenceEquals(_target, target);
        }

        /// <summary>
        /// Sets the tween back to before its delay, as a sequence does when it takes the tween over.
        /// </summary>
        internal void Rewind()
        {
            // Only the clock and the start flag are reset here, and the target keeps its current
            // values. HOTween's Rewind also puts the target back to its start values and pauses
            // the tween.
            _elapsed = 0f;
            _started = false;
            _overflow = 0f;
        }

        public bool Update(float deltaTime)
        {
            if (Killed)
            {
                return true;
            }
            UnityEngine.Object unityTarget = _target as UnityEngine.Object;
            if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
            {
                return true;
            }
            _elapsed += deltaTime * _parms._timeScale;
            float time = _elapsed - _parms._delay;
            if (time < 0f)
            {
                return false;
            }
            if (!_started)
            {
                _started = true;
                if (!_isFrom)
                {
                    foreach (PropTween prop in _props)
                    {
                        prop._start = prop.Get(_target);
                        prop._end = Target(prop._start, prop._entry);
                    }
                }
                if (_parms._onStart != null)
                {
                    _parms._onStart();
                }
                if (Killed)
                {
                    return true;
                }
            }
            float total = _duration * _parms._loops;
            bool done = _parms._loops >= 0 && time >= total;
            float factor;
            if (done)
            {
                _overflow = time - total;
                bool backwards = _parms._loopType == LoopType.Yoyo && _parms._loops % 2 == 0 && _parms._loops > 0;
                factor = _parms._shake ? 0f : (backwards ? 0f : 1f);
            }
            else
            {
                int loop = _duration > 0f ? (int)(time / _duration) : 0;
                float position = _duration > 0f ? (time - loop * _duration) / _duration : 1f;
                // Every loop type except Yoyo restarts from the start value on each loop in this
                // stub. HOTween's Incremental loop type instead carries each loop on from the
                // previous loop's end value.
                if (_parms._loopType == LoopType.Yoyo && loop % 2 == 1)
                {
                    position = 1f - position;
                }
                factor = _parms._shake
                    ? Mathf.Sin(2f * Mathf.PI * position * _duration / (_parms._period > 0f ? _parms._period : _duration)) * (1f - position)
                    : Easing.Ease(_parms._ease, position, _duration, _parms._amplitude, _parms._period);
            }
            foreach (PropTween prop in _props)
            {
                prop.Set(_target, Lerp(prop._start, prop._end, factor));
            }
            if (_parms._onUpdate != null)
            {
                _parms._onUpdate();
            }
            if (done && !Killed && _parms._onComplete != null)
            {
                _parms._onComplete();
            }
            return done;
        }

        /// <summary>
        /// The end value of a property that now holds the given value: the value asked, in the property's
        /// type, added to the current one when relative, on one axis only for the X/Y plugins.
        /// </summary>
        private static object Target(object current, TweenParms.PropEntry entry)
        {
            object value = entry._value;
            if (current is Vector3)
            {
                Vector3 now = (Vector3)current;
                if (entry._axis >= 0)
                {
                    float axisValue = Convert.ToSingle(value);
                    float old = entry._axis == 0 ? now.x : now.y;
                    float axisEnd = entry._relative ? old + axisValue : axisValue;
                    return entry._axis == 0 ? new Vector3(axisEnd, now.y, now.z) : new Vector3(now.x, axisEnd, now.z);
                }
                Vector3 end = (Vector3)value;
                return entry._relative ? now + end : end;
            }
            if (current is Color)
            {
                Color end = (Color)value;
                Color now = (Color)current;
                return entry._relative ? new Color(now.r + end.r, now.g + end.g, now.b + end.b, now.a + end.a) : end;
            }
            if (current is int)
            {
                int end = Convert.ToInt32(value);
                return entry._relative ? (int)current + end : end;
            }
            // Any type other than Vector3, Color and int is converted to a float here. HOTween has
            // plugins for further types, such as Vector2, Quaternion and string, which this stub
            // cannot tween.
            float endFloat = Convert.ToSingle(value);
            return entry._relative ? Convert.ToSingle(current) + endFloat : endFloat;
        }

        private static object Lerp(object start, object end, float factor)
        {
            if (start is Vector3)
            {
                Vector3 a = (Vector3)start;
                return a + ((Vector3)end - a) * factor;
            }
            if (start is Color)
            {
                Color a = (Color)start;
                Color b = (Color)end;
                return new Color(a.r + (b.r - a.r) * factor, a.g + (b.g - a.g) * factor, a.b + (b.b - a.b) * factor, a.a + (b.a - a.a) * factor);
            }
            if (start is int)
            {
                return (int)Math.Round((int)start + ((int)end - (int)start) * (double)factor);
            }
            float from = Convert.ToSingle(start);
            return from + (Convert.ToSingle(end) - from) * factor;
        }
    }
}
