/*
 * Runs the screen that extracts soul stones from one equipment item. Create builds the container,
 * SetChild binds the child widgets, and Setup adds the title and bag, sets the texts, picks a
 * starting state and opens the screen. All display changes go through ChangeState and then
 * SetState. TargetSelect clears the target. TargetSet loads the item by serial and shows its soul
 * stone yield, and falls back to TargetSelect if the item is missing or yields nothing. The static
 * Call methods find the open container by its default name, so other code can drive it without
 * holding a reference.
 */
using UnityEngine;

public class UIEquipExtract : UIContainerBase
{
    #region 멤버변수
    protected BTButton			_btnOutBg = null;

    // Buttom
    protected UIButton			_btnExtract = null;
    protected SpriteText		_txtExtract = null;

    // Soul stone Info
    protected BTButton			_btnResultBg = null;
    protected PackedSprite		_imgSoulStoneTxtBg = null;
    protected SpriteText		_txtSoulStone = null;
    protected PackedSprite		_imgAmountBg = null;
    protected PackedSprite		_imgSoulStone = null;
    protected SpriteText		_txtSoulStoneAmount = null;

    // Target Equip
    protected BTButton			_btnTargetBg = null;
    protected PackedSprite		_imgTargetTxtBg = null;
    protected SpriteText		_txtTarget = null;
    protected SpriteText		_txtTip = null;
    protected UIButton			_btnTarget = null;
    /// <summary>
    /// Created in SetChild under _btnTarget and shows the chosen item, then cleared when the state
    /// returns to TargetSelect.
    /// </summary>
    private UIItem				_uiItem = null;
    protected PackedSprite		_imgTargetState = null;

    // Out Equip
    protected PackedSprite		_imgOutput = null;

    // UI Container
    protected UICommonBase		_uiTitle = null;
    /// <summary>
    /// Created once in Setup. SetState passes it the current target serial through SetExtractItem
    /// and refreshes it.
    /// </summary>
    public UIBag				_uiBag = null;

    /// <summary>
    /// When true, Setup ignores any serial it is given and starts in TargetSelect.
    /// </summary>
    public bool					_isDungeon = false;
    /// <summary>
    /// Empty while in TargetSelect. In TargetSet it is looked up against the hero's items.
    /// </summary>
    public string				_targetItemSerial = string.Empty;
    /// <summary>
    /// Starts at None so that the first ChangeState call in Setup always differs from it and runs
    /// SetState.
    /// </summary>
    public ExtractState			_curState = ExtractState.None;

    /// <summary>
    /// Set when Refresh runs while the object is inactive. OnEnable then performs that refresh once
    /// and clears the flag.
    /// </summary>
    protected bool				_isRefresh = false;
    #endregion 멤버변수

