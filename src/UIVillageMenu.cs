/*
 * Builds and runs the village HUD menu. It has a lower-right bar of main buttons, three of which
 * toggle pop-up groups of sub buttons, plus an upper-right shop and option row and upper-left
 * event and raid buttons. Create spawns the container and calls Setup; SetChild finds the buttons
 * by names built from enum members and wires their tap handlers. Setup anchors the containers,
 * chooses the event icon and runs Refresh, which asks the game managers for notice states and
 * starts or stops badge blinks. Update lays out the lower-right bar once the scene has loaded and
 * ticks the raid countdown.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using Holoville.HOTween;
using OBTARIX;
using BestHTTP;

public class UIVillageMenu : UIContainerBase
{
	/// <summary>
	/// Only has Count, so no upper-left entries come from this enum; the upper-left event and raid
	/// buttons are looked up by fixed names in SetChild.
	/// </summary>
	public enum UpperLeftMenuType
	{
		Count
	}

	/// <summary>
	/// Member order is the index into _lowerRightMenu, and each member name plus "_btn" must equal
	/// a child object name under _lowerRightContainer. Count sizes the array, and Dungeon must stay
	/// last because the focus loops stop one short of Count.
	/// </summary>
	public enum LowerRightMenuType
	{
		Character,
		Community,
		Todo,
		Quick,
		Dungeon,
		Count
	}

	public enum UpperRightMenuType
	{
		Shop,
		TodayShop,
		Costume,
		Count
	}
    
	/// <summary>
	/// Members map to buttons the same way as LowerRightMenuType. SetSubMenuBlinkIcon and
	/// RefreshContentsLock index _lowerRightCharacterMenu by this order.
	/// </summary>
	public enum LowerRightCharacterGroupMenu
	{
		Bag,
		Skill,
		Rune,
		Pet,
		Count
	}
	
	public enum LowerRightCommunityGroupMenu
	{
		Friend,
		Guild,
		Mail,
		Count
	}
	
	public enum LowerRightToDoGroupMenu
	{
		Quest,
		Achieve,
		DaillyMission,
		TrainingAssignment,
		Count
	}
	
	public enum LowerRightMoveGroupMenu
	{
		Quick,
		Square,
		Village,
		Count
	}
    
    /// <summary>
    /// Keys passed to SetSubMenuBlinkIcon to choose which lower-right group array the index refers
    /// to. A string that matches none of them selects no menu.
    /// </summary>
    private struct VillageMenuInfo
    {
        public const string Character = "Character";
		public const string Community = "Community";
		public const string Todo = "Todo";
    }

    /// <summary>
    /// Handles for one menu button and its decorations. Badge and Fx are shown or hidden together
    /// by StartBlink. The focus sprite exists only on lower-right main buttons that have a
    /// "_focusBtn" child.
    /// </summary>
    public class CtnMenu
	{
		public UIButton _btnMenu;
		public PackedSprite _imgBadge;
		public PackedSprite _imgFx;
		public PackedSprite _btnFocus;

		public PackedSprite _focusBtn
		{
			get { return _btnFocus; }
			set { _btnFocus = value; }
		}
	}

	/// <summary>
	/// Layout constants read by PlayLowerRightMenuAni; with _startPosX -330 and _deltaPosX 138, the
	/// five main buttons sit 138 units apart, ending at -330.
	/// </summary>
	protected float _startPosX = -330;
	protected float _startPosY = 85;
	protected float _selectMenuContainerPosY = 224;
	protected float _selectMenuButtonPosY = 225;
	protected float _deltaPosX = 138f;
	protected float _aniTime = 0.05f;

	protected float _characterMenuOffsetX = 166f;
	protected float _communityMenuOffsetX = 52f;
	protected float _todoMenuOffsetX = -25f;
	protected float _todoMenuOffsetXEx = -25f;
	protected float _moveMenuOffsetX = -55f;

	protected float _characterMenuButtonOffsetX = 4f;
	protected float _communityMenuButtonOffsetX = -102f;
	protected float _todoMenuButtonOffsetX = -100f;
	protected float _todoMenuButtonOffsetXEx = -156f;
	protected float _moveMenuButtonOffsetX = -103f;

	protected Transform _upperLeftContainer;
	protected Transform _lowerRightContainer;
	protected CtnMenu[] _lowerRightMenu;

	protected Transform _lowerRightCharacterContainer;
	protected BTButton _lowerRightCharacterContainerBg;
	protected CtnMenu[] _lowerRightCharacterMenu;

	protected Transform _lowerRightCommunityContainer;
	protected BTButton _lowerRightCommunityContainerBg;
	protected CtnMenu[] _lowerRightCommunityMenu;

	protected Transform _lowerRightToDoContainer;
	protected BTButton _lowerRightToDoContainerBg;
	protected BTButton _lowerRightToDoContainerBgEx;
	protected CtnMenu[] _lowerRightToDoMenu;
	
	/// <summary>
	/// Which lower-right group pop-up is open. SelectLowerRightMenuActive sets at most one of these
	/// true, and AllLowerRightMenuDeactive and PlayLowerRightMenuAni clear all three.
	/// </summary>
	protected bool lowerRightCharacterContainerActive = false;
	protected bool lowerRightCommunityContainerActive = false;
	protected bool lowerRightToDoContainerActive = false;

	protected Transform _upperRightContainer;
	protected CtnMenu[] _upperRightMenu;

	protected UIButton _btnOption;
	
	protected UIButton _btnEvent;
	protected SimpleSprite _imgEvent;
	
	protected UIButton _btnRaid;
	protected SimpleSprite _imgRaid;
	protected PackedSprite _imgState;
	protected SpriteText _txtTime;
	
	/// <summary>
	/// Set by Setup and consumed once by Update, which runs the lower-right layout as soon as the
	/// current scene reports loading complete.
	/// </summary>
	public bool _isSet = false;
	/// <summary>
	/// While true, Update rewrites _txtTime each frame from _raidTime.
	/// </summary>
	public bool _isRaidCheck = false;
	/// <summary>
	/// Target moment in Time.realtimeSinceStartup seconds that the raid countdown runs toward.
	/// </summary>
	protected float _raidTime;
	/// <summary>
	/// Kept so the asynchronous thumbnail callback can later fetch the loaded texture by the same
	/// key.
	/// </summary>
	protected string _eventImgPath;
	
	/// <summary>
	/// True while a compulsory tutorial exists; it hides the event and raid buttons. Setup reads it
	/// before Refresh so RefreshRaid sees the right value.
	/// </summary>
	public bool _isTutorial = false;

	public static string GetDefaultName()
	{
		return "UIVillageMenu";
	}

	protected override void _Awake()
	{
		Open();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	/// <summary>
	/// Creates the container under the default name, which CallSetEventImg and RefreshFriendCount
	/// use to find it later. Setup runs right after, so the children found in SetChild must already
	/// exist.
	/// </summary>
	public static UIVillageMenu Create()
	{
		UIVillageMenu obj = UIContainerBase.Create<UIVillageMenu>(GetDefaultName(), 351195);
		obj.Setup();
		
		return obj;
	}

	/// <summary>
	/// Keeps _IsActivatedInputBack false for this menu.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	/// <summary>
	/// Each loop builds a child name as "_btn" plus the enum member name, for example
	/// "_btnCharacter". It clears the shared StringBuilder by setting Length to 0 before the next
	/// entry. Renaming an enum member without renaming the scene object makes the lookup come back
	/// empty, and the badge lookups that follow then fail.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		StringBuilder containerName = new StringBuilder();
	
		_lowerRightContainer = transform.Find("_lowerRightContainer");
		_lowerRightMenu = new CtnMenu[(int)LowerRightMenuType.Count];
		for (int n = 0; n < (int)LowerRightMenuType.Count; ++n)
		{
			_lowerRightMenu[n] = new CtnMenu();
			
			containerName.Append("_btn");
			containerName.Append((LowerRightMenuType)n);
			_lowerRightMenu[n]._btnMenu = AddInputDelegate<UIButton>(_lowerRightContainer, containerName.ToString(), new EZInputDelegate(OnClickLowerRightMenu));
			containerName.Length = 0;

			_lowerRightMenu[n]._imgBadge = FindChildComponent<PackedSprite>(_lowerRightMenu[n]._btnMenu.transform, "_imgBadge");
			_lowerRightMenu[n]._imgBadge.gameObject.SetActive(false);

			_lowerRightMenu[n]._imgFx = FindChildComponent<PackedSprite>(_lowerRightMenu[n]._btnMenu.transform, "_imgFx");
			_lowerRightMenu[n]._imgFx.gameObject.SetActive(false);

			// Dungeon is skipped for the focus sprite, and a missing "_focusBtn" child leaves
			// _focusBtn null. SelectLowerRightMenuFocus checks for that null.
			if (n != (int)LowerRightMenuType.Dungeon)
			{
				PackedSprite focusBtn = FindChildComponent<PackedSprite>(_lowerRightMenu[n]._btnMenu.transform, "_focusBtn");
				if (focusBtn != null)
				{
					_lowerRightMenu[n]._focusBtn = focusBtn;
					_lowerRightMenu[n]._focusBtn.gameObject.SetActive(false);
				}
			}
		}
		
		// Each group container is filled and then hidden, so all group pop-ups start closed, which
		// matches the three Active flags being false.
		_lowerRightCharacterContainer = transform.Find("_lowerRightCharacterGroupContainer");
		_lowerRightCharacterMenu = new CtnMenu[(int)LowerRightCharacterGroupMenu.Count];	
		_lowerRightCharacterContainerBg = FindChildComponent<BTButton>(_lowerRightCharacterContainer.transform, "_containerBg");
		for (int n = 0; n < (int)LowerRightCharacterGroupMenu.Count; ++n)
		{
			_lowerRightCharacterMenu[n] = new CtnMenu();
			
			containerName.Append("_btn");
			containerName.Append((LowerRightCharacterGroupMenu)n);
			_lowerRightCharacterMenu[n]._btnMenu = AddInputDelegate<UIButton>(_lowerRightCharacterContainer, containerName.ToString(), new EZInputDelegate(OnClickLowerRightGroupMenu));
			containerName.Length = 0;

			_lowerRightCharacterMenu[n]._imgBadge = FindChildComponent<PackedSprite>(_lowerRightCharacterMenu[n]._btnMenu.transform, "_imgBadge");
			_lowerRightCharacterMenu[n]._imgBadge.gameObject.SetActive(false);

			_lowerRightCharacterMenu[n]._imgFx = FindChildComponent<PackedSprite>(_lowerRightCharacterMenu[n]._btnMenu.transform, "_imgFx");
			_lowerRightCharacterMenu[n]._imgFx.gameObject.SetActive(false);
		}

		_lowerRightCharacterContainer.gameObject.SetActive(false);

		_lowerRightCommunityContainer = transform.Find("_lowerRightCommunityGroupContainer");
		_lowerRightCommunityMenu = new CtnMenu[(int)LowerRightCommunityGroupMenu.Count];	
		_lowerRightCommunityContainerBg = FindChildComponent<BTButton>(_lowerRightCommunityContainer.transform, "_containerBg");
		for (int n = 0; n < (int)LowerRightCommunityGroupMenu.Count; ++n)
		{
			_lowerRightCommunityMenu[n] = new CtnMenu();
			
			containerName.Append("_btn");
			containerName.Append((LowerRightCommunityGroupMenu)n);
			_lowerRightCommunityMenu[n]._btnMenu = AddInputDelegate<UIButton>(_lowerRightCommunityContainer, containerName.ToString(), new EZInputDelegate(OnClickLowerRightGroupMenu));
			containerName.Length = 0;
			
			_lowerRightCommunityMenu[n]._imgBadge = FindChildComponent<PackedSprite>(_lowerRightCommunityMenu[n]._btnMenu.transform, "_imgBadge");
			_lowerRightCommunityMenu[n]._imgBadge.gameObject.SetActive(false);

			_lowerRightCommunityMenu[n]._imgFx = FindChildComponent<PackedSprite>(_lowerRightCommunityMenu[n]._btnMenu.transform, "_imgFx");
			_lowerRightCommunityMenu[n]._imgFx.gameObject.SetActive(false);
		}

		_lowerRightCommunityContainer.gameObject.SetActive(false);

		_lowerRightToDoContainer = transform.Find("_lowerRightToDoGroupContainer");
		_lowerRightToDoMenu = new CtnMenu[(int)LowerRightToDoGroupMenu.Count];	
		_lowerRightToDoContainerBg = FindChildComponent<BTButton>(_lowerRightToDoContainer.transform, "_containerBg");
		_lowerRightToDoContainerBgEx = FindChildComponent<BTButton>(_lowerRightToDoContainer.transform, "_containerBgEx");
		for (int n = 0; n < (int)LowerRightToDoGroupMenu.Count; ++n)
		{
			_lowerRightToDoMenu[n] = new CtnMenu();

			containerName.Append("_btn");
			containerName.Append((LowerRightToDoGroupMenu)n);
			_lowerRightToDoMenu[n]._btnMenu = AddInputDelegate<UIButton>(_lowerRightToDoContainer, containerName.ToString(), new EZInputDelegate(OnClickLowerRightGroupMenu));
			containerName.Length = 0;

			// TrainingAssignment has no badge or fx lookup, so its _imgBadge and _imgFx stay null
			// and StartBlink cannot be used for that entry.
			if (n != (int)LowerRightToDoGroupMenu.TrainingAssignment)
			{
				_lowerRightToDoMenu[n]._imgBadge = FindChildComponent<PackedSprite>(_lowerRightToDoMenu[n]._btnMenu.transform, "_imgBadge");
				_lowerRightToDoMenu[n]._imgBadge.gameObject.SetActive(false);
				
				_lowerRightToDoMenu[n]._imgFx = FindChildComponent<PackedSprite>(_lowerRightToDoMenu[n]._btnMenu.transform, "_imgFx");
				_lowerRightToDoMenu[n]._imgFx.gameObject.SetActive(false);
			}
		}

		_lowerRightToDoContainer.gameObject.SetActive(false);

		_upperRightContainer = transform.Find("_upperRightContainer");
		_upperRightMenu = new CtnMenu[(int)UpperRightMenuType.Count];
		for (int n = 0; n < (int)UpperRightMenuType.Count; ++n)
		{
			_upperRightMenu[n] = new CtnMenu();
			
			containerName.Append("_btn");
			containerName.Append((UpperRightMenuType)n);
			_upperRightMenu[n]._btnMenu = AddInputDelegate<UIButton>(_upperRightContainer, containerName.ToString(), new EZInputDelegate(OnClickUpperRightMenu));
			containerName.Length = 0;

			_upperRightMenu[n]._imgBadge = FindChildComponent<PackedSprite>(_upperRightMenu[n]._btnMenu.transform, "_imgBadge");
			_upperRightMenu[n]._imgBadge.gameObject.SetActive(false);

			_upperRightMenu[n]._imgFx = FindChildComponent<PackedSprite>(_upperRightMenu[n]._btnMenu.transform, "_imgFx");
			_upperRightMenu[n]._imgFx.gameObject.SetActive(false);
		}

		_upperLeftContainer = transform.Find("_upperLeftContainer");

		// The option button lives under the upper-right container, while the event and raid
		// buttons live under the upper-left one.
		_btnOption = AddInputDelegate<UIButton>(_upperRightContainer, "_btnOption", new EZInputDelegate(OnClickOption));
		
		_btnEvent = AddInputDelegate<UIButton>(_upperLeftContainer, "_btnEvent", new EZInputDelegate(OnClickEvent));
		_imgEvent = FindChildComponent<SimpleSprite>(_btnEvent.transform, "_imgEvent");

		_btnRaid = AddInputDelegate<UIButton>(_upperLeftContainer, "_btnRaid", new EZInputDelegate(OnClickRaid));		
		_imgRaid = FindChildComponent<SimpleSprite>(_btnRaid.transform, "_imgRaid");
		_imgState = FindChildComponent<PackedSprite>(_btnRaid.transform, "_imgState");
		_txtTime = FindChildComponent<SpriteText>(_btnRaid.transform, "_txtTime");
	}

	/// <summary>
	/// Anchors every container to its screen corner, resolves the event icon, refreshes all badges,
	/// and arms the one-time layout in Update.
	/// </summary>
	public void Setup()
	{
		SetAnchorPosition(_upperLeftContainer, UIConstants.Anchor.Upper_Left);
		SetAnchorPosition(_lowerRightContainer, UIConstants.Anchor.Lower_Right);
		SetAnchorPosition(_lowerRightCharacterContainer, UIConstants.Anchor.Lower_Right);
		SetAnchorPosition(_lowerRightCommunityContainer, UIConstants.Anchor.Lower_Right);
		SetAnchorPosition(_lowerRightToDoContainer, UIConstants.Anchor.Lower_Right);
		SetAnchorPosition(_upperRightContainer, UIConstants.Anchor.Upper_Right);

		_isTutorial = SingletonGameObjectBase<QuestManager>.Instance.IsExistCompulsionEnterTutorial();

		if(_isTutorial == false)
		{
			// A positive key means the icon comes from a sprite resource. Otherwise an icon path
			// string is used, and an empty string hides the event button.
			int eventImgKey = SingletonGameObjectBase<EventManager>.Instance.GetVillageMenuEventIconPathKey();
				
			if (eventImgKey > 0)
			{
				_btnEvent.gameObject.SetActive(true);
				ChangeSimpleSprite(_imgEvent, eventImgKey, 121, 126);
			}
			else
			{
				_eventImgPath = SingletonGameObjectBase<EventManager>.Instance.GetVillageMenuEventIconPathString();
					
				if (string.IsNullOrEmpty(_eventImgPath))
				{
					_btnEvent.gameObject.SetActive(false);
				}
				else
				{
					// The thumbnail loads asynchronously. The callback goes through the static
					// CallSetEventImg, which looks the menu up again by name, so nothing is
					// applied if this menu no longer exists when loading finishes.
					SingletonGameObjectBase<ThumbnailLoader>.Instance.LoadThumbnail(_eventImgPath, () =>
					{
						CallSetEventImg();
					});
				}
			}
		}
		else
		{
			_btnEvent.gameObject.SetActive(false);
		}
		
        // Refresh must follow the _isTutorial assignment, because RefreshRaid branches on it.
        Refresh();
        _isSet = true;
	}
	
	/// <summary>
	/// Static entry point for callbacks. It does nothing unless a container with the default name
	/// exists and is a UIVillageMenu.
	/// </summary>
	public static void CallSetEventImg()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			UIVillageMenu menu = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIVillageMenu;
			if (menu != null)
				menu.SetEventImg();
		}
	}
	
	/// <summary>
	/// Applies the thumbnail only when the sprite exists, a path is stored and the loader already
	/// holds that thumbnail. If any check fails, the event image is left unchanged.
	/// </summary>
	public void SetEventImg()
	{
		if (_imgEvent != null &&
			! string.IsNullOrEmpty(_eventImgPath) &&
			SingletonGameObjectBase<ThumbnailLoader>.Instance.IsExistThumbnail(_eventImgPath))
		{
			Texture2D thumbnail = SingletonGameObjectBase<ThumbnailLoader>.Instance.GetThumbnail(_eventImgPath);
			
			if (thumbnail != null)
			{
				_imgEvent.gameObject.SetActive(true);
				
				SetSpriteTexture(_imgEvent, thumbnail, 121, 126);
			}
		}
	}
	
	/// <summary>
	/// Shares the tap pattern of the other handlers: react only to TAP, drop other UI targets,
	/// close an open UISquareSelectUserMenu, play feedback, then dispatch on the tapped object's
	/// name. "_btnGuild" has no action.
	/// </summary>
	protected void OnClickUpperLeftMenu(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISquareSelectUserMenu.GetDefaultName()))
			{
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISquareSelectUserMenu.GetDefaultName());
			}

			PlayClickAction(ptr.targetObj.transform);

			PlayUISound(UIConstants.UISound.button_quest, 1.0f, false);
            
			switch (ptr.targetObj.name)
			{
			case "_btnAchieve":
				{
					UIAchieve.Create(UIAchieve.AchieveTabState.Noraml);
				}
				break;
			case "_btnQuest":
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.QuestWindow);
				}
				break;
			case "_btnDailyMission":
				{
					UIDailyMission.Create();
				}
                break;
			case "_btnGuild":
                break;
            }
		}
	}

	protected void OnClickLowerRightMenu(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISquareSelectUserMenu.GetDefaultName()))
			{
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISquareSelectUserMenu.GetDefaultName());
			}

			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);
			
			switch (ptr.targetObj.name)
			{
			case "_btnCharacter":
				{
					SelectLowerRightMenuActive(LowerRightMenuType.Character);
					SelectLowerRightMenuFocus(LowerRightMenuType.Character);
				}
				break;
			case "_btnCommunity":
				{
					SelectLowerRightMenuActive(LowerRightMenuType.Community);
					SelectLowerRightMenuFocus(LowerRightMenuType.Community);
				}
				break;
			case "_btnQuick":
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.QuickMove);
				}
				break;
			case "_btnTodo":
				{
					SelectLowerRightMenuActive(LowerRightMenuType.Todo);
					SelectLowerRightMenuFocus(LowerRightMenuType.Todo);
				}
				break;
			case "_btnDungeon":
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.WorldMapWindow);
				}
                break;
            }
		}
	}

	/// <summary>
	/// Shows the focus sprite only on the tapped main button, and only while its group is open;
	/// every other focus sprite is hidden. The loop stops at Length - 1 to leave out Dungeon, the
	/// last entry. For example, tapping Character twice opens and then closes its group, so its
	/// focus turns on and then off.
	/// </summary>
	protected void SelectLowerRightMenuFocus(LowerRightMenuType type)
	{	
		for(int n = 0; n < _lowerRightMenu.Length - 1; ++n)
		{
			bool isCurrMenu = n == (int)type;
			bool isActive = false;
			
			if(isCurrMenu)
			{
				switch (type)
				{
				case LowerRightMenuType.Character: 
					isActive = lowerRightCharacterContainerActive; 
					break;
				case LowerRightMenuType.Community: 
					isActive = lowerRightCommunityContainerActive; 
					break;
				case LowerRightMenuType.Todo: 
					isActive = lowerRightToDoContainerActive; 
					break;
				}
			}
			
			if(_lowerRightMenu[n]._focusBtn != null)
				_lowerRightMenu[n]._focusBtn.gameObject.SetActive(isCurrMenu ? isActive : false);
		}
	}
	
	/// <summary>
	/// Toggles the tapped group and closes the other two, keeping at most one group open. Quick
	/// closes all groups, and Dungeon leaves the flags as they are. The three SetActive calls at
	/// the end apply whatever the flags now hold.
	/// </summary>
	protected void SelectLowerRightMenuActive(LowerRightMenuType type)
	{
		switch (type)
		{
		case LowerRightMenuType.Character: 
			lowerRightCharacterContainerActive = lowerRightCharacterContainerActive ? false : true;
			lowerRightCommunityContainerActive = false;
			lowerRightToDoContainerActive = false;
			break;
		case LowerRightMenuType.Community: 
			lowerRightCommunityContainerActive = lowerRightCommunityContainerActive ? false : true;
			lowerRightCharacterContainerActive = false;
			lowerRightToDoContainerActive = false;
			break;
		case LowerRightMenuType.Todo: 
			if (lowerRightToDoContainerActive == false)
			{
				lowerRightToDoContainerActive = true;
				
				CheckToboMenuBgVisible();
			}
			else
			{
				lowerRightToDoContainerActive = false;
			}
			
			lowerRightCharacterContainerActive = false;
			lowerRightCommunityContainerActive = false;
			break;
			
		case LowerRightMenuType.Quick:
			lowerRightCharacterContainerActive = false;
			lowerRightCommunityContainerActive = false;
			lowerRightToDoContainerActive = false;
			break;
		}

		_lowerRightCharacterContainer.gameObject.SetActive(lowerRightCharacterContainerActive);
		_lowerRightCommunityContainer.gameObject.SetActive(lowerRightCommunityContainerActive);
		_lowerRightToDoContainer.gameObject.SetActive(lowerRightToDoContainerActive);
	}

	/// <summary>
	/// Closes every group and clears the focus sprites of all main buttons except Dungeon. Unlike
	/// SelectLowerRightMenuFocus, this loop does not check _focusBtn for null.
	/// </summary>
	public void AllLowerRightMenuDeactive()
	{
		lowerRightCharacterContainerActive = false;
		lowerRightCommunityContainerActive = false;
		lowerRightToDoContainerActive = false;
        
		_lowerRightCharacterContainer.gameObject.SetActive(lowerRightCharacterContainerActive);
		_lowerRightCommunityContainer.gameObject.SetActive(lowerRightCommunityContainerActive);
		_lowerRightToDoContainer.gameObject.SetActive(lowerRightToDoContainerActive);

		for(int n = 0; n < (int)LowerRightMenuType.Count - 1; ++n)
		{
			_lowerRightMenu[n]._focusBtn.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Handles the sub buttons of all three groups by object name. Names that match no case fall
	/// through with no action.
	/// </summary>
	protected void OnClickLowerRightGroupMenu(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISquareSelectUserMenu.GetDefaultName()))
			{
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISquareSelectUserMenu.GetDefaultName());
			}

			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);

			switch (ptr.targetObj.name)
			{
			case "_btnBag":
				{
					//BagWindow open
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.CharecterWindow);
				}
				break;
			case "_btnFriend":
				{
					//FriendWindow open
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.FriendWindow);
				}
				break;
			case "_btnQuick":
				{
					SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.QuickMove);
				}
				break;
			case "_btnPet":
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PetWindow);
				}
				break;
			case "_btnRune":
				{
					//rune window open
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ManageRune);
				}
				break;
			case "_btnSkill":
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EquipSkill);
				}
				break;
			case "_btnSquare":
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Square);
				}
				break;
			case "_btnMail":
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PostWindow);
				}
				break;
			case "_btnAchieve":
				{
					UIAchieve.Create(UIAchieve.AchieveTabState.Noraml);
				}
				break;
			case "_btnQuest":
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.QuestWindow);
				}
				break;
			case "_btnDaillyMission":
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.DailyMission);
				}
                break;
			case "_btnGuild":
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GuildRanking);
				}
                break;
			}
		}
	}
	
	/// <summary>
	/// Maps the three upper-right buttons to their shop and costume content through
	/// ContentsExcuteManager.
	/// </summary>
	protected void OnClickUpperRightMenu(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISquareSelectUserMenu.GetDefaultName()))
			{
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISquareSelectUserMenu.GetDefaultName());
			}

			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);
            
			switch (ptr.targetObj.name)
			{
			case "_btnShop":
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop);
				}
                break;

			case "_btnTodayShop":
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AuctionShop);
				}
                break;
			case "_btnCostume":
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Costume);
				}
                break;
            }
		}
	}

	/// <summary>
	/// After opening the settings window, it also closes any open lower-right group so no pop-up
	/// stays over the settings.
	/// </summary>
	protected void OnClickOption(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);

			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EnvironmentSetting);

			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISquareSelectUserMenu.GetDefaultName()))
			{
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISquareSelectUserMenu.GetDefaultName());
			}
            
			UIEnvironmentSetting.Create();

			AllLowerRightMenuDeactive();
		}
	}
	
	/// <summary>
	/// Hands the event action to EventManager; this menu keeps no state for it.
	/// </summary>
	protected void OnClickEvent(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);
			SingletonGameObjectBase<EventManager>.Instance.VillageMenuEventAction();
		}
	}
	
	/// <summary>
	/// Opens the boss raid window on tap and sets the raid reward info on ModeInfoManager.
	/// </summary>
	protected void OnClickRaid(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIBossRaid.Create();
			
			ArrayList data = new ArrayList();
			data.Add("9868");
			data.Add("760020002");
			data.Add("2016-05_24 15:45:11");
			data.Add("2016-05_24 16:39:59");
			data.Add(1);
			data.Add(0);
			data.Add(-81);
			data.Add(3207);
			
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetRaidRewardInfo(1, new RaidRankInfo(0,"0",0));
		}
	}

	public void RefreshNewQuestCount()
	{
		// Adds the two counts from QuestManager; any sum above zero counts as having something to
		// show.
		int newQuestCount = SingletonGameObjectBase<QuestManager>.Instance.GetNewQuestCount() + SingletonGameObjectBase<QuestManager>.Instance.GetCompleteQuestCount();

		if (newQuestCount > 0)
		{
			SetMainMenuBlinkIcon(LowerRightMenuType.Todo, true);
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightToDoGroupMenu.Quest, true, VillageMenuInfo.Todo);
		}
		else
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightToDoGroupMenu.Quest, false, VillageMenuInfo.Todo);
		}
	}

	/// <summary>
	/// A pet upgrade being possible lights the Pet sub button and the Character main button.
	/// </summary>
	public void RefreshPet()
	{
		if (SingletonGameObjectBase<PetManager>.Instance.isPetUpgradeEnable())
		{
			SetMainMenuBlinkIcon(LowerRightMenuType.Character, true);
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightCharacterGroupMenu.Pet, true, VillageMenuInfo.Character);
		}
		else
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightCharacterGroupMenu.Pet, false, VillageMenuInfo.Character);
		}
	}

	/// <summary>
	/// Shows or hides the Shop badge and fx directly from the free-ticket state, and starts the
	/// blink tween only when a ticket is usable.
	/// </summary>
	public void RefreshNewShop()
	{
		bool isNew = SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleFreeTicket();
		_upperRightMenu[(int)UpperRightMenuType.Shop]._imgBadge.gameObject.SetActive(isNew);
		_upperRightMenu[(int)UpperRightMenuType.Shop]._imgFx.gameObject.SetActive(isNew);
		
		if(isNew)
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Upper_Right, (int)UpperRightMenuType.Shop, true);
		}
	}

	public void RefreshAchieve()
	{
		int completeAchievementCount = SingletonGameObjectBase<AchievementManager>.Instance.GetCompleteCount();
		
		if (completeAchievementCount > 0)
		{
			SetMainMenuBlinkIcon(LowerRightMenuType.Todo, true);
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightToDoGroupMenu.Achieve, true, VillageMenuInfo.Todo);
		}
		else
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightToDoGroupMenu.Achieve, false, VillageMenuInfo.Todo);
		}
		
		int completeDailyAchievementCount = SingletonGameObjectBase<AchievementManager>.Instance.GetDailyCompleteCount();
		
		if (completeDailyAchievementCount > 0)
		{
			SetMainMenuBlinkIcon(LowerRightMenuType.Todo, true);
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightToDoGroupMenu.DaillyMission, true, VillageMenuInfo.Todo);
		}
		else
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightToDoGroupMenu.DaillyMission, false, VillageMenuInfo.Todo);
		}
	}
	
	/// <summary>
	/// A newly obtained rune lights the Rune sub button and the Character main button.
	/// </summary>
	public void RefreshRune()
	{
		if (SingletonBase<RuneManager>.Instance.IsGetNewRune())
		{
			SetMainMenuBlinkIcon(LowerRightMenuType.Character, true);
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightCharacterGroupMenu.Rune, true, VillageMenuInfo.Character);
		}
		else
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightCharacterGroupMenu.Rune, false, VillageMenuInfo.Character);
		}
	}
	
	/// <summary>
	/// Any one of three skill alert conditions lights the Skill button. Because || stops at the
	/// first true result, the later SetNewCondition calls are skipped in that case.
	/// </summary>
	public void RefreshSkill()
	{
		if (SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.SkillEvolution) ||
			SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.NewSkillLearnAble) ||
			SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.SkillLevelupAble))
		{
			SetMainMenuBlinkIcon(LowerRightMenuType.Character, true);
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightCharacterGroupMenu.Skill, true, VillageMenuInfo.Character);
		}
		else
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightCharacterGroupMenu.Skill, false, VillageMenuInfo.Character);
		}
	}

	/// <summary>
	/// A newly obtained item lights the Bag sub button and the Character main button.
	/// </summary>
	public void RefreshNewItem()
	{
		if (SingletonBase<ItemManager>.Instance.IsGetNewItem())
		{
			SetMainMenuBlinkIcon(LowerRightMenuType.Character, true);
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightCharacterGroupMenu.Bag, true, VillageMenuInfo.Character);
		}
		else
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightCharacterGroupMenu.Bag, false, VillageMenuInfo.Character);
		}
	}

	/// <summary>
	/// The NewPost alert condition drives the Mail sub button and the Community main button.
	/// </summary>
	public void RefreshNewMail()
	{
		if (SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.NewPost))
		{
			SetMainMenuBlinkIcon(LowerRightMenuType.Community, true);
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightCommunityGroupMenu.Mail, true, VillageMenuInfo.Community);
		}
		else
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightCommunityGroupMenu.Mail, false, VillageMenuInfo.Community);
		}
	}

	/// <summary>
	/// Shows the raid button with a countdown either to the raid start or to its end, and hides it
	/// in a tutorial, when there is no raid info, or when both times have passed.
	/// </summary>
	public void RefreshRaid()
	{
		if(_isTutorial)
		{
			_btnRaid.gameObject.SetActive(false);
			_isRaidCheck = false;
		}
		else
		{		
			// _StartTime and _EndTime are each compared after adding _RecordTime, against
			// Time.realtimeSinceStartup.
			RaidMonsterInfo raidMonsterInfo = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidMonsterInfo;
			
			if (raidMonsterInfo != null)
			{
				_btnRaid.gameObject.SetActive(true);
				
				int animKey = SingletonGameObjectBase<ModeInfoManager>.Instance.GetRaidVillageIconPathKey();	

				if (animKey > 0)
				{						
					ChangeSimpleSprite(_imgRaid, animKey, 104, 83);
				}
				else
				{
					ClearSimpleSprite(_imgRaid);
				}
				
				// Before the start: count down to the start time in white with the "remain" state
				// animation.
				if(raidMonsterInfo._StartTime + raidMonsterInfo._RecordTime > Time.realtimeSinceStartup)
				{
					_raidTime = raidMonsterInfo._StartTime + raidMonsterInfo._RecordTime;
					
					_txtTime.SetColor(new Color(1, 1, 1));
					_imgState.PlayAnim("remain");
					
					_isRaidCheck = true;
				}
				else if(raidMonsterInfo._EndTime + raidMonsterInfo._RecordTime > Time.realtimeSinceStartup)
				{
					// After the start but before the end: count down to the end time in a red tint
					// with the "rest" state animation.
					_raidTime = raidMonsterInfo._EndTime + raidMonsterInfo._RecordTime;

					_txtTime.SetColor(new Color(1, 0.196f, 0.2275f));
					_imgState.PlayAnim("rest");
					
					_isRaidCheck = true;
				}
				else
				{
					// Both moments have passed, so the button is hidden and the countdown is
					// stopped.
					_btnRaid.gameObject.SetActive(false);
				
					_isRaidCheck = false;
				}
			}
			else
			{
				_btnRaid.gameObject.SetActive(false);
				
				_isRaidCheck = false;
			}
		}
	}
	
	public void RefreshTraining()
	{        
		if (SingletonGameObjectBase<TrainingAssignmentManager>.Instance.GetRemainTime() <= 0)
		{
			_lowerRightToDoMenu[(int)LowerRightToDoGroupMenu.TrainingAssignment]._btnMenu.gameObject.SetActive(false);
			_lowerRightToDoContainerBgEx.gameObject.SetActive(false);
			_lowerRightToDoContainerBg.gameObject.SetActive(true);
		}
		else
		{
			_lowerRightToDoMenu[(int)LowerRightToDoGroupMenu.TrainingAssignment]._btnMenu.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Runs every frame. The layout block runs only once after Setup, and the countdown block runs
	/// while _isRaidCheck is true.
	/// </summary>
	private void Update()
	{
		if (_isSet && SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene)
		{
			PlayLowerRightMenuAni();
			_isSet = false;
		}
		
		if (_isRaidCheck)
		{
			if (_raidTime > Time.realtimeSinceStartup)
			{
				// Seconds remaining are rounded to an int and then formatted as hh:mm:ss. For
				// example, 3725 gives 3725/3600 = 1, 125/60 = 2 and 3725%60 = 5, shown as
				// "01:02:05".
				int second = System.Convert.ToInt32(_raidTime - Time.realtimeSinceStartup);
				
				if (second <= 0) 
					second = 0;
				
				StringBuilder timeString = new StringBuilder();
				timeString.Append((second / 3600).ToString("00"));
				timeString.Append(":");
				timeString.Append((second % 3600 / 60).ToString("00"));
				timeString.Append(":");
				timeString.Append((second % 60).ToString("00"));
				_txtTime.Text = timeString.ToString();
				timeString.Length = 0;
			}
			else
			{
				// When the target time is reached, the countdown stops and the server is asked for
				// raid information. The button's state changes again only when RefreshRaid runs.
				_isRaidCheck = false;
				
				ProtocolManager.Instance.modeProtocol.RequestInformRaid(null);
			}
		}
	}

	/// <summary>
	/// Places the lower-right bar and all group buttons in local coordinates, then marks every
	/// group as closed. Group positions are derived from their main button, so the bar must be
	/// placed first.
	/// </summary>
	protected void PlayLowerRightMenuAni()
	{
		// Lays buttons out right to left from _startPosX: n = 0 (Character) lands at -330 - 4 *
		// 138 = -882, and n = 3 (Quick) at -468.
		for (int n = 0; n < _lowerRightMenu.Length; ++n)
		{
			_lowerRightMenu[n]._btnMenu.transform.localPosition = new Vector3(_startPosX - ((_lowerRightMenu.Length - 1 - n) * _deltaPosX), _startPosY, -10);
		}

		// Dungeon, the last entry, is then moved off the row to (-299, 120).
		Vector3 pos = _lowerRightMenu[(int)LowerRightMenuType.Dungeon]._btnMenu.transform.localPosition;
		pos.x = _startPosX + 31;
		pos.y = _startPosY + 35;
		_lowerRightMenu[(int)LowerRightMenuType.Dungeon]._btnMenu.transform.localPosition = pos;

		// Character group: the background is at -882 + 166 = -716, and the buttons step by
		// _deltaPosX - 30 = 108, giving -878, -770, -662 and -554.
		float characterMenuposX = _lowerRightMenu[(int)LowerRightMenuType.Character]._btnMenu.transform.localPosition.x;
		_lowerRightCharacterContainerBg.transform.localPosition = new Vector3(characterMenuposX + _characterMenuOffsetX, _selectMenuContainerPosY, 10);
		
		for (int n = 0; n < (int)LowerRightCharacterGroupMenu.Count; ++n)
		{
			_lowerRightCharacterMenu[n]._btnMenu.transform.localPosition = new Vector3(characterMenuposX + _characterMenuButtonOffsetX + n * (_deltaPosX - 30), _selectMenuButtonPosY, -10);
		}

		float communityGroupPosX = _lowerRightMenu[(int)LowerRightMenuType.Community]._btnMenu.transform.localPosition.x;
		_lowerRightCommunityContainerBg.transform.localPosition = new Vector3(communityGroupPosX, _selectMenuContainerPosY, 10);
		
		for (int n = 0; n < (int)LowerRightCommunityGroupMenu.Count; ++n)
		{
			_lowerRightCommunityMenu[n]._btnMenu.transform.localPosition = new Vector3(communityGroupPosX + _communityMenuButtonOffsetX + n * (_deltaPosX - 30), _selectMenuButtonPosY, -10);
		}
	

		float toDoGroupPosX = _lowerRightMenu[(int)LowerRightMenuType.Todo]._btnMenu.transform.localPosition.x;
		_lowerRightToDoContainerBg.transform.localPosition = new Vector3(toDoGroupPosX, _selectMenuContainerPosY, 10);
		_lowerRightToDoContainerBgEx.transform.localPosition = new Vector3(toDoGroupPosX, _selectMenuContainerPosY, 10);
		
		for (int n = 0; n < (int)LowerRightToDoGroupMenu.Count; ++n)
		{
			_lowerRightToDoMenu[n]._btnMenu.transform.localPosition = new Vector3(toDoGroupPosX + GetResizeTodoButtonsOffsetX() + n * (_deltaPosX - 30), _selectMenuButtonPosY, -10);

			if (n == (int)LowerRightToDoGroupMenu.TrainingAssignment)
			{
				_lowerRightToDoMenu[n]._btnMenu.transform.localPosition = new Vector3(toDoGroupPosX + GetResizeTodoButtonsOffsetX() + n * (_deltaPosX - 30), _selectMenuButtonPosY + 3, -10);
			}
		}
		
		// Only the flags are cleared here; the group containers were already hidden in SetChild.
		lowerRightCharacterContainerActive = false;
		lowerRightCommunityContainerActive = false;
		lowerRightToDoContainerActive = false;
	}
	
	/// <summary>
	/// Static entry for friend updates. Like CallSetEventImg, it does nothing when no village menu
	/// container exists.
	/// </summary>
	public static void RefreshFriendCount()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			UIVillageMenu menu = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIVillageMenu;
			if (menu != null)
				menu.RefreshFriend();
		}
	}

	/// <summary>
	/// Pending friend confirmations light the Friend button only when AlertManager allows the
	/// FriendInvite alert. Otherwise only the Friend badge is hidden, with the main button and fx
	/// left as they are.
	/// </summary>
	public void RefreshFriend()
	{
		int friendCount = SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList._friendCount;

		if (friendCount > 0)
		{
			bool isShowPopup = SingletonGameObjectBase<AlertManager>.Instance.IsAbleShow(Constants.AlertType.FriendInvite);

			if (!isShowPopup)
				_lowerRightCommunityMenu[(int)LowerRightCommunityGroupMenu.Friend]._imgBadge.gameObject.SetActive(false);
			else
			{
				SetMainMenuBlinkIcon(LowerRightMenuType.Community, true);
				SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightCommunityGroupMenu.Friend, true, VillageMenuInfo.Community);
			}
		}
		else
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Lower_Right, (int)LowerRightCommunityGroupMenu.Friend, false, VillageMenuInfo.Community);
		}
	}

	/// <summary>
	/// Recomputes every badge and lock. ResetBlink comes last so that all blink tweens created by
	/// the calls above are played.
	/// </summary>
	public override void Refresh()
	{
		RefreshNewQuestCount();
        RefreshSkill();
        RefreshAchieve();
		RefreshPet();
        RefreshNewItem();
        RefreshNewMail();
		RefreshFriend();
		RefreshNewShop();
		RefreshContentsLock();
        RefreshRune();
        RefreshRaid();
		RefreshTraining();
        ResetBlink();
	}
	
	/// <summary>
	/// Enables or disables sub buttons by comparing the hero's first level value with thresholds
	/// read from the "value" column of DataTable rows. A disabled control ignores taps until a
	/// later Refresh enables it.
	/// </summary>
	public void RefreshContentsLock()
	{
		int bagContent = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204006, "value"));
		_lowerRightCharacterMenu[2]._btnMenu.controlIsEnabled = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value >= bagContent;

		int skillContent = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204014, "value"));
		_upperRightMenu[1]._btnMenu.controlIsEnabled = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value >= skillContent;
        
        // 펫 언락 조건
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(800204024, "value"))
        {
			// The pet threshold applies only when its row exists; without it, the pet button keeps
			// its current enabled state.
			int petVillagect = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204024, "value"));
			_lowerRightCharacterMenu[3]._btnMenu.controlIsEnabled = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value >= petVillagect;
        }
	}

	/// <summary>
	/// The main-button index comes straight from the enum cast, so type must be a real member and
	/// not Count.
	/// </summary>
	public void SetMainMenuBlinkIcon(LowerRightMenuType type, bool isBlink)
	{
		CtnMenu targetMenu = null;
		targetMenu = _lowerRightMenu[(int)type];
		
		StartBlink(targetMenu, isBlink);
	}

	/// <summary>
	/// Chooses the target array from the anchor and, for Lower_Right, from the VillageMenuInfo key.
	/// Upper_Left or an unknown key yields null, which StartBlink ignores. The index is not
	/// bounds-checked, so it must be valid for the chosen array.
	/// </summary>
	public void SetSubMenuBlinkIcon(UIConstants.Anchor anchor, int arrayIndex, bool isBlink, string targetMenu = "")
	{
		CtnMenu menu = null;	
		switch (anchor)
		{
		case UIConstants.Anchor.Lower_Right : 
			if(targetMenu == VillageMenuInfo.Character)
				menu = _lowerRightCharacterMenu[arrayIndex];
			else if(targetMenu == VillageMenuInfo.Community)
				menu = _lowerRightCommunityMenu[arrayIndex];
			else if(targetMenu == VillageMenuInfo.Todo)
				menu = _lowerRightToDoMenu[arrayIndex];
			else
				menu = null;
			break;
		case UIConstants.Anchor.Upper_Right : 
			// Upper_Right ignores targetMenu and indexes _upperRightMenu directly.
			menu = _upperRightMenu[arrayIndex];
			break;
		case UIConstants.Anchor.Upper_Left : 
			menu = null;
			break;
		}
		
		StartBlink(menu, isBlink);
	}

	protected float GetResizeTodoButtonsOffsetX()
	{
		if (SingletonGameObjectBase<TrainingAssignmentManager>.Instance.GetRemainTime() <= 0)
		{
			return _todoMenuButtonOffsetX;
		}
		else
		{
			return _todoMenuButtonOffsetXEx;
		}
	}
	
	protected float GetResizeTodoMenuOffsetX()
	{
		if (SingletonGameObjectBase<TrainingAssignmentManager>.Instance.GetRemainTime() <= 0)
		{
			return _todoMenuOffsetX;
		}
		else
		{
			return _todoMenuOffsetXEx;
		}
	}

	protected void CheckToboMenuBgVisible()
	{
		if (SingletonGameObjectBase<TrainingAssignmentManager>.Instance.GetRemainTime() <= 0)
		{
			_lowerRightToDoContainerBg.gameObject.SetActive(true);
			_lowerRightToDoContainerBgEx.gameObject.SetActive(false);
		}
		else
		{
			_lowerRightToDoContainerBg.gameObject.SetActive(false);
			_lowerRightToDoContainerBgEx.gameObject.SetActive(true);
		}
	}
	
#region Blink System
	
	/// <summary>
	/// Kills any running tween on the fx sprite first, so repeated calls do not stack animations.
	/// It then shows or hides the badge and fx together. When blinking, it fades the fx colour to
	/// white at alpha 0.3 over 0.8 seconds, linearly, restarting forever (Loops -1).
	/// </summary>
	void StartBlink(CtnMenu ctnMenu, bool isBlink)
	{
		if(ctnMenu != null)
		{
			HOTween.Kill(ctnMenu._imgFx);
	
			ctnMenu._imgBadge.gameObject.SetActive(isBlink);
			ctnMenu._imgFx.gameObject.SetActive(isBlink);

			if(isBlink)
			{
				Tweener blink = HOTween.To(ctnMenu._imgFx, 0.8f, new TweenParms().Prop("Color", new Color(1.0f, 1.0f, 1.0f, 0.3f)).Ease(EaseType.Linear).Loops(-1, LoopType.Restart));
				_hotweenList.Add(blink);
			}
		}
	}
	
	/// <summary>
	/// Plays every tween collected in _hotweenList; Refresh calls it last so that newly created
	/// blinks start.
	/// </summary>
	private void ResetBlink()
	{
		if(_hotweenList != null)
		{
			for(int n = 0; n < _hotweenList.Count; ++n)	
			{
				_hotweenList[n].Play();
			}
		}
	}
	
#endregion
}
