/*
 * Shows another user's profile: a thumbnail, a name, a VIP level, a scroll list of that user's
 * characters and a friend-request button. Create stores the user and character sequence numbers
 * and opens the window with its background hidden. SetVip and SetRepresentCharSeq only store
 * values, so they must be called before SetOtherCharacterInfos. That call supplies the character
 * list and fills every part in one pass through SetUIs. Closing destroys the container by its
 * name.
 */
using UnityEngine;

public class UIOtherPlayerCharactersInfo : UIContainerBase
{
    protected BTButton _imgBg;
    protected PackedSprite _imgPictureBg;
    protected SimpleSprite _imgPicture;
    protected UIButton _btnVIP;
    protected SpriteText _txtVip;
    protected SpriteText _txtSNSName;
    protected BTButton _imgCharactersInfoBg;
    protected UIScrollList _scrList;
    protected UIButton _btnRequestFriend;
    protected SpriteText _txtRequestFriend;

    private int _characterSeq;
    private int _userSeq;
    private int _vip;
    private OtherCharacterInfo[] _otherCharacterInfos;
    /// <summary>
    /// Sequence of the user's representative character. Its slot is flagged in SetSlots.
    /// </summary>
    public int _representSeq;

    public UIOtherPlayerCharactersInfo() { }

    static public string GetDefaultName()
    {
        return "UIOtherPlayerCharactersInfo";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void CloseProccess()
    {
		// After the base close steps, the container is destroyed rather than kept for reuse.
		base.CloseProccess ();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    static public UIOtherPlayerCharactersInfo Create(int userSeq, int characterSeq)
    {
        UIOtherPlayerCharactersInfo ret = UIContainerBase.Create<UIOtherPlayerCharactersInfo>(GetDefaultName(), UIConstants.UIID.UIOtherPlayerCharactersInfoWindow);

        ret.Setup(userSeq, characterSeq);
        return ret;
    }

    protected override void SetChild()
    {
        base.SetChild();

        _imgBg                      = FindChildComponent<BTButton>(this.transform, "_imgBg");
        _imgPictureBg               = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgPictureBg");
        _imgPicture                 = FindChildComponent<SimpleSprite>(_imgPictureBg.transform, "_imgPicture");
        _btnVIP                     = AddInputDelegate<UIButton>(_imgBg.transform, "_btnVIP", OnClickVIP);
        _txtVip                     = FindChildComponent<SpriteText>(_btnVIP.transform, "_txtVip");
        _txtSNSName                 = FindChildComponent<SpriteText>(_imgBg.transform, "_txtSNSName");
        _imgCharactersInfoBg        = FindChildComponent<BTButton>(_imgBg.transform, "_imgCharactersInfoBg");
        _scrList                    = FindChildComponent<UIScrollList>(_imgCharactersInfoBg.transform, "_scrList");
        _btnRequestFriend           = AddInputDelegate<UIButton>(_imgBg.transform, "_btnRequestFriend", OnClickRequestFriend);
        _txtRequestFriend           = FindChildComponent<SpriteText>(_btnRequestFriend.transform, "_txtRequestFriend");
    }


    public void Setup(int userSeq, int characterSeq)
    {
        _characterSeq = characterSeq;
        _userSeq = userSeq;


        Open();
        // Kept hidden until SetOtherCharacterInfos supplies the data to show.
        _imgBg.gameObject.SetActive(false);
    }

    public void SetVip(int vip)
    {
        _vip = vip;
    }
    public void SetRepresentCharSeq(int representSeq)
    {
        _representSeq = representSeq;
    }

    public void SetOtherCharacterInfos( OtherCharacterInfo[] otherCharacterInfos)
    {
        _otherCharacterInfos = otherCharacterInfos;
        
        SetUIs();
    }

    /// <summary>
    /// Reads _vip and _representSeq, so values set later are not shown until the list is supplied
    /// again.
    /// </summary>
    private void SetUIs()
    {        
        _imgBg.gameObject.SetActive(true);
        SetThumbnail();
        SetTexts();
        SetButton();
        SetSlots();
    }

    private void SetThumbnail()
    {
        
        for (int i=0; i< _otherCharacterInfos.Length;i++)
        {
            if (_otherCharacterInfos[i]._CharacterSeq == _characterSeq)
            {
                int iconKey = 0;               
                // A guild icon code above 0 takes priority over the character's class thumbnail.
                // Both keys come from the data table.
                if (0 < _otherCharacterInfos[i]._GuildIconCode)
                {
                    iconKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_otherCharacterInfos[i]._GuildIconCode, "icon_img_key");
                }
                else
                {
                    iconKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_otherCharacterInfos[i]._ClassCode, "thumbnail_key");
                }
                // Only the first matching character is used.
                ChangeSimpleSprite(_imgPicture, iconKey, 64,64);
                break;
            }
        }
    }

