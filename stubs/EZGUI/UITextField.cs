// Stand-in for EZ GUI's UITextField: a text input that keeps its text and settings and draws nothing.
// There is no keyboard, so typing comes through SimulateType(text) (what the player's
// `type <object path> <text>` calls): as a finger and keyboard would, it taps the field (input delegates
// get PRESS, RELEASE, TAP), the field takes focus (focus delegate, focus-on callbacks), the text is typed
// (value-changed delegate), the keyboard's Done commits it (commit delegates) and focus leaves
// (focus-off callbacks). A disabled field or one whose object is inactive ignores it.
using System;
using UnityEngine;

public class UITextField : UIControlBase, IKeyFocusable
{
    public delegate void FocusDelegate(UITextField field);

    public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);

    private string _text = string.Empty;
    private FocusDelegate _focusDelegate;
    private EZKeyboardCommitDelegate _commitDelegate;
    private EZValueChangedDelegate _changeDelegate;
    private Action _focusOn;
    private Action _focusOff;

    public bool alert;

    public bool commitOnLostFocus;

    public TouchScreenKeyboardType type;

    public new string Text
    {
        get { return _text; }
        set
        {
            _text = value ?? string.Empty;
            SpriteText label = spriteText;
            if (label != null)
            {
                label.Text = _text;
            }
        }
    }

    public void SetFocusDelegate(FocusDelegate del)
    {
        _focusDelegate = del;
    }

    public void SetCommitDelegate(EZKeyboardCommitDelegate del)
    {
        _commitDelegate = del;
    }

    public void AddCommitDelegate(EZKeyboardCommitDelegate del)
    {
        _commitDelegate += del;
    }

    public void SetValueChangedDelegate(EZValueChangedDelegate del)
    {
        _changeDelegate = del;
    }

    public void RegisterFocusOnCallBack(Action callback)
    {
        _focusOn = callback;
    }

    public void RegisterFocusOffCallBack(Action callback)
    {
        _focusOff = callback;
    }

    /// <summary>
    /// Types the text into the field as a user would (see the file's comment). Returns false when ignored.
    /// </summary>
    public bool SimulateType(string text)
    {
        if (!SimulateTap() || !TakesInput())
        {
            return false;
        }
        if (_focusDelegate != null)
        {
            _focusDelegate(this);
        }
        if (_focusOn != null)
        {
            _focusOn();
        }
        Text = text;
        if (_changeDelegate != null)
        {
            _changeDelegate(this);
        }
        if (_commitDelegate != null)
        {
            _commitDelegate(this);
        }
        if (_focusOff != null)
        {
            _focusOff();
        }
        return true;
    }
}
