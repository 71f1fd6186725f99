using System;

/// <summary>
/// One way an object can be dealt with (enter the building, talk about a quest, touch): what it
/// runs and whether it is open now.
/// </summary>
public class InterectionInfo
{
    public Constants.InterectionType _InterectionType { get; private set; }

    public bool _IsPassible { get; private set; }

    private Action _action;

    public InterectionInfo(Constants.InterectionType interectionType, Action action, bool isPassible)
    {
        _InterectionType = interectionType;
        _action = action;
        _IsPassible = isPassible;
    }

    public void SetEnable(bool isEnable)
    {
        _IsPassible = isEnable;
    }

    public void Interection()
    {
        if (_action != null)
        {
            _action();
        }
    }
}
