/*
 * Draws one entry of the lobby character list inside a pooled UICharacterSlot prefab and handles
 * taps on it. SlotSetup stores the slot type, the index and either a data code or a character
 * record, then SetSlotInfo draws the slot. If the prefab is not attached yet, SetSlotInfo returns
 * early, and Initialize redraws later because _isSlotSetup is set. Create slots show a class that
 * unlocks once the summed levels of all lobby characters reach its make_level, and Select slots
 * show a registered character, a gem-priced extra slot or a locked slot. DetachChildObject returns
 * the prefab to the pool under the type-name key that GetChildResource reads from.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OBTARIX;

public class UICharacterSlotBase : UILItemChildContainerBase
{
	#region UI Component Object
	protected UICharacterSlot _uiRoot;

    protected UIButton _btn;
    //_imgDisableBg 
    protected UIButton _btnDisableBg;
    //_imgEnableBg 
    protected UIButton _btnEnableBg;
	//_imgCharacter
	protected SimpleSprite _imgCharacter;
    //_imgSelect
    protected PackedSprite _imgSelect;
    //_imgRepresent
    protected PackedSprite _imgRepresent;
    // Container : Create
    protected Transform _createContainer;
    //_imgClass
    protected PackedSprite _imgClass;
    //_imgLock
    protected PackedSprite _imgLock;
    //_txtClass
    protected SpriteText _txtClass;
    //_txtLock
    protected SpriteText _txtLock;
    // Container : Select
    protected Transform _selectContainer;
    //_imgSlotState
    protected PackedSprite _imgSlotState;
    //_txtSlotState
    protected SpriteText _txtSlotState;
    //_txtPrice
    protected SpriteText _txtPrice;
    //_txtBonus
    protected SpriteText _txtBonus;
    //_txtCharacterName
    protected SpriteText _txtCharacterName;
    //_txtCharacterInfo
    protected SpriteText _txtCharacterInfo;
    #endregion


	/// <summary>
	/// Set by either SlotSetup overload and never cleared here; it lets Initialize redraw once the
	/// prefab is attached.
	/// </summary>
	private bool _isSlotSetup = false;
    private SlotType _slotType = SlotType.None;
    /// <summary>
    /// Passed to UICharacterSelect.SelectSlot on taps; InsertItem sets it to -1.
    /// </summary>
    private int _slotIndex;
    /// <summary>
    /// Data table code: the class code for Create slots, or the extra-slot code priced by price_gem
    /// for Select slots. It is -1 when a character record is used instead.
    /// </summary>
    public int _slotCode;
    /// <summary>
    /// A _Sequence above zero marks a registered character, and the default instance counts as
    /// empty.
    /// </summary>
    public Constants.LobbyCharacterInfo _charInfo = new Constants.LobbyCharacterInfo();

    public UICharacterSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
    : base(name, itemRoot,position)
	{
	}

    #region UIContainerRoot Override Function
    protected override void DetachChildObject()
    {
        // Reads the component from _child when it was never cached, so the prefab can still be
        // returned to the pool.
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UICharacterSlot>();
        }

        if (_uiRoot != null)
        {
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UICharacterSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
        }
    }

	// Child Object Path key
	protected override int GetChildObjectPathKey()
	{
		return UICharacterSlot.GetPrefabPathKey();
	}

	// Child Resource
	protected override GameObject GetChildResource()
	{
		UICharacterSlot uiNode = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UICharacterSlot).ToString()) as UICharacterSlot;
		// Returns null when the pool holds no instance under this type name.
		if (uiNode == null)
		{
			return null;
		}
		
		return uiNode.gameObject;
	}
	
	// Child Component Setup
	protected override void SetChildObject()
	{
		// Nothing is bound without a prefab instance.
		if (_child == null)
		{
			return;
		}
		
		_uiRoot = _child.GetComponent<UICharacterSlot>();

        _btn = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btn");
        //_imgDisableBg 
        _btnDisableBg = UIContainerRoot.FindChildComponent<UIButton>(_btn.transform, "_btnDisableBg");
        // Both backgrounds send taps to OnClickSlot, which decides what the tap does from the slot
        // type.
        _btnDisableBg.SetInputDelegate(OnClickSlot);
        //_imgEnableBg 
        _btnEnableBg = UIContainerRoot.FindChildComponent<UIButton>(_btn.transform, "_btnEnableBg");
        _btnEnableBg.SetInputDelegate(OnClickSlot);
        //_imgCharacter
        _imgCharacter = UIContainerRoot.FindChildComponent<SimpleSprite>(_btn.transform, "_imgCharacter");
        //_imgSelect
        _imgSelect = UIContainerRoot.FindChildComponent<PackedSprite>(_btn.transform, "_imgSelect");
        //_imgRepresent
        _imgRepresent = UIContainerRoot.FindChildComponent<PackedSprite>(_btn.transform, "_imgRepresent");
        // Container : Create
        _createContainer = _btn.transform.FindChild("_createContainer");
        // The create and select containers are optional in the prefab, and their children are
        // looked up only when the container exists.
        if ( _createContainer != null )
        {
            //_imgClass
            _imgClass = UIContainerRoot.FindChildComponent<PackedSprite>(_createContainer, "_imgClass");
            //_imgLock
            _imgLock = UIContainerRoot.FindChildComponent<PackedSprite>(_createContainer, "_imgLock");
            //_txtClass
            _txtClass = UIContainerRoot.FindChildComponent<SpriteText>(_createContainer, "_txtClass");
            //_txtLock
            _txtLock = UIContainerRoot.FindChildComponent<SpriteText>(_createContainer, "_txtLock");
        }
        // Container : Select
        _selectContainer = _btn.transform.FindChild("_selectContainer");
        if ( _selectContainer != null )
        {
            //_imgSlotState
            _imgSlotState = UIContainerRoot.FindChildComponent<PackedSprite>(_selectContainer, "_imgSlotState");
            //_txtSlotState
            _txtSlotState = UIContainerRoot.FindChildComponent<SpriteText>(_selectContainer, "_txtSlotState");
            //_txtPrice
            _txtPrice = UIContainerRoot.FindChildComponent<SpriteText>(_selectContainer, "_txtPrice");
            //_txtBonus
            _txtBonus = UIContainerRoot.FindChildComponent<SpriteText>(_selectContainer, "_txtBonus");
            //_txtCharacterName
            _txtCharacterName = UIContainerRoot.FindChildComponent<SpriteText>(_selectContainer, "_txtCharacterName");
            //_txtCharacterInfo
            _txtCharacterInfo = UIContainerRoot.FindChildComponent<SpriteText>(_selectContainer, "_txtCharacterInfo");
        }
	}

    protected override void Initialize()
	{
        // Redraws only when SlotSetup has already run, which covers setup that happened before the
        // prefab was attached.
        if ( _isSlotSetup )
        {
            SetSlotInfo();
        }
	}
	#endregion
	#region Public Function

    /// <summary>
    /// Resets the slot to an empty None state and sets _isInit, which
    /// UICharacterSlotRoot.GetEmptySlot checks to skip slots already handed out. It then shows the
    /// prefab and refreshes the root's clipped rect.
    /// </summary>
    public void InsertItem()
    {
        _slotType = SlotType.None;
        _slotIndex = -1;
        _slotCode = -1;
        _charInfo = new Constants.LobbyCharacterInfo();
        _isInit = true;

        this.EnableChildObject();

        _uiLitemRoot.RefreshClipedRect();
    }

    public void SlotSetup(SlotType slotType, int index, int slotCode)
    {
        _slotType = slotType;
        _slotIndex = index;
        _slotCode = slotCode;
        // Replaces any earlier character record so a reused slot shows no stale character.
        _charInfo = new Constants.LobbyCharacterInfo();
        _isSlotSetup = true;

        SetSlotInfo();
    }

    public void SlotSetup(SlotType slotType, int index, Constants.LobbyCharacterInfo characterInfo)
    {
        _slotType = slotType;
        _slotIndex = index;
        // -1 keeps the extra-slot and locked branches of SetSelectSlot and OnClickSelectSlot from
        // matching a code.
        _slotCode = -1;
        _charInfo = characterInfo;
        _isSlotSetup = true;

        SetSlotInfo();
    }

    public void SetSlotInfo()
    {
        if ( _child == null )
        {
            return;
        }

        // Clears the selection highlight on every redraw; callers reselect with SetSelect.
        SetSelect(false);

        // Each slot type shows only its own container, and None hides both.
        _createContainer.gameObject.SetActive(_slotType == SlotType.Create);
        _selectContainer.gameObject.SetActive(_slotType == SlotType.Select);

        SetRepresentCharacter();

        switch (_slotType)
        {
            case SlotType.Create:
                {
                    SetCreateSlot();
                }break;
            case SlotType.Select:
                {
                    SetSelectSlot();
                }break;
            case SlotType.None:
                {
                    // None slots hide both backgrounds and the class image, leaving nothing to
                    // tap.
                    _btnDisableBg.gameObject.SetActive(false);
                    _btnEnableBg.gameObject.SetActive(false);
                    _imgClass.gameObject.SetActive(false);
                }break;
        }
    }

    private void SetCreateSlot()
    {
        // Codes below 1 mean there is no class to show, so the slot keeps its earlier visuals.
        if(_slotCode<1)
        {
            return;
        }

        int makeLevel = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_slotCode, "make_level");
        int heroTotalLevel = 0;

        // Unlocking depends on the sum of the first level of every lobby character. Example:
        // characters at levels 30 and 25 give 55, so with make_level 60 the class stays locked.
        List<Constants.LobbyCharacterInfo> heroList = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterList();
        if(heroList != null && heroList.Count>0)
        {
            for (int i = 0; i < heroList.Count; ++i)
                heroTotalLevel += heroList[i]._Levels[0];
        }

        bool isDisable = heroTotalLevel < makeLevel;

        _btnDisableBg.gameObject.SetActive(isDisable);
        _btnEnableBg.gameObject.SetActive(!isDisable);

        _imgCharacter.gameObject.SetActive(true);
        // The disabled prefab key is used while the class is locked.
        SetClassImage(_slotCode, !isDisable);

        _txtClass.Text = LocalizationUtil.FindName(_slotCode);
        // Locked class names use a light blue, unlocked ones a light yellow.
        _txtClass.SetColor(isDisable == true ? new Color(144f / 255f, 204f / 255f, 223f / 255f) : new Color(1f, 239f / 255f, 163f / 255f));
    
        if (isDisable)
        {
            _imgClass.gameObject.SetActive(false);
            _imgLock.gameObject.SetActive(true);
            _txtLock.gameObject.SetActive(true);

            string mentStr;
            // This branch runs only when the class is locked, so the text is always the localized
            // template with make_level inserted, formatted with group separators (1200 becomes
            // 1,200 under an English culture).
            if (isDisable)
            {
                Constants.StringReplace ment = new Constants.StringReplace(LocalizationUtil.GetMent(920260106), makeLevel.ToString("N0"));
                mentStr = ment._NewText;
            }
            else
            {
                mentStr = string.Empty;
            }

            _txtLock.Text = mentStr;
            _btnDisableBg.controlIsEnabled = false;
        }
        else
        {
            _imgLock.gameObject.SetActive(false);
            _txtLock.gameObject.SetActive(false);
            _imgClass.gameObject.SetActive(true);
            // The class image animation is named by the class code itself.
            _imgClass.PlayAnim(_slotCode.ToString());
        }
    }

    private void SetSelectSlot()
    {
        // An empty record with a negative code draws nothing, while code 0 with no character still
        // reaches the locked branch below.
        if ( ( _charInfo._Sequence < 1 && _slotCode < 0 ) )
        {
            return;
        }

        // 캐릭터가 등록된 슬롯
        if (_charInfo._Sequence > 0)
        {
            // A registered character gets the enabled background, its class image, its name and
            // its level line.
            _btnDisableBg.gameObject.SetActive(false);
            _btnEnableBg.gameObject.SetActive(true);
            _btnEnableBg.controlIsEnabled = true;

            _imgCharacter.gameObject.SetActive(true);
            SetClassImage(_charInfo._HeroClassCode, true);

            _txtCharacterName.gameObject.SetActive(true);
            _txtCharacterName.Text = _charInfo._Name;

            _txtCharacterInfo.gameObject.SetActive(true);
            System.Text.StringBuilder characterInfo = new System.Text.StringBuilder();
            characterInfo.Append("[#FFF799]Lv. ");
            characterInfo.Append(_charInfo._Levels[0].ToString("N0"));

            // This threshold comes from LocalizationUtil.GetValue; at or above it, the second
            // level is added in purple parentheses. Example: level 80, threshold 70 and second
            // level 5 give Lv. 80(5) followed by the class name.
            int awaken = Convert.ToInt32(LocalizationUtil.GetValue(800204011));
            if (_charInfo._Levels[0] >= awaken)
            {
                characterInfo.Append("[#DE62F4](");
                characterInfo.Append(_charInfo._Levels[1].ToString("N0"));
                characterInfo.Append(")[#FFF799]");
            }
            characterInfo.Append(" ");
            characterInfo.Append(LocalizationUtil.FindName(_charInfo._HeroClassCode));

            _txtCharacterInfo.Text = characterInfo.ToString();
            characterInfo.Length = 0;
            
            CheckBonus();

            _imgSlotState.gameObject.SetActive(false);
            _txtSlotState.gameObject.SetActive(false);
            _txtPrice.gameObject.SetActive(false);
        }
        // 비어있는 추가 슬롯
        else if (_slotCode > 0)
        {
            // Extra slot for sale: it shows state frame "1" and its gem price from the data table,
            // with the character widgets hidden.
            _btnDisableBg.gameObject.SetActive(true);
            _btnDisableBg.controlIsEnabled = true;
            _btnEnableBg.gameObject.SetActive(false);

            _imgSlotState.gameObject.SetActive(true);
            _imgSlotState.PlayAnim("1");

            _txtSlotState.gameObject.SetActive(true);
            _txtSlotState.Text = LocalizationUtil.GetMent(920260003);

            _txtPrice.gameObject.SetActive(true);
            int gem = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_slotCode, "price_gem");
            _txtPrice.Text = gem.ToString("N0");

            _imgCharacter.gameObject.SetActive(false);
            _txtBonus.gameObject.SetActive(false);
            _txtCharacterName.gameObject.SetActive(false);
            _txtCharacterInfo.gameObject.SetActive(false);
        }
        // 잠겨있는 슬롯
        else
        {
            // Locked slot: it shows state frame "0" and its background stays tappable;
            // OnClickSelectSlot turns a tap into a move to character creation.
            _btnDisableBg.gameObject.SetActive(true);
            _btnDisableBg.controlIsEnabled = true;
            _btnEnableBg.gameObject.SetActive(false);

            _imgCharacter.gameObject.SetActive(false);

            _imgSlotState.gameObject.SetActive(true);
            _imgSlotState.PlayAnim("0");

            _txtSlotState.gameObject.SetActive(true);
            _txtSlotState.Text = LocalizationUtil.GetMent(920260001);
            CheckBonus();
            _txtPrice.gameObject.SetActive(false);
            _txtCharacterName.gameObject.SetActive(false);
            _txtCharacterInfo.gameObject.SetActive(false);
        }
    }

    public void SetSelect(bool isSelect)
    {
        // Guarded because the highlight child may be missing from the prefab.
        if(_imgSelect != null )
        {
            _imgSelect.gameObject.SetActive(isSelect);
        }
    }

    protected void SetClassImage(int classCode, bool isEnable)
    {
        string keyName;
        // The enabled and disabled sprite keys come from different data table columns for the same
        // class code.
        if (isEnable)
        {
            keyName = "prefab_name_nor_key";
        }
        else
        {
            keyName = "prefab_name_dis_key";
        }

        int classKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(classCode, keyName);
        int sizeX = 130; 
        int sizeY = 149;
        // A key of zero or less leaves the earlier sprite in place.
        if ( classKey > 0 )
        {
            // The sprite is sized 130 by 149, and the owning root's clipped rect is refreshed once
            // the change reports valid.
            _uiRoot.ChangeSimpleSprite(_imgCharacter, classKey, sizeX, sizeY, false, isValidate =>
                {
                    if ( isValidate )
                    {
                        _uiLitemRoot.RefreshClipedRect();
                    }
                }, true);
        }
    }

    private void CheckBonus()
    {
        // The bonus text is hidden in every case.
        _txtBonus.gameObject.SetActive(false);
    }

    #endregion
    #region Function
    private void OnClickSlot(ref POINTER_INFO ptr)
    {
        // Only taps act, and other pointer events are ignored.
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            // Releases targets held by other pointers before playing the click feedback.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            // None slots get only the feedback.
            switch (_slotType)
            {
                case SlotType.Create:
                    {
                        UICharacterSelect.SelectSlot( _slotIndex );
                    }break;
                case SlotType.Select:
                    {
                        OnClickSelectSlot();
                    }break;
            }

        }
    }

    private void OnClickSelectSlot()
    {
        // A registered character is selected, an extra slot is bought with gems, and anything else
        // opens character creation.
        if ( _charInfo._Sequence > 0 )
        {
            UICharacterSelect.SelectSlot(_slotIndex);
        }   
        // 추가 캐릭터 슬롯
        else if ( _slotCode > 0 )
        {
            int additionalSlotGemAmount = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_slotCode, "price_gem");
            int userGem =  SingletonBase<GameInfo>.Instance._userInfo._Gem._Value;

            // The check is strictly greater, so a balance equal to the price is enough. When the
            // player is short, the popup's action opens the gem shop.
            if (additionalSlotGemAmount > userGem)
            {
                UISystemPopUp.ShowNotEnoughGem(()=> { 
                    
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop);
                });
            }
            else
            {
                Action confirmAction = null;

                // Runs only when the player confirms. Success or failure shows a fade message, and
                // the system popup container is destroyed in both cases.
                confirmAction += ()=>{
                    ProtocolManager.Instance.userProtocol.RequestAddSlot((isSuccess)=>{
                        if(isSuccess)
                        {
                            UISystemFadeOutPopUp.Confirm(920860002);
                        }
                        else
                        {
                            UISystemFadeOutPopUp.Warning(920860003);
                        }
                        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISystemPopUp.GetDefaultName());
                    });
                };

                // The price, with group separators, is passed into the confirmation text.
                UISystemPopUp.Show(new SystemPopupInfo(920860001, confirmAction, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, additionalSlotGemAmount.ToString("N0")));
            }
        }
        // 캐릭터 생성 씬으로 이동
        else
        {
            SingletonBase<LobbyCharacterManager>.Instance.TryChange_CreateCharacterScene();
        }
    }

    private void SetRepresentCharacter()
    {
        // The positive check stops an empty record (sequence 0) from matching when no represent
        // character is set, and only Select slots show the badge.
        if ( SingletonBase<GameInfo>.Instance._userInfo._RepresentCharSeq > 0 
            && SingletonBase<GameInfo>.Instance._userInfo._RepresentCharSeq == _charInfo._Sequence
            && _slotType == SlotType.Select )
        {
            _imgRepresent.gameObject.SetActive(true);
        }
        else
        {
            _imgRepresent.gameObject.SetActive(false);
        }
    }

    #endregion

    /// <summary>
    /// Stored in _slotType; None is the value after InsertItem.
    /// </summary>
    public enum SlotType
    {
        None = 0,
        Create = 1,
        Select = 2,
    }
}
