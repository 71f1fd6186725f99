/*
 * Drives a tabbed in-game shop window whose six tabs each fill one scroll list with purchasable
 * slots read from a data table. The static Create helpers either reuse the open container through
 * ReSetup or build a new one and run Setup, so one window is kept per name. SetChild binds tab
 * widgets and click handlers once; Setup and ReSetup then call SwitchTab, which clears the list,
 * collects table codes for the tab's category, filters them by buy flag and hero level, orders
 * them by sort_order and creates slots. The current tab is kept in _curTabType, which SwitchTab,
 * Refresh and the click handlers read to restore or skip work.
 */
using System;
using System.Collections.Generic;
using Constants;
using OBTARIX;
using UnityEngine;

/// <summary>
/// 캐시샵 UI
/// </summary>
public class UICashShop : UIContainerBase
{
    /// <summary>
    /// Each value is also the index of its entry in _tabs and in the click-handler array built in
    /// SetChild, so the order here must match the "_imgTab0".."_imgTab5" children and that array;
    /// End sizes the array as 6.
    /// </summary>
    public enum CashShopTabType
    {
        Gem = 0,
        Gold = 1,
        Rune = 2,
        EquipMent = 3,
        Expend = 4,
        Pet = 5,
        End = 6,
    }

    /// <summary>
    /// Start codes for each tab; InsertSlot turns one into the two category keys used to query the
    /// data table, so the numbers matter only as inputs to GetCategory and GetCategory2.
    /// </summary>
    public enum CashShopTabItemStartCode
    {
        Gem = 250210001,
        Gold = 250310001,
        Rune = 250410001,
        EquipMent = 250510001,
        Expend = 250810001,
        Pet = 250610001,
    }

    /// <summary>
    /// Cached widgets for one tab button; all four references are filled in SetChild, and _isLock
    /// is set by SetLock when the hero's level is below a tab's opening condition.
    /// </summary>
    private struct CashShopTab
    {
        public PackedSprite _imgTab;
        public UIButton _btnTab;
        public SpriteText _txtTab;
        public PackedSprite _imgBadge;
        public bool _isLock;
    }

    /// <summary>
    /// Tab i is placed at x = TabStartX + TabStepX * i, keeping its own y and z; for example tab 5
    /// lands at -515 + 140 * 5 = 185.
    /// </summary>
    private const float TabStartX = -515;
    private const float TabStepX = 140;
    #region Protected Member

    /// <summary> 뷰 배경 영역 캐시 </summary>
    protected Transform _middleCenterContainer;

    /// <summary> 배경 버튼 캐시 </summary>
    protected BTButton _imgBg;

    /// <summary> 프레임 버튼 캐시 </summary>
    protected BTButton _imgFrame;

    /// <summary> 스크롤 리스트 캐시 </summary>
    protected UIScrollList _scrList;

    /// <summary>
    /// Parent for the mileage panel that SwitchTab creates on the EquipMent and Pet tabs.
    /// </summary>
    protected Transform _attributeContainer;

    /// <summary>하단 우측 공지사항 텍스트</summary>
    protected SpriteText _txtLowerRightNotice;

    /// <summary>하단 우측 공지사항 텍스트 버튼</summary>
    protected UIButton _btnLowerRightNotice;
    #endregion Protected Member

    /// <summary>
    /// One entry per CashShopTabType, indexed by the enum's integer value.
    /// </summary>
    private CashShopTab[] _tabs;

    /// <summary>
    /// Title bar showing currency properties; created, reconfigured or destroyed by Setup, ReSetup
    /// and CreateForBuyGem, and closed in CloseProccess.
    /// </summary>
    private UICommonBase _uiTitle;

    /// <summary>
    /// Called by BuyCashItem after the list is refreshed; replaced on every Setup or ReSetup, so a
    /// reused window keeps only the latest caller's action.
    /// </summary>
    private Action _buyAction;
    /// <summary>
    /// Run at the end of CloseProccess, after the container has been destroyed.
    /// </summary>
    private Action _closeAction;

