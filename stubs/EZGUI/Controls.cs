// Stand-in for EZ GUI's input side and its controls: IUIObject, IUIListObject, IKeyFocusable, POINTER_INFO,
// the delegate shapes, UIButton, UIRadioBtn, UIStateToggleBtn, UIProgressBar and UISlider. Controls keep
// their state (enabled flag, control state, label, radio selection and group, toggle state, bar and
// slider values) and draw nothing.
// Input: there is no touch screen, so a tap comes through SimulateTap() (what the player's
// `tap <object path>` calls): it does exactly what a finger's tap does - the input delegates get a
// POINTER_INFO with PRESS, then RELEASE, then TAP, the control reacts to the tap (a radio button is
// selected, a toggle moves to its next state), and then scriptWithMethodToInvoke.methodToInvoke is
// called by name. A disabled control (controlIsEnabled false), one whose object is inactive or one whose
// box collider has no area (nothing for a finger to hit) ignores it.
// A slider's drag comes through UISlider.SimulateDrag(value).
using System;
using System.Reflection;
using UnityEngine;

public interface IUIObject
{
    Transform transform { get; }

    string name { get; set; }

    GameObject gameObject { get; }

    void SetInputDelegate(EZInputDelegate del);

    void AddInputDelegate(EZInputDelegate del);
}

public interface IUIListObject : IUIObject
{
    int Index { get; set; }
}

public interface IKeyFocusable
{
}

public struct POINTER_INFO
{
    public enum INPUT_EVENT
    {
        NO_CHANGE,
        PRESS,
        RELEASE,
        TAP,
        MOVE,
        DRAG,
    }

    public INPUT_EVENT evt;
    public int id;
    public IUIObject targetObj;
    public Vector3 devicePos;
    public Vector3 inputDelta;
    public RaycastHit hitInfo;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public delegate void EZValueChangedDelegate(IUIObject obj);

/// <summary>
/// What a control that takes touches shares: its enabled flag, input delegates and the method it invokes.
/// </summary>
public class UIControlBase : AutoSpriteBase, IUIObject
{
    private bool _controlIsEnabled = true;
    private EZInputDelegate _inputDelegate;

    public MonoBehaviour scriptWithMethodToInvoke;

    public string methodToInvoke = string.Empty;

    public virtual bool controlIsEnabled
    {
        get { return _controlIsEnabled; }
        set { _controlIsEnabled = value; }
    }

    public void SetInputDelegate(EZInputDelegate del)
    {
        _inputDelegate = del;
    }

    public void AddInputDelegate(EZInputDelegate del)
    {
        _inputDelegate += del;
    }

    public void RemoveInputDelegate(EZInputDelegate del)
    {
        _inputDelegate -= del;
    }

    /// <summary>
    /// Taps the control as a finger would (see the file's comment). Returns false when it ignored the tap.
    /// </summary>
    public bool SimulateTap()
    {
        if (!TakesInput())
        {
            return false;
        }
        UIManager manager = UIManager.instance;
        if (manager != null)
        {
            manager.PointerDown(0, this);
        }
        try
        {
            Send(POINTER_INFO.INPUT_EVENT.PRESS);
            Send(POINTER_INFO.INPUT_EVENT.RELEASE);
            if (!Send(POINTER_INFO.INPUT_EVENT.TAP))
            {
                return true;
            }
            OnTapped();
            if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
            {
                MethodInfo method = scriptWithMethodToInvoke.GetType().GetMethod(methodToInvoke,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(scriptWithMethodToInvoke, null);
                }
            }
        }
        finally
        {
            if (manager != null)
            {
                manager.PointerUp(0);
            }
        }
        return true;
    }

    protected bool TakesInput()
    {
        BoxCollider area = GetComponent<BoxCollider>();
        return this != null && controlIsEnabled && enabled && gameObject.activeInHierarchy && (area == null || (area.size.x > 0f && area.size.y > 0f));
    }

    /// <summary>
    /// Gives one pointer event to the input delegates, unless the control stopped taking input
    /// (a delegate may have closed its screen); returns whether it was given.
    /// </summary>
    protected bool Send(POINTER_INFO.INPUT_EVENT evt)
    {
        if (!TakesInput())
        {
            return false;
        }
        POINTER_INFO ptr = new POINTER_INFO();
        ptr.evt = evt;
        ptr.id = 0;
        ptr.targetObj = this;
        ptr.devicePos = transform.position;
        // The finger's ray hits the control's collider, where its view gives it one.
        ptr.hitInfo.collider = GetComponent<Collider>();
        if (_inputDelegate != null)
        {
            _inputDelegate(ref ptr);
        }
        return true;
    }

