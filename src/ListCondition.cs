using System.Collections.Generic;

/// <summary>
/// An alert's condition as a list: it has changed while the current list (NewCondition) holds an
/// entry the acknowledged list lacks, until ConditionEqualize acknowledges the current one.
/// </summary>
public class ListCondition<T>
{
    private List<T> _oldCondition = new List<T>();

    public List<T> NewCondition { get; private set; }

    public ListCondition()
    {
        NewCondition = new List<T>();
    }

    public void SetNewCondition(List<T> condition)
    {
        NewCondition = new List<T>(condition);
    }

    public bool IsConditionChanged()
    {
        for (int i = 0; i < NewCondition.Count; ++i)
        {
            if (!_oldCondition.Contains(NewCondition[i]))
            {
                return true;
            }
        }
        return false;
    }

    public void ConditionEqualize()
    {
        _oldCondition = new List<T>(NewCondition);
    }
}