    /// <summary>
    /// Mileage panel for the current tab; SwitchTab closes the previous one before building the
    /// next list, but does not clear this reference.
    /// </summary>
    private UIContainerBase _attributeUI;
    /// <summary>
    /// Read by SwitchTab before it is overwritten, so the previous tab can be reset to its enabled
    /// look.
    /// </summary>
    public CashShopTabType _curTabType { get; protected set; }

    #region Public Member Function

    public static string GetDefaultName()
    {
        return "UICashShop";
    }

    public static CashShopTabType GetDefaultTapType()
    {
        return CashShopTabType.Gem;
    }

    /// <summary>
    /// GetDefaultTapType returns Gem, so the GemShop branch is the one taken; each branch asks
    /// ContentsExcuteManager to run the matching content rather than opening this window directly.
    /// </summary>
    public static void PopupCashShop()
    {
        CashShopTabType tabType = GetDefaultTapType();

        switch (tabType)
        {
            case CashShopTabType.EquipMent:
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GachaShop);
                break;
            case CashShopTabType.Expend:
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ConsumableItemShop);
                break;
            case CashShopTabType.Gem:
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop);
                break;
            case CashShopTabType.Gold:
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GoldShop);
                break;
            case CashShopTabType.Pet:
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.SummonShop);
                break;
            case CashShopTabType.Rune:
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BuyRun);
                break;
        }
    }

    public static void PopupGemShop()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop);
    }

    public static void PopupGoldShop()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GoldShop);
    }

    /// <summary>
    /// Reuses an existing container of the same name with ReSetup, which skips the one-time work of
    /// Setup (tab names, badge, locks, Open and event popups); a new container gets the full Setup.
    /// </summary>
    public static UICashShop Create(CashShopTabType tabType, Action buyAction = null)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UICashShop cashShop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICashShop;
            cashShop.ReSetup(tabType, buyAction);
            return cashShop;
        }

        UICashShop ui = Create<UICashShop>(GetDefaultName());
        ui.Setup(tabType, buyAction);

        return ui;
    }

    /// <summary>
    /// Builds or reuses the window without a title, then limits it to the Gem tab; the tabType
    /// argument still decides which list SwitchTab fills.
    /// </summary>
    public static UICashShop CreateForBuyGem(CashShopTabType tabType, Action buyAction = null)
    {
        UICashShop ui;
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICashShop;
            ui.ReSetup(tabType, buyAction, false);
        }
        else
        {
            ui = Create<UICashShop>(GetDefaultName());
            ui.Setup(tabType, buyAction, false);
        }

        ui.CreateForBuyGem();

        return ui;
    }

    /// <summary>
    /// 특정 탭일 때 호출하면, 해당 탭만 표시되고 나머지는전부 비활성화 된다.
    /// (해당 탭을 땔 경우 그냥 닫는게 낫다)
    /// </summary>
    public static UICashShop CreateAndActiveSelectTabOnly(CashShopTabType tabType, System.Action buyAction = null)
    {
        UICashShop ui;
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICashShop;
            ui.ReSetup(tabType, buyAction, false);
        }
        else
        {
            ui = Create<UICashShop>(GetDefaultName());
            ui.Setup(tabType, buyAction, false);
        }

        // The tabType passed in is given to Setup or ReSetup. After that, CreateForBuyGem limits
        // the tabs, and the chosen tab is then made the only selectable one.
        ui.CreateForBuyGem();
        // Disabling Gem and then selecting tabType leaves exactly tabType enabled; if tabType is
        // Gem, the later select re-enables it.
        ui.SetTabDisable(CashShopTabType.Gem);
        ui.SetTabSelect(tabType);

        return ui;
    }


    /// <summary>
    /// Turns on back-input handling for this container; OnInputBack answers it by closing the
    /// window.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }
