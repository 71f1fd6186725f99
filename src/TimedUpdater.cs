using UnityEngine;

/// <summary>
/// Calls an action every interval seconds while Update is called each frame. Clear stops it for
/// good: the action is dropped and Update does nothing more.
/// </summary>
public class TimedUpdater
{
    private float _interval;
    private float _elapsedTime;
    private System.Action _action;

    public TimedUpdater(float interval, System.Action action)
    {
        _interval = interval;
        _action = action;
    }

    public void Update()
    {
        if (_action == null)
        {
            return;
        }
        _elapsedTime += Time.deltaTime;
        if (_elapsedTime >= _interval)
        {
            _elapsedTime = 0f;
            _action();
        }
    }

    public void Clear()
    {
        _action = null;
        _elapsedTime = 0f;
    }
}
