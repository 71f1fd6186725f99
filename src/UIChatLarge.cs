/*
 * A full-screen chat popup that holds four tab pages (world, secret, square and guild) and sends
 * incoming messages and tab changes to them. Each page is a separately created UIChatLargeBase
 * child. Create hides the HUD outside MyVillage and Square and then runs Setup, which lays out the
 * controls, creates the pages, replays the world chat log and opens the WorldChat tab. The current
 * tab is stored in ChatManager._CurTab, which other code shares, and SwitchTab keeps the tab
 * buttons, the visible page and the channel input matched to it. Closing goes through
 * ChatManager.ChangeSize; CloseProccess then closes every page and shows the HUD again under the
 * same scene rule.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIChatLarge : UIContainerBase, IChat
{
	protected Transform _middleCenterContainer = null;
	protected BTButton _imgPopupBg = null;
	protected UIButton _btnClose = null;

	protected Transform _tabContainer = null;

	/// <summary>
	/// One tab button: its background sprite, the tap target under it and its label, stored at the
	/// index of its Chat.ChatTab value.
	/// </summary>
	private struct ChatLargeTab
	{
		public PackedSprite _imgTab;
		public UIButton		_btnTab;
		public SpriteText	_txtTab;
	}

	/// <summary>
	/// SetChild looks up the tab buttons as "_imgTab0" to "_imgTab3". OnClickTab reads the index
	/// back from the last character of that name, so every index must stay a single digit.
	/// </summary>
	public static readonly int TAP_COUNT = 4;

	protected PackedSprite		_imgNew;
	protected PackedSprite		_imgGuild;

	protected UITextField		_inputChannel = null;
	protected UIButton			_btnChangeChannel = null;
	protected SpriteText		_txtChangeChannel = null;

	/// <summary>
	/// Has TAP_COUNT entries and is indexed by the Chat.ChatTab value.
	/// </summary>
	private ChatLargeTab[] _tabs = null;
	/// <summary>
	/// Has one slot per Chat.ChatTab value below End, so the same index addresses both a button and
	/// its page.
	/// </summary>
	private UIChatLargeBase[] _tabItem = null;

	public static string GetDefaultName()
	{
		return "UIChatLarge";	
	}

	public static UIChatLarge Create()
	{
		// 맵에서는 HUD 가 삭제되는 판이니 hud 처리를 예외로 하기힘들다. 들어가면서 끔 처리도 해놓긴했는데 어짜피 켜놓은것이니 예외처리
		switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
		case SceneType.MyVillage:
		case SceneType.Square:
			break;
		default:
			SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(false);
			break;
		}

		// Setup does the layout, creates the pages and calls Open, so the popup is shown only once
		// this call returns.
		UIChatLarge ptr = Create<UIChatLarge>(GetDefaultName(), 351069, false, null);

		ptr.Setup();

		return ptr;
	}

	public void InsertChat(Chat.ChatTab tab, ChatInfo chatInfo)
	{
		// Messages that arrive before Setup has built the pages, or for a tab that has no page,
		// are dropped here and not queued.
		if (null == _tabItem)
			return;

		if (_tabItem.Length <= (int)tab)
			return;

		if (null == _tabItem[(int)tab])
			return;

		// A secret message that arrives while another tab is shown raises ChatManager's new-secret
		// flag. The message is still inserted into its page below.
		if (Chat.MessageType.Secret == chatInfo._Type && Chat.ChatTab.Secret != SingletonGameObjectBase<ChatManager>.Instance._CurTab)
		{
			SingletonGameObjectBase<ChatManager>.Instance.SetNewSecret(true);
		}

		_tabItem[(int)tab].InsertChat(chatInfo);
	}

	public void Destroy()
	{
		// UI창 종료
		Close();
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	protected override void SetActivatedInputBack()
	{
		// Claims the back input for this popup; OnInputBack sends it down the same close path as
		// the close button.
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickClose();
	}

	protected override void _Awake()
	{
		
	}
	protected override void OpenProccess()
	{

	}
	protected override void CloseProccess()
	{
		// The pages belong to this popup, so each is closed before the popup's own container is
		// destroyed.
		for (int i = 0; i < _tabItem.Length; i++)
		{
			if (null != _tabItem[i])
			{
				_tabItem[i].Close();
			}
		}

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);

		// UI종료로 만들어진 UI창 삭제
		
		switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
		// Uses the same scene test as Create, so the HUD is shown again only where Create hid it.
		case SceneType.MyVillage:
		case SceneType.Square:
			break;
		default:
			SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(true);	// 우하단 숨겨놨던것 오픈
			break;
		}
	}

	// container의 child 연결
	protected override void SetChild()
	{
		_middleCenterContainer = transform.FindChild("_middleCenterContainer");

		_imgPopupBg = UIContainerRoot.FindChildComponent<BTButton>(_middleCenterContainer, "_imgPopupBg");
		// The close button sits under the background, so it can only be found after _imgPopupBg.
		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_imgPopupBg.transform, "_btnClose", OnClickClose);

		_tabContainer = _imgPopupBg.transform.FindChild("_tabContainer");

		// tab
		_tabs = new ChatLargeTab[TAP_COUNT];

		for (int i = 0; i < _tabs.Length; ++i)
		{
			// tab
			_tabs[i]._imgTab = UIContainerRoot.FindChildComponent<PackedSprite>(_tabContainer, "_imgTab" + i);
			_tabs[i]._btnTab = UIContainerRoot.AddInputDelegate<UIButton>(_tabs[i]._imgTab.transform, "_btnTab", OnClickTab);
			_tabs[i]._txtTab = UIContainerRoot.FindChildComponent<SpriteText>(_tabs[i]._imgTab.transform, "_txtTab");
		}

		_imgNew = UIContainerRoot.FindChildComponent<PackedSprite>(_tabContainer, "_imgNew");
		_imgGuild = UIContainerRoot.FindChildComponent<PackedSprite>(_tabContainer, "_imgGuild");

		// Channel
		_inputChannel = UIContainerRoot.FindChildComponent<UITextField>(_imgPopupBg.transform, "_inputChannel");
		_inputChannel.alert = true;

		_btnChangeChannel = UIContainerRoot.FindChildComponent<UIButton>(_inputChannel.transform, "_btnChangeChannel");
		_txtChangeChannel = UIContainerRoot.FindChildComponent<SpriteText>(_btnChangeChannel.transform, "_txtChangeChannel");

		// Only a channel number is accepted here, so the field uses the number pad. A commit runs
		// CheckValidChannel.
		_inputChannel.type = TouchScreenKeyboardType.NumberPad;
		_inputChannel.SetFocusDelegate(OnFocusInputChannel);
		_inputChannel.SetCommitDelegate(OnCommitInputChannel);
	}

	public override void Refresh()
	{
		base.Refresh();

		// Returns early whenever the channel input is hidden. SwitchTab hides it on every tab
		// except Square.
		if (!_inputChannel.gameObject.activeInHierarchy)
			return;

		// 활성화된 탭은 챗
		if (SingletonGameObjectBase<ChatManager>.Instance._CurTab == Chat.ChatTab.WorldChat)
		{
			// The world channel number followed by a localized suffix.
			_inputChannel.Text = SingletonGameObjectBase<WorldChatNetClient>.Instance._Channel + LocalizationUtil.GetMent(920263006);
		}
		// 활성화된 탭은 광장
		else if (SingletonGameObjectBase<ChatManager>.Instance._CurTab == Chat.ChatTab.Square)
		{
			// The square channel number is inserted into a localized template.
			_inputChannel.Text = GameUtil.InsertName(LocalizationUtil.GetMent(920263010), new string[] { SingletonGameObjectBase<ChannelNetClient>.Instance._Channel.ToString() });

			// After the label is set, the square page is refreshed as well.
			int squareIndex = (int)Chat.ChatTab.Square;

			if (null == _tabItem)
				return;

			if (_tabItem.Length < squareIndex)
				return;

			if (null == _tabItem[squareIndex])
				return;

			_tabItem[squareIndex].Refresh();
		}
	}

	// 채팅 UI 셋팅
	public void Setup()
	{
		// Dividing the screen size by the scale gives the local size that covers the screen. For
		// example, a width of 1280 at scale 2 gives 640.
		_imgPopupBg.width = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth / transform.localScale.x;
		_imgPopupBg.height = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight / transform.localScale.y;

		// 화면 크기에 맞춰서 사이즈 변경
		SetAnchorPosition(_middleCenterContainer, UIConstants.Anchor.Middle_Center);

		// 각 항목별 위치 지정
		// _tabContainer
		SetAnchorPosition(_tabContainer, UIConstants.Anchor.Upper_Left);
		// _inputChannel
		SetAnchorPosition(_inputChannel.transform, UIConstants.Anchor.Upper_Right);
		// _btnClose
		SetAnchorPosition(_btnClose.transform, UIConstants.Anchor.Upper_Right);

		// 각각 오프셋 계산
		GameUtil.LocalTranslate(_tabContainer, 300, -40, 0);
		// The offsets are in local units, measured from the anchors set just above.
		GameUtil.LocalTranslate(_inputChannel.transform, -300, -45, 0);
		GameUtil.LocalTranslate(_btnClose.transform, -40, -44, 0);
		
		// 초기화
		SingletonGameObjectBase<ChatManager>.Instance._CurTab = Chat.ChatTab.End;

		int ChatIndex = (int)Chat.ChatTab.WorldChat;
		int SecretIndex = (int)Chat.ChatTab.Secret;
		int SquareIndex = (int)Chat.ChatTab.Square;
		int GuildIndex = (int)Chat.ChatTab.Guild;
		int TabMaxCount = (int)Chat.ChatTab.End;

		// 배열 버튼 설정
		_tabs[ChatIndex]._txtTab.Text = LocalizationUtil.GetMent(920263001);
		_tabs[SecretIndex]._txtTab.Text = LocalizationUtil.GetMent(920263002);
		_tabs[SquareIndex]._txtTab.Text = LocalizationUtil.GetMent(920263003);
		_tabs[GuildIndex]._txtTab.Text = LocalizationUtil.GetMent(920263011);

		_tabItem = new UIChatLargeBase[TabMaxCount];

		// Each page is created hidden and parented under this popup. SetTabState later shows only
		// the selected page.
		_tabItem[ChatIndex] = UIChatLargeChannel.Create(this.transform);
		_tabItem[ChatIndex].IsVisible = false;
		_tabItem[SquareIndex] = UIChatLargeSquare.Create(this.transform);
		_tabItem[SquareIndex].IsVisible = false;
		_tabItem[SecretIndex] = UIChatLargeSecret.Create(this.transform);
		_tabItem[SecretIndex].IsVisible = false;
		_tabItem[GuildIndex] = UIChatLargeGuild.Create(this.transform);
		_tabItem[GuildIndex].IsVisible = false;

		// Enables all four buttons in the unselected state before one of them is selected.
		OpenTab(Chat.ChatTab.WorldChat, false);
		OpenTab(Chat.ChatTab.Square, false);
		OpenTab(Chat.ChatTab.Secret, false);
		OpenTab(Chat.ChatTab.Guild, false);

		// Channel
		_txtChangeChannel.Text = LocalizationUtil.GetMent(920263009);

		// 최초 월드채팅
		System.Collections.Generic.List<ChatInfo> infoList = SingletonGameObjectBase<ChatManager>.Instance._ChatLogList.GetInfoList(Chat.ChatTab.WorldChat);

		// The world log is loaded into its page and scrolled to the newest line.
		if (infoList != null)
		{
			for (int info = 0; info < infoList.Count; ++info)
			{
				_tabItem[ChatIndex].InsertChat(infoList[info]);
			}

			_tabItem[ChatIndex].ScrollToLast();
		}

		// Selects the world tab, shows its page and hides the channel input.
		SwitchTab(Chat.ChatTab.WorldChat);

		// Restores the blinking markers from the flags that ChatManager kept while the popup was
		// closed.
		SetEnableNewSecret(SingletonGameObjectBase<ChatManager>.Instance._IsNewSecret);
		SetEnableNewGuild(SingletonGameObjectBase<ChatManager>.Instance._IsNewGuild);

		Refresh();
		Open();
	}

	/// <summary>
	/// Enables a tab button and marks it selected or unselected. Indexes past the tab array are
	/// ignored.
	/// </summary>
	public void OpenTab(Chat.ChatTab tab, bool isSelect)
	{
		int tabIndex = (int)tab;

		if (_tabs.Length <= tabIndex)
			return;

		_tabs[tabIndex]._imgTab.PlayAnim(0);
		_tabs[tabIndex]._txtTab.SetColor(UIConstants.UIConst.UITabEnable);
		_tabs[tabIndex]._btnTab.controlIsEnabled = true;

		SetTabState(tab, isSelect);	// 선택여부를 결정한다.
	}

	/// <summary>
	/// Shows animation 2 with the disabled color and stops the button from taking input.
	/// </summary>
	public void CloseTab(Chat.ChatTab tab)
	{
		int tabIndex = (int)tab;

		if (_tabs.Length <= tabIndex)
			return;

		_tabs[tabIndex]._imgTab.PlayAnim(2);
		_tabs[tabIndex]._txtTab.SetColor(UIConstants.UIConst.UITabDisable);
		_tabs[tabIndex]._btnTab.controlIsEnabled = false;
	}

	public void SetEnableNewSecret(bool isEnable)
	{
		if (null != _imgNew)
		{
			_imgNew.gameObject.SetActive(isEnable);
			// Kill stops any blink tween already running on the sprite, so repeated calls do not
			// stack loops.
			Holoville.HOTween.HOTween.Kill(_imgNew);

			if (isEnable)
			{
				// Loops forever: the color fades to alpha 0.3 over 0.8 seconds and then restarts.
				Holoville.HOTween.Tweener hotween = Holoville.HOTween.HOTween.To(_imgNew, 0.8f, new Holoville.HOTween.TweenParms().Prop("Color", new Color(1, 1, 1, 0.3f)).Ease(Holoville.HOTween.EaseType.Linear).Loops(-1, Holoville.HOTween.LoopType.Restart));
				_hotweenList.Add(hotween);
			}
		}
	}

	/// <summary>
	/// Works the same way as SetEnableNewSecret, but for the guild marker.
	/// </summary>
	public void SetEnableNewGuild(bool isEnable)
	{
		if (null != _imgGuild)
		{
			_imgGuild.gameObject.SetActive(isEnable);
			Holoville.HOTween.HOTween.Kill(_imgGuild);

			if (isEnable)
			{
				Holoville.HOTween.Tweener hotween = Holoville.HOTween.HOTween.To(_imgGuild, 0.8f, new Holoville.HOTween.TweenParms().Prop("Color", new Color(1, 1, 1, 0.3f)).Ease(Holoville.HOTween.EaseType.Linear).Loops(-1, Holoville.HOTween.LoopType.Restart));
				_hotweenList.Add(hotween);
			}
		}
	}

	/// <summary>
	/// Passes attr to the tab's page and then switches to that tab. The tab must be a value below
	/// End and must have a page.
	/// </summary>
	public void SetAttribute(Chat.ChatTab tab, string attr)
	{
		_tabItem[(int)tab].SetAttribute(attr);

		SwitchTab(tab);
	}

	/// <summary>
	/// Sets a button's animation and color and the page's visibility together, so a page is visible
	/// only while its tab is selected.
	/// </summary>
	private void SetTabState(Chat.ChatTab tab, bool isSelect)
	{
		int tabIndex = (int)tab;

		if (isSelect)
		{
			_tabs[tabIndex]._imgTab.PlayAnim(1);
			_tabs[tabIndex]._txtTab.SetColor(UIConstants.UIConst.UITabSelect);
		}
		else
		{
			_tabs[tabIndex]._imgTab.PlayAnim(0);
			_tabs[tabIndex]._txtTab.SetColor(UIConstants.UIConst.UITabEnable);
		}

		if (null != _tabItem[tabIndex])
		{
			_tabItem[tabIndex].IsVisible = isSelect;
		}
	}

	private void SetActiveInputChannel(bool isActive)
	{
		if (null != _inputChannel)
		{
			_inputChannel.gameObject.SetActive(isActive);
		}
	}

	public void SwitchTab(Chat.ChatTab tab)
	{
		if (SingletonGameObjectBase<ChatManager>.Instance._CurTab != tab)
		{
			Chat.ChatTab prevTab = SingletonGameObjectBase<ChatManager>.Instance._CurTab;
			SingletonGameObjectBase<ChatManager>.Instance._CurTab = tab;
			int curTabIndex = (int)SingletonGameObjectBase<ChatManager>.Instance._CurTab;

			SetTabState(tab, true);

			if (prevTab != Chat.ChatTab.End)
				SetTabState(prevTab, false);

			// The page is cleared and refilled from ChatManager's log, so it shows the tab's full
			// history and not only the lines inserted while it was visible.
			_tabItem[curTabIndex].Clear();
			_tabItem[curTabIndex].Refresh();

			System.Collections.Generic.List<ChatInfo> infoList = SingletonGameObjectBase<ChatManager>.Instance._ChatLogList.GetInfoList(tab);

			if (infoList != null)
			{
				for (int info = 0; info < infoList.Count; ++info)
				{
					_tabItem[curTabIndex].InsertChat(infoList[info]);
				}
			}

			// Only Square shows the channel input. Opening Secret or Guild also clears that tab's
			// new-message flag.
			switch (tab)
			{
				case Chat.ChatTab.WorldChat:
					{
						//채널 입력창 비활성화.
						SetActiveInputChannel(false);
					}
					break;
				case Chat.ChatTab.Secret:
					{
						SingletonGameObjectBase<ChatManager>.Instance.SetNewSecret(false);
						// 채널 입력창 비활성화.
						SetActiveInputChannel(false);

					}
					break;
				case Chat.ChatTab.Square:
					{
						//채널 입력창 활성화
						SetActiveInputChannel(true);
					}
					break;
				
				case Chat.ChatTab.Guild:
					{
						SingletonGameObjectBase<ChatManager>.Instance.SetNewGuild(false);

						// 채널 입력창 비활성화.
						SetActiveInputChannel(false);
					}
					break;
			}
		}

		// Refresh runs even when the tab did not change, so tapping the current tab still updates
		// the channel text.
		Refresh();
	}

	private void OnFocusInputChannel(UITextField field)
	{
		// The label is cleared on focus so that a typed number replaces it. Refresh writes the
		// label back later.
		field.Text = string.Empty;
	}

	private void OnCommitInputChannel(IKeyFocusable obj)
	{
		// Unity's overloaded equality makes a destroyed popup compare equal to null, so a late
		// commit is ignored.
		if (null == this)
			return;

		if (null == _inputChannel)
			return;

		CheckValidChannel();
	}

	/// <summary>
	/// Example on the Square tab while on channel 3: typing "7" requests channel 7 and typing "3"
	/// only refreshes. "0" and "-1" are ignored, and on other tabs nothing is requested.
	/// </summary>
	private void CheckValidChannel()
	{
		Chat.ChatTab tab = SingletonGameObjectBase<ChatManager>.Instance._CurTab;

		if (string.IsNullOrEmpty(_inputChannel.Text))
		{
			Refresh();
		}

		int channel = 0;

		if (int.TryParse(_inputChannel.Text, out channel))
		{
			if (0 >= channel)
				return;

			switch (tab)
			{
				case Chat.ChatTab.Square:
					{

						if (SingletonGameObjectBase<ChannelNetClient>.Instance._Channel == channel)
						{
							Refresh();	// 이전과 같은 값이면 리프레쉬만
							return;
						}

                        // 변경요청에 성공하면 채널 값은 변경후 수신에 달려있음
						SingletonGameObjectBase<ChannelNetClient>.Instance.RequestChangeChannel(channel);
					}
					break;
				default:
					{

					}
					break;
			}
		}
		else
		{
			
		}
	}

	private void OnClickClose(ref POINTER_INFO ptr)
	{
		// Reacts only to taps. DetargetAllExcept releases every pointer except this one.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

        OnClickClose();
    }

    /// <summary>
    /// The close button and the back input both end here. ChatManager.ChangeSize to Small performs
    /// the close.
    /// </summary>
    private void OnClickClose()
    {
		UIContainerRoot.PlayClickAction(_btnClose.transform,null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);	

		// 아이템 Description 툴팁 창 닫기
        SingletonGameObjectBase<TooltipManager>.Instance.CloseItemTooltip();

		// UI창 종료
		SingletonGameObjectBase<ChatManager>.Instance.ChangeSize(Chat.ChatSize.Small, true);
	}

	private void OnClickTab(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

		// Each tab button sits under "_imgTabN", so the last character of its parent's name is the
		// tab index. For example, "_imgTab2" gives 2, which is cast to Chat.ChatTab.
		string parentSt = ptr.targetObj.transform.parent.name;
		string lastChar = parentSt.Substring(parentSt.Length - 1, 1);
		int lastInt = System.Convert.ToInt32(lastChar);

		SwitchTab((Chat.ChatTab)lastInt);
	}
}
