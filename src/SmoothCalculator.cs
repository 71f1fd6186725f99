using UnityEngine;

/// <summary>
/// Moves a value from a start to a target over a given time (volume cross-fades, fading props).
/// Once the value is within the tolerance given to Update, it takes the target and finishSmooth
/// turns true.
/// </summary>
public class SmoothCalculator
{
    public float currentValue;
    public bool finishSmooth = true;
    private float _targetValue;
    private float _speed;

    public void Init(float startValue, float targetValue, float time)
    {
        currentValue = startValue;
        _targetValue = targetValue;
        _speed = (time > 0f) ? Mathf.Abs(targetValue - startValue) / time : float.MaxValue;
        finishSmooth = false;
    }

    public void SetCurrentValue(float value)
    {
        currentValue = value;
        _targetValue = value;
        finishSmooth = true;
    }

    public void Update(float deltaTime, float tolerance)
    {
        if (finishSmooth)
        {
            return;
        }
        currentValue = Mathf.MoveTowards(currentValue, _targetValue, _speed * deltaTime);
        if (Mathf.Abs(_targetValue - currentValue) <= tolerance)
        {
            currentValue = _targetValue;
            finishSmooth = true;
        }
    }
}
