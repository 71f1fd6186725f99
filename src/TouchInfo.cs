/*
 * Tracks one finger from first contact and classifies it as it moves. From Begin, the touch
 * becomes Swipe once it is more than DragThreshold from its origin, or Press after 0.5 s of
 * staying close. A Press that moves away becomes Move, and a Swipe becomes Move once the touch has
 * lasted 0.5 s. End maps the last state to a final one: Begin or Press to Tap, Move to Release,
 * Swipe to Swipe_Excute. TouchHoldInfo is a separate struct that records hold time and offset.
 */
using UnityEngine;

public class TouchInfo
{
    /// <summary>
    /// Screen.dpi is pixels per inch, so this is a fifth of an inch in pixels. For example, 320 dpi
    /// gives 64 px. It is computed when each instance is created.
    /// </summary>
    public readonly float DragThreshold = 0.2f * Screen.dpi;// 터치 및 클릭 인식 임계값

    public int                  _touchID;                   // 줌 처리도 고려해서    
    public float                _deltaTime;                 // 마지막  Update() 시간
    public float                _touchTime;                    

    public TouchInfoPhase       _touchState;                // 터치의 상태값

    public Vector2              _orizinPosition;            // 처음 터치가 발생했을때 position
    public Vector2              _prevPosition;              // 이전 터치 position
    public Vector2              _currentPosition;           // 현재 터치 position
    public Vector2              _deltaPosition;             // 이전 Update 으로부터 변경된 position

    public Vector2              _movedPosition;             // 처음 터치가 일어난 position 으로부터 이동한 position

    public TouchInfo(int id, Vector2 position)
    {
        _touchID = id;
        _deltaTime = 0.0f;
        _touchTime = 0.0f;              

        _touchState = TouchInfoPhase.Begin;

        _orizinPosition = position;
        _prevPosition = position;
        _currentPosition = position;
        _deltaPosition = Vector2.zero;

        _movedPosition = Vector2.zero;
    }

    public void Update(float deltaTime, Vector2 newPosition)
    {
        _deltaTime = deltaTime;
        _touchTime += deltaTime;

        _prevPosition = _currentPosition;
        _currentPosition = newPosition;
        // Previous minus new, so this points against the motion. A 10 px move right gives x = -10.
        _deltaPosition = _prevPosition - newPosition;

        // Unlike _deltaPosition, this points along the motion, from the origin to the current
        // point.
        _movedPosition = _currentPosition - _orizinPosition;

        // Measured from the origin rather than per frame, so a slow drag still crosses the
        // threshold.
        float dis = Vector2.Distance(_currentPosition, _orizinPosition);
        switch (_touchState)
        {
            case TouchInfoPhase.Begin:
                if (dis > DragThreshold)
                {
                    _touchState = TouchInfoPhase.Swipe; 
                }
                else if (_touchTime > 0.5f)
                {
                    _touchState = TouchInfoPhase.Press;
                }
                break;

            case TouchInfoPhase.Press:
                if (dis > DragThreshold)
                {
                    _touchState = TouchInfoPhase.Move;
                }
                else
                {
                    _touchState = TouchInfoPhase.Press;
                }
                break;

            case TouchInfoPhase.Swipe:
                // Swipe turns into Move on time alone, whatever the distance.
                if (_touchTime > 0.5f)
                {
                    _touchState = TouchInfoPhase.Move;
                }
                break;
        }

    }

    /// <summary>
    /// Final states have no case here or in Update, so calling End twice leaves them unchanged.
    /// </summary>
    public void End()
    {
        switch (_touchState)
        {
            case TouchInfoPhase.Begin:
            case TouchInfoPhase.Press:
                _touchState = TouchInfoPhase.Tap;
                break;

            case TouchInfoPhase.Move:
                _touchState = TouchInfoPhase.Release;
                break;

            case TouchInfoPhase.Swipe:
                _touchState = TouchInfoPhase.Swipe_Excute;
                break;
        }
    }

}


public struct TouchHoldInfo
{
    public float TouchHoldTime;// Touch Hold 지속 시간
    public Vector2 Position;// Touch 한 위치
    public Vector2 MovedPosition;// Touch 이동 거리

     public void NewTouch( Vector2 position )
    {
        TouchHoldTime = 0.0f;
        Position = position;
        MovedPosition = Vector2.zero;
    }

    public void Update(float deltaTime, Vector2 newPosition)
    {
        TouchHoldTime += deltaTime;
        // Start minus new, so this points against the motion, like TouchInfo._deltaPosition.
        MovedPosition = Position - newPosition;
    }

    public void Clear()
    {
        // -1 marks "no touch", which a fresh touch at 0 can be told apart from.
        TouchHoldTime = -1.0f;
        Position = Vector2.zero;
        MovedPosition = Vector2.zero;
    }
}
