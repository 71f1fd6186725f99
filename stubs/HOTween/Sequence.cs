// Stand-in for HOTween's Sequence: tweens, pauses and callbacks appended in order and played one after another.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class Sequence : IRunningTween
    {
        private readonly List<object> _items = new List<object>();
        private int _current;
        private float _intervalLeft = -1f;

        public bool Killed { get; set; }

        /// <summary>
        /// Takes the tween over from HOTween's running list: it now plays when its turn comes.
        /// </summary>
        public void Append(Tweener tweener)
        {
            HOTween.Remove(tweener);
            tweener.Rewind();
            _items.Add(tweener);
        }

        public void AppendInterval(float duration)
        {
            _items.Add(duration);
        }

        public void AppendCallback(TweenDelegate.TweenCallback callback)
        {
            _items.Add(callback);
        }

        public void Play()
        {
            HOTween.Add(this);
        }

        bool IRunningTween.HasTarget(object target)
        {
            foreach (object item in _items)
            {
                IRunningTween tween = item as IRunningTween;
                if (tween != null && tween.HasTarget(target))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Plays the current item with the time given; time left over when it ends goes to the next one.
        /// </summary>
        public bool Update(float deltaTime)
        {
            while (!Killed && _current < _items.Count)
            {
                object item = _items[_current];
                Tweener tweener = item as Tweener;
                if (tweener != null)
                {
                    if (!tweener.Update(deltaTime))
                    {
                        return false;
                    }
                    deltaTime = tweener._overflow;
                }
                else if (item is float)
                {
                    if (_intervalLeft < 0f)
                    {
                        _intervalLeft = (float)item;
                    }
                    _intervalLeft -= deltaTime;
                    if (_intervalLeft > 0f)
                    {
                        return false;
                    }
                    deltaTime = -_intervalLeft;
                    _intervalLeft = -1f;
                }
                else
                {
                    ((TweenDelegate.TweenCallback)item)();
                }
                _current++;
            }
            return true;
        }
    }
}
