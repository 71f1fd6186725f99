using UnityEngine;

/// <summary>
/// Counts time between Start and Stop; Check turns true once the limit has passed. The time is
/// counted in real seconds when isRealTime is set, so a paused game does not stop it.
/// </summary>
public class InTimeChecker
{
    private float _limitTime;
    private float _startElapsedTime;
    private bool _isRealTime;
    private float _elapsedTime;

    public bool _IsStart { get; private set; }

    /// <summary>
    /// startElapsedTime is the time already counted when Start is called; a negative one counts
    /// from zero.
    /// </summary>
    public void Init(float limitTime, float startElapsedTime, bool isRealTime)
    {
        _limitTime = limitTime;
        _startElapsedTime = Mathf.Max(0f, startElapsedTime);
        _isRealTime = isRealTime;
        _elapsedTime = _startElapsedTime;
        _IsStart = false;
    }

    public void Start()
    {
        _elapsedTime = _startElapsedTime;
        _IsStart = true;
    }

    public void Stop()
    {
        _IsStart = false;
    }

    public void Update()
    {
        if (!_IsStart)
        {
            return;
        }
        _elapsedTime += _isRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
    }

    public bool Check()
    {
        return _IsStart && _elapsedTime >= _limitTime;
    }
}
