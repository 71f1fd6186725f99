/*
 * Shows the runes equipped on one rune page as previews inside a row of slot buttons, with a
 * scrolling list of the summed option values and buttons to step between pages. Setup fills the
 * texts, places the panel and calls SetRunePage, which rebuilds the runes, the option list and the
 * slot states through Reset. A slot tap checks the page's level and purchase gates, then opens an
 * equip or unequip popup depending on _actionType. The popup callbacks send protocol requests and
 * refresh the view. _currentRunePage, _actionRune, _actionUIRune, _actionType, _selectedSlotIndex
 * and _uiRunePopup carry the in-progress action between the tap, the popup and the server
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slot buttons are indexed per page from 0 to _RuneMaxSlotCount - 1. Rune and protocol calls use a
/// global slot index, which is (page - 1) * _RuneMaxSlotCount + local index.
/// </summary>
public class UIRuneEquipInfo : UIContainerBase
{

    #region layout
    protected BTButton      _imgBg;
    protected PackedSprite       _imgFrame1;
    protected BTButton         _imgInBg;

	protected PackedSprite        _imgTitle;
    protected SpriteText          _txtTitle;

    protected PackedSprite        _imgRuneSlot;
    protected SpriteText          _txtNotice;
    
    protected PackedSprite        _imgRuneStatus;
    protected SpriteText          _txtRuneStatus;

    protected PackedSprite        _imgRunePageBg;
    protected SpriteText          _txtRunePage;
    protected UIButton            _btnRunePagePrev;
    protected UIButton            _btnRunePageNext;

    protected PackedSprite        _imgRuneNeedLv;
    protected SpriteText          _txtRuneNeedLv;
    #endregion

    /// <summary>
    /// Suffix that makes the names of equipped-rune previews, as UIRune.GetDefaultName() + "_equip"
    /// + rune sequence. CreateUIRune, DestroyRune and DestroyUIRunesFromChangePage all build or
    /// look up that same name, so they must keep using this one value.
    /// </summary>
    private static readonly string _EquipUIRuneSeparator = "_equip";

    /// <summary>
    /// One entry per slot button on the current page, allocated in SetChild with _RuneMaxSlotCount
    /// entries.
    /// </summary>
    private Slot[]   _slots;

    /// <summary>
    /// The last popup opened by this panel. Close does not clear it, so Reset and ResetRune later
    /// test the type of that popup even after it has closed.
    /// </summary>
    UIRuneInvenPopup _uiRunePopup;
    /// <summary>
    /// Rune being equipped, or the equipped rune the player tapped. ResetActionRune sets it to
    /// null, and UnEquipActionRune does nothing while it is null.
    /// </summary>
    private Rune    _actionRune;
    /// <summary>
    /// Preview or outlined UIRune that belongs to _actionRune. UnEquipActionRune closes it.
    /// ResetActionRune only drops the reference.
    /// </summary>
    private UIRune  _actionUIRune;
    /// <summary>
    /// Set from outside through SetActionType. On a slot tap, Equip leads to AskEquip and None
    /// leads to AskUnEquip.
    /// </summary>
    ActionType      _actionType;
    UIScrollList _scrList;

    int _currentRunePage;
    /// <summary>
    /// Global slot index chosen in AskEquip and sent with RequestEquip. It is set to -1 whenever no
    /// equip is pending.
    /// </summary>
    int _selectedSlotIndex;

    public enum ActionType
    { 
        None,
        Equip
    }
    
    /// <summary>
    /// The integer values are passed to PlayAnim as animation indices, so reordering the members
    /// changes which frame each state shows.
    /// </summary>
    enum SlotState : int
    {
        Enable,
        Lock,
        Equiped
    }

    struct Slot
    {
        public UIButton     _btn;
        public PackedSprite _imgSlotState;
        public PackedSprite _imgUnLock;
        public SpriteText   _txtUnLockLevel;
        public SlotState    _state;
    }

    public static string GetDefaultName()
    {
        return "UIRuneEquipInfo";
    }

    /// <summary>
    /// Puts the shared rune page back to the minimum page, closes any open popup, and destroys this
    /// container by its name.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        SingletonBase<RuneManager>.Instance.SetRunePage(RuneConstant.RuneCommonInfo._RuneMinPage);

        if (_uiRunePopup)
        {
            _uiRunePopup.Close();
        }

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public static UIRuneEquipInfo Create()
    {
        // Setup dereferences the child fields assigned in SetChild, so those references must
        // already be found when it runs.
        UIRuneEquipInfo ui = UIContainerBase.Create<UIRuneEquipInfo>(GetDefaultName(), 351173, false);
        ui.Setup();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        // Turns off back-input handling for this container.
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        base.SetChild();

        // Children are found in a fixed parent chain: root, then _imgBg, then _imgFrame1, then
        // each widget. A missing parent in the chain breaks every lookup below it.
        _imgBg                     = FindChildComponent<BTButton>(transform, "_imgBg");
        _imgFrame1                 = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgFrame1");
        _imgInBg                   = FindChildComponent<BTButton>(_imgFrame1.transform, "_imgInBg");

        _imgRuneSlot               = FindChildComponent<PackedSprite>(_imgFrame1.transform, "_imgRuneSlot");
        _imgTitle                  = FindChildComponent<PackedSprite>(_imgFrame1.transform, "_imgTitle");
        _txtTitle                  = FindChildComponent<SpriteText>(_imgTitle.transform, "_txtTitle");

        _txtNotice                 = FindChildComponent<SpriteText>(_imgFrame1.transform, "_txtNotice");

        _scrList                   = FindChildComponent<UIScrollList>(_imgFrame1.transform, "_scrList");

        _imgRuneStatus             = FindChildComponent<PackedSprite>(_imgFrame1.transform, "_imgRuneStatus");
        _txtRuneStatus             = FindChildComponent<SpriteText>(_imgRuneStatus.transform, "_txtRuneStatus");


        _imgRunePageBg             = FindChildComponent<PackedSprite>(_imgFrame1.transform, "_imgRunePageBg");
        _txtRunePage               = FindChildComponent<SpriteText>(_imgRunePageBg.transform, "_txtRunePage");
        _btnRunePagePrev           = AddInputDelegate<UIButton>(_imgRunePageBg.transform, "_btnRunePagePrev", new EZInputDelegate(OnClickRunePagePrev));
        _btnRunePageNext           = AddInputDelegate<UIButton>(_imgRunePageBg.transform, "_btnRunePageNext", new EZInputDelegate(OnClickRunePageNext));

        _imgRuneNeedLv             = FindChildComponent<PackedSprite>(_imgFrame1.transform, "_imgRuneNeedLv");
        _txtRuneNeedLv             = FindChildComponent<SpriteText>(_imgRuneNeedLv.transform, "_txtRuneNeedLv");

        StringBuilder strBuilder = new StringBuilder();

        // The number of slot buttons found equals _RuneMaxSlotCount. Each button must exist under
        // _imgRuneSlot with that suffix.
        _slots = new Slot[RuneConstant.RuneCommonInfo._RuneMaxSlotCount];

        strBuilder.Length = 0;
        strBuilder.Append("_btnRuneSlot");
        // Length of the "_btnRuneSlot" prefix. Each pass cuts the builder back to it before
        // appending the index, so i = 3 gives "_btnRuneSlot3" and not a growing string.
        int len = strBuilder.Length;

        for (int i = 0; i < _slots.Length; ++i)
        {
            strBuilder.Length = len;
            strBuilder.Append(i);

            // The digits in this name are the only thing OnClickSlot uses to recover the slot
            // index, so the prefix must contain no digits of its own.
            _slots[i]._btn = AddInputDelegate<UIButton>(_imgRuneSlot.transform, strBuilder.ToString(), new EZInputDelegate(OnClickSlot));

            _slots[i]._imgSlotState = FindChildComponent<PackedSprite>(_slots[i]._btn.transform, "_imgSlotState");
            _slots[i]._imgUnLock    = FindChildComponent<PackedSprite>(_slots[i]._imgSlotState.transform, "_imgUnLock");
            _slots[i]._txtUnLockLevel = FindChildComponent<SpriteText>(_slots[i]._imgUnLock.transform, "_txtUnLockLevel");

            // State overlays start hidden. SetSlotState shows them again for locked slots.
            _slots[i]._imgSlotState.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the fixed texts, hides the needed-level banner, starts on the minimum page, positions
    /// the panel, builds the page through SetRunePage, and then opens the container.
    /// </summary>
    public void Setup()
    {
        _txtTitle.Text              = LocalizationUtil.GetMent(920266002);
        _txtNotice.Text             = LocalizationUtil.GetMent(920266003);
        _txtRuneStatus.Text         = LocalizationUtil.GetMent(920266016);


    
        _imgRuneNeedLv.gameObject.SetActive(false);
        _currentRunePage = RuneConstant.RuneCommonInfo._RuneMinPage;

        SetTransform();

        SetRunePage();
        Open();
    }

    /// <summary>
    /// Rebuilds the whole page view. The preview rune is removed first unless the last popup was
    /// ClickEquipRune. With that type, _actionUIRune is the equipped rune's own preview, and
    /// closing it would erase an equipped rune. Passing false keeps the preview in every case.
    /// </summary>
    public void Reset(bool unEquipActionRune = true)
    {
        if (unEquipActionRune && _uiRunePopup != null && _uiRunePopup._PopupType != UIRuneInvenPopup.PopupType.ClickEquipRune)
        {
            UnEquipActionRune();
        }

        if (_uiRunePopup)
        {
            _uiRunePopup.Close();
        }

        // Clears the action state before the rebuild, so the redrawn slots and list show no
        // pending action.
        ResetActionRune();

        SetEquipedRunes();

        SetEquipedOptionValues();

        SetSlotState();
    }
    

    /// <summary>
    /// Same cancel logic as Reset, including the ClickEquipRune exception. It does not redraw
    /// runes, options or slots, and it also clears the inventory selection.
    /// </summary>
    public void ResetRune()
    {
        if (_uiRunePopup != null && _uiRunePopup._PopupType != UIRuneInvenPopup.PopupType.ClickEquipRune)
        {
            UnEquipActionRune();
        }

        if (_uiRunePopup)
        {
            _uiRunePopup.Close();
        }

        ResetActionRune();

        UnSelectRune();
    }

    public void SetActionRune(Rune rune)
    {
        _actionRune = rune;
    }

    public void SetActionType(ActionType type)
    {
        _actionType = type;
    }

    public void ShowEquipCancelPopup()
    {
        UIRuneInvenPopup popup = UIRuneInvenPopup.Create(_actionRune, UIRuneInvenPopup.PopupType.CancelEquip, EquipCancelAction);
        _uiRunePopup = popup;
    }

    /// <summary>
    /// Only Enable (empty, usable) slots change. Showing their state overlay marks the slots where
    /// a rune can go while an equip is in progress. Locked and equipped slots keep their current
    /// look.
    /// </summary>
    public void SetActiveEnableSlot(bool isActive)
    {
        for (int i = 0; i < _slots.Length; ++i)
        {
            if (_slots[i]._state == SlotState.Enable)
            {
                _slots[i]._imgSlotState.gameObject.SetActive(isActive);
                _slots[i]._imgUnLock.gameObject.SetActive(false);
            }
        }
    }
    

    /// <summary>
    /// Builds the page label as current page and maximum page, so page 2 reads "2/" followed by
    /// _RuneMaxPage.
    /// </summary>
    private void SetDisplayRunePageNumber()
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append(_currentRunePage);
        strBuilder.Append("/");
        strBuilder.Append(RuneConstant.RuneCommonInfo._RuneMaxPage);
        _txtRunePage.Text = strBuilder.ToString();
    }

    /// <summary>
    /// Anchors the panel at the lower left, then moves the background by half its size scaled to
    /// the screen, plus a 5-unit margin. Example: with a screen height of 1440, heightConvert is 2,
    /// and a background 200 high moves up 200 * 0.5 * 2 + 5 = 205.
    /// </summary>
    private void SetTransform()
    {
        this.SetAnchorPosition(UIConstants.Anchor.Lower_Left);

        float widthConvert = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth / _standardScreenWidth;
        float heightConvert = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight / 720f;

        _imgBg.transform.Translate(_imgBg.width * 0.5f * widthConvert + 5, _imgBg.height * 0.5f * heightConvert + 5, 0);
    }

    /// <summary>
    /// Draws the page's equipped runes from the cached dictionary when it already holds the current
    /// page. Otherwise it requests that page from the server and draws from the refreshed
    /// dictionary in the callback. A failed request draws nothing.
    /// </summary>
    private void SetEquipedRunes()
    {
        Dictionary<int, List<EquipRune>> equipRuneDic = SingletonBase<RuneManager>.Instance._RuneList._EquipRuneDic;
        
        if (IsEquippedRuneContainsKey(ref equipRuneDic))
        {
            CreateEquippedUIRune(ref equipRuneDic);
        }
        else
        {
            ProtocolManager.Instance.runeProtocol.RequestInformRunesInPage(_currentRunePage, (bool isResult) =>
                {
                    if (isResult)
                    {
                        // The dictionary is read again here because the request refreshes the
                        // manager's data. The copy captured before the request may be null or out
                        // of date.
                        equipRuneDic = SingletonBase<RuneManager>.Instance._RuneList._EquipRuneDic;
                        CreateEquippedUIRune(ref equipRuneDic);
                    }
                });
        }
    }

    /// <summary>
    /// True only when the dictionary exists and has an entry for _currentRunePage. The ref
    /// parameter is only read.
    /// </summary>
    private bool IsEquippedRuneContainsKey(ref Dictionary<int, List<EquipRune>> equipRuneDic)
    {
        return equipRuneDic != null && equipRuneDic.ContainsKey(_currentRunePage);
    }

    private void CreateEquippedUIRune(ref Dictionary<int, List<EquipRune>> equipRuneDic)
    {
        // The check is repeated because the server callback can return success without an entry
        // for this page.
        if (IsEquippedRuneContainsKey(ref equipRuneDic))
        {
            List<EquipRune> list = equipRuneDic[_currentRunePage];
            for (int i = 0; i < list.Count; ++i)
            {
                // _CenterSocketIndex is a global slot index. CreateUIRune converts it to the
                // page-local button.
                CreateUIRune(list[i], list[i]._CenterSocketIndex);
            }
        }
    }

    /// <summary>
    /// Rebuilds the option list from scratch for the current hero, adding one scroll entry per
    /// option category in the status dictionary. A null status leaves the list empty.
    /// </summary>
    private void SetEquipedOptionValues()
    {
        _scrList.ClearList(true);

        Dictionary<int, RuneConstant.RuneEquipValue> equipedRuneStatus = SingletonBase<RuneManager>.Instance.GetEquipedRuneStatus(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, false);
        if (equipedRuneStatus != null)
        {
            float resultBonusValue = SingletonBase<RuneManager>.Instance.GetResultBonusValue(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

            // The keys are copied into an array first, and then each value is looked up by key.
            int[] arrayKeys = new int[equipedRuneStatus.Count];
            equipedRuneStatus.Keys.CopyTo(arrayKeys, 0);

            for (int i = 0; i < arrayKeys.Length; ++i)
            {
                int optionCategory = arrayKeys[i];
                if (equipedRuneStatus.ContainsKey(optionCategory))
                {
                    RuneConstant.RuneEquipValue runeOption = equipedRuneStatus[optionCategory];

                    if (runeOption != null)
                    {
                        string displayValue = String.Empty;
                        float optionValue = 0;
                        string optionName = runeOption._Name;

                        // Value type 1 is shown as a whole number. Every other type is treated as
                        // a fraction and shown as a percentage.
                        if (runeOption._ValueType == 1)
                        {
                            optionValue = runeOption._value;
                            // The cast truncates, so a value of 12.7 is shown as "+12". The bonus
                            // text below uses the untruncated value.
                            displayValue = string.Format("[#FFFFFF]+{0}", (int)optionValue);

                            if(SingletonBase<RuneManager>.Instance.IsPageBonus(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq))
                            {
                                // When the page bonus applies, the extra amount is the option
                                // value times the hero's bonus value, appended in a second colour
                                // tag.
                                displayValue = string.Format("{0} [#06FF00](+{1})", displayValue, (optionValue * resultBonusValue).ToString());
                            }
                        }
                        else
                        {
                            // Converts the fraction to a percentage and truncates it to two
                            // decimals. Example: 0.123456 becomes 12.3456, then 1234, then 12.34,
                            // shown as "+12.34%". With a bonus value of 0.1 the extra text is
                            // "(+1.23%)".
                            optionValue = runeOption._value * 100;
                            int temp = (int)(optionValue * 100);
                            optionValue = temp * 0.01f;
                            displayValue = string.Format("[#FFFFFF]+{0}%", optionValue.ToString("F2"));

                            if (SingletonBase<RuneManager>.Instance.IsPageBonus(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq))
                            {
                                displayValue = string.Format("{0} [#06FF00](+{1}%)", displayValue, (optionValue * resultBonusValue).ToString("F2"));
                            }
                        }


                        // Each option gets its own new root in the scroll list, and the row is
                        // written into that root's empty slot.
                        UIRuneEquipInfoSlotRoot root = UIRuneEquipInfoSlotRoot.Create(_scrList);
                        UIRuneEquipInfoSlotBase slot = root.GetEmptySlot();
                        slot.InsertSlot(optionName, displayValue);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets each slot's state and overlay for the current page. The checks run in a fixed order:
    /// hero level below the page minimum, then an unbought page above the minimum page, then the
    /// socket itself. Only slots that end up locked keep their overlay visible.
    /// </summary>
    private void SetSlotState()
    {
        for (int i = 0; i < _slots.Length; ++i)
        {
            _slots[i]._imgSlotState.gameObject.SetActive(true);

            // Uses the hero's level under the NONE job entry. Every slot on the page locks, with
            // the unlock icon shown and no level text.
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[(int)CharacterConstant.Job.NONE]._Value < SingletonBase<RuneManager>.Instance.GetPageNeedMinLevel(_currentRunePage))
            {
                _slots[i]._state = SlotState.Lock;
                _slots[i]._imgSlotState.PlayAnim((int)SlotState.Lock);
                _slots[i]._imgUnLock.gameObject.SetActive(true);
                _slots[i]._txtUnLockLevel.gameObject.SetActive(false);
            }
            else if (_currentRunePage > RuneConstant.RuneCommonInfo._RuneMinPage && !SingletonBase<RuneManager>.Instance.IsRunePageBuy(_currentRunePage))
            {
                _slots[i]._state = SlotState.Lock;
                _slots[i]._imgSlotState.PlayAnim((int)SlotState.Lock);
                _slots[i]._imgUnLock.gameObject.SetActive(true);
                _slots[i]._txtUnLockLevel.gameObject.SetActive(false);
            }
            else
            {
                // Socket checks run only on pages that are open. An empty socket is tested before
                // a locked one, so a socket reported as empty is always Enable.
                if (SingletonBase<RuneManager>.Instance._RuneSockets.IsEmptySocket(_currentRunePage, i))
                {
                    _slots[i]._state = SlotState.Enable;
                    _slots[i]._imgSlotState.PlayAnim((int)SlotState.Enable);
                }
                else if (SingletonBase<RuneManager>.Instance._RuneSockets.IsLockSocket(i))
                {
                    _slots[i]._state = SlotState.Lock;
                    _slots[i]._imgSlotState.PlayAnim((int)SlotState.Lock);

                    // The "Lv." requirement text appears only on the minimum page. Locked sockets
                    // on later pages show the lock with no level.
                    if (_currentRunePage > RuneConstant.RuneCommonInfo._RuneMinPage)
                    {
                        _slots[i]._txtUnLockLevel.gameObject.SetActive(false);
                    }
                    else
                    {
                        _slots[i]._txtUnLockLevel.gameObject.SetActive(true);
                        _slots[i]._txtUnLockLevel.Text = "Lv." + SingletonBase<RuneManager>.Instance._RuneSockets.GetSocketNeedLevel(i);
                    }
                    
                }
                else
                {
                    // Equiped is never played as an animation, because the overlay is hidden just
                    // below for every state other than Lock.
                    _slots[i]._state = SlotState.Equiped;
                }

                if(_slots[i]._state != SlotState.Lock)
                {
                    _slots[i]._imgSlotState.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Converts the global slot index to the button on this page. For example, page 2 with 6 slots
    /// per page turns slot 8 into button 2. The preview is then parented under that button.
    /// </summary>
    private UIRune CreateUIRune(Rune rune, int slotIndex)
    {
        int index = slotIndex - ((_currentRunePage - 1) * RuneConstant.RuneCommonInfo._RuneMaxSlotCount);

        UIRune uiRune = UIRune.Create(rune, Vector2.one, _EquipUIRuneSeparator);
        uiRune.SetRuneShapeCenterPosition();

        // The local position is captured before the parent is assigned. Assigning transform.parent
        // keeps the world position, so the captured local position is written back afterwards.
        // Setting z to -50 puts the rune in front of the slot art.
        Vector3 pos = uiRune.transform.localPosition;
        uiRune.transform.parent = _slots[index]._btn.transform;
        pos.z = -50;
        uiRune.transform.localPosition = pos;

        return uiRune;
    }

    /// <summary>
    /// Closing or pressing red cancels the pending equip. It removes the preview, clears the
    /// action, hides the empty-slot highlights, and clears the inventory selection. Any other close
    /// type changes nothing.
    /// </summary>
    void EquipCancelAction(UIRuneInvenPopup.CloseType closeType)
    {
        switch (closeType)
        {
            case UIRuneInvenPopup.CloseType.BtnClose:
            case UIRuneInvenPopup.CloseType.BtnRed:
                {
                    UnEquipActionRune();
                    ResetActionRune();
                    SetActiveEnableSlot(false);
                    UnSelectRune();
                }
                break;
        }
    }

    /// <summary>
    /// Stores the target slot and closes any earlier preview while _actionRune still points at it.
    /// It then places a new outlined preview at z = -100, in front of the equipped runes at -50,
    /// and opens the AskEquip popup.
    /// </summary>
    void AskEquip(int slotIndex)
    {
        _selectedSlotIndex = slotIndex;

        UnEquipActionRune();

        UIRune uiRune = CreateUIRune(_actionRune, slotIndex);
        uiRune.SetActiveOutLine(true);

        Vector3 pos = uiRune.transform.localPosition;
        pos.z = -100;
        uiRune.transform.localPosition = pos;

        // When equipping is not possible, the outline turns red and the popup's yellow confirm
        // button is disabled. The player can then only close or cancel.
        bool isEquipAvailable = SingletonBase<RuneManager>.Instance.EquipAvailable(_currentRunePage, _actionRune, slotIndex);

        UIRuneInvenPopup popup = UIRuneInvenPopup.Create(_actionRune, UIRuneInvenPopup.PopupType.AskEquip, AskEquipAction);

        if (isEquipAvailable)
        {
            uiRune.SetAnimOutLine(UIRune.OutLineAnimKey.Blue);
        }
        else
        {
            uiRune.SetAnimOutLine(UIRune.OutLineAnimKey.Red);
            popup.SetYellowButtonEnable(false);
        }
        popup.SetBgColor(isEquipAvailable);

        // These are assigned after UnEquipActionRune has run, so that call closed the previous
        // preview and not this one.
        _actionUIRune = uiRune;
        _uiRunePopup = popup;
    }

    void AskEquipAction(UIRuneInvenPopup.CloseType closeType)
    {
        switch (closeType)
        {
            case UIRuneInvenPopup.CloseType.BtnClose:
            case UIRuneInvenPopup.CloseType.BtnRed:
                {
                    UnEquipActionRune();
                    ResetActionRune();
                    SetActiveEnableSlot(false);
                    UnSelectRune();
                }
                break;
            // Confirm keeps the preview in place as the future equipped rune and turns off its
            // outline. The actual request happens only after the system popup in EquipRune is
            // accepted.
            case UIRuneInvenPopup.CloseType.BtnYellow:
                {
                    SetActiveEnableSlot(false);
                    _actionUIRune.SetActiveOutLine(false);
                    EquipRune();
                }
                break;
            // An external close removes only the preview. _actionRune and _actionType stay set, so
            // a later slot tap can still show the equip prompt.
            case UIRuneInvenPopup.CloseType.External:
                {
                    UnEquipActionRune();
                }
                break;
        }
    }

    /// <summary>
    /// Opens the equipped-rune popup only when the global slot holds a rune and its preview can be
    /// found by sequence and suffix. Otherwise the tap does nothing. That rune becomes the action
    /// rune so the recover and destroy paths can act on it.
    /// </summary>
    void AskUnEquip(int slotIndex)
    {
        Rune equipedRune = SingletonBase<RuneManager>.Instance._RuneSockets.GetEquipedRuneSocket(_currentRunePage, slotIndex);

        if (equipedRune != null)
        {
            UIRune uiRune = UIRune.GetUIRune(equipedRune, _EquipUIRuneSeparator);
            if (uiRune != null)
            {
                UIRuneInvenPopup popup = UIRuneInvenPopup.Create(equipedRune, UIRuneInvenPopup.PopupType.ClickEquipRune, AskUnEquipAction);
                _uiRunePopup = popup;

                uiRune.SetActiveOutLine(true);
                uiRune.SetAnimOutLine(UIRune.OutLineAnimKey.Blue);
                _actionUIRune = uiRune;
                SetActionRune(equipedRune);
            }
        }
    }

    /// <summary>
    /// Close and external close only remove the highlight. Red leads to destroying the rune and
    /// yellow to recovering it, and both of those ask for confirmation first.
    /// </summary>
    void AskUnEquipAction(UIRuneInvenPopup.CloseType closeType)
    {
        switch (closeType)
        {
            case UIRuneInvenPopup.CloseType.BtnClose:
                {
                    _actionUIRune.SetActiveOutLine(false);
                    ResetActionRune();
                }
                break;
            case UIRuneInvenPopup.CloseType.BtnRed:
                {
                    DestroyRune();
                }
                break;
            case UIRuneInvenPopup.CloseType.BtnYellow:
                {
                    RecoverRune();
                }
                break;
            case UIRuneInvenPopup.CloseType.External:
                {
                    _actionUIRune.SetActiveOutLine(false);
                    ResetActionRune();
                }
                break;
        }
    }

    /// <summary>
    /// Asks for confirmation and then sends RequestEquip with the rune's sequence, its code and the
    /// stored global slot index.
    /// </summary>
    void EquipRune()
    {
        UISystemPopUp.Show(new SystemPopupInfo(920866010,
                () =>
                {
                    // On failure the preview rune is removed; on success the option list and slot
                    // states are refreshed.
                    ProtocolManager.Instance.runeProtocol.RequestEquip(_actionRune._Sequence,
                        _actionRune._Code,
                        _selectedSlotIndex,
                        (bool a) =>
                        {
                            if (!a)
                            {
                                UILoadingIndicator.Hide();
                                UnEquipActionRune();
                                ResetActionRune();
                                UnSelectRune();
                                return;
                            }

                            // On success the preview is not closed. ResetActionRune only drops the
                            // reference and the outline, so the preview stays under the slot
                            // button as the equipped rune's image.
                            SetEquipedOptionValues();
                            _selectedSlotIndex = -1;
                            UILoadingIndicator.Hide();
                            ResetActionRune();
                            SetSlotState();
                            UISystemFadeOutPopUp.Confirm(920866011);
                        });
                    
                },
                () =>
                {
                    // Cancel undoes the whole pending equip: it clears the selection, closes the
                    // preview and resets the action state.
                    UnSelectRune();
                    _selectedSlotIndex = -1;
                    UnEquipActionRune();
                    ResetActionRune();
                }
                , UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel), false);
    }

    /// <summary>
    /// Removes an equipped rune back to the inventory for the price from GetOutPrice. Before the
    /// request it checks that the hero has enough coin and that the inventory for this rune's rank
    /// is below UIRuneInven._MaxTotalSlot.
    /// </summary>
    void RecoverRune()
    {
        int outPrice = _actionRune.GetOutPrice();

        UISystemPopUp.Show(new SystemPopupInfo(LocalizationUtil.GetName(920866018),
                                                GameUtil.InsertName(LocalizationUtil.GetMent(920866018), new string[] { outPrice.ToString() }),
                                                () =>
                                                {
                                                    RuneConstant.RuneRank runeRank = _actionRune.GetRank();

                                                    {
                                                        int price = outPrice;

                                                        CharacterInfo info = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
                                                        if (price <= info._HeroCoin._Value)
                                                        {
                                                            // Counts the unequipped runes of the same rank. When
                                                            // that count has reached the inventory maximum, a
                                                            // warning is shown and no request is sent.
                                                            if (SingletonBase<RuneManager>.Instance._RuneList.GetUnEquipRuneCount(runeRank) < UIRuneInven._MaxTotalSlot)
                                                            {
                                                                ProtocolManager.Instance.runeProtocol.RequestUnEquip(_actionRune._Sequence,
                                                                    _actionRune._Code,
                                                                    _actionRune._Pos,
                                                                    (bool isSuccess) =>
                                                                    {
                                                                        if (isSuccess)
                                                                        {
                                                                            // Updates the local socket data for the current page
                                                                            // before redrawing, so SetSlotState reads the slot
                                                                            // as empty. The later UnEquipActionRune closes the
                                                                            // preview and rebuilds the option list.
                                                                            SingletonBase<RuneManager>.Instance._RuneSockets.UnEquip(_currentRunePage, new EquipRune(_actionRune, _actionRune._Pos));

                                                                            UnEquipActionRune();

                                                                            ResetActionRune();

                                                                            SetSlotState();

                                                                            // The open inventory, if there is one, is refreshed
                                                                            // so the returned rune appears there. If the request
                                                                            // fails, the action state is left as it was.
                                                                            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInven.GetDefaultName()))
                                                                            {
                                                                                UIRuneInven RuneInvenUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());

                                                                                if (RuneInvenUI != null)
                                                                                    RuneInvenUI.Refresh();
                                                                            }

                                                                            UISystemFadeOutPopUp.Confirm(920866005);
                                                                        }
                                                                    });
                                                            }
                                                            else                                                       
                                                            {
                                                                UISystemFadeOutPopUp.Warning(920866006);
                                                                ResetActionRune();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            UISystemPopUp.ShowNotEnoughHeroCoin();
                                                            ResetActionRune();
                                                        }
                                                    }
                                                },
                                                () =>
                                                {
                                                    _actionUIRune.SetActiveOutLine(false);
                                                    ResetActionRune();
                                                    _selectedSlotIndex = -1;
                                                }, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel,
                                                (string[])null, new string[] { outPrice.ToString() }), false);
    }

    /// <summary>
    /// Asks for confirmation, then sends RequestDestroy by sequence. On success it removes the
    /// rune's preview container and its entry in the manager before rebuilding the page with Reset.
    /// </summary>
    void DestroyRune()
    {
        UISystemPopUp.Show(new SystemPopupInfo(920866012,
                () =>
                {
                    ProtocolManager.Instance.runeProtocol.RequestDestroy(_actionRune._Sequence,
                        (bool isSuccess) =>
                        {
                            if (isSuccess)
                            {

                                if (_actionRune != null)
                                {
                                    // Same naming rule as the one used when the preview was
                                    // created, so the lookup finds that rune's container.
                                    string containerName = UIRune.GetDefaultName() + _EquipUIRuneSeparator + _actionRune._Sequence;

                                    if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(containerName))
                                    {
                                        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(containerName);
                                    }

                                    SingletonBase<RuneManager>.Instance.RemoveEquipRune(_currentRunePage, _actionRune as EquipRune);
                                }

                                // The last popup was ClickEquipRune, so Reset does not close
                                // _actionUIRune. It closes the popup, clears the action and
                                // redraws from the updated data.
                                Reset();
                                UISystemFadeOutPopUp.Confirm(920866013);
                            }
                        });
                },
                () =>
                {
                    // Cancel also runs a full Reset, which redraws the runes, the options and the
                    // slot states.
                    _actionUIRune.SetActiveOutLine(false);

                    Reset();

                }, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel), false);
    }

    /// <summary>
    /// Closes the preview only when both the UIRune and its rune are set. It then rebuilds the
    /// option list so the list no longer counts the removed rune.
    /// </summary>
    public void UnEquipActionRune()
    {
        if (_actionUIRune && _actionRune != null)
        {
            _actionUIRune.Close();

            SetEquipedOptionValues();
        }
    }

    /// <summary>
    /// Clears the action state without closing the UIRune. The outline is turned off first, while
    /// the reference still exists.
    /// </summary>
    public void ResetActionRune()
    {
        if (_actionUIRune)
        {
            _actionUIRune.SetActiveOutLine(false);
        }

        _actionUIRune = null;
        _actionType = ActionType.None;
        _actionRune = null;
    }

    /// <summary>
    /// Clears the pending slot and tells the inventory, if it exists, to drop its selected rune.
    /// </summary>
    void UnSelectRune()
    {
        _selectedSlotIndex = -1;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInven.GetDefaultName()))
        {
            UIRuneInven RuneInvenUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());

            RuneInvenUI.SetUnSelect();
        }
    }

    /// <summary>
    /// The needed-level banner appears only for pages above the minimum that are not yet unlocked.
    /// Its text holds the level from GetUnLockNeedLevel.
    /// </summary>
    void ConfirmPageOpenNeedLevel()
    {
        if(SingletonBase<RuneManager>.Instance.IsRunePageUnlock(_currentRunePage))
        {
            _imgRuneNeedLv.gameObject.SetActive(false);
        }
        else if(_currentRunePage > RuneConstant.RuneCommonInfo._RuneMinPage)
        {
            _imgRuneNeedLv.gameObject.SetActive(true);
            _txtRuneNeedLv.Text = GameUtil.InsertName(LocalizationUtil.GetMent(920266017), new string[] { SingletonBase<RuneManager>.Instance.GetUnLockNeedLevel(_currentRunePage).ToString() });
        }
        else
        {
            _imgRuneNeedLv.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Deletes the previews of the current page's equipped runes by name under every slot button.
    /// It reads _currentRunePage, so it must run before the page number changes.
    /// </summary>
    void DestroyUIRunesFromChangePage()
    {
        for (int i = 0; i < _slots.Length; ++i)
        {
            if (SingletonBase<RuneManager>.Instance._RuneList._EquipRuneDic.ContainsKey(_currentRunePage))
            {
                List<EquipRune> list = SingletonBase<RuneManager>.Instance._RuneList._EquipRuneDic[_currentRunePage];
                for (int j = 0; j < list.Count; ++j)
                {
                    string name = UIRune.GetDefaultName() + _EquipUIRuneSeparator + list[j]._Sequence;

                    Transform childTransform = _slots[i]._btn.transform.FindChild(name);
                    if (childTransform)
                    {
                        GameObject.Destroy(childTransform.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The order matters. The label and banner change first, then the manager is told about the new
    /// page, and then Reset redraws runes and slots for that page and clears the inventory
    /// selection.
    /// </summary>
    void SetRunePage()
    {
        SetDisplayRunePageNumber();
        ConfirmPageOpenNeedLevel();
        SingletonBase<RuneManager>.Instance.SetRunePage(_currentRunePage);
        Reset();
        UnSelectRune();

    }
    #region Click Button
    /// <summary>
    /// Acts only on a tap. It stops at the minimum page, and it removes the old page's previews
    /// before lowering the page.
    /// </summary>
    private void OnClickRunePagePrev(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic);

            if (_currentRunePage > RuneConstant.RuneCommonInfo._RuneMinPage)
            {
                DestroyUIRunesFromChangePage();

                _currentRunePage--;

                SetRunePage();
            }
        }
    }

    /// <summary>
    /// Acts only on a tap. It stops at _RuneMaxPage, and it removes the old page's previews before
    /// raising the page.
    /// </summary>
    private void OnClickRunePageNext(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic);
            if (_currentRunePage < RuneConstant.RuneCommonInfo._RuneMaxPage)
            {
                DestroyUIRunesFromChangePage();

                _currentRunePage++;

                SetRunePage();
            }
        }
    }

    /// <summary>
    /// Acts only on a tap. Pages above the minimum must pass the level and purchase checks first.
    /// The slot index is then taken from the button name and the action depends on _actionType.
    /// </summary>
    private void OnClickSlot(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            if (_currentRunePage > RuneConstant.RuneCommonInfo._RuneMinPage)
            {
                // A hero below the page's minimum level gets a warning, and the tap ends with the
                // inventory selection cleared.
                if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[(int)CharacterConstant.Job.NONE]._Value < SingletonBase<RuneManager>.Instance.GetPageNeedMinLevel(_currentRunePage))
                {
                    UISystemFadeOutPopUp.Warning(920866016);
                    UnSelectRune();
                    return;
                }
                else if (!SingletonBase<RuneManager>.Instance.IsRunePageBuy(_currentRunePage))
                {
                    // An unbought page offers a purchase popup priced by GetUnLockNeedHeroCoin.
                    // Cancel has no handler. A successful purchase runs Reset so the slots redraw
                    // as open.
                    UISystemPopUp.Show(
                        new SystemPopupInfo(
                            LocalizationUtil.GetName(920866015),
                            GameUtil.InsertName(LocalizationUtil.GetMent(920866015),
                            new string[] { SingletonBase<RuneManager>.Instance.GetUnLockNeedHeroCoin(_currentRunePage).ToString() }),
                            () =>
                            {
                                int price = SingletonBase<RuneManager>.Instance.GetUnLockNeedHeroCoin(_currentRunePage);
                                {
                                    CharacterInfo info = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
                                    // The coin check is done on the client before the request.
                                    // Without enough coin, the not-enough-coin popup is shown and
                                    // no request is sent.
                                    if (price <= info._HeroCoin._Value)
                                    {
                                        ProtocolManager.Instance.runeProtocol.RequestRunePageBuy(_currentRunePage,
                                            (bool isResult) =>
                                            {
                                                if (isResult)
                                                {
                                                    UISystemFadeOutPopUp.Confirm(920866017);

                                                    Reset();
                                                }

                                            });
                                    }
                                    else
                                    {
                                        UISystemPopUp.ShowNotEnoughHeroCoin();
                                    }
                                }

                            }, null,
                            UISystemPopUp.ButtonTextCode.OK,
                            UISystemPopUp.ButtonTextCode.Cancel
                            ),
                    false);
                    return;
                }
            }


            // Builds the index from every digit in the button's name, so "_btnRuneSlot12" gives
            // 12. The names come from SetChild.
            string objName = ptr.targetObj.name;
            string param = string.Empty;
            for (int i = 0; i < objName.Length; ++i)
            {
                if (Char.IsDigit(objName[i]))
                {
                    param += objName[i];
                }
            }

            int index = Convert.ToInt32(param);
            // Converts the button index to the global slot index. For example, page 3 with 6 slots
            // per page turns button 1 into slot 13.
            int slotIndex = ((_currentRunePage - 1) * RuneConstant.RuneCommonInfo._RuneMaxSlotCount) + index;

            // The lock check uses the page-local index, like SetSlotState does. A tap on a locked
            // socket does nothing at all.
            if (!SingletonBase<RuneManager>.Instance._RuneSockets.IsLockSocket(index))
            {
                switch (_actionType)
                {
                    case ActionType.None:
                        {
                            PlayUISound(UIConstants.UISound.select_basic);
                            AskUnEquip(slotIndex);
                        }
                        break;
                    case ActionType.Equip:
                        {
                            PlayUISound(UIConstants.UISound.select_basic);
                            AskEquip(slotIndex);
                        }
                        break;
                }
            }
        }
    }
    #endregion
}
