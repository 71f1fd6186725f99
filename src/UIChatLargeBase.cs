/*
 * The shared base for the chat tab pages. It finds the scroll list and the input field, fits them
 * to the screen, and appends chat lines to a list that is capped at 100 entries. Each subclass's
 * Create calls Setup(parent), which anchors and scales the controls, moves the page under the
 * popup and opens it. A commit from the input field goes to OnCommitChatField, which calls the
 * virtual OnClickEnter; subclasses override it to send the text and then call the base to reset
 * the field.
 */
using UnityEngine;

public class UIChatLargeBase : UIContainerBase
{
	public static readonly float	_ChatHeight = 30;

	protected Transform				_middleCenterContainer	= null;

	protected BTButton				_imgScrListBg			= null;
	protected UIScrollList			_scrList				= null;

	protected BTButton				_imgInputBg				= null;
	protected UITextField			_txtFieldInput			= null;
	protected SpriteText			_txtInput				= null;

	/// <summary>
	/// The localized placeholder, shown while the field is empty and again after each send.
	/// </summary>
	protected string				_emptyMessage			= null;

	/// <summary>
	/// Update sets this once the list has been scrolled to a position strictly between 0 and 1.
	/// Nothing in these classes sets it back to false.
	/// </summary>
	protected bool					_touchScroll			= false;

	protected override void SetActivatedInputBack()
	{
		// Pages leave the back input to the popup that hosts them.
		_IsActivatedInputBack = false;
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		_middleCenterContainer = UIContainerRoot.FindChildComponent<Transform>(transform, "_middleCenterContainer");

		_imgScrListBg = UIContainerRoot.FindChildComponent<BTButton>(_middleCenterContainer.transform, "_imgScrListBg");

		_scrList = UIContainerRoot.FindChildComponent<UIScrollList>(_imgScrListBg.transform, "_scrList");

		_imgInputBg = UIContainerRoot.FindChildComponent<BTButton>(_middleCenterContainer.transform, "_imgInputBg");

		_txtFieldInput = UIContainerRoot.FindChildComponent<UITextField>(_imgInputBg.transform, "_txtFieldInput");
		_txtFieldInput.alert = true;

		_txtInput = UIContainerRoot.FindChildComponent<SpriteText>(_txtFieldInput.transform, "_txtInput");
	}

	public override void Refresh()
	{
	}

	public virtual void Setup(Transform parent)
	{
		// 기준 앵커 설정
		SetAnchorPosition(_middleCenterContainer, UIConstants.Anchor.Middle_Center);
		SetAnchorPosition(_imgInputBg.transform, UIConstants.Anchor.Lower_Right);

		// 조정 좌표 설정
		GameUtil.LocalTranslate(_imgInputBg.transform, -500.0f, 60, 0);

		// 기준값 반영
		float standardWidth = _standardScreenWidth;
		float standardHeight = 720;
		float screenWidth = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth;
		float screenHeight = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight;

		// The list height is scaled by the standard aspect ratio divided by the screen's. For
		// example, a height of 500 with a standard ratio of 1.6 on a 2.0 screen becomes 400.
		float standardRatio = standardWidth / standardHeight;
		float screenRatio = screenWidth / screenHeight;

		_imgScrListBg.height = _imgScrListBg.height / screenRatio * standardRatio;
		_scrList.viewableArea.y = _scrList.viewableArea.y / screenRatio * standardRatio;

		// 채팅에 대한 멘트
		_emptyMessage = LocalizationUtil.GetMent(920263004);
		_txtInput.Text = _emptyMessage;

		// check Local
		Vector3 pos = transform.position;

		// The world position is saved before the page is moved under the new parent and restored
		// afterwards, so the page stays where it was placed.
		transform.parent = parent;
		transform.position = pos;

		_txtFieldInput.type = TouchScreenKeyboardType.Default;

		_txtFieldInput.AddInputDelegate(OnClickChatField);
		_txtFieldInput.AddCommitDelegate(OnCommitChatField);

		Open();
	}

	public void Clear()
	{
		if (0 < _scrList.Count)
		{
			_scrList.ClearList(true);
		}
	}

	private void Update()
	{
		if(null != _scrList)
		{
			if(0.0f < _scrList.ScrollPosition && _scrList.ScrollPosition < 1.0f)
			{
				_touchScroll = true;
			}
		}
	}

	public void InsertChat(ChatInfo chatInfo)
	{
		UIChatLargeSlotRoot obj = UIChatLargeSlotRoot.Create(_scrList);
		UIChatLargeSlotBase slot = obj.GetEmptySlot();

		slot.InsertChatting(chatInfo);

		// Scrolls to the bottom only if the user has never scrolled or the list is already at 0.9
		// or lower, so reading older lines is not interrupted.
		if (false == _touchScroll || 0.9f <= _scrList.ScrollPosition)
		    _scrList.ScrollListTo(1.0f);

		// Caps the list: the 101st line removes the oldest one at index 0, which leaves 100.
		if (100 < _scrList.Count)
			_scrList.RemoveItem(0, true);
	}

	public void ScrollToLast()
	{
		if (null != _scrList)
		{
			_scrList.ScrollListTo(1.0f);
		}
	}

	public virtual void SetAttribute(string attr)
	{

	}

	private void OnClickChatField(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
			return;

        // Clears the placeholder when the field is pressed so that typing starts from empty.
        _txtFieldInput.Text = string.Empty;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
    }

	private void OnCommitChatField(IKeyFocusable field)
	{
		if (null == this)
			return;

		if (null == _txtFieldInput)
			return;

		// An empty commit puts the placeholder back; any other text goes to OnClickEnter.
		if (string.IsNullOrEmpty(_txtFieldInput.Text))
		{
			_txtFieldInput.Text = _emptyMessage;
		}
		else
		{
			OnClickEnter();
		}
	}

	protected virtual void OnClickEnter()
	{
		// Resets the field to the placeholder. Overrides send the text first and then call this.
		_txtFieldInput.Text = _emptyMessage;
	}
}