    protected override void SetActivatedInputBack()
    {
        // Lets this container take the back input, which OnInputBack answers by closing the
        // screen.
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    protected override void CloseProccess()
    {
        if (null != _uiTitle)
        {
            _uiTitle.Close();
        }

        // Releases the ItemManager extract controller that OnClickExtract uses, then destroys this
        // container under its registered name.
        SingletonBase<ItemManager>.Instance.ReleaseEquipExtractController();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public static string GetDefaultName()
    {
        return "UIEquipExtract";
    }

    public static UIEquipExtract Create(string serial, bool isDungeon = true)
    {
        // Registers the container under the default name, which is the same name the static Call
        // methods use to find it.
        UIEquipExtract uiConfirm = UIContainerBase.Create<UIEquipExtract>(UIEquipExtract.GetDefaultName(), 4322);
        uiConfirm.Setup(serial, isDungeon);

        return uiConfirm;
    }

    #region 초기화
    protected override void SetChild()
    {
        base.SetChild();

        // Each lookup searches under a transform found earlier, so parents must be bound before
        // their children.
        _btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBg");

        _btnExtract = UIContainerRoot.AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnExtract", OnClickExtract);
        _txtExtract = UIContainerRoot.FindChildComponent<SpriteText>(_btnExtract.transform, "_txtExtract");

        // Soul stone Info
        _btnResultBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnResultBg");
        _imgSoulStoneTxtBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnResultBg.transform, "_imgSoulStoneTxtBg");
        _txtSoulStone = UIContainerRoot.FindChildComponent<SpriteText>(_imgSoulStoneTxtBg.transform, "_txtSoulStone");
        _imgAmountBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnResultBg.transform, "_imgAmountBg");
        _imgSoulStone = UIContainerRoot.FindChildComponent<PackedSprite>(_imgAmountBg.transform, "_imgSoulStone");
        _txtSoulStoneAmount = UIContainerRoot.FindChildComponent<SpriteText>(_imgAmountBg.transform, "_txtSoulStoneAmount");

        // Target Equip
        _btnTargetBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnTargetBg");
        _imgTargetTxtBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnTargetBg.transform, "_imgTargetTxtBg");
        _txtTarget = UIContainerRoot.FindChildComponent<SpriteText>(_imgTargetTxtBg.transform, "_txtTarget");
        _txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_btnTargetBg.transform, "_txtTip");
        _btnTarget = UIContainerRoot.AddInputDelegate<UIButton>(_btnTargetBg.transform, "_btnTarget", OnClickTarget);
        // Places the item view at zero offset under the target button so it shows inside that
        // button.
        _uiItem = UIItem.Create(_btnTarget.transform, Vector2.zero);
        _imgTargetState = UIContainerRoot.FindChildComponent<PackedSprite>(_btnTarget.transform, "_imgTargetState");

        // Out Equip
        _imgOutput = UIContainerRoot.FindChildComponent<PackedSprite>(_btnOutBg.transform, "_imgOutput");
    }

    public void Setup(string serial, bool isDungeon)
    {
        // The title and bag are created only if missing, so calling Setup again on the same
        // instance adds no duplicates.
        if (null == _uiTitle)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipExtract);
        }

        if (null == _uiBag)
        {
            _uiBag = UIBag.Create(transform, UIBag.BagState.UIEquipExtract, InventoryCategory.Equip);
        }

        _txtTarget.Text = LocalizationUtil.GetMent(920278802);     // 대상 장비
        _txtTip.Text = LocalizationUtil.GetMent(920278803);        // 가방에서 장비를 선택해주세요
        _txtSoulStone.Text = LocalizationUtil.GetMent(920278804);  // 영혼석
        _txtExtract.Text = LocalizationUtil.GetMent(920278805);    // 추출

        // Resetting to None makes the ChangeState call below run SetState even if this instance
        // was already in that state.
        _curState = ExtractState.None;
        _isDungeon = isDungeon;

        // For example, serial "A" with isDungeon false starts in TargetSet with "A". An empty
        // serial, or isDungeon true, starts in TargetSelect.
        if(string.IsNullOrEmpty(serial) == false && _isDungeon == false)
        {
            _targetItemSerial = serial;
            ChangeState(ExtractState.TargetSet);
        }
        else
        {
            ChangeState(ExtractState.TargetSelect);
        }

        Open();
    }
    #endregion 초기화

    #region State
    /// <summary>
    /// SetState has cases only for TargetSelect and TargetSet. Any other value leaves the display
    /// unchanged.
    /// </summary>
    public enum ExtractState
    {
        None = 0,
        TargetSelect,
        TargetSet,
        Extract
    }

    public static void CallChangeState(ExtractState extractState)
    {
        // Does nothing if no container has this name or if it is not a UIEquipExtract.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIEquipExtract.GetDefaultName()))
        {
            UIEquipExtract uiEquipExtract = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIEquipExtract.GetDefaultName()) as UIEquipExtract;
            if (null != uiEquipExtract)
            {
                uiEquipExtract.ChangeState(extractState);
            }
        }
    }

    public void ChangeState(ExtractState extractState, bool isDirect = false)
    {
        // isDirect forces SetState to run even when the state is unchanged. SetTargetEquip relies
        // on this so a new item chosen while already in TargetSet is reloaded.
        if (_curState != extractState || isDirect == true)
        {
            _curState = extractState;

            SetState();
        }
    }

    public void SetState()
    {
        switch (_curState)
        {
            case ExtractState.TargetSelect:
                _uiItem.Clear();
                // The serial is cleared before it is passed to the bag, so the bag is left with no
                // extract item. The button is disabled and the yield shows animation "1" with
                // amount 0.
                _targetItemSerial = string.Empty;
                _uiBag.CloseToolTip();
                _uiBag.SetExtractItem(_targetItemSerial);

                _btnExtract.controlIsEnabled = false;
                _imgTargetState.gameObject.SetActive(false);

                _imgSoulStone.PlayAnim("1");
                _txtSoulStoneAmount.Text = "0";

                _uiBag.Refresh();
                break;
            case ExtractState.TargetSet:
                _uiBag.CloseToolTip();
                _uiBag.SetExtractItem(_targetItemSerial);

                _btnExtract.controlIsEnabled = true;
                _imgTargetState.gameObject.SetActive(true);

                ItemBase tableItem;
                // Looks up the item by the hero's sequence and the target serial. A null result
                // means there is nothing to show.
                tableItem = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _targetItemSerial);
                if (tableItem != null)
                {
                    _uiItem.SetData(tableItem);

                    int soulStoneTableID = tableItem._ItemTableInfo.GetItem;
                    int soulStoneCount = tableItem._ItemTableInfo.GetItemCount;

                    // Both the table ID and the count must be positive to count as a yield. For
                    // example, a count of 1500 is shown as "1,500" by the N0 format, which follows
                    // the current culture.
                    if (soulStoneTableID > 0 && soulStoneCount > 0)
                    {
                        _imgSoulStone.PlayAnim("0");
                        _txtSoulStoneAmount.Text = soulStoneCount.ToString("N0");

                        _uiBag.Refresh();
                    }
                    else
                    {
                        // The nested ChangeState switches to TargetSelect and runs its case, which
                        // clears the serial and the item view and refreshes the bag.
                        ChangeState(ExtractState.TargetSelect);
                    }
                }
                else
                {
                    ChangeState(ExtractState.TargetSelect);
                }

                break;
        }
    }
    #endregion State

    #region Event
    protected void OnClickExtract(ref POINTER_INFO ptr)
    {
        // Only tap events act, and extraction is requested only in TargetSet. In TargetSelect the
        // button is also disabled.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            switch (_curState)
            {
                case ExtractState.TargetSet:
                    SingletonBase<ItemManager>.Instance._EquipExtractController.TryExtract(_targetItemSerial);
                    break;
            }
        }
    }

    protected void OnClickTarget(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            switch (_curState)
            {
                case ExtractState.TargetSet:
                    // 장비 재설정
                    UISystemPopUp.Show(new SystemPopupInfo(920878010, delegate ()
                    { 
                        CallChangeState(ExtractState.TargetSelect); 
                    }), false);
                    break;
            }
        }
    }

    /// <summary>
    /// Entry point for other code to pick the target item on whichever instance is open.
    /// </summary>
    public static void CallSetTargetEquip(string itemSerial)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIEquipExtract.GetDefaultName()))
        {
            UIEquipExtract uiEquipExtract = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIEquipExtract.GetDefaultName()) as UIEquipExtract;
            if (null != uiEquipExtract)
            {
                uiEquipExtract.SetTargetEquip(itemSerial);
            }
        }
    }

    public void SetTargetEquip(string itemSerial)
    {
        _targetItemSerial = itemSerial;
        // Uses isDirect so that the item and yield reload even if the state is already TargetSet.
        ChangeState(ExtractState.TargetSet, true);
    }
    #endregion Event

    #region Refresh
    void OnEnable()
    {
        // Runs a refresh that was deferred while the object was inactive, then clears the flag so
        // it does not run again.
        if (_isRefresh == true)
        {
            Refresh();
            _isRefresh = false;
        }
    }

    public override void Refresh()
    {
        // While inactive, the refresh is only marked for OnEnable.
        if (transform.gameObject.activeInHierarchy == true)
        {
            base.Refresh();

            if (null != _uiBag)
            {
                _uiBag.Refresh();
            }

            // Applies the current state again. In TargetSet this looks the item up once more, so
            // if it can no longer be found the screen falls back to TargetSelect.
            SetState();
        }
        else
        {
            _isRefresh = true;
        }
    }
    #endregion

    #region 기능
    /// <summary>
    /// Entry point for reporting a completed extraction to the open screen.
    /// </summary>
    public static void CallSuccessExtract()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIEquipExtract.GetDefaultName()))
        {
            UIEquipExtract uiEquipExtract = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIEquipExtract.GetDefaultName()) as UIEquipExtract;
            if (null != uiEquipExtract)
            {
                uiEquipExtract.SuccessExtract();
            }
        }
    }

    public void SuccessExtract()
    {
        // Plays the completion sound and shows the fade-out popup. It does not change the state
        // itself.
        PlayUISound(UIConstants.UISound.effect_questcomplete);

        UISystemFadeOutPopUp.Confirm(920878012);  // 영혼석 획득!
    }
    #endregion
}