#endregion Public Member Function

    #region Protected Member Function

    protected override void _Awake()
    {
        BackStepUI();
    }

    /// <summary>
    /// Resolves the child hierarchy by name, so each lookup depends on the one before it: _imgBg is
    /// searched under _middleCenterContainer, _imgFrame under _imgBg, and _scrList under _imgFrame.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        _middleCenterContainer = FindChildComponent<Transform>(transform, "_middleCenterContainer");
        _imgBg = FindChildComponent<BTButton>(_middleCenterContainer, "_imgBg");
        _imgFrame = FindChildComponent<BTButton>(_imgBg.transform, "_imgFrame");
        _scrList = FindChildComponent<UIScrollList>(_imgFrame.transform, "_scrList");

        _attributeContainer = FindChildComponent<Transform>(_imgBg.transform, "_attributeContainer");

        _txtLowerRightNotice = FindChildComponent<SpriteText>(_middleCenterContainer, "_txtLowerRightNotice");
        _btnLowerRightNotice = AddInputDelegate<UIButton>(_txtLowerRightNotice.transform, "_btnLowerRightNotice", OnClickLowerRightNotice);


        // Handler order must follow CashShopTabType: index 4 is OnClickExpend and index 5 is
        // OnClickPet, matching Expend = 4 and Pet = 5.
        _tabs = new CashShopTab[(int)(CashShopTabType.End)];
        EZInputDelegate[] tabFuncs = new EZInputDelegate[]
                                     {
                                         OnClickGem,
                                         OnClickGold,
                                         OnClickRune,
                                         OnClickEquip,
                                         OnClickExpend,
                                         OnClickPet
                                     };

        // tabSize grows by one per pass, so it always equals i and each tab gets the x position
        // TabStartX + TabStepX * i.
        int tabSize = 0;

        for (int i = 0; i < _tabs.Length; i++)
        {
            _tabs[i]._imgTab = FindChildComponent<PackedSprite>(_middleCenterContainer, "_imgTab" + i);
            _tabs[i]._txtTab = FindChildComponent<SpriteText>(_tabs[i]._imgTab.transform, "_txtTab");
            _tabs[i]._btnTab = AddInputDelegate<UIButton>(_tabs[i]._imgTab.transform, "_btnTab", tabFuncs[i]);
            _tabs[i]._imgBadge = FindChildComponent<PackedSprite>(_tabs[i]._imgTab.transform, "_imgBadge");


            // Every tab starts in the enabled colour with its badge hidden; SetBadge and SetLock
            // adjust this later in Setup.
            _tabs[i]._txtTab.Color = UIConstants.UIConst.UITabEnable;
            _tabs[i]._imgBadge.gameObject.SetActive(false);

            Vector3 tabPos = _tabs[i]._imgTab.transform.localPosition;
            _tabs[i]._imgTab.transform.localPosition = new Vector3(TabStartX + (TabStepX * tabSize), tabPos.y, tabPos.z);

            tabSize++;
        }
    }

    protected override void OpenProccess()
    {
        base.OpenProccess();
        // Each time the window opens, the purchase manager is asked about finished purchases.
        SingletonGameObjectBase<PurchaseManager>.Instance.QueryPurchaseFinished();
    }

    /// <summary>
    /// Closes the title bar and any open black market mileage panel before destroying this
    /// container, then runs the close callback last, so the callback sees the window already
    /// removed.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBlackMarketMileage.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBlackMarketMileage.GetDefaultName()).Close();
        }

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
        if (_closeAction != null)
        {
            _closeAction();
        }
    }


    #endregion Protected Member Function

    #region Publice Member Function

    /// <summary>
    /// First-time setup: the title is created or destroyed according to isSetTitle, the tab labels,
    /// badge and locks are set, the requested tab is filled, the window is opened, and in village
    /// or square scenes two event popups are queued.
    /// </summary>
    public void Setup(CashShopTabType tabType, Action buyAction, bool isSetTitle = true)
    {
        if (isSetTitle)
        {
            if (_uiTitle == null)
            {
                _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UICashShop, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.Stamina);
            }
        }
        else
        {
            if (_uiTitle != null)
            {
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_uiTitle.gameObject);
                _uiTitle = null;
            }
        }

        _buyAction = buyAction;

        SetAnchorPosition(_middleCenterContainer, UIConstants.Anchor.Middle_Center);

        // SetLock runs after SetBadge so a locked EquipMent tab ends with its badge hidden even
        // when a free ticket is usable.
        SetTabNames();
        SetBadge();
        SetLock();

        SwitchTab(tabType);

        ExistUncompletedPurchase();

        Open();

        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.MyVillage:
            case SceneType.Square:
                // Each step receives t.Next as its completion callback, so the package popup is
                // created only after the month event popup calls back.
                var t = new OrderProcessController(null);

                t.Add(() =>
                      {
                          UIMonthEventPopup.Create(t.Next);
                      });

                t.Add(() =>
                      {
                          UIPurchaseEventPackagePopup.Create(t.Next);
                      });

                t.Run();
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Light re-entry for an existing window: it reactivates the object, reconciles the title and
    /// refills the requested tab, but does not reopen it or reapply names, badge and locks.
    /// </summary>
    public void ReSetup(CashShopTabType tabType, Action buyAction, bool isSetTitle = true)
    {
        gameObject.SetActive(true);

        if (isSetTitle)
        {
            if (_uiTitle == null)
            {
                // Unlike Setup, this title also lists the HeroCoin property.
                _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UICashShop, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.HeroCoin,
                                               UIConstants.Property.Stamina);
            }
        }
        else
        {
            if (_uiTitle != null)
            {
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_uiTitle.gameObject);
                _uiTitle = null;
            }
        }

        _buyAction = buyAction;
        SwitchTab(tabType);
    }

    public void SetCloseCallback(Action callback)
    {
        _closeAction = callback;
    }

    #region 월정액 열려있는 동안 깜빡임 방지를 위해 만든 예외처리 신

    /// <summary>
    /// Narrows the title to the Gem property, creating it if absent, then marks tab 0 (Gem)
    /// selected and every other tab disabled without rebuilding the list.
    /// </summary>
    public void CreateForBuyGem()
    {
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UICashShop, UIConstants.Property.Gem);
        }
        else
        {
            _uiTitle.ReSetupProperty(UIConstants.Property.Gem);
        }

        _uiTitle.RefreshProperty();

        for (int i = 0; i < _tabs.Length; i++)
        {
            if (i == 0)
            {
                SetTabSelect(CashShopTabType.Gem);
            }
            else
            {
                SetTabDisable((CashShopTabType)i);
            }
        }
    }

    #endregion

    #endregion Publice Member Function

    private void ExistUncompletedPurchase()
    {
        SingletonGameObjectBase<PurchaseManager>.Instance.DoNothing();
    }

    private void SetTabNames()
    {
        // Tab i shows the string for code + i, so the six labels come from six consecutive
        // localization codes, for example tab 2 (Rune) uses code + 2.
        int code = 920254102;
        for (int i = 0; i < _tabs.Length; i++)
        {
            _tabs[i]._txtTab.Text = LocalizationUtil.GetMent(code + i);
        }
    }

    private void SetBadge()
    {
        // Tab 3 is EquipMent; its badge follows whether a free ticket can currently be used.
        _tabs[3]._imgBadge.gameObject.SetActive(SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleFreeTicket());
    }

    /// <summary>
    /// Locks are applied only when a hero exists; with no hero neither tab gets a lock overlay. The
    /// overlay does not disable the button, so OnClickRune and OnClickEquip repeat the level check
    /// when tapped.
    /// </summary>
    private void SetLock()
    {
        //룬 제조소 락
        int runeOpenCondition = Convert.ToInt32(LocalizationUtil.GetValue(800204006));
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
        {
            // The hero's level is _Levels[0]; a level one below the required value is enough to
            // lock the Rune tab (index 2).
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value < runeOpenCondition)
            {
                UIImgContentsLock.Create(_tabs[2]._btnTab.transform, UIImgContentsLock.LockType.CashShop, 800204006);
                _tabs[2]._isLock = true;
                _tabs[2]._imgBadge.gameObject.SetActive(false);
            }
        }

        int faceRequestCondition = Convert.ToInt32(LocalizationUtil.GetValue(800204010));
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
        {
            // The same check against a second condition locks the EquipMent tab (index 3) and
            // hides its badge.
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value < faceRequestCondition)
            {
                UIImgContentsLock.Create(_tabs[3]._btnTab.transform, UIImgContentsLock.LockType.CashShop, 800204010);
                _tabs[3]._isLock = true;
                _tabs[3]._imgBadge.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rebuilds the current tab with isRefresh set, so the list is refilled but the scroll position
    /// is kept, then re-applies the EquipMent badge.
    /// </summary>
    public override void Refresh()
    {
        _uiTitle.RefreshProperty();
        SwitchTab(_curTabType, true);
        SetBadge();
    }

    /// <summary>
    /// Refreshes first so the list and currencies reflect the purchase before the caller's buy
    /// action runs.
    /// </summary>
    public void BuyCashItem()
    {
        Refresh();
        if (_buyAction != null)
        {
            _buyAction();
        }
    }

    /// <summary>
    /// 주어진 테이블 코드에 해당하는 상점 슬롯을 찾아 해당 슬롯으로 이동한다.
    /// (스텐서 튜토리얼용)
    /// </summary>
    public void SetFocusByTableCode(int code)
    {
        // Scans the list in order and scrolls to the first slot whose table code matches; items
        // without a slot root or slot are skipped, and if nothing matches the list does not move.
        for (int i = 0; i < _scrList.Count; i++)
        {
            IUIListObject item = _scrList.GetItem(i);

            if (item == null)
                continue;

            UICashShopSlotRoot iSlotRoot = item.gameObject.GetComponent<UICashShopSlotRoot>();

            if (iSlotRoot == null)
                continue;

            UICashShopSlotBase iSlot = iSlotRoot._Slot;

            if (iSlot == null)
                continue;

            if (iSlot._TableCode == code)
            {
                _scrList.ScrollToItem(i);
                break;
            }
        }
    }

    #region Publice Member Function

    /// <summary>
    /// Closes an open premium shop window first. The scroll position is kept only when isRefresh is
    /// true; otherwise it is reset to 0 at the end.
    /// </summary>
    public void SwitchTab(CashShopTabType tabType, bool isRefresh = false)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPremiumShop.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPremiumShop.GetDefaultName()).Close();
        }

        float scrollPos = 0f;

        if (isRefresh)
        {
            scrollPos = _scrList.ScrollPosition;
        }

        ClearList();
        // _curTabType still holds the previous tab here, so this returns the old tab to its
        // enabled look before the new one is selected.
        SetTabEnable(_curTabType);
        if (_attributeUI)
        {
            _attributeUI.Close();
        }

        // A notice code of 0 hides the lower-right notice; EquipMent and Pet set none and show a
        // mileage panel instead.
        int codeNotice = 0;

        switch (tabType)
        {
            case CashShopTabType.Gem:
                InsertSlot(tabType, CashShopTabItemStartCode.Gem, InsertGemSlot);
                codeNotice = 920254502;
                break;
            case CashShopTabType.Gold:
                InsertSlot(tabType, CashShopTabItemStartCode.Gold, InsertGoldSlot);
                codeNotice = 920254503;
                break;
            case CashShopTabType.Rune:
                InsertSlot(tabType, CashShopTabItemStartCode.Rune, InsertRuneSlot);
                codeNotice = 920254504;
                break;
            case CashShopTabType.EquipMent:
                InsertSlot(tabType, CashShopTabItemStartCode.EquipMent, InsertEquipMentSlot);
                _attributeUI = UIBlackMarketMileage.Create(_attributeContainer);
                break;
            case CashShopTabType.Pet:
                InsertSlot(tabType, CashShopTabItemStartCode.Pet, InsertSummonSlot);
                _attributeUI = UISummonMileage.Create(_attributeContainer);
                break;
            case CashShopTabType.Expend:
                InsertSlot(tabType, CashShopTabItemStartCode.Expend, InsertExpendSlot);
                codeNotice = 920254505;
                break;
        }

        if (codeNotice == 0)
        {
            _txtLowerRightNotice.gameObject.SetActive(false);
        }
        else if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(codeNotice))
        {
            _txtLowerRightNotice.gameObject.SetActive(true);
            _txtLowerRightNotice.Text = LocalizationUtil.GetMent(codeNotice);

            // The tap collider is sized to the text and shifted left by half its width and up by
            // half its height; a 200 x 40 text gives size (200, 40) and center (-100, 20),
            // covering x from -200 to 0 and y from 0 to 40.
            BoxCollider col = _btnLowerRightNotice.GetComponent<BoxCollider>();
            col.size = _txtLowerRightNotice.Size;
            col.center = new Vector3(-_txtLowerRightNotice.Size.x * 0.5f, _txtLowerRightNotice.Size.y * 0.5f, 0f);
        }


        _curTabType = tabType;
        SetTabSelect(_curTabType);

        _scrList.ScrollPosition = scrollPos;
    }

    #endregion Publice Member Function

    #region Private Member Function

    private void SetTabEnable(CashShopTabType tabType)
    {
        // Animation frames 0, 1 and 2 are used for enabled, selected and disabled tabs; enabled
        // and selected both leave the button active.
        _tabs[(int)tabType]._imgTab.PlayAnim(0);
        _tabs[(int)tabType]._txtTab.Color = UIConstants.UIConst.UITabEnable;
        _tabs[(int)tabType]._btnTab.controlIsEnabled = true;
    }

    private void SetTabSelect(CashShopTabType tabType)
    {
        _tabs[(int)tabType]._imgTab.PlayAnim(1);
        _tabs[(int)tabType]._txtTab.Color = UIConstants.UIConst.UITabSelect;
        _tabs[(int)tabType]._btnTab.controlIsEnabled = true;
    }

    private void SetTabDisable(CashShopTabType tabType)
    {
        _tabs[(int)tabType]._imgTab.PlayAnim(2);
        _tabs[(int)tabType]._txtTab.Color = UIConstants.UIConst.UITabDisable;
        // With controlIsEnabled false, taps on this tab no longer reach its click handler.
        _tabs[(int)tabType]._btnTab.controlIsEnabled = false;
    }

    private void ClearList()
    {
        _scrList.ClearList(true);
    }

    /// <summary>
    /// Collects the tab's table codes, filters and orders them, then passes them to insertAction to
    /// build slots; a null insertAction makes this a no-op.
    /// </summary>
    private void InsertSlot(CashShopTabType tabType, CashShopTabItemStartCode startCode, Action<List<int>> insertAction)
    {
        if (insertAction == null)
        {
            return;
        }

        int category = (int)Constants.Constans.GetCategory((int)(startCode));
        int catefory2 = Constants.Constans.GetCategory2((int)(startCode));

        List<int> codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(category, catefory2);

        SortedDictionary<int, int> insertCodes = new SortedDictionary<int, int>();

        for (int i = 0; i < codes.Count; i++)
        {
            int code = codes[i];

            int buyAble = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "buy_able");
            // When the user's first-buy check passes for this row's first-buy item, that item's
            // code is used instead; buy_able is still read from the original row, while level
            // limits and sort order come from the replacement.
            int firstShopItemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "first_shop_item_code");

            if (firstShopItemCode > 0)
            {
                if (SingletonBase<GameInfo>.Instance._userInfo.ISShopItemFirstBuy(firstShopItemCode))
                {
                    code = firstShopItemCode;
                }
            }

            if (buyAble == 1)
            {
                int _minCharLv = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "need_min_cha_level");
                int _maxCharLv = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "need_max_cha_level");

                int _myCharLv;
                if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
                {
                    _myCharLv = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
                }
                else
                {
                    _myCharLv = 0;
                }

                // && binds tighter than ||, so a row passes if both limits are 0 (no limit) or the
                // level is within [min, max] inclusive; with min 10 and max 20, level 15 passes
                // and level 0 (no hero) fails.
                if (_minCharLv == 0 && _maxCharLv == 0 || (_minCharLv <= _myCharLv && _myCharLv <= _maxCharLv))
                {
                    int sortOrder = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "sort_order");

                    // The sort_order value is the dictionary key, so two rows with the same sort
                    // order keep only the first and log an error for the second.
                    if (!insertCodes.ContainsKey(sortOrder))
                    {
                        insertCodes.Add(sortOrder, code);
                    }
                    else
                    {
                        Debug.LogError("insertCodes.ContainsKey(sort_order)");
                    }
                }
            }
        }


        // SortedDictionary enumerates by ascending key, so the codes come out in sort_order order;
        // sort orders 3 and 1 yield the code for 1 first.
        List<int> valueCodes = new List<int>();
        valueCodes.AddRange(insertCodes.Values);

        insertAction(valueCodes);
    }


    private void InsertSlot(UICashShopSlotBase slotBase, int tableCode)
    {
        slotBase.InsertSlot(tableCode);
    }

    /// <summary>
    /// Creates one Gem slot root per code in the given order and fills its empty slot; the Gold,
    /// Summon, Rune, EquipMent and Expend versions below do the same with their own slot types.
    /// </summary>
    private void InsertGemSlot(List<int> insertCodes)
    {
        if (insertCodes == null)
        {
            return;
        }

        for (int i = 0; i < insertCodes.Count; i++)
        {
            UICashShopSlotRoot item = UICashShopSlotRoot.Create(_scrList, UICashShopSlotRoot.SlotType.Gem);

            UICashShopGemSlotBase slotBase = item.GetEmptySlot() as UICashShopGemSlotBase;
            InsertSlot(slotBase, insertCodes[i]);
        }
    }

    private void InsertGoldSlot(List<int> insertCodes)
    {
        if (insertCodes == null)
        {
            return;
        }

        for (int i = 0; i < insertCodes.Count; i++)
        {
            UICashShopSlotRoot item = UICashShopSlotRoot.Create(_scrList, UICashShopSlotRoot.SlotType.Gold);

            UICashShopGoldSlotBase slotBase = item.GetEmptySlot() as UICashShopGoldSlotBase;
            InsertSlot(slotBase, insertCodes[i]);
        }
    }

    private void InsertSummonSlot(List<int> insertCodes)
    {
        if (insertCodes == null)
        {
            return;
        }

        for (int i = 0; i < insertCodes.Count; i++)
        {
            UICashShopSlotRoot item = UICashShopSlotRoot.Create(_scrList, UICashShopSlotRoot.SlotType.Summon);

            UICashShopSummonSlotBase slotBase = item.GetEmptySlot() as UICashShopSummonSlotBase;
            InsertSlot(slotBase, insertCodes[i]);
        }
    }

    private void InsertRuneSlot(List<int> insertCodes)
    {
        if (insertCodes == null)
        {
            return;
        }

        for (int i = 0; i < insertCodes.Count; i++)
        {
            UICashShopSlotRoot item = UICashShopSlotRoot.Create(_scrList, UICashShopSlotRoot.SlotType.Rune);

            UICashShopRuneSlotBase slotBase = item.GetEmptySlot() as UICashShopRuneSlotBase;
            InsertSlot(slotBase, insertCodes[i]);
        }
    }

    private void InsertEquipMentSlot(List<int> insertCodes)
    {
        if (insertCodes == null)
        {
            return;
        }

        for (int i = 0; i < insertCodes.Count; i++)
        {
            UICashShopSlotRoot item = UICashShopSlotRoot.Create(_scrList, UICashShopSlotRoot.SlotType.EquipMent);
            UICashShopBlackMarcketSlotBase slotBase = item.GetEmptySlot() as UICashShopBlackMarcketSlotBase;
            InsertSlot(slotBase, insertCodes[i]);
        }
    }

    private void InsertExpendSlot(List<int> insertCodes)
    {
        if (insertCodes == null)
        {
            return;
        }

        for (int i = 0; i < insertCodes.Count; i++)
        {
            UICashShopSlotRoot item = UICashShopSlotRoot.Create(_scrList, UICashShopSlotRoot.SlotType.Expend);
            UICashShopExpendSlotBase slotBase = item.GetEmptySlot() as UICashShopExpendSlotBase;
            InsertSlot(slotBase, insertCodes[i]);
        }
    }

    #endregion Private Member Function

    #region Callback Function

    /// <summary>
    /// Only taps are handled; DetargetAllExcept is called with this pointer before the sound plays,
    /// and tapping the tab that is already current does not rebuild the list.
    /// </summary>
    private void OnClickGem(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayUISound(UIConstants.UISound.select_basic);

            if (_curTabType != CashShopTabType.Gem)
            {
                SwitchTab(CashShopTabType.Gem);
            }
        }
    }


    private void OnClickGold(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayUISound(UIConstants.UISound.select_basic);

            if (_curTabType != CashShopTabType.Gold)
            {
                SwitchTab(CashShopTabType.Gold);
            }
        }
    }


    private void OnClickRune(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            // The level check is repeated at tap time because the lock overlay leaves the button
            // clickable; with no hero the check is skipped and the tab opens.
            int runeOpenCondition = Convert.ToInt32(LocalizationUtil.GetValue(800204006));
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value < runeOpenCondition)
            {
                UISystemFadeOutPopUp.Warning(920818008);
                return;
            }

            PlayUISound(UIConstants.UISound.select_basic);

            if (_curTabType != CashShopTabType.Rune)
            {
                SwitchTab(CashShopTabType.Rune);
            }
        }
    }


    private void OnClickEquip(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            int faceRequestCondition = Convert.ToInt32(LocalizationUtil.GetValue(800204010));
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value < faceRequestCondition)
            {
                UISystemFadeOutPopUp.Warning(920818012);
                return;
            }

            PlayUISound(UIConstants.UISound.select_basic);

            if (_curTabType != CashShopTabType.EquipMent)
            {
                SwitchTab(CashShopTabType.EquipMent);
            }
        }
    }

    private void OnClickPet(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            // Uses the same condition key and warning as the EquipMent tab.
            int cashshopPetOpenLv = Convert.ToInt32(LocalizationUtil.GetValue(800204010));
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value < cashshopPetOpenLv)
            {
                UISystemFadeOutPopUp.Warning(920818012);
                return;
            }

            PlayUISound(UIConstants.UISound.select_basic);

            if (_curTabType != CashShopTabType.Pet)
            {
                SwitchTab(CashShopTabType.Pet);
            }
        }
    }

    // 소모품
    private void OnClickExpend(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayUISound(UIConstants.UISound.select_basic);

            if (_curTabType != CashShopTabType.Expend)
            {
                SwitchTab(CashShopTabType.Expend);
            }
        }
    }

    private void OnClickLowerRightNotice(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;
    }

    #endregion Callback Function
}
