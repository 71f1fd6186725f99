/*
 * Shows the hero's inventory as a paged grid of item slots, with one tab per inventory category,
 * and changes its buttons and filters to suit the host window it is attached under. Create loads
 * the prefab and runs Setup. Setup parents the bag, reads the localized labels and the new-item
 * sequences, and starts CreateBtnBag. That coroutine builds the slot grid and, one frame later,
 * calls ChangeTab. ChangeTab chooses which tabs stay usable for the current BagState, GetItemList
 * fetches and filters the item lists, and SetPage sorts them and writes one page into the slots. A
 * slot press reaches SelectItem through CmdBagSelectItem. In decompose mode the checked slots are
 * kept as serials in _selectItemSerials and pushed to the decompose controller and the host window
 * found on _parent.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using Holoville.HOTween;
using UnityEngine;
using Constants;

public class UIBag : UIContainerRoot
{
    /// <summary>
    /// Number of columns in the slot grid. With _slotTotalCount at 16, this gives 4 rows of 4.
    /// </summary>
    private readonly int _SLOT_COUNT      = 4;
    /// <summary>
    /// Horizontal spacing between slot centres. The Y spacing below is negative, so each later row
    /// is placed lower.
    /// </summary>
    private readonly float _SLOT_SX       = 104;
    private readonly float _SLOT_SY       = -104;
    /// <summary>
    /// Local position of slot 0. Slot i sits at this point plus (i % 4) times the X spacing and (i
    /// / 4) times the Y spacing, so slot 5 lands at (-51, 76).
    /// </summary>
    private readonly float _DEF_SLOT_POS_X = -155;
    private readonly float _DEF_SLOT_POS_Y = 180;
    /// <summary>
    /// Upper limit on checked items in decompose mode. IsCheckable tests against it, and
    /// SetEquipSelectTxt prints it as the denominator.
    /// </summary>
    protected const int _maxSelectCount     = 5;

    /// <summary>
    /// Signature of the callback that SelectItem invokes with the item in a filled slot when it is
    /// pressed.
    /// </summary>
    public delegate void CmdSelectedItem(ItemBase item);
    private CmdSelectedItem _cmdSelectedItem = null;

    //====================================================
    //control value
    protected int _slotTotalCount                           = 16;
    /// <summary>
    /// Current page number, starting at 1. ChangeTab resets it to 1, the arrow buttons move it, and
    /// SetPage may move it to the page holding _curItem.
    /// </summary>
    protected int _pageNum                                  = 1;
    /// <summary>
    /// Page count for each tab, indexed by category value minus one. InitMaxSlotCount fills it, and
    /// ChangeTab copies the current tab's entry into _maxPage.
    /// </summary>
    protected int[] _maxPageCount                           = new int[4];
    /// <summary>
    /// Tab being shown. Its integer value 1 to 4 matches _uiTab index plus one throughout the
    /// class.
    /// </summary>
    public InventoryCategory _curTab                        = InventoryCategory.Equip;

    //control UI
    protected UIButton _btnOutRange;

    //control UI BagTab

    protected BagTab[] _uiTab;
    /// <summary>
    /// The widgets of one category tab. _imgNewBadge stays null until SetTabBadge first finds a new
    /// item in that category.
    /// </summary>
    public class BagTab
    {
        public UIButton _btnTab;
        public PackedSprite _imgTab;
        public SpriteText _txtTab;
        public UIImgNewBadge _imgNewBadge;
    }

    protected BTButton _btnBagOutBg;
    protected BTButton _btnBagInBg;

    protected PackedSprite _imgPageBg;
    protected UIButton _btnLeft;
    protected UIButton _btnRight;
    protected SpriteText _txtPage;

    /// <summary>
    /// One grid cell. _check marks the cell as selected in decompose or extract mode. _open is
    /// false for cells past the unlocked slot count, which SetSlot shows as locked.
    /// </summary>
    public class SLOT
    {
        public UIItem _uiItem;
        public bool _check;
        public bool _open;
    }
    /// <summary>
    /// Stays empty until CreateBtnBag runs, then holds exactly _slotTotalCount entries. Entries are
    /// reused for every page, so index i always means cell i of the visible page, not item i.
    /// </summary>
    protected List<SLOT> _slotList = new List<SLOT>();

    /// <summary>
    /// Binds a slot index so that each slot's press reaches SelectItem with its own position on the
    /// grid.
    /// </summary>
    private class CmdBagSelectItem : CommandPattern
    {
        private int _idx;
        private UIBag _wnd;

        public CmdBagSelectItem(UIBag wnd, int idx)
        {
            _idx = idx;
            _wnd = wnd;
        }

        public override void execute()
        {
            if (_wnd != null)
            {
                _wnd.SelectItem(_idx);
            }
        }
    }

    protected BTButton _btnItemCountBg;
    protected SpriteText _txtTabState;
    protected SpriteText _txtTabStateValue;

    //decompose button
    protected UIButton _btnDecomposeAndCreate;
    protected SpriteText _txtDecomposeAndCreate;
    private UIButton _btnPieceItemCreate;
    private UIImgNewBadge _pieceItemCreateBadge;
    private SpriteText _txtPieceItemCreate;

    //alchemyuibag button
    protected UIButton _btnMoveOtherUI;
    protected SpriteText _txtMoveOtherUI;

    // 一括売却
    protected UIButton _btnBatchDecompose;

    /// <summary>
    /// Page limit used by the right arrow. It comes from the code-table count in _maxPageCount, not
    /// from the number of items held.
    /// </summary>
    protected int _maxPage;

    /// <summary>
    /// Items for the current tab after filtering. It may be null if the item manager returns none,
    /// and SetPage then treats it as zero items.
    /// </summary>
    protected List<ItemBase> _itemList;
    /// <summary>
    /// Worn equipment. It is only shown, before the bag items, when _isIncludeEquiped is true.
    /// </summary>
    protected List<ItemBase> _equipedList;

    /// <summary>
    /// Unlocked slot count of the current tab's inventory. Painted cells whose index reaches it are
    /// marked as not open.
    /// </summary>
    protected int _maxSlot;

    /// <summary>
    /// Sort orders toggled between 0 and 1 by OnClickReposition. _equipSort is used on the Equip
    /// tab and _itemSort on the others. Any other value sorts like 0.
    /// </summary>
    protected int _equipSort;
    protected int _itemSort;

    /// <summary>
    /// Identifies the host window. SetFromBagState compares these values with &lt;= and &gt;, so
    /// their order decides which states keep the move and decompose buttons.
    /// </summary>
    public enum BagState
    {
        None = 0,
        UICharacterState,
        UIEquipEvolve,
        UIEquipLevelUp,
        UIEquipDecompose,
        UIEquipExtract,
        UIEquipAwaken,
        UIEquipEnchant,
        UIItemOptionChange,
    }
    /// <summary>
    /// Set by Setup. Almost every branch in ChangeTab, GetItemList, SetPage and the click handlers
    /// reads it.
    /// </summary>
    public BagState _curBagState;

    protected UIBtnEmptyToolTip _emptyToolTip;
    /// <summary>
    /// Highlight effect. It is created on first use and then moved under whichever slot is
    /// selected.
    /// </summary>
    public UIParticleController _imgSelect;

    /// <summary>
    /// Item the bag focuses on. Setup and SetCurItem set it, and SetPage uses it to pick the
    /// starting page when _isMovePage is true.
    /// </summary>
    protected ItemBase _curItem;
    /// <summary>
    /// Sequences of items that still need a new badge. SetPage removes a sequence the first time
    /// its item is painted, and Close clears the list.
    /// </summary>
    public List<int> _newItemSeqList = new List<int>();

    /// <summary>
    /// Host window transform. State-specific calls find the host component on it with GetComponent.
    /// </summary>
    public Transform _parent;

    /// <summary>
    /// Serial codes of checked items. SetFromBagState creates the list only for decompose and
    /// extract, and SetExtractItem creates it on demand. Otherwise it stays null.
    /// </summary>
    protected List<string> _selectItemSerials;

    /// <summary>
    /// When true, SetPage lists worn equipment first and the bag items after it. GetItemList resets
    /// it to false and sets it only for evolve, level-up, enchant and awaken on the Equip tab.
    /// </summary>
    public bool _isIncludeEquiped;
    /// <summary>
    /// One-shot request for SetPage to jump to the page of _curItem. SetPage clears it at the end
    /// of every call.
    /// </summary>
    public bool _isMovePage;

    /// <summary>
    /// False while SetPage is filling slots and true after it finishes. Outside code can read it to
    /// know the grid is settled.
    /// </summary>
    public bool _itemSettingComplete;

	public static string GetDefaultName()
	{
		return "UIBag";
	}

    /// <summary>
    /// Lets OnEnable skip the refresh on the first enable, before Setup has built anything.
    /// </summary>
    public bool _isInit = true;


    public static UIBag Create(Transform target, BagState curBagState, string itemSerial)
    {
        return Create(target, curBagState, itemSerial, InventoryCategory.Equip);
    }

    public static UIBag Create(Transform target, BagState curBagState, InventoryCategory tabState = InventoryCategory.Equip)
    {
        return Create(target, curBagState, string.Empty, tabState);
    }


    /// <summary>
    /// Last bag built by Create. SetCheckedSlot keeps the selection list through this static rather
    /// than through the instance it runs on.
    /// </summary>
    static UIBag _UIBag = null;
    /// <summary>
    /// Loads the bag prefab by resource id and takes its UIBag component. Setup therefore runs on
    /// that component, and its Awake has already cached the child widgets.
    /// </summary>
    protected static UIBag Create(Transform target, BagState curBagState, string itemSerial, InventoryCategory tabState)
    {
        GameObject bag = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351056) as GameObject;
        _UIBag = bag.GetComponent<UIBag>();
        _UIBag.Setup(target, curBagState, itemSerial, tabState);
        return _UIBag;
    }

    /// <summary>
    /// Replaces any earlier callback. Passing null stops SelectItem from reporting presses.
    /// </summary>
    public void SetCmdSelectedItem(CmdSelectedItem cmd)
    {
        _cmdSelectedItem = cmd;
    }

    /// <summary>
    /// Caches child widgets before anything else runs, because Setup and every later method read
    /// these fields without null checks.
    /// </summary>
    protected void Awake()
    {
        SetChild();
    }


    #region CreateChild

    /// <summary>
    /// Finds every widget by child name and attaches the press handlers. A renamed child leaves its
    /// field null, and later code would then throw.
    /// </summary>
    protected void SetChild()
    {
        _btnOutRange = FindChildComponent<UIButton>(transform, "_btnOutRange");
        _btnBagOutBg = FindChildComponent<BTButton>(transform, "_btnBagOutBg");
        _btnBagInBg = FindChildComponent<BTButton>(_btnBagOutBg.transform, "_btnBagInBg");

        _imgPageBg = FindChildComponent<PackedSprite>(_btnBagInBg.transform, "_imgPageBg");
        _btnLeft = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnLeft", OnClickLeft);
        _btnRight = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnRight", OnClickRight);
        _txtPage = FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");

        // One StringBuilder builds the four tab names. Setting Length to 0 clears it for the next
        // pass.
        StringBuilder sb = new StringBuilder();
        _uiTab = new BagTab[4];
        for (int i = 0; i < 4; ++i)
        {
            _uiTab[i] = new BagTab();

            sb.Append("_btnTab");
            sb.Append((i + 1));
            // The buttons are named _btnTab1 to _btnTab4. OnClickTab depends on this, since it
            // reads the trailing digit as the category value.
            _uiTab[i]._btnTab = AddInputDelegate<UIButton>(_btnBagOutBg.transform, sb.ToString(), OnClickTab);
            sb.Length = 0;
            _uiTab[i]._imgTab = FindChildComponent<PackedSprite>(_uiTab[i]._btnTab.transform, "_imgTab");
            _uiTab[i]._txtTab = FindChildComponent<SpriteText>(_uiTab[i]._imgTab.transform, "_txtTab");
        }

        _btnItemCountBg = FindChildComponent<BTButton>(_btnBagOutBg.transform, "_btnItemCountBg");
        _txtTabState = FindChildComponent<SpriteText>(_btnItemCountBg.transform, "_txtTabState");
        _txtTabStateValue = FindChildComponent<SpriteText>(_btnItemCountBg.transform, "_txtTabStateValue");

        _btnDecomposeAndCreate = AddInputDelegate<UIButton>(_btnBagOutBg.transform, "_btnDecompose", OnClickDecomposeAndCreate);
        _txtDecomposeAndCreate = FindChildComponent<SpriteText>(_btnDecomposeAndCreate.transform, "_txtDecompose");

        _btnPieceItemCreate = AddInputDelegate<UIButton>(_btnBagOutBg.transform, "_btnPieceItemCreate", OnClickPieceItemCreate);
        _txtPieceItemCreate = FindChildComponent<SpriteText>(_btnPieceItemCreate.transform, "_txtPieceItemCreate");

        _btnMoveOtherUI = AddInputDelegate<UIButton>(_btnBagOutBg.transform, "_btnMoveOtherUI", OnClickMoveOtherUI);
        _txtMoveOtherUI = FindChildComponent<SpriteText>(_btnMoveOtherUI.transform, "_txtMoveOtherUI");

        _btnBatchDecompose = AddInputDelegate<UIButton>(_btnBagInBg.transform, "_btnBatchDecompose", OnClickBatchDecompose);
    }

    #endregion

	//----------------------------------------------------
	// アイテムコードからアイテムスロットをみつける
	//----------------------------------------------------
    public UIItem FindItemSlot(int itemCode)
    {
        // Only looks at the slots of the visible page. It returns the first slot whose item has
        // the given code, or null if no slot on this page has one.
        for (int i = 0; i < _slotList.Count; i++)
        {
            if (_slotList[i]._uiItem._item == null)
                continue;
            if (_slotList[i]._uiItem._item._ItemCode == itemCode)
            {
                return _slotList[i]._uiItem;
            }
        }

        return null;
    }
	//----------------------------------------------------
	// 分解ボタン位置取得
	//----------------------------------------------------
	public Vector3 GetDecomposeButtonPosition()
	{
		// World-space position of the button, taken from its transform.
		return _btnDecomposeAndCreate.transform.position;
	}

	//----------------------------------------------------
	// 初期設定
	//----------------------------------------------------
	public void Setup(
        Transform target, BagState curBagState, string itemSerial, InventoryCategory curState)
	{
        // Puts the bag under the host with unit scale and a fixed z offset of -500.
        transform.parent = target;
        transform.localScale = new Vector3(1, 1, 1);
        transform.localPosition = new Vector3(0, 0, -500);

        // Kept for the GetComponent lookups of the host window in the state-specific branches.
        _parent = target;

        _curItem = null;
        // An empty serial means no item is preselected. A serial that the item manager cannot
        // resolve also leaves _curItem null.
        if (itemSerial != string.Empty)
        {
            _curItem = SingletonBase<ItemManager>.Instance.GetItem(
                CharacterManager.Instance._HeroSeq, itemSerial);
        }

        if (_curItem != null)
        {
            // A preselected item sets the tab from its own item code and asks SetPage to open on
            // the page that contains it. This overrides the tab the caller asked for.
            curState = InventoryInfo.GetTypeByIndex(_curItem._ItemCode);
            _isMovePage = true;
        }

        //アイテム数によって最大ページを設定するため、各最大数を取得
        InitMaxSlotCount();

        _curTab = curState;

        _curBagState = curBagState;

        // Label ment codes in tab order. Entry i is the label for tab i + 1.
        int[] uiTabMent = new int[]
        {
            920248003, 920248011, 920248004, 920248005,
        };

        for (int ui = 0; ui < 4; ++ui)
        {
            _uiTab[ui]._txtTab.Text = LocalizationUtil.GetMent(uiTabMent[ui]);
        }

        // Only the decompose and extract states give the move button a label. SetFromBagState
        // hides that button in every other state.
        switch (_curBagState)
        {
            case BagState.UIEquipDecompose:
                _txtMoveOtherUI.Text = LocalizationUtil.GetMent(920209101);
                break;
            case BagState.UIEquipExtract:
                _txtMoveOtherUI.Text = LocalizationUtil.GetMent(920278808);
                break;
        }

        _txtPieceItemCreate.Text = LocalizationUtil.GetMent(920600001);

        // Adds the manager's new-item sequences to the local list that SetPage removes from as
        // items are shown. Calling Setup twice without Close adds them again.
        List<int> newSeqs = SingletonBase<ItemManager>.Instance.GetNewItemSeq();
        for (int i = 0; i < newSeqs.Count; ++i)
        {
            _newItemSeqList.Add(newSeqs[i]);
        }

        // Button visibility must be settled before the grid is built. ChangeTab, called from the
        // coroutine, then turns some buttons back on for particular tabs.
        SetFromBagState();
        StartCoroutine(CreateBtnBag());
	}

    /// <summary>
    /// アイテム数によって最大ページを設定するため、各最大数を取得.
    /// </summary>
    private void InitMaxSlotCount()
    {
        // Resets the counts first, so calling this again does not add to the previous totals.
        for (int i = 0; i < 4; ++i)
        {
            _maxPageCount[i] = 0;
        }

        // Every inventory code-table entry maps to a category and adds one page to that category.
        // For example, three codes mapping to Equip give Equip three pages. Entries that map to
        // None are skipped.
        List<int> codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.Inventory));
        int count = codes.Count;
        InventoryCategory category = default(InventoryCategory);
        for (int i = 0; i < count; ++i)
        {
            category = InventoryInfo.GetInvenTypeByIndex(codes[i]);
            if (category == InventoryCategory.None)
                continue;

            // Category values are expected to be 1 to 4. A larger value would index past the
            // four-entry array.
            ++(_maxPageCount[((int)category) - 1]);
        }
    }

    /// <summary>
    /// Builds all slots on the inner background in one pass. Slot i is at column i % 4 and row i /
    /// 4, so slot 6 sits at (53, 76).
    /// </summary>
    public IEnumerator CreateBtnBag()
    {
        for ( int i = 0; i < _slotTotalCount; ++i )
        {
            int x = i % _SLOT_COUNT;
            int y = (int) ( i / _SLOT_COUNT );

            Vector2 vPos = new Vector2();
            vPos.x = (float) ( x * _SLOT_SX ) + _DEF_SLOT_POS_X;
            vPos.y = (float) ( y * _SLOT_SY ) + _DEF_SLOT_POS_Y;

            SLOT slot = new SLOT();
            slot._uiItem = UIItem.Create(_btnBagInBg.transform, vPos);
            slot._uiItem.SetEquipMarkAble(true);
            slot._uiItem.SetCmdLBtnDown(new CmdBagSelectItem(this, i));
            _slotList.Add(slot);
        }

        // ChangeTab and the completion callback run only at the end of the frame, after all slots
        // exist. The callback therefore sees a filled grid.
        yield return new WaitForEndOfFrame();

        // isDirect forces the first paint even though _curTab already equals the requested tab.
        ChangeTab(_curTab, true);

        // The callback is read when the coroutine resumes. It must be set by then or it will not
        // fire.
        if (null != _cmdSettingComplete)
        {
            _cmdSettingComplete();
        }
    }

    /// <summary>
    /// Stored by SetCmdSettingComplete and invoked once, when CreateBtnBag finishes.
    /// </summary>
    private System.Action _cmdSettingComplete;
    public void SetCmdSettingComplete(System.Action action)
    {
        _cmdSettingComplete = action;
    }

    /// <summary>
    /// Ignores indexes outside the grid. A filled slot is reported to the host and highlighted. An
    /// empty locked slot in character state asks to buy more inventory space. An empty open slot
    /// does nothing.
    /// </summary>
    void SelectItem(int idx)
    {
        if (_slotList == null || _slotList.Count <= 0)
            return;

        if (idx < 0 || idx >= _slotList.Count)
            return;

        // The effect is created lazily, so the first press on an item builds it.
        if (_slotList[idx]._uiItem._item != null)
        {
            if (null == _imgSelect)
                CreateSelectImg();

            // Clears the character window's selection before the callback, so the callback starts
            // from no selection.
            if (_curBagState == BagState.UICharacterState)
            {
                _parent.GetComponent<UICharacterState>().SetSelectSlot(null, true);
            }

            if (_cmdSelectedItem != null)
            {
                _cmdSelectedItem(_slotList[idx]._uiItem._item);
            }

            SetSelectImg(_slotList[idx]._uiItem.transform);

            // In decompose mode a press also toggles whether the item is checked.
            if (_curBagState == BagState.UIEquipDecompose)
            {
                SetCheckedSlot(idx);
            }
        }
        else
        {
            // Only locked cells lead anywhere. Outside character state the press is dropped.
            if (_slotList[idx]._open == false)
            {
                if (_curBagState != BagState.UICharacterState)
                    return;

                InventoryInfo info = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>(
                    CharacterManager.Instance._HeroSeq).GetInvenInfo(_curTab);
                if (info == null)
                    return;

                // The purchase goes through the inventory info of the current tab.
                info.BuyInven();
            }
        }
    }

    /// <summary>
    /// With the enum order, None, UICharacterState, UIEquipAwaken, UIEquipEnchant and
    /// UIItemOptionChange take the early return, which hides the move button and leaves the
    /// decompose button alone.
    /// </summary>
    public void SetFromBagState()
    {
        _btnBatchDecompose.gameObject.SetActive(false);

        _btnOutRange.gameObject.SetActive(false); 
        if (_curBagState <= BagState.UICharacterState ||
            _curBagState > BagState.UIEquipExtract)
        {
            _btnMoveOtherUI.gameObject.SetActive(false);
            return;
        }

        // Evolve, level-up, decompose and extract hide the decompose button here. ChangeTab shows
        // it again for level-up.
        _btnDecomposeAndCreate.gameObject.SetActive(false);

        // Only decompose and extract allocate the selection list, and they keep the move button
        // visible.
        if (_curBagState == BagState.UIEquipDecompose ||
            _curBagState == BagState.UIEquipExtract)
        {
            _selectItemSerials = new List<string>();
        }
        else
        {
            _btnMoveOtherUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing when the tab is unchanged, unless isDirect is true. Otherwise it updates the
    /// tab visuals, reloads the items for the host state, resets to page 1 and repaints.
    /// </summary>
    public void ChangeTab(InventoryCategory curTab, bool isDirect = false)
    {
        if (_curTab != curTab || isDirect == true)
        {
            _curTab = curTab;
            // Depends on InitMaxSlotCount having run, which Setup does before the coroutine calls
            // this.
            _maxPage = _maxPageCount[((int)curTab) - 1];

            int tabNum = (int)_curTab;
            // Lights the tab whose index is the category value minus one and dims the others.
            for (int ti = 0; ti < 4; ++ti)
            {
                if (tabNum - 1 == ti)
                {
                    TabSetup(ti, true);
                }
                else
                {
                    TabSetup(ti, false);
                }
            }

            // For every host except character state and None, a missing host component skips
            // GetItemList. _itemList then keeps its earlier contents for the SetPage call below.
            switch (_curBagState)
            {
                case BagState.UICharacterState:
                    UICharacterState characterState = _parent.GetComponent<UICharacterState>();
                    characterState._curItem = null;

                    GetItemList();

                    // State label codes in tab order, chosen with the same value-minus-one index
                    // as the tabs.
                    int[] invenStateMent = new int[]
                    {
                        920248006, 920248012, 920248007, 920248008,
                    };

                    _txtTabState.Text = LocalizationUtil.GetMent(invenStateMent[(int)_curTab - 1]);
                    if (_curTab == InventoryCategory.Equip)
                    {
                        _txtDecomposeAndCreate.Text = LocalizationUtil.GetMent(920248219);
                        _btnDecomposeAndCreate.gameObject.SetActive(true);
                    }
                    else
                    {
                        _btnDecomposeAndCreate.gameObject.SetActive(false);
                    }
                    break;
                case BagState.UIEquipLevelUp:
                    UIEquipLevelUp levelUp = _parent.GetComponent<UIEquipLevelUp>();
                    if (levelUp != null)
                    {
                        // Level-up locks all four tabs: the current tab gets animation 1 and the
                        // rest animation 2.
                        for (int ti = 0; ti < 4; ++ti)
                        {
                            _uiTab[ti]._btnTab.controlIsEnabled = false;
                            if (tabNum - 1 == ti)
                            {
                                _uiTab[ti]._imgTab.PlayAnim("1");
                            }
                            else
                            {
                                _uiTab[ti]._imgTab.PlayAnim("2");
                            }
                        }

                        GetItemList();

                        _txtTabState.Text = LocalizationUtil.GetMent(920248006);

                        _txtDecomposeAndCreate.Text = LocalizationUtil.GetMent(920248219);
                        _btnDecomposeAndCreate.gameObject.SetActive(true);
                    }
                    break;
                case BagState.UIEquipEnchant:
                    UIEquipEnchant enchant = _parent.GetComponent<UIEquipEnchant>();
                    if (enchant != null)
                    {
                        for (int ti = 0; ti < 4; ++ti)
                        {
                            _uiTab[ti]._btnTab.controlIsEnabled = false;
                            if (tabNum - 1 == ti)
                            {
                                _uiTab[ti]._imgTab.PlayAnim("1");
                            }
                            else
                            {
                                _uiTab[ti]._imgTab.PlayAnim("2");
                            }
                        }

                        GetItemList();

                        _btnDecomposeAndCreate.gameObject.SetActive(false);
                    }
                    break;
                case BagState.UIEquipEvolve:
                    UIEquipEvolve evolve = _parent.GetComponent<UIEquipEvolve>();
                    if (evolve != null)
                    {
                        for (int ti = 0; ti < 4; ++ti)
                        {
                            _uiTab[ti]._btnTab.controlIsEnabled = false;
                            if (tabNum - 1 == ti)
                            {
                                _uiTab[ti]._imgTab.PlayAnim("1");
                            }
                            else
                            {
                                _uiTab[ti]._imgTab.PlayAnim("2");
                            }
                        }

                        GetItemList();

                        _txtTabState.Text = LocalizationUtil.GetMent(920246007);
                    }
                    break;
                case BagState.UIEquipDecompose:
                    UIEquipDecompose decompose = _parent.GetComponent<UIEquipDecompose>();

                    if (decompose != null)
                    {
                        // Decompose disables tabs 2 to 4 only. The first tab is left as TabSetup
                        // drew it.
                        for (int ti = 1; ti < 4; ++ti)
                        {
                            _uiTab[ti]._imgTab.PlayAnim("2");
                            _uiTab[ti]._btnTab.controlIsEnabled = false;
                        }

                        GetItemList();

                        _txtTabState.Text = LocalizationUtil.GetMent(920209008);
                    }
                    break;
                case BagState.UIEquipExtract:
                    UIEquipExtract extraction = _parent.GetComponent<UIEquipExtract>();

                    if (extraction != null)
                    {
                        // Extract disables the second and third tabs only. The first and fourth
                        // keep their normal state.
                        for (int ti = 0; ti < 2; ++ti)
                        {
                            _uiTab[ti + 1]._imgTab.PlayAnim("2");
                            _uiTab[ti + 1]._btnTab.controlIsEnabled = false;
                        }

                        GetItemList();

                        _txtTabState.Text = LocalizationUtil.GetMent(920278807);
                    }
                    break;
                case BagState.UIEquipAwaken:
                    UIEquipAwaken awakenEquip = _parent.GetComponent<UIEquipAwaken>();
                    if ( awakenEquip != null )
                    {
                        for ( int ti = 0 ; ti < 2 ; ++ti )
                        {
                            _uiTab[ti + 1]._imgTab.PlayAnim( "2" );
                            _uiTab[ti + 1]._btnTab.controlIsEnabled = false;
                        }

                        GetItemList();

                        _txtTabState.Text = LocalizationUtil.GetMent( 920283007 );
                    }
                    break;
                case BagState.UIItemOptionChange:
                    UIItemOptionChange optionChange = _parent.GetComponent<UIItemOptionChange>();
                    if (optionChange == null)
                        break;
                    // Option change disables tabs 2 to 4, in the same way as decompose.
                    for (int ti = 1; ti < 4; ++ti)
                    {
                        _uiTab[ti]._imgTab.PlayAnim("2");
                        _uiTab[ti]._btnTab.controlIsEnabled = false;
                    }

                    GetItemList();

                    _txtTabState.Text = LocalizationUtil.GetMent(920245001);

                    _btnDecomposeAndCreate.gameObject.SetActive(false);
                    break;
                // The only state that reaches this branch is None.
                default:
                    GetItemList();

                    // The ment code is offset by the tab value, so tab 1 uses 920248006 and tab 4
                    // uses 920248009.
                    _txtTabState.Text = LocalizationUtil.GetMent(920248005 + (int)_curTab);
                    break;
            }

            // Every real tab change starts on page 1. SetPage may still move away from it when
            // _isMovePage is set.
            _pageNum = 1;
            SetPage(false);
        }
    }

    /// <summary>
    /// Returns true as soon as any item in the list has a sequence still waiting for its badge. An
    /// empty list or an empty pending list gives false.
    /// </summary>
    public bool IsBadge(List<ItemBase> list)
    {
        for (int i = 0; i < _newItemSeqList.Count; ++i)
        {
            for (int j = 0; j < list.Count; ++j)
            {
                if (_newItemSeqList[i] == list[j]._ItemSequence)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Tab i shows category i + 1. The badge is created the first time it is needed and afterwards
    /// only shown or hidden. A null list leaves that tab's badge as it was.
    /// </summary>
    public void SetTabBadge()
    {
        for (int i = 0; i < 4; ++i)
        {
            List<ItemBase> list = SingletonBase<ItemManager>.Instance.GetItemList(
                (InventoryCategory)(i + 1), CharacterManager.Instance._HeroSeq);
            if (list == null)
                continue;

            if ( IsBadge(list) )
            {
                // The badge object is kept for reuse, so later calls only toggle it.
                if (_uiTab[i]._imgNewBadge == null)
                    _uiTab[i]._imgNewBadge = UIImgNewBadge.Create(_uiTab[i]._btnTab.transform, new Vector3(-50f, 15f, -30f));
                _uiTab[i]._imgNewBadge.gameObject.SetActive( true );
            }
            else if ( _uiTab[i]._imgNewBadge != null )
            {
                _uiTab[i]._imgNewBadge.gameObject.SetActive( false );
            }
        }
    }

    /// <summary>
    /// Loads _itemList, and _equipedList on the Equip tab, for the current tab and host state. It
    /// also sets _maxSlot, the count text and the visibility of the batch and piece buttons.
    /// </summary>
    public void GetItemList()
    {
        // Reset first so that leaving an equipment host state does not keep worn items in the
        // list.
        _isIncludeEquiped = false;

        StringBuilder sb = new StringBuilder();

        CharacterInventory inven = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>(CharacterManager.Instance._HeroSeq);
        // Hidden for every tab here, then shown again only in the Piece branch.
        _btnPieceItemCreate.gameObject.SetActive(false);

        switch (_curTab)
        {
            case InventoryCategory.Equip:
                _maxSlot = inven.GetInvenInfo(_curTab)._openSlot;
                _itemList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.Equip, CharacterManager.Instance._HeroSeq);
                _equipedList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.CharacterEquip, CharacterManager.Instance._HeroSeq);

                // Evolve, level-up and enchant show worn equipment too. Extract and awaken also
                // filter the lists in place.
                switch (_curBagState)
                {
                    case BagState.UIEquipEvolve:
                    case BagState.UIEquipLevelUp:
                    case BagState.UIEquipEnchant:
                        _isIncludeEquiped = true;
                        break;
                    case BagState.UIEquipExtract:
                        // 錬成できそうなものだけに絞っていく
                        {
                            // Keeps only bag items whose code appears in the extract-capable code
                            // list. The loop runs backwards so RemoveAt does not skip the next
                            // element.
                            var list = SingletonBase<ItemManager>.Instance.GetEnableExtractCodeList();
                            int size = _itemList.Count;
                            for (int i = size - 1; 0 <= i; --i)
                            {
                                int listSize = list.Count;
                                bool match = false;
                                for (int j = 0; j < listSize; ++j)
                                {
                                    if (_itemList[i]._ItemCode == list[j])
                                    {
                                        match = true;
                                        break;
                                    }
                                }

                                if (match == false)
                                {
                                    _itemList.RemoveAt(i);
                                }
                            }
                            // ターゲットの装備と同じものを消す
                            var ext = _parent.GetComponent<UIEquipExtract>();
                            // While a target is set, items with the target's serial are dropped so
                            // the target cannot also be picked as material.
                            if (ext != null && ext._curState == UIEquipExtract.ExtractState.TargetSet)
                            {
                                if (!String.IsNullOrEmpty(ext._targetItemSerial))
                                {
                                    var serial = ext._targetItemSerial;
                                    size = _itemList.Count;
                                    for (int j = size - 1; 0 <= j; --j)
                                    {
                                        if (_itemList[j].Compare(serial))
                                        {
                                            _itemList.RemoveAt(j);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case BagState.UIEquipAwaken:
                        _isIncludeEquiped = true;
                        // Awaken shows worn equipment. When the code list is null or empty, no
                        // code filtering happens and every item stays.
                        var awakenCodes = SingletonBase<ItemManager>.Instance.GetEnableAwakenEquipCodeList();
                        if ( awakenCodes != null && 0 < awakenCodes.Count )
                        {
                            // インベントリに覚醒可能の装備がなければ消す
                            {
                                int listSize = _itemList.Count;
                                for ( int i = listSize - 1 ; 0 <= i ; --i )
                                {
                                    int codeSize = awakenCodes.Count;
                                    bool match = false;
                                    for ( int j = 0 ; j < codeSize ; ++j )
                                    {
                                        if ( _itemList[i]._ItemCode == awakenCodes[j] )
                                        {
                                            match = true;
                                            break;
                                        }
                                    }

                                    if ( match == false )
                                    {
                                        _itemList.RemoveAt( i );
                                    }
                                }
                            }
                            // 着用中の装備で覚醒可能なものがなければ消す
                            {
                                int listSize = _equipedList.Count;
                                for ( int i = listSize - 1 ; 0 <= i ; --i )
                                {
                                    int codeSize = awakenCodes.Count;
                                    bool match = false;
                                    for ( int j = 0 ; j < codeSize ; ++j )
                                    {
                                        if ( _equipedList[i]._ItemCode == awakenCodes[j] )
                                        {
                                            match = true;
                                            break;
                                        }
                                    }

                                    if ( match == false )
                                    {
                                        _equipedList.RemoveAt( i );
                                    }
                                }
                            }
                        }

                        // ターゲットの装備と同じものを消す
                        var awk = _parent.GetComponent<UIEquipAwaken>();
                        // As in extract, items with the target's serial are removed from both the
                        // bag list and the worn list.
                        if ( awk != null && awk._curState == UIEquipAwaken.AwakenState.TargetSet )
                        {
                            if ( !String.IsNullOrEmpty( awk._targetItemSerial ) )
                            {
                                var serial = awk._targetItemSerial;

                                // _itemList
                                {
                                    int listSize = _itemList.Count;
                                    for ( int i = listSize - 1 ; 0 <= i ; --i )
                                    {
                                        if ( _itemList[i].Compare( serial ) )
                                        {
                                            _itemList.RemoveAt( i );
                                        }
                                    }
                                }

                                // 着用中の装備
                                {
                                    int listSize = _equipedList.Count;
                                    for ( int i = listSize - 1 ; 0 <= i ; --i )
                                    {
                                        if ( _equipedList[i].Compare( serial ) )
                                        {
                                            _equipedList.RemoveAt( i );
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }

                // Count text: decompose, extract and awaken build it from the selection state,
                // evolve and enchant show a fixed "0/1", and other states show items over open
                // slots, for example "12/40".
                switch (_curBagState)
                {
                    case BagState.UIEquipDecompose:
                    case BagState.UIEquipExtract:
                    case BagState.UIEquipAwaken:
                        SetEquipSelectTxt();
                        break;
                    case BagState.UIEquipEvolve:
                    case BagState.UIEquipEnchant:
                        _txtTabStateValue.Text = "0/1";
                        break;
                    default:
                        sb.Append(_itemList.Count);
                        sb.Append("/");
                        sb.Append(_maxSlot);

                        _txtTabStateValue.Text = sb.ToString();
                        sb.Length = 0;
                        break;
                }

                // The batch decompose button is shown only in decompose state on the Equip tab.
                // Every other tab hides it too.
                switch (_curBagState)
                {
                    case BagState.UICharacterState:
                        _btnBatchDecompose.gameObject.SetActive(false);
                        break;
                    case BagState.UIEquipDecompose:
                        _btnBatchDecompose.gameObject.SetActive(true);
                        break;
                    default:
                        _btnBatchDecompose.gameObject.SetActive(false);
                        break;
                }
                break;
            case InventoryCategory.Normal:
                _maxSlot = inven.GetInvenInfo(_curTab)._openSlot;

                _btnBatchDecompose.gameObject.SetActive(false);

                // Enchant gets an empty list and returns at once, so the count text keeps its
                // previous value.
                switch (_curBagState)
                {
                    case BagState.UIEquipEnchant:
                        _itemList = new List<ItemBase>();
                        return;
                    default:
                        _itemList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.Normal, CharacterManager.Instance._HeroSeq);
                        break;
                }

                if (_itemList == null)
                    break;

                sb.Append(_itemList.Count);
                sb.Append("/");
                sb.Append(_maxSlot);

                _txtTabStateValue.Text = sb.ToString();
                sb.Length = 0;
                break;
            case InventoryCategory.Consumable:
                _maxSlot = inven.GetInvenInfo(_curTab)._openSlot;

                _btnBatchDecompose.gameObject.SetActive(false);

                switch (_curBagState)
                {
                    default:
                        _itemList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.Consumable, CharacterManager.Instance._HeroSeq);
                        break;
                }

                if (_itemList == null)
                    break;

                sb.Append(_itemList.Count);
                sb.Append("/");
                sb.Append(_maxSlot);

                _txtTabStateValue.Text = sb.ToString();
                sb.Length = 0;
                break;
            case InventoryCategory.Piece:
                _maxSlot = inven.GetInvenInfo(_curTab)._openSlot;

                // The Piece tab swaps the decompose button for the piece-create button.
                _btnDecomposeAndCreate.gameObject.SetActive(false);
                _btnPieceItemCreate.gameObject.SetActive(true);

                _itemList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.Piece, CharacterManager.Instance._HeroSeq);

                if (_itemList == null)
                    break;

                sb.Append(_itemList.Count);
                sb.Append("/");
                sb.Append(_maxSlot);

                _txtTabStateValue.Text = sb.ToString();
                sb.Length = 0;

                // The badge is created once. Its visibility follows the crafting singleton's new
                // flag each time this tab is loaded.
                if (_pieceItemCreateBadge == null)
                    _pieceItemCreateBadge = UIImgNewBadge.Create(_btnPieceItemCreate.transform, new Vector3(-45f, 30f, -100f));
                _pieceItemCreateBadge.gameObject.SetActive( SingletonGameObjectBase<ItemEquipCraft>.Instance._newBadge );
                break;
        }
    }

    /// <summary>
    /// Animation 1 with white text marks the active tab and animation 0 with brown text marks an
    /// inactive one. ChangeTab uses animation 2 for tabs it disables.
    /// </summary>
    public void TabSetup(int index, bool isOn)
    {
        if (isOn)
        {
            _uiTab[index]._imgTab.PlayAnim("1");
            _uiTab[index]._txtTab.SetColor(new Color(1f, 1f, 1f));
        }
        else
        {
            _uiTab[index]._imgTab.PlayAnim("0");
            _uiTab[index]._txtTab.SetColor(new Color(0.3961f, 0.251f, 0.0275f));
        }
    }

    /// <summary>
    /// Repaints the visible page: updates the badges, optionally refetches, closes the tooltip,
    /// sorts, picks the page, fills all slots and then runs the state-specific follow-up.
    /// </summary>
    public void SetPage(bool isItemRefresh = false)
    {
        _itemSettingComplete = false;

        // Runs before the slots are painted, so it still sees the sequences that this paint is
        // about to remove.
        SetTabBadge();

        if (isItemRefresh)
            GetItemList();

        // The tooltip and highlight refer to the old slot contents, so they are cleared before the
        // slots change.
        CloseToolTip();

        StringBuilder sb = new StringBuilder();
        sb.Append(_pageNum);
        sb.Append("/");
        sb.Append(_maxPage);
        _txtPage.Text = sb.ToString();
        sb.Length = 0;

        int itemNum = 0;
        if (_itemList != null)
        {
            itemNum = _itemList.Count;
            if (_curTab == InventoryCategory.Equip)
            {
                // The Equip tab sorts both the bag and the worn lists with the same comparer, so
                // the two groups keep a matching order.
                switch (_equipSort)
                {
                    case 0:
                        _itemList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelUp());
                        _equipedList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelUp());
                        break;
                    case 1:
                        _itemList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelDown());
                        _equipedList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelDown());
                        break;
                    default:
                        _itemList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelUp());
                        _equipedList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelUp());
                        break;
                }
            }
            else
            {
                switch (_itemSort)
                {
                    case 0:
                        _itemList.Sort(new ItemManager.ItemSort.SortGradeCodeLevelUp());
                        break;
                    case 1:
                        _itemList.Sort(new ItemManager.ItemSort.SortGradeCodeLevelDown());
                        break;
                    default:
                        _itemList.Sort(new ItemManager.ItemSort.SortGradeCodeLevelUp());
                        break;
                }
            }
        }

        // A one-shot page jump, requested by Setup or by a caller setting _isMovePage.
        if (_isMovePage == true)
        {
            // With worn items included, both loops only leave _pageNum on the page of the last
            // listed element. For example, 5 worn and 30 bag items end at index 34, which is page
            // 3.
            if (_isIncludeEquiped == true)
            {
                for (int i = 0; i < _equipedList.Count; ++i)
                {
                    _pageNum = (int)(i / _slotTotalCount) + 1;
                }

                for (int i = 0; i < _itemList.Count; ++i)
                {
                    _pageNum = (int)((_equipedList.Count + i) / _slotTotalCount) + 1;
                }
            }
            else
            {
                // Otherwise the jump goes to the page of the item whose sequence matches _curItem.
                // With no match, the page stays as it was.
                for (int i = 0; i < _itemList.Count; ++i)
                {
                    if ( _curItem != null && _curItem._ItemSequence == _itemList[i]._ItemSequence)
                    {
                        _pageNum = (int)(i / _slotTotalCount) + 1;
                    }
                }
            }
        }

        // Cell i shows list index i + (page - 1) * 16, so cell 3 on page 2 shows index 19. Worn
        // items come first and bag items follow them.
        if (_isIncludeEquiped == true)
        {
            for (int i = 0; i < _slotTotalCount; ++i)
            {
                int idx = i + (_pageNum - 1) * _slotTotalCount;
                int equipedCount = _equipedList.Count;

                ItemBase data = null;
                // Each cell is reset to open. It becomes locked only when it is past the items and
                // its index reaches _maxSlot.
                _slotList[i]._open = true;
                bool isNewItem = false;
                if (idx < equipedCount)
                {
                    data = _equipedList[idx];
                }
                else if (idx < (equipedCount + itemNum))
                {
                    data = _itemList[(idx - equipedCount)];
                    // A sequence is removed the first time its item is painted, so the new badge
                    // appears on only one paint.
                    for (int j = _newItemSeqList.Count - 1; j >= 0; --j)
                    {
                        if (_itemList[(idx - equipedCount)]._ItemSequence == _newItemSeqList[j])
                        {
                            _newItemSeqList.RemoveAt(j);
                            isNewItem = true;
                            break;
                        }
                    }
                }
                else
                {
                    // Indexes here are compared with _maxSlot as they are, without subtracting the
                    // worn count.
                    if (idx >= _maxSlot)
                        _slotList[i]._open = false;
                }

                _slotList[i]._uiItem.SetData(data);
                _slotList[i]._uiItem.SetToolTip(true, eUI_TYPE.BAG, transform);

                _slotList[i]._uiItem.SetNewBadge(isNewItem);
                _slotList[i]._uiItem.SetSlot(_slotList[i]._open);
            }
        }
        else
        {
            for (int i = 0; i < _slotTotalCount; ++i)
            {
                int idx = i + (_pageNum - 1) * _slotTotalCount;
                ItemBase data = null;
                _slotList[i]._open = true;
                bool isNewItem = false;
                if (idx < itemNum)
                {
                    data = _itemList[idx];
                    for (int j = _newItemSeqList.Count - 1; j >= 0; --j)
                    {
                        if (_itemList[idx]._ItemSequence == _newItemSeqList[j])
                        {
                            _newItemSeqList.RemoveAt(j);
                            isNewItem = true;
                            break;
                        }
                    }
                }
                else
                {
                    if (idx >= _maxSlot)
                        _slotList[i]._open = false;
                }

                _slotList[i]._uiItem.SetData(data);
                _slotList[i]._uiItem.SetToolTip(true, eUI_TYPE.BAG, transform);

                _slotList[i]._uiItem.SetNewBadge(isNewItem);
                _slotList[i]._uiItem.SetSlot(_slotList[i]._open);
            }
        }

        // Follow-up for each state once the cells hold their new items.
        switch (_curBagState)
        {
            case BagState.UICharacterState:
                if (_isMovePage && _curItem != null)
                {
                    _isMovePage = false;
                    SetItemToolTip(_curItem);
                }
                break;
            case BagState.UIEquipEvolve:
                _txtTabState.Text = LocalizationUtil.GetMent(920246007);
                break;
            case BagState.UIEquipLevelUp:
                break;
            case BagState.UIEquipDecompose:
                UIEquipDecompose decompose = _parent.GetComponent<UIEquipDecompose>();
                if (decompose != null)
                {
                    SetEmptyToolTip(920209007);
                    SetSelectItemCheck();
                }
                break;
            case BagState.UIEquipExtract:
                UIEquipExtract extraction = _parent.GetComponent<UIEquipExtract>();
                if (extraction != null)
                {
                    SetEmptyToolTip(920278806);
                    SetSelectItemCheck();
                }
                break;
            case BagState.UIEquipAwaken:
                UIEquipAwaken awaken = _parent.GetComponent<UIEquipAwaken>();
                if ( awaken != null )
                {
                    SetEmptyToolTip( 920283006 );
                }
                break;
        }

        // Cleared in every path, so a page jump happens at most once per request.
        _isMovePage = false;

        _itemSettingComplete = true;
    }

    public void SetSelectItemCheck()
    {
        // With no selection, every slot on the page is unchecked. Otherwise every slot is cleared
        // and only the matching slots are set again.
        if (_selectItemSerials == null || _selectItemSerials.Count <= 0)
        {
            for (int si = 0; si < _slotTotalCount; ++si)
            {
                _slotList[si]._uiItem.SetSelectIcon(false);
                _slotList[si]._check = false;
            }
            return;
        }

        for (int si = 0; si < _slotTotalCount; ++si)
        {
            _slotList[si]._uiItem.SetSelectIcon(false);
            _slotList[si]._check = false;
        }

        // Serials are matched only against the visible cells, so checked items on other pages stay
        // in the list but are not marked here.
        for (int isi = 0; isi < _selectItemSerials.Count; ++isi)
        {
            for (int si = 0; si < _slotTotalCount; ++si)
            {
                if (_slotList[si]._uiItem._item != null &&
                    _selectItemSerials[isi] == _slotList[si]._uiItem._item._ItemSerialCode)
                {
                    _slotList[si]._uiItem.SetSelectIcon(true);
                    _slotList[si]._check = true;
                }
            }
        }
    }

    /// <summary>
    /// Builds the empty-state tooltip once at a fixed local position. Later calls reshow it with
    /// the new text code.
    /// </summary>
    public void SetEmptyToolTip(int mentCode)
    {
        if (_emptyToolTip == null)
        {
            _emptyToolTip = UIBtnEmptyToolTip.Create(transform, mentCode);
            _emptyToolTip.transform.parent = transform;
            _emptyToolTip.transform.localScale = new Vector3(1f, 1f, 1f);
            _emptyToolTip.transform.localPosition = new Vector3(-30f, -40f, -500f);
        }
        else
        {
            _emptyToolTip.gameObject.SetActive(true);
            _emptyToolTip.ReSetup(mentCode);
        }
    }

    /// <summary>
    /// Closes any open tooltip, records the item as current, tells the host, moves the highlight
    /// onto its slot and opens the tooltip for it.
    /// </summary>
    public void SetItemToolTip(ItemBase item)
    {
        CloseToolTip();

        _curItem = item;

        switch (_curBagState)
        {
            case BagState.UICharacterState:
                _parent.GetComponent<UICharacterState>().SetSelectSlot(item);
                break;
            case BagState.UIEquipEvolve:
                _parent.GetComponent<UIEquipEvolve>().CloseIngredientToolTip();
                break;
        }

        SetSelectSlot(item);
        SingletonGameObjectBase<TooltipManager>.Instance.SetItemTooltip(item, eUI_TYPE.BAG, this.transform);
    }

    /// <summary>
    /// An empty name always takes the branch that clears the selection.
    /// </summary>
    public void CloseToolTip() { CloseToolTip(string.Empty); }
    /// <summary>
    /// Always closes the item tooltip. Only the name "EquipItemToolTip" keeps the selection
    /// highlight and the character window's selection.
    /// </summary>
    public void CloseToolTip(string name)
    {
        SingletonGameObjectBase<TooltipManager>.Instance.CloseItemTooltip();
        if (string.Compare(name, "EquipItemToolTip") != 0)
        {
            if (_curBagState == BagState.UICharacterState)
            {
                _parent.GetComponent<UICharacterState>().SetSelectSlot(null, true);
            }
            SetSelectSlot(null, true);
        }

        // Evolve also hides the host's ingredient tooltip for its remembered item code.
        if (_curBagState == BagState.UIEquipEvolve)
        {
            UIEquipEvolve evolve = _parent.GetComponent<UIEquipEvolve>();
            if (evolve != null)
            {
                evolve.SetIngredientToolTip(evolve._toolTipItemCode, false);
            }
        }
    }

    /// <summary>
    /// isDirect only hides the highlight. Otherwise the highlight moves under the visible cell
    /// whose item compares equal, and is hidden if none does.
    /// </summary>
    public void SetSelectSlot(ItemBase selectedSlot, bool isDirect = false)
    {
        if (true == isDirect)
        {
            if (_imgSelect != null)
                _imgSelect.gameObject.SetActive(false);
        }
        else
        {
            if (null == _imgSelect)
                CreateSelectImg();

            bool isExist = false;

            // The loop does not break, so when several cells match, the last one keeps the
            // highlight.
            for (int i = 0; i < _slotList.Count; ++i)
            {
                if (_slotList[i]._uiItem._item != null && selectedSlot != null &&
                    _slotList[i]._uiItem._item.Compare(selectedSlot) == true)
                {
                    isExist = true;
                    SetSelectImg(_slotList[i]._uiItem.transform);
                }
            }

            // The selected item is not on this page, so no highlight is shown.
            if (isExist == false && _imgSelect != null)
            {
                _imgSelect.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Builds the selection count text. A missing host window leaves the text unchanged. Full or
    /// target-select states show "0 / 1", extract and awaken otherwise show "1 / 1", and the rest
    /// show checked over limit, for example "2 / 5".
    /// </summary>
    public void SetEquipSelectTxt()
    {
        bool isFull = false;

        switch (_curBagState)
        {
            case BagState.UIEquipLevelUp:
                UIEquipLevelUp levelUpWnd = _parent.GetComponent<UIEquipLevelUp>();
                if (levelUpWnd == null)
                    return;
                isFull = levelUpWnd.HasSelectedItem;
                break;
            case BagState.UIEquipDecompose:
                UIEquipDecompose decomposeWnd = _parent.GetComponent<UIEquipDecompose>();
                if (decomposeWnd == null)
                    return;
                break;
            case BagState.UIEquipExtract:
                UIEquipExtract extractionWnd = _parent.GetComponent<UIEquipExtract>();
                if (extractionWnd == null)
                    return;

                if (extractionWnd._curState == UIEquipExtract.ExtractState.TargetSelect)
                    isFull = true;
                break;
            case BagState.UIEquipAwaken:
                UIEquipAwaken awakenWnd = _parent.GetComponent<UIEquipAwaken>();
                if ( awakenWnd == null )
                    return;

                if ( awakenWnd._curState == UIEquipAwaken.AwakenState.TargetSelect )
                    isFull = true;
                break;
        }

        StringBuilder sb = new StringBuilder();
        // Level-up sets isFull from the host's selected flag. Extract and awaken set it while the
        // host is still choosing a target.
        if (isFull == true)
        {
            sb.Append("0 / 1");
        }
        else if (_curBagState == BagState.UIEquipExtract ||
                 _curBagState == BagState.UIEquipAwaken)
        {
            // 合成の時のみ最大数1となっているので無条件でマックスの数値を渡す
            sb.Append("1 / 1");
        }
        else
        {
            // Needs _selectItemSerials to exist, which only holds after SetFromBagState for
            // decompose or extract, or after SetExtractItem.
            sb.Append(_selectItemSerials.Count);
            sb.Append(" / ");
            sb.Append(_maxSelectCount);
        }

        _txtTabStateValue.Text = sb.ToString();
        sb.Length = 0;
    }

    /// <summary>
    /// Reads the evolve controller directly. Having a target shows "1 / 1" and having none shows "0
    /// / 1".
    /// </summary>
    public void SetEvolveSelectTxt()
    {
        var targetEquip = SingletonBase<ItemManager>.Instance._EvolveEquipController._TargetEquip;
        _txtTabStateValue.Text = (targetEquip == null) ? "0 / 1" : "1 / 1";
    }

    /// <summary>
    /// True while fewer than five serials are checked. The selection list must already exist.
    /// </summary>
    public bool IsCheckable()
    {
        return (_selectItemSerials.Count < _maxSelectCount);
    }

    /// <summary>
    /// Duplicate serials are ignored. The whole selection is pushed to the decompose side even when
    /// the serial is null or empty.
    /// </summary>
    public void AddCheckedItem(string serial)
    {
        if (string.IsNullOrEmpty(serial) == false)
        {
            if (_selectItemSerials.Contains(serial) == false)
            {
                _selectItemSerials.Add(serial);
            }

            SetEquipSelectTxt();
        }

        // Sends a copy of the selection as an array, so later edits to the list do not reach the
        // receiver.
        SetSelectedResourceItem(_selectItemSerials.ToArray());
    }

    /// <summary>
    /// Removing a serial that is not present leaves the list unchanged but still resends the
    /// selection.
    /// </summary>
    public void RemoveCheckedItem(string serial)
    {
        if (string.IsNullOrEmpty(serial) == false)
        {
            _selectItemSerials.Remove(serial);

            SetEquipSelectTxt();
        }

        SetSelectedResourceItem(_selectItemSerials.ToArray());
    }
	

	/// <summary>
	/// Makes the selection hold just this one serial, or nothing when it is null or empty. It then
	/// redraws the checks and the count text.
	/// </summary>
	public void SetExtractItem(string serial)
	{
		if(_selectItemSerials == null)
		{
			_selectItemSerials = new List<string>();
		}

		if(0 < _selectItemSerials.Count)
		{
			_selectItemSerials.Clear();
		}

		if(!string.IsNullOrEmpty(serial))
		{
			if(!_selectItemSerials.Contains(serial))
			{
				_selectItemSerials.Add(serial);
			}
		}

		SetSelectItemCheck();
		SetEquipSelectTxt();
	}






	/// <summary>
	/// Only decompose state forwards the selection. Each serial becomes one ingredient with
	/// quantity 1, and an empty selection sends null to both the controller and the host.
	/// </summary>
	protected void SetSelectedResourceItem(string[] serials)
    {
        switch (_curBagState)
        {
            case BagState.UIEquipDecompose:
                UIEquipDecompose wnd = _parent.GetComponent<UIEquipDecompose>();
                if (wnd == null)
                    return;


                if (serials != null && 0 < serials.Length)
                {
                    // The break inside this branch skips the else part, so a non-empty selection
                    // is set only once.
                    var item = new ResourceItemInfo[serials.Length];
                    for (int i = 0; i < item.Length; ++i)
                    {
                        item[i] = new ResourceItemInfo( serials[i], 1 );
                    }
					SingletonBase<ItemManager>.Instance._DecomposeEquipController.SetIngredientEquips(item);

					wnd.SetIngredientSlots(item);
					break;
                }
                else {
                    SingletonBase<ItemManager>.Instance._DecomposeEquipController.SetIngredientEquips(null);
                    wnd.SetIngredientSlots(null);
                }
                break;
        }
    }

    /// <summary>
    /// Toggles every visible cell holding the serial. When the item is not on this page, it is
    /// simply removed from the selection instead.
    /// </summary>
    public void SetCheckedSlotFromParent(string serial)
    {
        bool isExist = false;

        for (int i = 0; i < _slotTotalCount; ++i)
        {
            if (_slotList[i]._uiItem._item != null &&
                _slotList[i]._uiItem._item.Compare(serial) == true)
            {
                SetCheckedSlot(i);
                isExist = true;
            }
        }

        // Lets the host uncheck an item whose cell is on another page.
        if (isExist == false)
        {
            RemoveCheckedItem(serial);
        }
    }

    /// <summary>
    /// Toggles cell idx. A check is added only below the limit, so a press at the limit is ignored.
    /// The cell must hold an item, because its serial is read.
    /// </summary>
    public void SetCheckedSlot(int idx)
    {
        // The list changes go to the last bag that Create built, while the icon and flag change on
        // this instance's cell.
        if (_UIBag != null)
        {
            if (_slotList[idx]._check == true)
            {
                _slotList[idx]._uiItem.SetSelectIcon(false);
                _slotList[idx]._check = false;
                _UIBag.RemoveCheckedItem(_slotList[idx]._uiItem._item._ItemSerialCode);
            }
            else if (_UIBag.IsCheckable())
            {
                _slotList[idx]._uiItem.SetSelectIcon(true);
                _slotList[idx]._check = true;
                _UIBag.AddCheckedItem(_slotList[idx]._uiItem._item._ItemSerialCode);
            }
        }
    }

    /// <summary>
    /// Host callbacks stored by the Attach methods. Each call replaces the earlier pair.
    /// </summary>
    private UIStorage _uiStorage;
    private System.Action<UIStorage> _storageOpenAction;
    private System.Action _storageCloseAction;
    private UIEquipDecompose _uiEquipDecompose;
    private System.Action<UIEquipDecompose> _decomposeOpenAction;
    private System.Action _decomposeCloseAction;

    public void AttachStorageAction(System.Action<UIStorage> openAction, System.Action closeAction)
    {
        _storageOpenAction = openAction;
        _storageCloseAction = closeAction;
    }

    public void AttachDecomposeAction(System.Action<UIEquipDecompose> openAction, System.Action closeAction)
    {
        _decomposeOpenAction = openAction;
        _decomposeCloseAction = closeAction;
    }

    #region CallBack

    /// <summary>
    /// Switches the sort order between 0 and 1 for the kind of tab shown, then repaints without
    /// refetching.
    /// </summary>
    void OnClickReposition(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.effect_array);

            if (_curTab == InventoryCategory.Equip)
            {
                // Cycles 0, 1, 0 and so on. Any other value is reset to 0 on the next press.
                _equipSort++;
                if (_equipSort > 1)
                    _equipSort = 0;
            }
            else
            {
                _itemSort++;
                if (_itemSort > 1)
                    _itemSort = 0;
            }
            SetPage();
        }
    }

    /// <summary>
    /// Moves one page back. Pressing on page 1 sets it back to 1 and does not repaint.
    /// </summary>
    void OnClickLeft(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_arrow);

            // Decremented first, then checked, so the value 0 only exists until the reset below.
            _pageNum--;

            if (_pageNum > 0)
            {
                SetPage();
            }
            else
                _pageNum = 1;
        }
    }

    /// <summary>
    /// Moves one page forward. Pressing on the last page clamps to _maxPage and does not repaint.
    /// </summary>
    void OnClickRight(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_arrow);

            _pageNum++;

            if (_pageNum > _maxPage)
            {
                _pageNum = _maxPage;
            }
            else
            {
                SetPage();
            }
        }
    }

    /// <summary>
    /// Reads the last character of the pressed object's name as the category, so _btnTab3 selects
    /// category 3. Only single-digit tab numbers work.
    /// </summary>
    void OnClickTab(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.select_basic);

            // ChangeTab does nothing when the same tab is pressed again.
            ChangeTab((InventoryCategory)Convert.ToInt32(ptr.targetObj.name.Substring(ptr.targetObj.name.Length-1, 1)));
        }
    }

    void OnClickStorage(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_basic);

            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ExtractItem);
        }
    }

    /// <summary>
    /// Only character state and level-up act on the press. Other states still clear the input
    /// targets but play no sound.
    /// </summary>
    void OnClickDecomposeAndCreate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            if (_curBagState != BagState.UICharacterState &&
                _curBagState != BagState.UIEquipLevelUp)
                return;

            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_basic);

            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.DecomposeItem);
        }
    }

    /// <summary>
    /// Opens the piece crafting content through the content manager.
    /// </summary>
    void OnClickPieceItemCreate(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

        PlayClickAction(ptr.targetObj.transform, null);
        PlayUISound(UIConstants.UISound.button_basic);

        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.MakeShardeItem);
    }

    /// <summary>
    /// Closes the item tooltip before switching to the related content.
    /// </summary>
    void OnClickMoveOtherUI(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            SingletonGameObjectBase<TooltipManager>.Instance.CloseItemTooltip();
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_basic);

            // Decompose opens the alchemy content and extract opens the extract content. Other
            // states only get the click feedback.
            switch (_curBagState)
            {
                case BagState.UIEquipDecompose:
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AlchemisticItem);
                    break;
                case BagState.UIEquipExtract:
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ExtractItem);
                    break;
            }
        }
    }

    #endregion

    // UIMSGBoxや停戦等のUIを出した後アイテムIDが変わっている場合がある為、最新化を行う。
    public override void Refresh()
    {
        // mAのMyPageアイテムリストに戻って表示が更新されなくなる問題対策で非表示中は処理しない
        if (gameObject.activeInHierarchy == false) return;

        // Refetches the lists and repaints. The current item is then looked up again by serial,
        // since the stored object may be stale. It is cleared if gone, or its tooltip is reopened
        // if still held.
        SetPage(true);

        if(_curItem == null)
            return;

        // Both the existence check and the fetch use the hero and the serial, so an item that was
        // removed clears the focus.
        if (SingletonBase<ItemManager>.Instance.IsExistItem(CharacterManager.Instance._HeroSeq, _curItem._ItemSerialCode))
        {
            _curItem = SingletonBase<ItemManager>.Instance.GetItem(CharacterManager.Instance._HeroSeq, _curItem._ItemSerialCode);
        }
        else
        {
            _curItem = null;
        }

        if(_curItem == null)
            return;

        SetItemToolTip(_curItem);
    }

	/// <summary>
	/// The first enable comes before Setup has filled anything, so only later re-enables call
	/// Refresh.
	/// </summary>
	void OnEnable()
	{
		if( _isInit == false ) Refresh();
		_isInit = false;
	}

    /// <summary>
    /// Opens the tooltip for whatever the first cell of the visible page holds. An empty first cell
    /// does nothing.
    /// </summary>
    public void SetDefaultSlot()
    {
        if(_slotList[0]._uiItem._item != null)
            SetItemToolTip(_slotList[0]._uiItem._item);
    }

    /// <summary>
    /// Does nothing if the out-of-range button was not found in SetChild.
    /// </summary>
    public void SetOutRange( bool isOn )
    {
        if ( _btnOutRange != null )
        {
            _btnOutRange.gameObject.SetActive( isOn );
        }
    }

    /// <summary>
    /// Clears the pending new-item badges, asks the item manager to capture the current inventory,
    /// closes the tooltip and closes two alert contents.
    /// </summary>
    public override void Close()
    {
        base.Close();
        
        // Once the bag is closed, items already listed here will not show the new badge when it
        // opens again.
        if (_newItemSeqList.Count > 0)
            _newItemSeqList.Clear();

        SingletonBase<ItemManager>.Instance.CaptureMyInventoryItem();
        SingletonGameObjectBase<TooltipManager>.Instance.CloseItemTooltip();

        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent( Constants.AlertType.ItemEvolutionAble);
        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.ItemAlchemyAble);
    }

    /// <summary>
    /// Only empties the list. The check icons, count text and decompose controller keep their state
    /// until something redraws them.
    /// </summary>
    public void ClearIngredientList()
    {
        if (_selectItemSerials != null && _selectItemSerials.Count > 0)
            _selectItemSerials.Clear();
    }

    /// <summary>
    /// An empty serial or an unknown item leaves _curItem as it was. Nothing is repainted.
    /// </summary>
    public void SetCurItem(string itemSerial)
    {
        if (itemSerial == string.Empty)
            return;

        ItemBase item = SingletonBase<ItemManager>.Instance.GetItem(
                CharacterManager.Instance._HeroSeq, itemSerial);
        if (item != null)
        {
            SetCurItem(item);
        }
    }

    public void SetCurItem(ItemBase item)
    {
        if (item != null)
            _curItem = item;
    }

    /// <summary>
    /// Builds the highlight effect from a resource and registers it in _UnloadPathKeyParticle under
    /// the same resource id. Its size is set to 240.
    /// </summary>
    protected void CreateSelectImg()
    {
        _imgSelect = CreateChild<UIParticleController>(this.transform, 567709, "UIBtnBagSelectEffect", new Vector3(0f, 0f, 0f));

        // SetResize below runs even when creation returned null.
        if (_imgSelect != null)
            this._UnloadPathKeyParticle.Add(this._imgSelect, 567709);

        _imgSelect.SetResize((float)240);
    }

    /// <summary>
    /// Parents the highlight under the target slot so it moves with the slot. It sits at z -80 and
    /// starts playing.
    /// </summary>
    protected void SetSelectImg(Transform target)
    {
        _imgSelect.transform.parent = target;
        _imgSelect.transform.localScale = new Vector3(1f, 1f, 1f);
        _imgSelect.transform.localPosition = new Vector3(0f, 0f, -80f);
        _imgSelect.gameObject.SetActive(true);
        _imgSelect.Play();
    }

    /// <summary>
    /// Unlike the other handlers, this one reacts to TAP rather than PRESS. Outside decompose state
    /// a tap only hides the button.
    /// </summary>
    protected void OnClickBatchDecompose(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        // Closes the tooltip and selection before opening the batch decompose window.
        if (_curBagState == BagState.UIEquipDecompose)
        {
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_basic);

            CloseToolTip();
            UIEquipBatchDecompose.Create();
        }
        else
        {
            _btnBatchDecompose.gameObject.SetActive(false);
        }
    }
}
