/*
 * Shows modal system popups one at a time from a static queue of SystemPopupInfo entries shared by
 * every instance. Show adds an entry to the back, or with isAbsolute to the front and displays it
 * at once; Popup takes the front entry, reuses the container whose path key matches or creates
 * one, and Init fills it. OK, Cancel, the back key and an optional timeout each run their callback
 * at most once and close the popup, and CloseProccess calls Popup again, so the next entry appears
 * or, with the queue empty, the container is destroyed and the UICtnMoveController container shown
 * again.
 */
using UnityEngine;

/// <summary>
/// 게임 시스템 팝업 UI.
/// </summary>
public class UISystemPopUp : UIContainerBase
{
	//! member variable
	protected BTButton _btnPopUpBg = null;
	protected SpriteText _txtTitle = null;
	protected UIButton _btnCancel = null;
	protected SpriteText _txtCancel = null;
	protected BTButton _btnMentBg = null;
	protected SpriteText _txtMent = null;
	protected PackedSprite _imgPictureBg = null;
	protected SimpleSprite _imgPicture = null;
	protected UIButton _btnOk = null;
	protected SpriteText _txtOk = null;
	/// <summary>
	/// Entry currently displayed; Popup assigns it before Init, and the click, back and timeout
	/// paths read its callbacks.
	/// </summary>
	protected SystemPopupInfo _systemPopupInfo = null;
	/// <summary>
	/// Real-time open stamp set in Init and compared with the entry's timeout in Update.
	/// </summary>
	protected float _openTime = 0f;
	protected bool _isAbsolute = false;
	public SystemPopupInfo _SystemPopupInfo { get { return _systemPopupInfo; } }
	public System.Collections.Generic.List<SystemPopupInfo> GamePopupList { get { return _gamePopupList; } }
	/// <summary>
	/// Static, so queued entries outlive any single container; GamePopupList exposes this same
	/// list.
	/// </summary>
	protected static System.Collections.Generic.List<SystemPopupInfo> _gamePopupList = new System.Collections.Generic.List<SystemPopupInfo>();

	#region static
	//! static attribute
	public enum ButtonTextCode
	{
		OK = 920800001,
		Cancel = 920800002,
		Retry = 920800003,
		Done = 920800004,
		Quit = 920800005,
		Accept = 920800006,
		Deny = 920800007,

		Contact = 920800009,

		None = 0
	}