    private void SetTexts()
    {
        // Picks one of two localized button labels, depending on whether the character is already
        // in the list of friend requests awaiting confirmation.
        int ment = SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList.IsExistFriend(_characterSeq)?920268003: 920268002;
        for (int i=0; i<_otherCharacterInfos.Length;i++)
        {
            if (_otherCharacterInfos[i]._CharacterSeq == _characterSeq)
            {
                // The guild name replaces the character name when it is non-empty. There is no
                // break, so the last matching entry decides the text.
                if (string.IsNullOrEmpty(_otherCharacterInfos[i]._GuildName))
                {
                    _txtSNSName.Text = _otherCharacterInfos[i]._Name;
                }
                else
                {
                    _txtSNSName.Text = _otherCharacterInfos[i]._GuildName;
                }
            }
        }

        // A VIP level of 0 is shown as "00"; other levels are shown as plain numbers.
        _txtVip.Text = _vip == 0 ? "00":_vip.ToString();
        _txtRequestFriend.Text = LocalizationUtil.GetMent(ment);         
    }

    private void SetButton()
    {
        bool selectCharacterExist = SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.IsExistFriend(_characterSeq);
        bool selectUserIsMe = SingletonBase<GameInfo>.Instance._userInfo._Sequence == _userSeq;

        // A request is possible only if the character is not already a friend and the profile is
        // not the local user's own.
        if (selectCharacterExist == false && selectUserIsMe == false)
        {
            _btnRequestFriend.controlIsEnabled = true;
        }
        else
        {
            _btnRequestFriend.controlIsEnabled = false;
        }
    }

    private void SetSlots()
    {
        for(int i=0; i<_otherCharacterInfos.Length; i++)
        {
            // Adds one slot per character in list order. The selected and representative flags can
            // both apply to the same slot.
            UIOtherPlayerCharactersInfoSlotBase slot = InsertSlot(_otherCharacterInfos[i]);

            if (_otherCharacterInfos[i]._CharacterSeq == _characterSeq)
            {
                slot.SetActiveSelectLine(true);
            }
			if (_otherCharacterInfos [i]._CharacterSeq == _representSeq)
			{
				slot.SetRepresent (true);
			}
        }
    }

    private UIOtherPlayerCharactersInfoSlotBase InsertSlot(OtherCharacterInfo info)
    {
        // Creates a new slot root inside the scroll list for every character and fills its empty
        // slot.
        UIOtherPlayerCharactersInfoSlotRoot slotRoot = UIOtherPlayerCharactersInfoSlotRoot.Create(_scrList);
        UIOtherPlayerCharactersInfoSlotBase slotBase = slotRoot.GetEmptySlot();

        slotBase.InsertSlot(info);

        return slotBase;
    }

    protected void OnClickVIP(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
    }

    protected void OnClickRequestFriend(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform);
		PlayUISound(UIConstants.UISound.button_basic);

		// Sends the request for the selected character.
		SingletonGameObjectBase<FriendManager>.Instance.RequestFriendship(_characterSeq);
    }
}
