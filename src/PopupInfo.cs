using System;

/// <summary>
/// One popup waiting in the popup queue: its kind and the action that shows it.
/// </summary>
public class PopupInfo
{
    public PopupType _Type;
    public Action _ShowAction;

    public PopupInfo(PopupType type, Action showAction)
    {
        _Type = type;
        _ShowAction = showAction;
    }
}
