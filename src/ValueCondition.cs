using System.Collections.Generic;

/// <summary>
/// An alert's condition as an acknowledged (old) and a current (new) value; it has changed while
/// the two differ, until ConditionEqualize acknowledges the new one.
/// </summary>
public class ValueCondition<T>
{
    private T _oldCondition;
    private T _newCondition;

    public ValueCondition(T oldCondition, T newCondition)
    {
        _oldCondition = oldCondition;
        _newCondition = newCondition;
    }

    public void SetNewCondition(T condition)
    {
        _newCondition = condition;
    }

    public void SetOldCondition(T condition)
    {
        _oldCondition = condition;
    }

    public bool IsConditionChanged()
    {
        return !EqualityComparer<T>.Default.Equals(_oldCondition, _newCondition);
    }

    public void ConditionEqualize()
    {
        _oldCondition = _newCondition;
    }
}
