using System;

/// <summary>
/// A popup waiting its turn: its kind and what shows it.
/// </summary>
public class PopupInfo
{
    public PopupType _Type { get; private set; }

    public Action _ShowAction { get; private set; }

    public PopupInfo(PopupType type, Action showAction)
    {
        _Type = type;
        _ShowAction = showAction;
    }
}