    /// <summary>
    /// What the control itself does on a tap, after its input delegates saw it.
    /// </summary>
    protected virtual void OnTapped()
    {
    }

    /// <summary>
    /// The label child: EZ GUI controls show their text through a SpriteText beneath them.
    /// </summary>
    public SpriteText spriteText
    {
        get { return GetComponentInChildren<SpriteText>(); }
    }

    public string Text
    {
        get { return spriteText == null ? string.Empty : spriteText.Text; }
        set
        {
            SpriteText label = spriteText;
            if (label == null)
            {
                GameObject child = new GameObject("text");
                child.transform.parent = transform;
                child.transform.localPosition = Vector3.zero;
                label = child.AddComponent<SpriteText>();
            }
            label.Text = value;
        }
    }
}

public class UIButton : UIControlBase
{
    public enum CONTROL_STATE
    {
        NORMAL,
        OVER,
        ACTIVE,
        DISABLED,
    }

    private CONTROL_STATE _controlState = CONTROL_STATE.NORMAL;

    /// <summary>
    /// Disabling a button also shows it in its disabled state; enabling it shows it normal again.
    /// </summary>
    public override bool controlIsEnabled
    {
        get { return base.controlIsEnabled; }
        set
        {
            base.controlIsEnabled = value;
            SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED);
        }
    }

    public void SetControlState(CONTROL_STATE s)
    {
        _controlState = s;
        SetState((int)s);
    }
}

/// <summary>
/// A radio button: selecting one deselects the others of its group.
/// </summary>
public class UIRadioBtn : UIControlBase
{
    private static readonly System.Collections.Generic.List<UIRadioBtn> _all = new System.Collections.Generic.List<UIRadioBtn>();
    private int _group;
    private bool _selected;

    protected override void Awake()
    {
        base.Awake();
        _all.Add(this);
    }

    private void OnDestroy()
    {
        _all.Remove(this);
    }

    public void SetGroup(int groupId)
    {
        _group = groupId;
    }

    public void SetButtonSelected(bool selected)
    {
        _selected = selected;
        SetState(selected ? 0 : 1);
        if (!selected)
        {
            return;
        }
        foreach (UIRadioBtn other in _all.ToArray())
        {
            if (other != this && other != null && other._group == _group && other._selected)
            {
                other._selected = false;
                other.SetState(1);
            }
        }
    }

    protected override void OnTapped()
    {
        SetButtonSelected(true);
    }
}

/// <summary>
/// A button that steps through its states, one per tap, back to the first after the last.
/// </summary>
public class UIStateToggleBtn : UIControlBase
{
    private const int StateCount = 2;
    private int _curStateIndex;

    protected override void OnTapped()
    {
        _curStateIndex = (_curStateIndex + 1) % StateCount;
        SetState(_curStateIndex);
    }
}

public class UIProgressBar : UIControlBase
{
    private float _value;

    /// <summary>
    /// How full the bar is, from 0 to 1.
    /// </summary>
    public float Value
    {
        get { return _value; }
        set { _value = Mathf.Clamp01(value); }
    }
}

public class UISlider : UIControlBase
{
    private float _value;
    private EZValueChangedDelegate _changeDelegate;

    public float defaultValue;

    /// <summary>
    /// The thumb's place, from 0 to 1: defaultValue from the start (there is no drag to move it).
    /// </summary>
    public float Value
    {
        get { return _value; }
    }

    protected virtual void Start()
    {
        _value = Mathf.Clamp01(defaultValue);
    }

    public void AddValueChangedDelegate(EZValueChangedDelegate del)
    {
        _changeDelegate += del;
    }

    /// <summary>
    /// A finger dragging the thumb to value (0 to 1): the value moves there and the value-changed
    /// delegates hear of it. A disabled or inactive slider ignores it.
    /// </summary>
    public bool SimulateDrag(float value)
    {
        if (!TakesInput())
        {
            return false;
        }
        _value = Mathf.Clamp01(value);
        if (_changeDelegate != null)
        {
            _changeDelegate(this);
        }
        return true;
    }
}
