/*
 * Shows a short system message that closes itself about 1.2 real-time seconds after it opens. The
 * four static factories differ only in text source (a localization code with optional
 * replacements, or a raw string) and in whether the confirm or the warning button is shown; each
 * reuses the registered container if one exists or creates one, then calls Setup. Setup records
 * the start time and opens the popup, Update closes it once the delay passes, and CloseProccess
 * runs the stored callback and destroys the container.
 */
using UnityEngine;

/// <summary>
/// 게임 시스템 팝업 UI.
/// </summary>
public class UISystemFadeOutPopUp : UIContainerBase
{
	//! member variable
	protected const float _delay = 1.2f;
	protected Transform _upperCenterContainer = null;
	protected SpriteText _txtSystem = null;
	protected BTButton _btnConfirm = null;
	protected BTButton _btnWarning = null;
	/// <summary>
	/// Real-time timestamp taken in Setup; Update measures the fade delay from it.
	/// </summary>
	protected float _initTime = 0f;
	/// <summary>
	/// Stays false while Setup runs so Update cannot close the popup before its content and start
	/// time are set.
	/// </summary>
	protected bool _isInit = false;
	protected bool _isConfirm = false;
	/// <summary>
	/// Callback run when the popup closes; each Setup call overwrites it.
	/// </summary>
	protected System.Action _afterEvent = null;
	#region static
	//! static method
	public static string GetDefaultName()
	{
		return "UISystemFadeOutPopUp";
	}

	//! Confirm 팝업 만들기.
	public static UISystemFadeOutPopUp Confirm(int textCode, System.Action afterEvent = null, params string[] textReplaces)
	{
		// Calling again while a popup is shown reuses that container, replacing its text and
		// restarting the delay.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{
			// 기존 UI 초기화.
			UISystemFadeOutPopUp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UISystemFadeOutPopUp;
			ui.Setup(textCode, textReplaces, true, afterEvent);

			return ui;
		}
		else
		{
			// 새로 생성.
			UISystemFadeOutPopUp ui = Create<UISystemFadeOutPopUp>(GetDefaultName(), 351192);
			ui.Setup(textCode, textReplaces, true, afterEvent);

			return ui;
		}
	}
	//! Confirm 팝업 만들기.
	public static UISystemFadeOutPopUp Confirm(string txt, System.Action afterEvent = null)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{
			// 기존 UI 초기화.
			UISystemFadeOutPopUp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UISystemFadeOutPopUp;
			ui.Setup(txt, true, afterEvent);

			return ui;
		}
		else
		{
			// 새로 생성.
			UISystemFadeOutPopUp ui = Create<UISystemFadeOutPopUp>(GetDefaultName(), 351192);
			ui.Setup(txt, true, afterEvent);

			return ui;
		}
	}
	//! Warning 팝업 만들기.
	public static UISystemFadeOutPopUp Warning(int textCode, System.Action afterEvent = null, params string[] textReplaces)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{
			// 기존 UI 초기화.
			UISystemFadeOutPopUp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UISystemFadeOutPopUp;
			ui.Setup(textCode, textReplaces, false, afterEvent);
			
			return ui;
		}
		else
		{
			// 새로 생성.
			UISystemFadeOutPopUp ui = Create<UISystemFadeOutPopUp>(GetDefaultName(), 351192);
			ui.Setup(textCode, textReplaces, false, afterEvent);
			
			return ui;
		}
	}
	//! Warning 팝업 만들기.
	public static UISystemFadeOutPopUp Warning(string txt, System.Action afterEvent = null)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{
			// 기존 UI 초기화.
			UISystemFadeOutPopUp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UISystemFadeOutPopUp;
			ui.Setup(txt, false, afterEvent);
			
			return ui;
		}
		else
		{
			// 새로 생성.
			UISystemFadeOutPopUp ui = Create<UISystemFadeOutPopUp>(GetDefaultName(), 351192);
			ui.Setup(txt, false, afterEvent);
			
			return ui;
		}
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}
	/// <summary>
	/// 닫기 작업 처리.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();

		if (_afterEvent != null)
		{
			// Cleared after it runs so it fires at most once, and it runs before the container is
			// destroyed.
			_afterEvent();
			_afterEvent = null;
		}

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_upperCenterContainer = transform.FindChild("_upperCenterContainer");
		_txtSystem = UIContainerRoot.FindChildComponent<SpriteText>(_upperCenterContainer, "_txtSystem");
		_btnConfirm = UIContainerRoot.FindChildComponent<BTButton>(_txtSystem.transform, "_btnConfirm");
		_btnWarning = UIContainerRoot.FindChildComponent<BTButton>(_txtSystem.transform, "_btnWarning");
	}

    //! 팝업 설정.
	public void Setup(int textCode, string[] textReplaces, bool isConfirm, System.Action afterEvent)
	{
		_isInit = false;
		_isConfirm = isConfirm;
		_afterEvent = afterEvent;

		SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);

		_btnConfirm.gameObject.SetActive(isConfirm);
		_btnWarning.gameObject.SetActive(!isConfirm);

		string ment = LocalizationUtil.GetMent(textCode);
		// Replacements are applied only when at least one is given; a null or empty array shows
		// the localized text as is.
		if (textReplaces != null && textReplaces.Length > 0)
		{
			Constants.StringReplace stringReplace = new Constants.StringReplace(ment, textReplaces);
			_txtSystem.Text = stringReplace._NewText;
		}
		else
		{
			_txtSystem.Text = ment;
		}

		// realtimeSinceStartup is not scaled by Time.timeScale, so the popup still closes while
		// the game is paused or slowed.
		_initTime = Time.realtimeSinceStartup;

		Open();
		_isInit = true;
    }
	//! 팝업 설정.
	public void Setup(string text, bool isConfirm, System.Action afterEvent)
	{
		_isInit = false;
		_isConfirm = isConfirm;
		_afterEvent = afterEvent;
		
		SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
		
		_btnConfirm.gameObject.SetActive(isConfirm);
		_btnWarning.gameObject.SetActive(!isConfirm);

		_txtSystem.Text = text;
		
		_initTime = Time.realtimeSinceStartup;
		
		Open();
		_isInit = true;
    }
	//! Fade Out.
	private void Update()
	{
		// Example: set up at 10.0 s, the first frame after 11.2 s calls Close, which ends in
		// CloseProccess.
		if (_isInit && _isOpened && (Time.realtimeSinceStartup - _initTime) > _delay)
			Close();
	}
	#endregion
}