	//! static method
	public static void Clear()
	{
		// The queue is emptied before the container is destroyed, so nothing waiting is left to
		// show afterwards.
		_gamePopupList.Clear();
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
		}
	}

	//! static method
	public static void Show(SystemPopupInfo popupInfo, bool isAbsolute = false)
	{
		// An absolute popup jumps ahead of every queued one and replaces the one on screen right
		// away.
		if (isAbsolute)
		{
			_gamePopupList.Insert(0, popupInfo);

			UISystemPopUp ui = null;

			// 기존에 있었으면, 맨 뒤로 다시 넣어준다.
			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
			{
				ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UISystemPopUp;
				// The displayed entry is re-queued at the back only when its path key matches the
				// new one; with a different key it is not added back.
				if (ui._systemPopupInfo._PathKey == popupInfo._PathKey)
				{
					_gamePopupList.Add(ui._systemPopupInfo);
				}
			}

			Popup();
		}
		else
		{
			// A normal popup waits its turn: if one is already showing, the new entry appears when
			// CloseProccess calls Popup. Example: with A on screen, Show(B) queues B, and closing
			// A displays B.
			_gamePopupList.Add(popupInfo);
			if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
			{
				Popup();
			}
		}
	}
	//! static method
	public static void RemovePopup(int mentCode)
	{
		// Every queued entry with this ment code is dropped; if the displayed one matches too,
		// closing it moves on to the next entry through CloseProccess.
		_gamePopupList.RemoveAll(x=>x._mentCode == mentCode);

		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			UISystemPopUp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UISystemPopUp;
			if (ui._SystemPopupInfo._mentCode == mentCode)
			{
				ui.Close();
			}
		}
	}
	//! static method
	public static void ShowNotEnoughGem(System.Action okAction)
	{
		Show(new SystemPopupInfo(920801002, okAction, null, ButtonTextCode.OK, ButtonTextCode.Cancel, null, null), false);
	}
	//! static method
	public static void ShowNotEnoughGold(System.Action okAction)
	{
		Show(new SystemPopupInfo(920801001, okAction, null, ButtonTextCode.OK, ButtonTextCode.Cancel, null, null), false);
	}
	//! static method
	public static void ShowNotEnoughHeroCoin()
	{
		Show(new SystemPopupInfo(920801015, null, ButtonTextCode.OK), false);
	}
	//! static method
	public static void ShowNotEnoughRedTicket()
	{
		int nameCode = 920801015;

		Show(new SystemPopupInfo(nameCode, null, ButtonTextCode.OK), false);
	}

	//! static method
	public static void ShowNotEnoughPowder(System.Action okAction)
	{
		Show(new SystemPopupInfo(920809101, okAction, null, ButtonTextCode.OK, ButtonTextCode.Cancel, null, null), false);
	}

	//! static method
	public static void ShowPurchasePopup(string purchaseName, string price, System.Action okAction)
	{
		int nameCode = 0;
		nameCode = 920854007;

		Show(new SystemPopupInfo(nameCode, okAction, null, ButtonTextCode.OK, ButtonTextCode.Cancel, null, purchaseName, price), false);
	}
	//! static method
	protected static SystemPopupInfo DeQueueGamePopupInfo()
	{
		// Takes from the front, so entries appear first in, first out, apart from absolute ones
		// inserted at index 0; returns null on an empty queue.
		if (_gamePopupList.Count > 0)
		{
			var data = _gamePopupList[0];
			_gamePopupList.RemoveAt(0);
			return data;
		}
		return null;
	}
	//! static method
	protected static void Popup()
	{
		string defaultName = GetDefaultName();
		SystemPopupInfo popupInfo = DeQueueGamePopupInfo();

		// An empty queue ends the chain: the container is destroyed and the UICtnMoveController
		// container hidden by Init becomes visible again.
		if (popupInfo == null)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(defaultName);

			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICtnMoveController.GetDefaultName()))
				SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICtnMoveController.GetDefaultName()).IsVisible = true;
		}
		else
		{
			UISystemPopUp ui = null;
			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(defaultName))
			{
				ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(defaultName) as UISystemPopUp;
				// A container is built for one path key, so a different key needs a new container;
				// a matching key reuses the current one.
				if (ui._systemPopupInfo._PathKey != popupInfo._PathKey)
				{
					// 생성된 RefreshUI와 Path키가 다를경우 해당 UI를 사용할 수 없으므로 Path 키에 맞은 UI로 변경해준다.
					ui = Create<UISystemPopUp>(defaultName, popupInfo._PathKey);
				}
			}
			else
			{
				ui = Create<UISystemPopUp>(defaultName, popupInfo._PathKey);
			}

			ui._systemPopupInfo = popupInfo;
			ui.Init();

			// The default font material gets this named shader each time a popup is shown;
			// CloseProccess may switch it to another one.
			UIManager.instance.defaultFontMaterial.shader = Shader.Find("BRARANO/UI/ChinaFont");
		}
	}

	//! static method
	public static string GetDefaultName()
	{
		return "UISystemPopUp";
	}
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	public override void OnInputBack()
	{
		// The back key acts as Cancel when the Cancel button is active, and as OK on single-button
		// popups.
		if (_btnCancel.gameObject.activeInHierarchy)
		{
			OnClickCancel();
		}
		else
		{
			OnClickOk();
		}
	}
	public void Remove(SystemPopupInfo info)
	{
		// Compares with ==; the displayed entry is closed, which moves on to the next one, while
		// any other entry is only removed from the queue.
		if(_systemPopupInfo == info)
		{
			Close();
		}
		else
		{
			_gamePopupList.Remove(info);
		}
	}
	#endregion

	void Update()
	{
		// The timeout applies only when _timedout is positive. Example: _timedout 5 and opened at
		// 20 s closes the popup on the first frame after 25 s, running the timeout callback or,
		// without one, the cancel callback.
		if (_isOpened && _systemPopupInfo != null &&
			_systemPopupInfo._timedout > 0 && (Time.realtimeSinceStartup - _openTime) > _systemPopupInfo._timedout)
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);


			if (_systemPopupInfo != null)
			{
				if(_systemPopupInfo._timedoutEvent != null)
				{
					_systemPopupInfo._timedoutEvent();
					_systemPopupInfo._timedoutEvent = null;
				}
				else if (_systemPopupInfo._cancelEvent != null)
				{
					_systemPopupInfo._cancelEvent();
					_systemPopupInfo._cancelEvent = null;
				}
			}

			Close();
		}
	}


	protected override void SetChild()
	{
		base.SetChild();

		_btnPopUpBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnPopUpBg");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnPopUpBg.transform, "_txtTitle");
		_btnCancel = UIContainerRoot.AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnCancel", OnClickCancel);
		_txtCancel = UIContainerRoot.FindChildComponent<SpriteText>(_btnCancel.transform, "_txtCancel");
		_btnMentBg = UIContainerRoot.FindChildComponent<BTButton>(_btnPopUpBg.transform, "_btnMentBg");
		_txtMent = UIContainerRoot.FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtMent");
		_imgPictureBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnMentBg.transform, "_imgPictureBg");
		_imgPicture = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgPictureBg.transform, "_imgPicture");
		_btnOk = UIContainerRoot.AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnOk", OnClickOk);
		_txtOk = UIContainerRoot.FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
	}

	protected virtual void Init()
	{
		if (_systemPopupInfo != null)
		{
			_openTime = Time.realtimeSinceStartup;
			Open();

			SetFriendImgPicture();

			Constants.FontReplace stringReplace = new Constants.FontReplace(_systemPopupInfo._title, "[#ffffff]");
			_txtTitle.Text = stringReplace._NewText;

			stringReplace = new Constants.FontReplace(_systemPopupInfo._ment, "[#ffffff]");
			_txtMent.Text = stringReplace._NewText;
			_txtOk.Text = _systemPopupInfo._okButonText;
			_txtCancel.Text = _systemPopupInfo._cancelButtonText;

			// Without cancel text the OK button is centered and Cancel hidden; otherwise OK moves
			// left to x -155 to sit beside Cancel.
			if (string.IsNullOrEmpty(_systemPopupInfo._cancelButtonText))
			{
				_btnOk.transform.localPosition = new Vector3(0f, -150f, -10f);
				_btnCancel.gameObject.SetActive(false);
			}
			else
			{
				_btnOk.transform.localPosition = new Vector3(-155f, -150f, -10f);
				_btnCancel.gameObject.SetActive(true);
			}

			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_warning);

			// All four labels take the queue value one above the background, e.g. background 3000
			// puts the text at 3001, so the text renders after it.
			int renderOrderBase = _btnPopUpBg.renderer.material.renderQueue + 1;
			_txtMent.renderer.material.renderQueue = renderOrderBase;
			_txtCancel.renderer.material.renderQueue = renderOrderBase;
			_txtOk.renderer.material.renderQueue = renderOrderBase;
			_txtTitle.renderer.material.renderQueue = renderOrderBase;

			// The UICtnMoveController container stays hidden while a popup is up; Popup shows it
			// again once the queue runs empty.
			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICtnMoveController.GetDefaultName()))
				SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICtnMoveController.GetDefaultName()).IsVisible = false;
		}
	}

	public virtual void SetFriendImgPicture()
	{
		// A positive picture sequence shows the picture frame and moves the ment text down to y
		// -45; the thumbnail is set only when both the friend class code and its thumbnail key are
		// positive.
		if (_systemPopupInfo._pictureSequence > 0)
		{
			_imgPictureBg.gameObject.SetActive(true);

			int friendCode = SingletonGameObjectBase<FriendManager>.Instance.FriendClassCode(_systemPopupInfo._pictureSequence);
			if (friendCode > 0)
			{
				int thumbnailCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(friendCode, "thumbnail_key");
				if (thumbnailCode > 0)
				{
					ChangeSimpleSprite(_imgPicture, thumbnailCode, 76, 76, false, null, true);
				}
			}

			_txtMent.transform.localPosition = new Vector3(_txtMent.transform.localPosition.x, -45f, _txtMent.transform.localPosition.z);
		}
		else
		{
			_imgPictureBg.gameObject.SetActive(false);
		}
	}

	public void Setup(string explain1, string explain2)
	{
		_txtTitle.Text = explain1;

		// With no second text the title moves to y 30 and the ment text is left as it was.
		if (string.IsNullOrEmpty(explain2))
		{
			_txtTitle.transform.localPosition = new Vector3(0f, 30f, -10f);
		}
		else
		{
			_txtMent.Text = explain2;
		}
	}

	protected void OnClickOk(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		// Only taps reach here; the shared handler below is also called by OnInputBack.
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		OnClickOk();
	}

	private void OnClickOk()
	{
		UIContainerRoot.PlayClickAction(_btnOk.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		if (_systemPopupInfo != null && _systemPopupInfo._okEnvent != null)
		{
			_systemPopupInfo._okEnvent();
			// Cleared after the call so this entry's OK callback runs at most once.
			_systemPopupInfo._okEnvent = null;
		}

		Close();
	}

	protected void OnClickCancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		OnClickCancel();
	}

	private void OnClickCancel()
	{
		UIContainerRoot.PlayClickAction(_btnCancel.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		if (_systemPopupInfo != null && _systemPopupInfo._cancelEvent != null)
		{
			_systemPopupInfo._cancelEvent();
			_systemPopupInfo._cancelEvent = null;
		}

		Close();
	}

	protected override void CloseProccess()
	{
		// Shows the next queued entry, or destroys the container when none is left.
		Popup();

		// When a UIServerList container exists, the font shader is switched to its own named
		// shader after the popup closes.
		UIServerList serverlist = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIServerList.GetDefaultName()) as UIServerList;
		if (serverlist != null)
		{
			UIManager.instance.defaultFontMaterial.shader = Shader.Find("BRARANO/UI/ChinaFontServerList");
		}
	}
}
