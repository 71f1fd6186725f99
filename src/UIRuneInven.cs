/*
 * Shows the player's unequipped runes of one rank as a paged grid of 16 slots, with seven rank
 * tabs, a shape sort toggle, and buttons that switch between an equip-info panel and a compose
 * panel. Create builds the container and calls Setup, which resets the state and calls SwitchTap.
 * SwitchTap fetches the rank's runes from the server when they are not cached, then SetLastPage
 * and SetSwitchTap run, and SwitchPage(1) calls InsertSlots to rebuild the scroll list. The fields
 * _currTapIndex, _currPage, _lastPage, _isShapeUpSort and _currInvenState are shared by all these
 * steps. _currInvenState also decides which compose container is asked whether a slot's rune is
 * already picked.
 */
using Constants;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRuneInven : UIContainerBase
{
    /// <summary>
    /// Screen modes. In Equip the compose button is shown. In Compose and DesignCompose the
    /// equip-info button is shown, and DesignCompose also disables tabs 0 to 3.
    /// </summary>
    public enum InvenState
    {
        Equip,
        Compose,
        DesignCompose,
    }

    /// <summary>
    /// These values are passed straight to PlayAnim as animation indices and compared against
    /// CurAnimIndex, so their order (Enable 0, Select 1, Disable 2) must match the sprite's
    /// animation list.
    /// </summary>
    private enum TapAnim
    {
        Enable,
        Select,
        Disable,
    }

    /// <summary>
    /// One rank tab. _runeRank is always the tab index plus one, and that same mapping is used
    /// everywhere a tab index becomes a rank.
    /// </summary>
    private struct Tap
    {
        public RuneConstant.RuneRank _runeRank;
        public PackedSprite _imgTap;
        public UIButton _btnTap;
        public SpriteText _txtTap;
    }

    /// <summary>
    /// Sorts by ascending shape type, then by ascending option code within a shape. For example, a
    /// rune with shape 1 and option 9 comes before one with shape 2 and option 1.
    /// </summary>
    private class RuneInvenSortUpComparer : IComparer<Rune>
    {
        public int Compare(Rune x, Rune y)
        {
            int xOptionCode = x._OptionCode;
            int yOptionCode = y._OptionCode;
            int xShapeType = x._ShapeType;
            int yShapeType = y._ShapeType;

            if (xShapeType < yShapeType)
            {
                return -1;
            }
            else if (xShapeType == yShapeType)
            {
                if (xOptionCode < yOptionCode)
                {
                    return -1;
                }

                return 1;
            }

            return 1;
        }
    }

    /// <summary>
    /// Sorts by descending shape type, but option codes inside one shape still run ascending, so
    /// shape 2 runes with options 3 and 5 come before shape 1 runes.
    /// </summary>
    private class RuneInvenSortDownComparer : IComparer<Rune>
    {
        public int Compare(Rune x, Rune y)
        {
            int xOptionCode = x._OptionCode;
            int yOptionCode = y._OptionCode;
            int xShapeType = x._ShapeType;
            int yShapeType = y._ShapeType;

            if (xShapeType > yShapeType)
            {
                return -1;
            }
            else if (xShapeType == yShapeType)
            {
                if (xOptionCode < yOptionCode)
                {
                    return -1;
                }

                return 1;
            }

            return 1;
        }
    }

    protected BTButton _imgBg;
    protected PackedSprite _imgTitleBg;
    protected SpriteText _txtGrade;
    protected SpriteText _txtAmount;
    protected BTButton _imgFrame;
    protected PackedSprite _imgPageBg;
    protected UIButton _btnPrev;
    protected UIButton _btnNext;
    protected SpriteText _txtPage;
    protected UIButton _btnSort;

    protected PackedSprite _imgSplitLine;
    protected UIScrollList _scrList;
    protected SpriteText _txtEmpty;

    protected UIButton _btnCompose;
    protected SpriteText _txtCompose;
    protected UIButton _btnEquipInfo;
    protected SpriteText _txtEquipInfo;
    protected UIButton _btnBuy;
    protected SpriteText _txtBuy;

    protected Transform _tapContainer;
    /// <summary>
    /// Tabs from index _UseTapCount up to _TapCount are hidden by SetSwitchTap and ignored by
    /// SelectTap, EnableTap and DisableTap. Both counts are 7 here, so every tab is used.
    /// </summary>
    private Tap[] _taps;
    private static readonly int _TapCount = 7;
    private static readonly int _UseTapCount = 7;
    private int _currTapIndex;
    /// <summary>
    /// Pages are 1-based. SetLastPage and the empty case in InsertSlots keep _lastPage at 1 or
    /// more, and SwitchPage keeps _currPage within 1.._lastPage.
    /// </summary>
    private int _currPage;
    private int _lastPage;

    /// <summary>
    /// Slots per page. InsertSlots starts a new row every 4 slots, so a page is 4 rows of 4.
    /// </summary>
    private static readonly int _MaxSlot = 16;
    public static readonly int _MaxTotalSlot = 160;
    /// <summary>
    /// Read from the data table in Setup and used only as the denominator of the amount text.
    /// </summary>
    private int _MaxRuneCount;

    private UIRuneEquipInfo _uiEquipInfo;
    private UIRuneComposeRoot _uiRuneComposeRoot;
    /// <summary>
    /// Holds the slots of the current page only, indexed by position on the page. The array is
    /// refilled by InsertSlots and destroyed on close.
    /// </summary>
    private UIRuneInvenSlotBase[] _slots;

    private InvenState _currInvenState;
    private bool _isShapeUpSort;
    private UICommonBase _uiTitle;

    public static string GetDefaultName()
    {
        return "UIRuneInven";
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    /// <summary>
    /// Closes the child panels, slots and title bar before the container itself is destroyed. It
    /// then asks RuneManager to capture the rune list and closes three rune alerts. It relies on
    /// Setup having allocated _slots.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();
        if (_uiEquipInfo != null)
        {
            _uiEquipInfo.Close();
        }

        if (_uiRuneComposeRoot != null)
        {
            _uiRuneComposeRoot.Close();
        }

        for (int i = 0; i < _slots.Length; ++i)
        {
            if (_slots[i] != null)
            {
                _slots[i].Destory();
            }
        }

        if (_uiTitle)
        {
            _uiTitle.Close();
        }

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
        SingletonBase<RuneManager>.Instance.CaptuerMyRuneList();
        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.RuneComposite);
        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.RunePageUnlock);
        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.RuneSlotUnlock);
    }

    /// <summary>
    /// Only one child panel is toggled, and the equip-info panel wins when both references are set.
    /// On reactivation, SwitchTap reloads the current tab without a cached page, which also sends
    /// the view back to page 1.
    /// </summary>
    protected override void OnActiveBackStepUI(bool isActive)
    {
        if (_uiEquipInfo != null)
        {
            _uiEquipInfo.gameObject.SetActive(isActive);
        }
        else if (_uiRuneComposeRoot != null)
        {
            _uiRuneComposeRoot.gameObject.SetActive(isActive);
        }

        if (isActive)
        {
            SwitchTap(_currTapIndex, false);
        }
    }

    public static UIRuneInven Create(bool isCreateTitle)
    {
        // Setup must follow creation because SetChild only finds the widgets, while Setup fills
        // the texts, state and first page.
        var container = Create<UIRuneInven>(GetDefaultName(), 351174);
        container.Setup(isCreateTitle);

        return container;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }

    /// <summary>
    /// Looks up the widget tree by child name. Each tab object must be named "_imgTap" plus its
    /// index, because OnClickTap reads the index back from the last character of that name, which
    /// allows at most ten tabs.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();
        _imgBg = FindChildComponent<BTButton>(transform, "_imgBg");
        _imgTitleBg = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgTitleBg");
        _txtGrade = FindChildComponent<SpriteText>(_imgTitleBg.transform, "_txtGrade");
        _txtAmount = FindChildComponent<SpriteText>(_imgTitleBg.transform, "_txtAmount");

        _imgFrame = FindChildComponent<BTButton>(_imgBg.transform, "_imgFrame");

        _imgPageBg = FindChildComponent<PackedSprite>(_imgFrame.transform, "_imgPageBg");
        _btnPrev = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnPrev", OnClickPrev);
        _btnNext = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnNext", OnClickNext);
        _txtPage = FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");

        _btnSort = AddInputDelegate<UIButton>(_imgFrame.transform, "_btnSort", OnClickSort);

        _imgSplitLine = FindChildComponent<PackedSprite>(_imgFrame.transform, "_imgSplitLine");
        _scrList = FindChildComponent<UIScrollList>(_imgFrame.transform, "_scrList");
        _txtEmpty = FindChildComponent<SpriteText>(_imgFrame.transform, "_txtEmpty");

        _btnCompose = AddInputDelegate<UIButton>(_imgBg.transform, "_btnCompose", OnClickCompose);
        _txtCompose = FindChildComponent<SpriteText>(_btnCompose.transform, "_txtCompose");

        _btnEquipInfo = AddInputDelegate<UIButton>(_imgBg.transform, "_btnEquipInfo", OnClickEquipInfo);
        _txtEquipInfo = FindChildComponent<SpriteText>(_btnEquipInfo.transform, "_txtEquipInfo");

        _btnBuy = AddInputDelegate<UIButton>(_imgBg.transform, "_btnBuy", OnClickBuy);
        _txtBuy = FindChildComponent<SpriteText>(_btnBuy.transform, "_txtBuy");

        _tapContainer = _imgBg.transform.FindChild("_tapContainer");
        _taps = new Tap[_TapCount];
        for (int i = 0; i < _taps.Length; ++i)
        {
            // Tab 0 maps to rank 1, tab 4 to rank 5, and so on.
            _taps[i]._runeRank = (RuneConstant.RuneRank)(i + 1);
            _taps[i]._imgTap = FindChildComponent<PackedSprite>(_tapContainer, "_imgTap" + i);
            _taps[i]._btnTap = AddInputDelegate<UIButton>(_taps[i]._imgTap.transform, "_btnTap", OnClickTap);
            _taps[i]._txtTap = FindChildComponent<SpriteText>(_taps[i]._imgTap.transform, "_txtTap");
        }
    }

    /// <summary>
    /// Resets the mode to Equip, the tab to 0, the page to 1 and sorting to shape-down. The title
    /// bar is created only once, even if Setup runs again. _slots must be allocated before
    /// SwitchTap, because InsertSlots writes into it.
    /// </summary>
    public void Setup(bool isCreateTitle)
    {
        if (isCreateTitle && _uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIRuneInven, UIConstants.Property.Gold, UIConstants.Property.Gem,
                                           UIConstants.Property.HeroCoin, UIConstants.Property.None,
                                           () => {
                                               Close();
                                           });
        }

        _currInvenState = InvenState.Equip;
        _currTapIndex = 0;
        _currPage = 1;
        _isShapeUpSort = false;
        _slots = new UIRuneInvenSlotBase[_MaxSlot];
        // The data table returns a value that is cast to int. It caps nothing and only feeds the
        // "count/max" label.
        _MaxRuneCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(220610001, "slot_count");

        _txtEquipInfo.Text = LocalizationUtil.GetMent(920266002);
        _txtCompose.Text = LocalizationUtil.GetMent(920266005);
        _txtBuy.Text = LocalizationUtil.GetMent(920266006);
        _txtEmpty.Text = LocalizationUtil.GetMent(920266015);

        for (int i = 0; i < _taps.Length; ++i)
        {
            // Tab labels use consecutive text IDs, one per tab index.
            _taps[i]._txtTap.Text = LocalizationUtil.GetMent(920266101 + i);
        }

        _scrList.repositionOnEnable = false;
        _txtEmpty.gameObject.SetActive(false);
        _btnEquipInfo.gameObject.SetActive(false);
        _btnCompose.gameObject.SetActive(true);

        // Stores an empty list under "NewRunes", which clears whatever list was saved before.
        GameUtil.SetPlayerPrefsFromString("NewRunes", new List<int>());
        SetTransform();
        // If the rank-1 runes are not cached, the page is filled later in the server callback, so
        // Open can run before the slots exist.
        SwitchTap(0, true);
        Open();
    }

    public InvenState GetInvenState()
    {
        return _currInvenState;
    }

    /// <summary>
    /// Destroys the previous page's slots and rebuilds all 16 slots for _currPage. Slots past the
    /// end of the list get a null rune and stay empty. For example, on page 2 startSlotIndex is 16,
    /// so with 20 runes slots 0 to 3 show runes 16 to 19 and slots 4 to 15 are empty.
    /// </summary>
    public void InsertSlots(bool isUseSort = true)
    {
        // The old slots are destroyed before ClearList so that none of them outlives the list that
        // holds it.
        if (0 < _scrList.Count)
        {
            for (int i = 0; i < _slots.Length; ++i)
            {
                if (_slots[i] != null)
                {
                    _slots[i].Destory();
                }
            }

            _scrList.ClearList(true);
        }

        // OnClickPrev and OnClickNext pass false, so moving between pages skips re-sorting and
        // reads the list without sorting it.
        List<Rune> runes = isUseSort ? GetSortRunes(_isShapeUpSort) : SingletonBase<RuneManager>.Instance._RuneList.GetUnEquipRuneList((RuneConstant.RuneRank)(_currTapIndex + 1));
        List<Rune> copyRunes = new List<Rune>();
        int startSlotIndex = (_currPage - 1) * _MaxSlot;
        if (runes != null && 0 < runes.Count)
        {
            copyRunes.AddRange(runes.ToArray());

            UIRuneInvenSlotRoot slotRoot = null;
            for (int i = 0; i < _MaxSlot; ++i)
            {
                int slotIndex = i + startSlotIndex;
                // i runs from 0 to 15, so rows are created at i = 0, 4, 8 and 12.
                if (i % 4 == 0)
                {
                    slotRoot = UIRuneInvenSlotRoot.Create(_scrList, 100f);
                }

                UIRuneInvenSlotBase slot = slotRoot.GetEmptySlot();
                slot.InsertRuneSlot(slotIndex < copyRunes.Count ? copyRunes[slotIndex] : null);
                _slots[i] = slot;

                // Marks the checker on slots whose rune is already in the open compose panel.
                // Compose matches by _Sequence, while DesignCompose asks with the whole rune. In
                // Equip mode checkers are left as InsertRuneSlot set them.
                switch(_currInvenState)
                {
                    case UIRuneInven.InvenState.Compose:
                        {
                            UIRuneCompose runeCompose = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneCompose>(UIRuneCompose.GetDefaultName());
                            if (runeCompose != null && _slots[i] != null && _slots[i]._Rune != null)
                            {
                                if (runeCompose.IsAddedRune(_slots[i]._Rune._Sequence))
                                {
                                    _slots[i].SetCheckerActive(true);
                                }
                                else
                                {
                                    _slots[i].SetCheckerActive(false);
                                }
                            }
                        }
                        break;

                    case UIRuneInven.InvenState.DesignCompose:
                        {
                            UIRuneDesignCompose runeDesignCompose = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneDesignCompose>(UIRuneDesignCompose.GetDefaultName());
                            if (runeDesignCompose != null && _slots[i] != null && _slots[i]._Rune != null)
                            {
                                if (runeDesignCompose.IsRegistRune(_slots[i]._Rune))
                                {
                                    _slots[i].SetCheckerActive(true);
                                }
                                else
                                {
                                    _slots[i].SetCheckerActive(false);
                                }
                            }
                        }
                        break;
                }
            }

            // Recomputed here because the rune count may have changed since SwitchTap last set it.
            SetLastPage(copyRunes);
            _txtEmpty.gameObject.SetActive(false);
        }
        else if(copyRunes == null || copyRunes.Count == 0)
        {
            _lastPage = 1;
            _txtEmpty.gameObject.SetActive(true);
        }

        // With 23 runes and a max of 100, this shows "23/100". The count is of all runes of this
        // rank, not just this page.
        _txtAmount.Text = (copyRunes != null ? copyRunes.Count : 0) + "/" + _MaxRuneCount;
        // For example, "2/3" on the second of three pages.
        _txtPage.Text = _currPage + "/" + _lastPage;
    }

    /// <summary>
    /// Rebuilds the page with sorting, using the current _isShapeUpSort direction.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        InsertSlots();
    }

    /// <summary>
    /// Clears every slot outline and closes the rune popup if it is open. Checkers are left alone.
    /// </summary>
    public void SetUnSelect()
    {
        for (int i = 0; i < _slots.Length; ++i)
        {
            if (_slots[i] != null)
            {
                _slots[i].SetOutLineActive(false);
            }
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInvenPopup.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIRuneInvenPopup.GetDefaultName()).Close();
        }
    }

    /// <summary>
    /// Matches slots by _Sequence, so the rune must not be null. Only slots on the current page can
    /// be affected.
    /// </summary>
    public void UnSelectRune(Rune rune)
    {
        for (int j = 0; j < _slots.Length; ++j)
        {
            if (_slots[j] != null)
            {
                if (_slots[j]._Rune != null && _slots[j]._Rune._Sequence == rune._Sequence)
                {
                    _slots[j].SetCheckerActive(false);
                    _slots[j].SetOutLineActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Turns on both the checker and the outline of the slot that matches by _Sequence, on the
    /// current page only.
    /// </summary>
    public void SelectRune(Rune rune)
    {
        for (int j = 0; j < _slots.Length; ++j)
        {
            if (_slots[j] != null)
            {
                if (_slots[j]._Rune != null && _slots[j]._Rune._Sequence == rune._Sequence)
                {
                    _slots[j].SetCheckerActive(true);
                    _slots[j].SetOutLineActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Opens the equip panel, closes any compose panel, switches to Equip mode and reloads tab 0.
    /// </summary>
    public void OpenEquipInfo()
    {
        _uiEquipInfo = UIRuneEquipInfo.Create();
        if (_uiRuneComposeRoot != null)
        {
            _uiRuneComposeRoot.Close();
        }

        _btnEquipInfo.gameObject.SetActive(false);
        _btnCompose.gameObject.SetActive(true);
        _currInvenState = InvenState.Equip;
        SwitchTap(0, true);
    }

    /// <summary>
    /// The existing compose root is closed before a new one is created, so only one is open at a
    /// time. The mode then changes to Compose and the view returns to tab 0.
    /// </summary>
    public void OpenCompose()
    {
        if (_uiRuneComposeRoot != null)
        {
            _uiRuneComposeRoot.Close();
        }

        _uiRuneComposeRoot = UIRuneComposeRoot.Create(RuneConstant.ComposeType.Compose);
        if (_uiEquipInfo != null)
        {
            _uiEquipInfo.Close();
        }

        _btnEquipInfo.gameObject.SetActive(true);
        _btnCompose.gameObject.SetActive(false);
        _currInvenState = InvenState.Compose;
        SwitchTap(0, true);
    }

    /// <summary>
    /// Starts on tab 4, which is rank 5. In DesignCompose mode SetSwitchTap disables tabs 0 to 3,
    /// so this is the first tab that can be selected.
    /// </summary>
    public void OpenDesignCompose()
    {
        if (_uiRuneComposeRoot != null)
        {
            _uiRuneComposeRoot.Close();
        }

        _uiRuneComposeRoot = UIRuneComposeRoot.Create(RuneConstant.ComposeType.DesignCompose);
        if (_uiEquipInfo != null)
        {
            _uiEquipInfo.Close();
        }

        _btnEquipInfo.gameObject.SetActive(true);
        _btnCompose.gameObject.SetActive(false);
        _currInvenState = InvenState.DesignCompose;
        SwitchTap(4, true);
    }

    /// <summary>
    /// Converts a rank to a tab index (rank 1 becomes index 0). Ranks whose index reaches
    /// _UseTapCount are ignored.
    /// </summary>
    public void SelectTap(RuneConstant.RuneRank rank)
    {
        int tapIndex = ((int)rank - 1);
        if (_UseTapCount <= tapIndex)
        {
            return;
        }

        _taps[tapIndex]._txtTap.Color = UIConstants.UIConst.UITabSelect;
        _taps[tapIndex]._imgTap.PlayAnim((int)TapAnim.Select);
    }

    /// <summary>
    /// A tab that is currently playing Select keeps its look, so enabling a rank never clears the
    /// visible selection.
    /// </summary>
    public void EnableTap(RuneConstant.RuneRank rank)
    {
        int tapIndex = ((int)rank - 1);
        if (_UseTapCount <= tapIndex)
        {
            return;
        }

        if (_taps[tapIndex]._imgTap.CurAnimIndex == (int)TapAnim.Select)
        {
            return;
        }
        
        _taps[tapIndex]._txtTap.Color = UIConstants.UIConst.UITabEnable;
        _taps[tapIndex]._imgTap.PlayAnim((int)TapAnim.Enable);
    }

    public void DisableTap(RuneConstant.RuneRank rank)
    {
        int tapIndex = ((int)rank - 1);
        if (_UseTapCount <= tapIndex)
        {
            return;
        }

        _taps[tapIndex]._txtTap.Color = UIConstants.UIConst.UITabDisable;
        _taps[tapIndex]._imgTap.PlayAnim((int)TapAnim.Disable);
    }

    /// <summary>
    /// Also saves the direction into _isShapeUpSort. List.Sort sorts the returned list in place. A
    /// null list is returned as is.
    /// </summary>
    public List<Rune> GetSortRunes(bool isShapeUpSort)
    {
        _isShapeUpSort = isShapeUpSort;

        List<Rune> runes = SingletonBase<RuneManager>.Instance._RuneList.GetUnEquipRuneList((RuneConstant.RuneRank)(_currTapIndex + 1));
        if (runes != null)
        {
            if (_isShapeUpSort)
            {
                runes.Sort(new RuneInvenSortUpComparer());
            }
            else
            {
                runes.Sort(new RuneInvenSortDownComparer());
            }
        }

        return runes;
    }

    /// <summary>
    /// Fills positions continueRunes.Count to 3 of a 4-element array with distinct random runes of
    /// the current rank that are not already in continueRunes. Earlier positions are left null. For
    /// example, with 1 kept rune and 5 candidates, indices 1 to 3 get random picks. With only 2
    /// candidates, index 3 stays null, and with 4 or more kept runes the whole array is null.
    /// </summary>
    public Rune[] GetAutoComposeRune(List<Rune> continueRunes)
    {
        // A copy is taken so that removing picks and kept runes does not change the list
        // RuneManager returned.
        List<Rune> totalList = new List<Rune>(SingletonBase<RuneManager>.Instance._RuneList.GetUnEquipRuneList((RuneConstant.RuneRank)(_currTapIndex + 1)));
        for (int i = 0; i < continueRunes.Count; ++i)
        {
            if (totalList.Contains(continueRunes[i]))
            {
                totalList.Remove(continueRunes[i]);
            }
        }

        Rune[] runes = new Rune[4];
        for (int i = continueRunes.Count; i < runes.Length; ++i)
        {
            if (totalList.Count <= 0)
            {
                break;
            }

            int random = 0;
            // Random.Range with int arguments excludes the upper bound, so the result is a valid
            // index from 0 to Count-1.
            random = UnityEngine.Random.Range(0, totalList.Count);
            runes[i] = totalList[random];
            totalList.RemoveAt(random);
        }

        return runes;
    }

    /// <summary>
    /// Anchors the background to the lower-right corner, then moves it left and up by half its
    /// size, scaled by the screen-to-standard ratio, plus a 5-unit margin. For example, a width of
    /// 800 at ratio 1.0 moves it by -405 on x.
    /// </summary>
    private void SetTransform()
    {
        SetAnchorPosition(_imgBg.transform, UIConstants.Anchor.Lower_Right);
        float _screenWidthPercantage = (float)SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth / (float)_standardScreenWidth;
        float _screenHeightPercantage = (float)SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight / (float)_standardScreenHeight;
        _imgBg.transform.Translate((((float)-_imgBg.width * 0.5f) * _screenWidthPercantage) - 5.0f, (((float)_imgBg.height * 0.5f) * _screenHeightPercantage) + 5.0f, 0.0f);
    }

    /// <summary>
    /// _currTapIndex is set at once, before any server reply. If this rank is not cached, the page
    /// is built in the callback. When the reply still leaves no entry, EmptyUnEquipRune is called
    /// for the rank. A reply that arrives after the user has moved to another tab only updates that
    /// cache and does not redraw.
    /// </summary>
    private void SwitchTap(int index, bool tapAnimReset)
    {
        _currTapIndex = index;
        RuneConstant.RuneRank currRank = (RuneConstant.RuneRank)(index + 1);
        if (SingletonBase<RuneManager>.Instance._RuneList.UnEquipContainsRank(currRank) == false)
        {
            ProtocolManager.Instance.runeProtocol.RequestInformRunesInInven((int)currRank, _currTapIndex, delegate(bool isSuccess) 
                {
                    if (SingletonBase<RuneManager>.Instance._RuneList.UnEquipContainsRank(currRank) == false)
                    {
                        SingletonBase<RuneManager>.Instance._RuneList.EmptyUnEquipRune(currRank);
                    }

                    if (_currTapIndex != index)
                    {
                        return;
                    }

                    SetLastPage(SingletonBase<RuneManager>.Instance._RuneList.GetUnEquipRuneList(currRank));
                    SetSwitchTap(index, tapAnimReset);

                    return;
                });
        }
        else
        {
            // The indexer is reached only after UnEquipContainsRank returned true for this rank.
            List<Rune> runes = SingletonBase<RuneManager>.Instance._RuneList._UnEquipRuneDic[currRank];
            SetLastPage(runes);
            SetSwitchTap(index, tapAnimReset);
        }
    }

    /// <summary>
    /// Rounds the page count up and keeps it at least 1. For example, 33 runes give 2 full pages
    /// plus 1 leftover, so 3 pages; 32 runes give 2 pages; 0 runes give 0, which becomes 1. A null
    /// list leaves _lastPage unchanged.
    /// </summary>
    private void SetLastPage(List<Rune> runes)
    {
        if (runes != null)
        {
            bool existLeftOver = 0 < (runes.Count % _MaxSlot);
            _lastPage = existLeftOver ? (runes.Count / _MaxSlot) + 1 : (runes.Count / _MaxSlot);
            if (_lastPage == 0)
            {
                _lastPage++;
            }
        }
    }

    /// <summary>
    /// Clears the rune shown in the equip panel, copies the tab label into the heading, and
    /// restyles every used tab before showing page 1. In DesignCompose mode tabs 0 to 3 are always
    /// disabled and only the others can show as selected.
    /// </summary>
    private void SetSwitchTap(int index, bool tapAnimReset)
    {
        if (_uiEquipInfo != null)
        {
            _uiEquipInfo.ResetRune();
        }

        _txtGrade.Text = _taps[index]._txtTap.Text;
        for (int i = 0; i < _UseTapCount; ++i)
        {            
            if(_currInvenState == UIRuneInven.InvenState.DesignCompose)
            {
                if (i < 4)
                {
                    _taps[i]._txtTap.Color = UIConstants.UIConst.UITabDisable;
                    _taps[i]._imgTap.PlayAnim((int)TapAnim.Disable);
                }
                else
                {
                    if (i == index)
                    {
                        _taps[i]._txtTap.Color = UIConstants.UIConst.UITabSelect;
                        _taps[i]._imgTap.PlayAnim((int)TapAnim.Select);
                    }
                    else
                    {
                        _taps[i]._txtTap.Color = UIConstants.UIConst.UITabEnable;
                        _taps[i]._imgTap.PlayAnim((int)TapAnim.Enable);
                    }
                }
            }
            else
            {
                _taps[i]._txtTap.Color = i == index ? UIConstants.UIConst.UITabSelect : UIConstants.UIConst.UITabEnable;
                _taps[i]._imgTap.PlayAnim(i == index ? (int)TapAnim.Select : (int)TapAnim.Enable);
            }
        }

        // Hides the tabs that are built but not used. With both counts at 7, nothing is hidden.
        for (int i = _UseTapCount; i < _taps.Length; ++i)
        {
            _taps[i]._imgTap.gameObject.SetActive(false);
        }

        SwitchPage(1);
    }

    /// <summary>
    /// Requests outside 1.._lastPage are ignored, so Prev on page 1 and Next on the last page do
    /// nothing.
    /// </summary>
    private void SwitchPage(int page, bool isUseSort = true)
    {
        if (page <= 0 || _lastPage < page)
        {
            return;
        }

        _currPage = page;
        InsertSlots(isUseSort);
    }

    /// <summary>
    /// Like the other handlers, this one acts only on TAP events, and it releases other input
    /// targets before changing the page.
    /// </summary>
    private void OnClickPrev(ref POINTER_INFO ptr)
    {       
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic);

            SwitchPage(_currPage - 1, false);
        }
    }

    private void OnClickNext(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic);

            SwitchPage(_currPage + 1, false);
        }
    }

    private void OnClickSort(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic);

            // Flipping the direction and calling Refresh re-sorts and redraws the current page.
            // The page number stays the same because the rune count does not change.
            _isShapeUpSort = !_isShapeUpSort;
            Refresh();
        }
    }

    private void OnClickCompose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic);

            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ComposeRune);         
            // Clears outlines and closes the rune popup after the compose content is requested.
            SetUnSelect();
        }
    }

    private void OnClickEquipInfo(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic);

            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ManageRune);
            SetUnSelect();
        }
    }

    private void OnClickBuy(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic);

            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BuyRun);
        }
    }

    private void OnClickTap(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.select_basic);

            // The tapped button sits under its tab image, so the parent name gives the index. For
            // example, "_imgTap3" gives 3.
            string tapName = ptr.targetObj.transform.parent.name;
            int tapAnimSelectIndex = Convert.ToInt32(tapName.Substring(tapName.Length - 1, 1));
            // Disabled tabs, such as ranks 1 to 4 in DesignCompose mode, cannot be selected. A
            // warning is shown only while the compose container exists.
            if (_taps[tapAnimSelectIndex]._imgTap.CurAnimIndex == (int)TapAnim.Disable)
            {
                if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneCompose.GetDefaultName()))
                {
                    UISystemFadeOutPopUp.Warning(920866014);
                }

                return;
            }

            // Both compose panels drop their picked runes on any enabled tab tap, even one on the
            // current tab, because their picks belong to the old rank.
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneCompose.GetDefaultName()))
            {
                UIRuneCompose runeCompose = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneCompose>(UIRuneCompose.GetDefaultName());
                if (runeCompose)
                {
                    runeCompose.ClearRunes();
                }
            }

            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneDesignCompose.GetDefaultName()))
            {
                UIRuneDesignCompose runeDesignCompose = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneDesignCompose>(UIRuneDesignCompose.GetDefaultName());
                if (runeDesignCompose)
                {
                    runeDesignCompose.ClearRuneAndScroll();
                }
            }

            // Tapping the tab that is already current does nothing beyond the clearing above.
            if (_currTapIndex != tapAnimSelectIndex)
            {
                SwitchTap(tapAnimSelectIndex, true);                
            }
        }
    }
}
