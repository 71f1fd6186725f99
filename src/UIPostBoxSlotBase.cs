/*
 * Fills one post box row from a PostInfo and lets the player claim it. InsertSlot stores the post
 * and enables the pooled child prefab, and SetChildObject finds the child's widgets while Reset
 * clears them. Initialize then runs SetInfo, which writes the title, contents, remaining time,
 * reward image and NPC picture, and picks a claim handler by post type into _getAction. OnClickGet
 * runs that handler once per tap. Handlers that refuse the claim put themselves back into
 * _getAction, and accepted claims go to PostManager.AcceptPost through GetResult.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIPostBoxSlotBase : UILItemChildContainerBase
{
	protected UIPostBoxSlot _uiRoot;
    protected BTButton _imgBg;
    protected BTButton _imgContentsBg;
    protected SpriteText _txtTitle;
    protected SpriteText _txtContents;
    protected SpriteText _txtRemainTime;
    protected PackedSprite _imgPictureBg;
    protected SimpleSprite _imgPicture;
    private UIItem _uiItem;
    protected UIButton _btnGet;
    protected SpriteText _txtGet;

    private PostInfo _info;
	
	public PostInfo _Info {
		get {
			return _info;
		}
	}
    /// <summary>
    /// Claim handler armed for the current post; while it is null a tap does nothing. OnClickGet
    /// clears it before running it, so a handler must reassign it to allow another try.
    /// </summary>
    private System.Action _getAction;

    public UIPostBoxSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {}

    /// <summary>
    /// Hands the child's UIPostBoxSlot back to the pool under the type-name key that
    /// GetChildResource reads, so a later slot can reuse it, then releases its path key.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UIPostBoxSlot>();
        }

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIPostBoxSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }

    }

    protected override int GetChildObjectPathKey()
    {
        return UIPostBoxSlot.GetPrefabPathKey();
    }

    /// <summary>
    /// Reuses a pooled prefab if there is one; the as-cast gives null when the pool yields nothing
    /// or an object of another type.
    /// </summary>
    protected override GameObject GetChildResource()
    {
        UIPostBoxSlot uiSlot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIPostBoxSlot).ToString()) as UIPostBoxSlot;
        if (uiSlot == null)
        {
            return null;
        }

        return uiSlot.gameObject;
    }

    protected override void SetChildObject()
    {
        if (_child != null)
        {
            _uiRoot = _child.GetComponent<UIPostBoxSlot>();
			
			// Lookups are chained, and each widget is searched under a parent found earlier. A
			// node renamed or moved in the prefab therefore breaks every lookup beneath it.
			_imgBg = UIContainerRoot.FindChildComponent<BTButton>(_child.transform, "_imgBg");
            _imgContentsBg = UIContainerRoot.FindChildComponent<BTButton>(_imgBg.transform, "_imgContentsBg");
            _txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_imgContentsBg.transform, "_txtTitle");
            _txtContents = UIContainerRoot.FindChildComponent<SpriteText>(_imgContentsBg.transform, "_txtContents");
            Transform tm = UIContainerRoot.FindChildComponent<Transform>(_imgBg.transform, "_slotItem");
            _uiItem = UIContainerRoot.FindChildComponent<UIItem>(tm, "UIItem");
            // A prefab without a UIItem under _slotItem gets one created at runtime and registered
            // with the row root.
            if (_uiItem == null)
            {
                _uiItem = UIItem.Create(tm, Vector2.zero, 1f);
                _uiLitemRoot.AddChildren(_uiItem.gameObject);
            }    

            _imgPictureBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgPictureBg");
            _imgPicture = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgPictureBg.transform, "_imgPicture");
            _txtRemainTime = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtRemainTime");
            _btnGet = UIContainerRoot.FindChildComponent<UIButton>(_imgBg.transform, "_btnGet");
            _txtGet = UIContainerRoot.FindChildComponent<SpriteText>(_btnGet.transform, "_txtGet");

            // Clears whatever the pooled child showed for its previous post.
            Reset();
        }
    }
    /// <summary>
    /// Removing the delegate before adding it keeps exactly one OnClickGet registered when a reused
    /// child passes through SetChildObject again. The picture is hidden here and is only shown
    /// again after a successful load in SetPicture.
    /// </summary>
    protected virtual void Reset() {
        if (_child != null) {
            _txtGet.Text = _txtRemainTime.Text = _txtContents.Text = _txtTitle.Text = string.Empty;
            _getAction = null;
            _imgPicture.gameObject.SetActive(false);
            _btnGet.RemoveInputDelegate(OnClickGet);
            _btnGet.SetInputDelegate(OnClickGet);
        }
    }

    /// <summary>
    /// Does nothing until InsertSlot has stored a post, so an enabled slot without data stays
    /// blank.
    /// </summary>
    protected override void Initialize()
    {
		if(_info != null)
		{
        	SetInfo();
		}
    }
	
	/// <summary>
	/// _info has to be set before EnableChildObject so that Initialize has a post to show. The
	/// row's clip rect is then refreshed for the new content.
	/// </summary>
	public virtual void InsertSlot(PostInfo info)
	{
		_isInit = true;
		_info = info;
		EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
	}

    #region Set
    private void SetInfo() {
        _txtGet.Text = LocalizationUtil.GetMent(920262002);        //@0 받기
        // The replacement values are applied to subject and contents in one call. The result is
        // read back by position: index 0 is the subject and index 1 is the contents.
        String[] replace = _info._MentReplaceValues;
        String szSubject = LocalizationUtil.GetSubTitle(_info._MentCode);     //@명칭 @보상명칭
        String szContent = LocalizationUtil.GetMent(_info._MentCode);      //@상점구입,@목표달성,@보상
        if (replace != null && replace.Length >= 0) {
            Constants.StringReplace replacer = new Constants.StringReplace();
            String[] modifiedTexts = replacer.ChangeOriTexts(new String[] { szSubject, szContent }, replace);
            szSubject = modifiedTexts[0];
            szContent = modifiedTexts[1];
        }

        _txtTitle.Text = szSubject;
        _txtContents.Text = szContent;
        SetRemainTime();
        // Custom mail sets no _getAction here, so tapping get does nothing for it.
        switch (_info._Type)
        {
            // Each currency type listed here also needs an image case in SetMoneyInfo; without one
            // it shows no icon but can still be claimed.
            case PostInfo.KindType.FreeCash_Gem:
            case PostInfo.KindType.Gold:
            case PostInfo.KindType.FreeStammina:
            case PostInfo.KindType.DungeonSkip:
            case PostInfo.KindType.FairyPowder:
            case PostInfo.KindType.LuxuryFairyPowder:
            case PostInfo.KindType.HeroCoin:
            case PostInfo.KindType.AsyncPVP_LeagueCoin:
            case PostInfo.KindType.AsyncPVP_StealCoin:
            case PostInfo.KindType.GuildCoin:
                SetMoneyInfo();
                break;
            case PostInfo.KindType.Item_Equip:
            case PostInfo.KindType.Item_Piece:
            case PostInfo.KindType.Item_Material:
            case PostInfo.KindType.Item_Consumable:
                SetItemInfo();
                break;
            case PostInfo.KindType.Shop_RandomBox_Rune:
                    SetRune();
                break;
            case PostInfo.KindType.Shop_RandomBox_Pet:
                SetPetInfo();
                break;
            case PostInfo.KindType.Costume:
                SetCostumeInfo();
                break;
            case PostInfo.KindType.Custom:
                break;
            default:
                break;
        }
        // The NPC picture is set for every post type, after the reward data.
        SetPicture();
    }

    /// <summary>
    /// _LimitTime is read as Unix seconds and compared with DateTime.UtcNow.
    /// </summary>
    private void SetRemainTime() {
        // The text is the localized prefix, a newline, then the count in the largest unit that
        // fits, truncated. For example, 90000 seconds left is 1.04 days and shows 1 day, and 9000
        // seconds left is 2.5 hours and shows 2 hours.
        string szTime = LocalizationUtil.GetMent(920262008);
        szTime += '\n';
        DateTime unixTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        DateTime remainDate = unixTime.AddSeconds(_info._LimitTime);
        TimeSpan consumeTime = remainDate.Subtract(DateTime.UtcNow);
        if(1.0f <= consumeTime.TotalDays) {
            string DayUnit = LocalizationUtil.GetMent(920262005);
            _txtRemainTime.Text = szTime + (int)consumeTime.TotalDays + DayUnit;
        }
        else if(1.0f <= consumeTime.TotalHours) {
            string HourUnit = LocalizationUtil.GetMent(920262006);
            _txtRemainTime.Text = szTime + (int)consumeTime.TotalHours + HourUnit;
        }
        else if(0 <= consumeTime.TotalMinutes) {
            string MinuteUnit = LocalizationUtil.GetMent(920262007);
            // With under one minute left, 0 minutes is shown as 1, so a live post never reads 0.
            _txtRemainTime.Text = szTime + (((int)consumeTime.TotalMinutes) == 0 ? 1 : (int)consumeTime.TotalMinutes)  + MinuteUnit;
        }
        else {
            // Past the limit time the text keeps its previous value and only an error is logged.
            Debug.LogError("time over post?");
        }

    }

    /// <summary>
    /// Chooses the reward icon for each currency type, and both PvP coin types share one icon. A
    /// type with no case leaves the UIItem unchanged, and SetMoney arms GetMoney for every
    /// currency.
    /// </summary>
    private void SetMoneyInfo() {
        switch (_info._Type) {
            case PostInfo.KindType.Gold: SetItemImage(150021); break;                                       // 골드
            case PostInfo.KindType.FreeCash_Gem: SetItemImage(150022); break;                                // 젬
            case PostInfo.KindType.HeroCoin: SetItemImage(150026); break;                                    // 우정 포인트
            case PostInfo.KindType.GuildCoin: SetItemImage(880033); break;                                    // 길드 코인
            case PostInfo.KindType.FreeStammina: SetItemImage(160003); break;                                // 자유 스테미나
            case PostInfo.KindType.FairyPowder: SetItemImage(160004); break;                                 // 일반 요정 가루
            case PostInfo.KindType.LuxuryFairyPowder: SetItemImage(880035); break;                            // 고급 요정 가루
            case PostInfo.KindType.AsyncPVP_LeagueCoin:
            case PostInfo.KindType.AsyncPVP_StealCoin: SetItemImage(880031); break;                          // 도적단 창고 아이템명, 비동기 리그 보상, 불러일으키는 두루마리
            case PostInfo.KindType.DungeonSkip: SetItemImage(880036); break;
        }
        SetMoney();
    }
    private void SetItemInfo() {
        // A SortType of zero or below, or a sort type other than the three handled, arms no
        // handler, so tapping get does nothing for that post.
        int type = ItemTableInfo.GetItemInfo(_info._ItemCode).SortType;
        if (type <= 0) return;
        switch ((Constants.ItemSortType)type) {
            case Constants.ItemSortType.Equip: SetEquipItem(); break;
            case Constants.ItemSortType.Consumable: SetCommonItem(); break;
            case Constants.ItemSortType.Material: SetMaterialItem(); break;
        }
    }
    private void SetPetInfo() {
        // The icon key is read from the DataTable row of the post's _Code, not from its item code.
        int itemPath = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_info._Code, "icon_img_key");
        SetItemImage(itemPath);
        _getAction = new System.Action(GetPet);
    }
    private void SetCostumeInfo() {
        int itemPath = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_info._Code, "post_img");
        SetItemImage(itemPath);
        _getAction = new System.Action(GetCostume);
    }
    private void SetCostumeSetInfo() {
        int itemPath = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_info._Code, "post_img");
        SetItemImage(itemPath);
        _getAction = new System.Action(GetCostumeSet);
    }
    /// <summary>
    /// The int overload shows the post's _Amount next to the icon. The ItemBase overload takes its
    /// amount from the item the caller built.
    /// </summary>
    private void SetItemImage(int pathKey) {
        _uiItem.SetData(pathKey, _info._Amount);
    }
    private void SetItemImage(ItemBase item) {
        _uiItem.SetData(item);
    }

    private void SetMoney() {
        _getAction = new System.Action(GetMoney);
    }
    private void SetEquipItem() {
        ItemBase item = new ItemBase(_info._ItemCode, _info._Amount);
        SetItemImage(item);
        _getAction = new System.Action(GetEquipItem);
    }
    private void SetCommonItem() {
        ItemBase item = new ItemBase(_info._ItemCode, _info._Amount);
        SetItemImage(item);
        _getAction = new System.Action(GetCommonItem);
    }
    private void SetMaterialItem() {
        ItemBase item = new ItemBase(_info._ItemCode, _info._Amount);
        SetItemImage(item);
        _getAction = new System.Action(GetMaterialItem);
    }
    private void SetRune() {
        _getAction = new System.Action(GetRune);
    }

    /// <summary>
    /// The picture takes two table lookups: the post's _Code row gives npc_code, and that row gives
    /// icon_thumbnail_key. A missing column or a key of zero or below leaves the picture hidden.
    /// The sprite loads at 88 by 88 and is shown, with a clip refresh, only when the load callback
    /// reports success.
    /// </summary>
    private void SetPicture() {
        if (_imgPicture != null) {
            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_info._Code, "npc_code")) {
                int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_info._Code, "npc_code");
                if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(npcCode, "icon_thumbnail_key")) {
                    int npc_pic_key = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(npcCode, "icon_thumbnail_key");
                    if (0 < npc_pic_key) {
                        _uiRoot.ChangeSimpleSprite(_imgPicture, npc_pic_key, 88, 88, false, delegate(bool obj) {
                            if (obj){
                                _imgPicture.gameObject.SetActive(true);
                                _uiLitemRoot.RefreshClipedRect();
                            }
                        }, true);
                    }

                }
            }
        }
        else {
            _imgPicture.gameObject.SetActive(false);
        }
    }
    #endregion
    #region Get
    private void GetMoney() {
        // Stamina claims are capped by the value column of a DataTable row, cast to int. With a
        // cap of 10: holding 10 tickets refuses and re-arms; 8 tickets plus 5 asks for
        // confirmation because 13 exceeds 10; 8 plus 2 is accepted at once.
        if(_info._Type == PostInfo.KindType.FreeStammina) { // 스테미너 일경우 최대수치 넘으면 안받기
            StaminaInfo stamina = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina;
            int ticketCount = stamina._TicketCount;
            float maxCount = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800401010, "value");
            if(ticketCount >= (int)maxCount) {
                UISystemFadeOutPopUp.Warning(920854304);
                _getAction = new System.Action(GetMoney);
            }
            else if(ticketCount + _info._Amount > (int)maxCount) {
                // OK accepts the whole amount, and Cancel re-arms the handler so the player can
                // tap again.
                UISystemPopUp.Show(new SystemPopupInfo(920854305, delegate { GetResult(true, null); }, delegate { _getAction = new System.Action(GetMoney); }, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel));
            }
            else {
                GetResult(true, null);
            }
        }
        else {
            GetResult(true, null);
        }
    }
    /// <summary>
    /// A true result from the inventory check counts as a refusal. The handler is re-armed instead
    /// of claiming.
    /// </summary>
    private void GetEquipItem() {
        if(SingletonBase<ItemManager>.Instance.CheckEquipInvenAmount(_info._Amount)) {
            _getAction = new System.Action(GetEquipItem);
        }
        else {
            GetResult(true, null);
        }
    }
    /// <summary>
    /// Same pattern as GetEquipItem, but it checks the consumable inventory for this item code and
    /// amount.
    /// </summary>
    private void GetCommonItem() {
        if(SingletonBase<ItemManager>.Instance.CheckExpendInvenAndFullAmount(_info._ItemCode, _info._Amount)) {
            _getAction = new System.Action(GetCommonItem);
        }
        else {
            GetResult(true, null);
        }
    }
    /// <summary>
    /// Materials use the same inventory check as consumables.
    /// </summary>
    private void GetMaterialItem() {
        if(SingletonBase<ItemManager>.Instance.CheckExpendInvenAndFullAmount(_info._ItemCode, _info._Amount)) {
            _getAction = new System.Action(GetMaterialItem);
        }
        else {
            GetResult(true, null);
        }
    }

    /// <summary>
    /// After acceptance, the hero's pet list in PetManager is removed and requested again. The
    /// pet-purchase achievement is then updated with the count from that new list, and isSuccess is
    /// not checked.
    /// </summary>
    private void GetPet() {
        GetResult(true, delegate(bool isSuccess) {
            {
                SingletonGameObjectBase<PetManager>.Instance.RemovePetList(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
                ProtocolManager.Instance.petProtocol.RequestPetInvenList(delegate(bool res) {
                        int petCount = SingletonGameObjectBase<PetManager>.Instance.GetPetCount();
                        SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.PetBuyCount, petCount);
                });
            }
        });
    }

    private void GetRune() {
        bool bIsInvenFull = false;
        RuneConstant.RuneRank rank = RuneConstant.RuneRank.D;
        int runeCount = 0;
        // Each known box code maps to a rank and a count for the capacity check; for example,
        // 250410102 means 10 C-rank runes. Any other code is accepted without a check.
        switch (this._Info._ItemCode) {
            case 250410001:
                rank = RuneConstant.RuneRank.D;
                runeCount = 1;
                break;
            case 250410002:
                rank = RuneConstant.RuneRank.D;
                runeCount = 10;
                break;
            case 250410101:
                rank = RuneConstant.RuneRank.C;
                runeCount = 1;
                break;
            case 250410102:
                rank = RuneConstant.RuneRank.C;
                runeCount = 10;
                break;
            case 250410201:
                rank = RuneConstant.RuneRank.B;
                runeCount = 1;
                break;
            case 250410202:
                rank = RuneConstant.RuneRank.B;
                runeCount = 10;
                break;
            default:
                GetResult(true, delegate(bool isSuccess) { });
                return;
        }
        bIsInvenFull = !SingletonBase<RuneManager>.Instance.IsEnoughRuneInven(rank, runeCount);

        // When the rune inventory cannot take the runes, a warning is shown and the claim is
        // skipped.
        if (bIsInvenFull) {
            UISystemFadeOutPopUp.Warning(920854104);
            return;
        }

        GetResult(true, delegate(bool isSuccess) { });
    }

    private void GetRandomBox() {
    }
    private void GetCostume() {
        CostumeItemBase costumeItem = new CostumeItemBase(_info._Code);
        if (costumeItem == null) {
            Debug.LogError("costume is null");
            return;
        }
        // The costume's required class must equal the hero's class. Otherwise a popup is shown and
        // the handler is re-armed.
        if(ItemTableInfo.GetItemInfo(costumeItem._ItemCode).NeedClassInt != SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode) {
            UISystemPopUp.Show(new SystemPopupInfo(920881005, null, UISystemPopUp.ButtonTextCode.OK));
            _getAction = new System.Action(GetCostume);
            return;
        }
        GetResult(true, null);
    }
    private void GetCostumeSet() {
        List<CostumeItemBase> costumeItems = new List<CostumeItemBase>();
        // The set's costume codes are a comma-separated list in the get_costume_check column, so
        // "101,102" gives two costumes. An empty value or any entry that fails to parse logs an
        // error and stops without claiming.
        string oriCostumeCodes = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_info._Code, "get_costume_check");
        if (string.IsNullOrEmpty(oriCostumeCodes)) {
            Debug.LogError("oriCostumeCodes is null or empty");
            return;
        }
        string[] strCostumeCodes = oriCostumeCodes.Split(',');
        for (int i = 0; i < strCostumeCodes.Length; ++i) {
            int itemCode = 0;
            if (!int.TryParse(strCostumeCodes[i], out itemCode)) {
                Debug.LogError("parse error ! strCostumeCodes[i] is " + strCostumeCodes[i]);
                return;
            }
            CostumeItemBase tmp = new CostumeItemBase(itemCode);
            costumeItems.Add(tmp);
        }

        // Every costume in the set must match the hero's class; the first mismatch stops the claim
        // and re-arms the handler.
        for(int i = 0; i < costumeItems.Count; ++i) {
            if (costumeItems[i] == null) {
                Debug.LogError("costumeItems[i] is null");
                return;
            }
            if (ItemTableInfo.GetItemInfo(costumeItems[i]._ItemCode).NeedClassInt != SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode) {
                UISystemPopUp.Show(new SystemPopupInfo(920881005, null, UISystemPopUp.ButtonTextCode.OK));
                _getAction = new System.Action(GetCostumeSet);
                return;
            }
        }
        GetResult(true, null);
    }

    /// <summary>
    /// Only an isSuccess of true sends AcceptPost with the post's sequence, and callback is passed
    /// on to it.
    /// </summary>
    private void GetResult(bool isSuccess, System.Action<bool> callback = null) {
        if (isSuccess) {
            SingletonGameObjectBase<PostManager>.Instance.AcceptPost(_info._PostSeq, callback);
        }
    }
    #endregion
   
	/// <summary>
	/// Only taps count. Other pointers are detargeted, and the click animation and sound play even
	/// when no handler is armed.
	/// </summary>
	protected void OnClickGet(ref POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            if (_getAction != null) {
                // The handler is cleared before it runs, so repeated taps during a popup or
                // request do nothing; handlers that refuse set it again.
                System.Action tmpAction = _getAction;
                _getAction = null;
                tmpAction();
            }
		}
	}
}
