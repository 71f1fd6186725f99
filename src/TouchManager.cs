/*
 * Polls Input.touches each frame and keeps at most MaxTouchCount TouchInfo entries in _touches,
 * ignoring touches that begin over the UI. Each Update first removes entries that reached a final
 * state in an earlier frame. A finished touch therefore stays readable by other scripts until the
 * next Update. While _isInputBlock is set, only lifted fingers are handled: their entries are
 * dropped without being ended.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchManager : SingletonGameObjectBase<TouchManager>
{
    public const int    MaxTouchCount = 2;
    public List<TouchInfo>  _touches { get; private set; }

    public bool _isInputBlock { get; set; }

    protected override void _Awake()
    {
        _touches = new List<TouchInfo>();
    }
    void Update()
    {        
        if (_isInputBlock)
        {
            // Fingers lifted while blocked drop their tracked touch, so it acts on nothing.
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                    continue;
                // Walks backwards so RemoveAt does not skip the element that shifts into the freed
                // index.
                for (int j = _touches.Count - 1; j >= 0; --j)
                {
                    if (_touches[j]._touchID == touch.fingerId)
                        _touches.RemoveAt(j);
                }
            }
            return;
        }

        UpdateInput();         
    }

    void UpdateInput()
    {
        // Removal happens before this frame's input, so End states set below stay visible until
        // the next frame.
        for (int i = _touches.Count - 1; i >= 0; i--)
        {
            switch (_touches[i]._touchState)
            {
                case TouchInfoPhase.Release:
                case TouchInfoPhase.Tap:
                case TouchInfoPhase.Swipe_Excute:
                    _touches.RemoveAt(i);
                    break;
            }
        }

        for (int i = 0; i < Input.touches.Length; ++i)
        {
            switch (Input.touches[i].phase)
            {
                case TouchPhase.Began:
                    // Starts tracking only when no pointer is over the UI, or when there is no
                    // UIManager.
                    if (!UIManager.Exists() || (UIManager.Exists() && !UIManager.instance.DidAnyPointerHitUI()))
                    {
                        if (_touches.Count < MaxTouchCount)
                        {
                            TouchInfo info = new TouchInfo(Input.touches[i].fingerId, Input.touches[i].position);
                            _touches.Add(info);
                        }
                        break;
                    }
                    else
                    {
                        //지금 UI에 막혀서 다시 체크 시작할 때
                        if (_touches.Count < MaxTouchCount && _touches.Count != 0 && !UIManager.instance.DidPointerHitUI(Input.touches[i].fingerId))
                        {
                            TouchInfo info = new TouchInfo(Input.touches[i].fingerId, Input.touches[i].position);
                            _touches.Add(info);
                        }
                    }
                    break;

                // 움직이는거는 번짐으로 인한 다른 손가락때문에 생길 수 있다. 차이점은 두번째 손가락은 Begin 없이 Move와 Stationary로 시작한다.
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    TouchInfo info_ = null;
                    // With duplicate IDs, the last matching entry is the one updated.
                    for (int j = 0; j < _touches.Count; ++j)
                    {
                        if (_touches[j]._touchID == Input.touches[i].fingerId)
                        {
                            info_ = _touches[j];
                        }
                    }
                    if (info_ != null)
                    {
                        info_.Update(Time.deltaTime, Input.touches[i].position);
                    }
                    else
                    {
                        //Touch End를 여러번 불렀는데, UI 때문에 Touch Begin이 호출 안된 경우가 발생
                        if (_touches.Count == 0)
                        {
                            // 유효한 터치 있으면 시작함.
                            TouchInfo hitinfo = null;
                            if (!UIManager.Exists() || (UIManager.Exists() && !UIManager.instance.DidAnyPointerHitUI()))
                            {
                                hitinfo = new TouchInfo(Input.touches[i].fingerId, Input.touches[i].position);
                                hitinfo._touchState = TouchInfoPhase.Begin;
                            }
                            if (hitinfo != null)
                            {
                                _touches.Add(hitinfo);
                            }
                        }
                    }
                    break;

                case TouchPhase.Canceled:
                case TouchPhase.Ended:
                    // Only marks the entry ended; it is removed at the start of the next Update.
                    for (int j = 0; j < _touches.Count; ++j)
                    {
                        if (_touches[j]._touchID == Input.touches[i].fingerId)
                        {
                            _touches[j].End();
                        }
                    }
                    break;
            }
        }
    }
}
