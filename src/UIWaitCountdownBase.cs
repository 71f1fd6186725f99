/*
 * Runs a cancellable countdown dialog. Setup stores a duration and two callbacks and opens the
 * dialog. Update ticks the time down each frame and redraws the mm : ss text when the whole second
 * changes. When the time drops below zero it closes the dialog and calls the completion callback
 * once. Cancel calls the cancel callback instead, and Close destroys the GameObject only on its
 * first call while opened.
 */
using UnityEngine;
using OBTARIX;

public class UIWaitCountdownBase : UIContainerRoot
{
	protected BTButton	_btnBg;
	protected UIButton		_btnCancel;
	protected SpriteText		_txtCancel;
	protected SpriteText		_txtTitle;
	protected SpriteText		_txtCountdown;

	protected float _duration;
	protected System.Action _completeEvent;
	protected System.Action _cancelEvent;

	protected int _remainTime = 0;

	public static string GetDefaultName()
	{
		string strName = "UIWaitCountdownBase";
		return strName;
	}

	void Awake()
	{
		SetChild();
	}

	void Update()
	{
        if (this._isOpened)
        {
            _duration -= Time.deltaTime;
            if (_duration < 0f)
            {
                // Closes before the callback runs, and clears the callback so it fires only once.
                this.Close();
                if (_completeEvent != null)
                {
                    _completeEvent();
                    _completeEvent = null;
                }
            }
            else
            {
                // Redraws only when the truncated second changes. CheckDuration lets subclasses
                // act on each such tick.
                if (_remainTime != (int)_duration)
                {
                    CheckDuration();
                    UpdateTime();
                }
            }
        }
	}

	protected void SetChild()
	{
		this._btnBg = FindChildComponent<BTButton>(this.transform, "_btnBg");
		this._btnCancel = AddInputDelegate<UIButton>(this._btnBg.transform, "_btnCancel", this.OnClickCancel);
		this._txtCancel = FindChildComponent<SpriteText>(this._btnCancel.transform, "_txtCancel");
		this._txtTitle = FindChildComponent<SpriteText>(this._btnBg.transform, "_txtTitle");
		this._txtCountdown = FindChildComponent<SpriteText>(this._btnBg.transform, "_txtCountdown");
	}

	public void Setup(string title, int duration, System.Action completeEvent, System.Action cancelEvent = null)
	{
		// Adds one second so the final 00 shows for a full second. Example: duration 3 becomes
		// 4.0, shows 04 for one frame, then 03, 02, 01 and 00, and completes after about 4 s.
		_duration = (float)(duration + 1);
		_completeEvent = completeEvent;
		_cancelEvent = cancelEvent;

		this._txtTitle.Text = title;
		this._txtCancel.Text = LocalizationUtil.GetMent(920800002);

		UpdateTime();

		Open();
	}

	public override void Open()
	{
		base.Open();

        if (!this._isOpened)
        {
            this._isOpened = true;
        }
	}

	public override void Close()
	{
		base.Close();

		// Guards against destroying the object twice when Close runs again after completion or
		// cancel.
		if (_isOpened)
		{
			_isOpened = false;
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this.gameObject);
		}
	}

	public void Cancel()
	{
		PlayClickAction(this._btnCancel.transform, null);
		PlayUISound(UIConstants.UISound.button_basic);

		if (_cancelEvent != null)
		{
			_cancelEvent();
			_cancelEvent = null;
		}
		this.Close();
	}

	protected void OnClickCancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			this.Cancel();
		}
	}

	protected void UpdateTime()
	{
		_remainTime = (int)_duration;
		// Example: 125 remaining seconds shows 02 : 05.
		_txtCountdown.Text = (_remainTime / 60).ToString("00") + " : " + (_remainTime % 60).ToString("00");
	}

	protected virtual void CheckDuration()
	{
	}
}
