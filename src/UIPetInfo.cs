/*
 * Drives a pet screen with a scroll list holding one slot per pet line, a detail panel for the
 * selected pet, three tabs (skills, stats, evolution) and the hero's equip slots. Setup builds the
 * code list from the data table, merges in owned pets from PetManager, fills the list and selects
 * a pet. Refresh reruns the same merge and redraw, and waits until the object is active. The
 * selection lives in _curPetCode, _curPetSeq, _curPetLv and _curPetState, and every tab reads it
 * when SetTapInfo redraws. Nested structs wrap the per-slot widgets and route their taps back to
 * the open instance through UIControlManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// Widget fields are looked up by child name in SetChild, and the refresh methods below use them
/// without null checks, so they assume SetChild has already run.
/// </summary>
public class UIPetInfo : UIContainerBase
{
    //--------------------------------
    // 펫 보유상태 표시 열거
    //--------------------------------

    /// <summary>
    /// 펫 상태
    /// </summary>
    public enum enumPetState
    {
        /// <summary>
        /// Only SummonDisable and SummonEnable are treated as not owned: SetEquipBtn and the stat
        /// tab branch on them. The lookup branch of RefreshSetSelectPet produces just
        /// ReinforceEnable (grade above zero) or SummonDisable; other values arrive from list slots
        /// or callers.
        /// </summary>
        None = 0,

        /// <summary> 소환 불가능한 펫 </summary>
        SummonDisable,
        /// <summary> 소환 가능한 펫 </summary>
        SummonEnable,
        /// <summary> 강화 불가능한 펫 </summary>
        ReinforceDisable,
        /// <summary> 강화 가능한 펫 </summary>
        ReinforceEnable,
        /// <summary> 최대 강화한 펫 </summary>
        MaxReinforce,
    }

    /// <summary>
    /// 펫슬롯 열거
    /// </summary>
    public enum enumPetSkillSlot
    {
        /// <summary>
        /// Passive_1 to Passive_3 are 0, 1 and 2, so RefreshPetSkillInfo casts them straight to
        /// indices into _passiveSkillSlot and to the passive number used in table column names. All
        /// sits apart at 10 so it never collides with an index.
        /// </summary>
        Passive_1 = 0,
        Passive_2,
        Passive_3,

        Active,
        Buff,

        All = 10
    }

    /// <summary>
    /// 펫 탭 열거
    /// </summary>
    public enum enumPetTap
    { 
        /// <summary>
        /// SetTapInfo maps each value to one of the three containers under the radio buttons and
        /// stores it in _curPetTap, so later refreshes redraw the same tab.
        /// </summary>
        Skill = 0,
        Stat,
        Evolve
    }

    //--------------------------------
    //

    private const int MaxEvolveMaterialCount = 3;

    protected Transform                                     _slotItem;
    private UIItem                                          _uiItem;

    protected BTButton                                      _btnListOutBg;
    protected BTButton                                      _btnListInBg;
    protected UIScrollList                                  _scrList;

    protected Transform                                     _imgListBg;
    protected PackedSprite                                  _imgPetIcon;
    protected SpriteText                                    _txtPetCount;
    protected SpriteText                                    _txtPetCountValue;
    protected SpriteText                                    _txtTip;

    protected UIParticleController                          _particle_passiveUp;


    //--------------------------------
    protected PackedSprite                                  _imgInfoBg;
    protected PackedSprite                                  _imgNameBg;
    protected SpriteText                                    _txtName;

    protected PackedSprite                                  _imgPetBg;
    protected SimpleSprite                                  _imgPet;

    protected BTButton                                      _btnActiveSkillBg;

    private UIRadioBtn                                      _tapSkill;
    private UIRadioBtn                                      _tapStat;
    private UIRadioBtn                                      _tapEvolve;

    private Transform                                       _tapSkillContainer;
    private Transform                                       _tapStatContainer;
    private Transform                                       _tapEvolveContainer;

    private PackedSprite                                    _imgAlarmStat;
    private PackedSprite                                    _imgAlarmEvolve;

    /// <summary>
    /// These are arrays of structs: calls such as _passiveSkillSlot[i].Init change the element in
    /// place, whereas copying an element into a local would change only the copy.
    /// </summary>
    private SkillSlot[]                                     _passiveSkillSlot = new SkillSlot[PetManager.MaxPassiveCount];
    private SkillSlot                                       _activeSkillSlot;
    private SkillSlot                                       _buffSkillSlot;

    private SpriteText                                      _txtActiveSkillName;
    private SpriteText                                      _txtActiveSkillDesc;
    private SpriteText                                      _txtActiveSkillEnable;

    private SpriteText                                      _txtPassiveSkillName;
    private SpriteText                                      _txtPassiveSkillDesc;
    private SpriteText                                      _txtPassiveSkillEnable;

    private UIButton                                        _btnPetEquip;
    private UIButton                                        _btnPetUnEquip;
    private UIButton                                        _btnPetAlreadyEquip;

    private ExpItemSlot[]                                   _btnExpItemSlot = new ExpItemSlot[PetManager.MaxExpItemSlotCount];

    private SpriteText                                      _txtPetLevel;
    private UIProgressBar                                   _imgPetExpProgress;
    private SpriteText                                      _txtExpTip;
    private SpriteText                                      _txtNotSummonPet;

    private SpriteText                                      _txtStatTitle;
    private SpriteText                                      _txtConvTitle;
    private SpriteText                                      _txtStatAtkTitle;
    private SpriteText                                      _txtStatDefTitle;
    private SpriteText                                      _txtStatHealthTitle;
    private SpriteText                                      _txtStatManaTitle;
    private SpriteText                                      _txtStatAtk;
    private SpriteText                                      _txtStatDef;
    private SpriteText                                      _txtStatHealth;
    private SpriteText                                      _txtStatMana;
    private SpriteText                                      _txtStatConvAtk;
    private SpriteText                                      _txtStatConvDef;
    private SpriteText                                      _txtStatConvHealth;
    private SpriteText                                      _txtStatConvMana;
    private SpriteText                                      _txtOptionTitle_1;
    private SpriteText                                      _txtOptionDesc_1;
    private SpriteText                                      _txtOptionEnable_1;
    private SpriteText                                      _txtOptionTitle_2;
    private SpriteText                                      _txtOptionDesc_2;
    private SpriteText                                      _txtOptionEnable_2;

    private SpriteText                                      _txtPetInfoTitle;
    private PackedSprite                                    _imgNext;
    private UIPetIcon                                       _prevPetIcon;
    private UIPetIcon                                       _nextPetIcon;
    private SpriteText                                      _txtActiveSkill;
    private SpriteText                                      _txtBuffSkill;
    private SpriteText                                      _txtPassiveSkill_1;
    private SpriteText                                      _txtPassiveSkill_2;
    private SpriteText                                      _txtPassiveSkill_3;

    private SpriteText                                      _txtPetEvolveMatTitle;
    private PetEvolveMaterial[]                             _evolveMatIcon = new PetEvolveMaterial[MaxEvolveMaterialCount];
    private SpriteText                                      _txtMaxEvolveDesc;

    private SpriteText                                      _txtGoldValue;
    private PackedSprite                                    _imgGoldIcon;
    private UIButton                                        _btnEvolve;

    /// <summary>
    /// One entry per hero equip slot. The slot index is also the PetManager equip index and the
    /// offset added to 800204022 when the slot's unlock level is read.
    /// </summary>
    private EquipedSlot[]                                   _equipedSlots = new EquipedSlot[PetManager.MaxEquipSlotCount];
    private BTButton                                        _bgPetEquiped;
    private SpriteText                                      _txtEquipedTitle;

    //--------------------------------
    private enumPetTap                                      _curPetTap = enumPetTap.Skill;

    /// <summary>
    /// Set by Refresh when the object is inactive; OnEnable runs the pending Refresh and clears it.
    /// </summary>
    private bool                                            _isRefresh;

    /// <summary>
    /// Selection state. A code with seq 0 stands for a pet the player does not own. Seq and code
    /// both 0 mean nothing is selected yet, which makes RefreshCurPet and RefreshSetSelectPet pick
    /// a default.
    /// </summary>
    private int                                             _curPetCode;
    private int                                             _curPetSeq;
    private int                                             _curPetLv;    
    private enumPetType                                     _curPetType = enumPetType.UnDefined;
    private enumPetState                                    _curPetState = enumPetState.SummonDisable;
    private int                                             _curMaterialCode;
    private int                                             _curNeedCount;
    private int                                             _curBuyCount;

    protected UICommonBase                                  _uiTitle;

    protected int                                           _petMaxLv = 10;

    /// <summary>
    /// Holds one pet code per original_pet_code, in data-table order. The scroll list has one slot
    /// per entry at the same index, which SelectPet relies on. RefreshPetList swaps an entry for
    /// the code of the owned variant of that line.
    /// </summary>
    public List<int>                                        _petCodeList = new List<int>();
    /// <summary>
    /// Copy of PetManager's owned-pet list, rebuilt by RefreshPetList and used to fill each slot's
    /// seq, level and type.
    /// </summary>
    public List<PetInfo>                                    _petList = new List<PetInfo>();

    public static string GetDefaultName()
    {
        return "UIPetInfo";
    }

    protected override void SetActivatedInputBack()
    {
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

    /// <summary> UI 닫기 프로세스 </summary>
    protected override void CloseProccess()
    {
        // Before closing, the count of max-level pets is reported to the achievement system when
        // it is above zero. Then equip data is requested, the UnlockPet preference is overwritten
        // with an empty list, the title bar and tooltip are closed, this container is destroyed by
        // name and the three pet alerts are closed.
        int maxLevelPetCount = SingletonGameObjectBase<PetManager>.Instance.GetMaxLevelPetCount();
        if (maxLevelPetCount > 0) {
            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.PetMaxLevelCount, maxLevelPetCount);
        }
 
        SingletonGameObjectBase<PetManager>.Instance.RequestPetEquipData();

        GameUtil.SetPlayerPrefsFromString("UnlockPet", new List<int>());

        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }

        CloseToolTip();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);

        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.NewPetBuyable);
        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.PetEvolution);
        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.PetLevelupAble);
    }

    /// <summary>
    /// Builds the container under GetDefaultName and runs Setup, which ends by calling Open. A
    /// petCode of 0 lets Setup choose a default pet.
    /// </summary>
    public static UIPetInfo Create(int petCode = 0)
    {
        UIPetInfo ui = Create<UIPetInfo>(GetDefaultName(), 351154);
        ui.Setup(petCode);
        return ui;
    }

    /// <summary>
    /// Lookups are chained: each parent found here becomes the search root for the next lookup, so
    /// the order of these lines follows the prefab hierarchy.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        //펫 정보 bg
        _imgInfoBg = FindChildComponent<PackedSprite>(transform, "_imgInfoBg");
        _imgNameBg = FindChildComponent<PackedSprite>(_imgInfoBg.transform, "_imgNameBg");
        _txtName = FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtName");

        _imgPetBg = FindChildComponent<PackedSprite>(_imgInfoBg.transform, "_imgPetBg");
        _imgPet = FindChildComponent<SimpleSprite>(_imgPetBg.transform, "_imgPet");

        _bgPetEquiped = FindChildComponent<BTButton>(_imgInfoBg.transform, "_btnPetEquiped");
        // The equip title text belongs to the BTButton found under _bgPetEquiped, and only its
        // spriteText is kept.
        _txtEquipedTitle = FindChildComponent<BTButton>(_bgPetEquiped.transform, "_bgEquipTitle").spriteText;

        // Each equip slot binds the child named _equipedSlot plus its index, such as
        // _equipedSlot0, and starts with no highlight and no pet image.
        for (int i = 0; i < PetManager.MaxEquipSlotCount; i++)
        {
            _equipedSlots[i].Init(i, _bgPetEquiped.transform);
        }

        //상세정보 스탯탭
        _btnActiveSkillBg = FindChildComponent<BTButton>(_imgInfoBg.transform, "_btnSkillBg");

        // Each tab is a radio button whose child _tapParent holds that tab's content; SetTapInfo
        // toggles those containers.
        _tapSkill = AddInputDelegate<UIRadioBtn>(_btnActiveSkillBg.transform, "_tapSkill", OnClickTapSkill);
        _tapStat = AddInputDelegate<UIRadioBtn>(_btnActiveSkillBg.transform, "_tapStat", OnClickTapStat);
        _tapEvolve = AddInputDelegate<UIRadioBtn>(_btnActiveSkillBg.transform, "_tapEvolve", OnClickTapEvolve);

        _tapSkillContainer = FindChildComponent<Transform>(_tapSkill.transform, "_tapParent");
        _tapStatContainer = FindChildComponent<Transform>(_tapStat.transform, "_tapParent");
        _tapEvolveContainer = FindChildComponent<Transform>(_tapEvolve.transform, "_tapParent");

        // The stat and evolve tabs each have their own _imgAlarm badge. SetSelectedPet turns them
        // on when the pet can level up or evolve.
        _imgAlarmStat = FindChildComponent<PackedSprite>(_tapStat.transform, "_imgAlarm");
        _imgAlarmEvolve = FindChildComponent<PackedSprite>(_tapEvolve.transform, "_imgAlarm");

        //스킬탭 설정
        Transform container = _tapSkillContainer.FindChild("_bgTopDesc");
        _txtActiveSkillName = FindChildComponent<SpriteText>(container, "_txtSkillName");
        _txtActiveSkillDesc = FindChildComponent<SpriteText>(container, "_txtSkillDesc");
        _txtActiveSkillEnable = FindChildComponent<SpriteText>(container, "_txtSkillEnable");
        
        // FindChild searches the direct children of container, so tr.parent is container itself,
        // and Init looks the button up again by name there.
        Transform tr = container.FindChild("_btnPetActive");
        _activeSkillSlot.Init(tr.parent, "_btnPetActive", enumPetSkillSlot.Active);       

        tr = container.FindChild("_btnPetBuff");
        _buffSkillSlot.Init(tr.parent, "_btnPetBuff", enumPetSkillSlot.Buff);
        
        container = _tapSkillContainer.FindChild("_bgBottomDesc");
        _txtPassiveSkillName = FindChildComponent<SpriteText>(container, "_txtPassiveSkillName");
        _txtPassiveSkillDesc = FindChildComponent<SpriteText>(container, "_txtPassiveSkillDesc");
        _txtPassiveSkillEnable = FindChildComponent<SpriteText>(container, "_txtPassiveSkillEnable");

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < PetManager.MaxPassiveCount; i++)
        {
            // Builds the names _btnPetPassive_1 up to _btnPetPassive_N for N = MaxPassiveCount,
            // and passes Passive_1 + i so that slot i reports type value i when tapped.
            string rootName = sb + "_btnPetPassive_" + (i + 1);
            Transform trSkill = FindChildComponent<Transform>(container, rootName);
            _passiveSkillSlot[i].Init(trSkill.parent, rootName, (enumPetSkillSlot)(enumPetSkillSlot.Passive_1 + i));
        }

        sb.Length = 0;

        // Equip enters slot-picking mode and UnEquip leaves it. The third button only shows status
        // text and gets no handler.
        _btnPetEquip = AddInputDelegate<UIButton>(_tapSkillContainer.transform, "_btnPetEquip", OnClickSetEquip);
        _btnPetUnEquip = AddInputDelegate<UIButton>(_tapSkillContainer.transform, "_btnPetUnEquip", OnClickSetUnEquip);
        _btnPetAlreadyEquip = FindChildComponent<UIButton>(_tapSkillContainer.transform, "_btnPetAlreadyEquip");

        //스탯탭 설정
        Transform _tapStatInfo = _tapStatContainer.transform;

        container = FindChildComponent<Transform>(_tapStatInfo, "_bgExpItem");
        _txtPetLevel = FindChildComponent<SpriteText>(container, "_txtPetLevel");
        _imgPetExpProgress = FindChildComponent<UIProgressBar>(container, "_imgExpProgress");
        _txtExpTip = FindChildComponent<SpriteText>(container, "_txtExpTip");

        // The exp item slots bind _btnExpItem_1 onward under _bgExpItem, each with its own item
        // code.
        for (int i = 0; i < PetManager.MaxExpItemSlotCount; i++)
        {
            _btnExpItemSlot[i].Init(i, container);
        }

        _txtNotSummonPet = FindChildComponent<SpriteText>(container, "_txtNotSummon");
        
        Transform trStatInfo = FindChildComponent<Transform>(_tapStatInfo, "_bgStatInfo");
        Transform trChild = FindChildComponent<Transform>(trStatInfo, "_bgStatTitle");

        _txtStatTitle = FindChildComponent<SpriteText>(trChild, "_txtStatTitle");
        trChild = FindChildComponent<Transform>(trStatInfo, "_bgConvTitle");
        _txtConvTitle = FindChildComponent<SpriteText>(trChild, "_txtConvTitle");
        _txtStatAtkTitle = FindChildComponent<SpriteText>(trStatInfo, "_txtStatAtkTitle");
        _txtStatDefTitle = FindChildComponent<SpriteText>(trStatInfo, "_txtStatDefTitle");
        _txtStatHealthTitle = FindChildComponent<SpriteText>(trStatInfo, "_txtStatHealthTitle");
        _txtStatManaTitle = FindChildComponent<SpriteText>(trStatInfo, "_txtStatManaTitle");
        _txtStatAtk = FindChildComponent<SpriteText>(trStatInfo, "_txtStatAtk");
        _txtStatDef = FindChildComponent<SpriteText>(trStatInfo, "_txtStatDef");
        _txtStatHealth = FindChildComponent<SpriteText>(trStatInfo, "_txtStatHealth");
        _txtStatMana = FindChildComponent<SpriteText>(trStatInfo, "_txtStatMana");
        _txtStatConvAtk = FindChildComponent<SpriteText>(trStatInfo, "_txtConvStatAtk");
        _txtStatConvDef = FindChildComponent<SpriteText>(trStatInfo, "_txtConvStatDef");
        _txtStatConvHealth = FindChildComponent<SpriteText>(trStatInfo, "_txtConvStatHealth");
        _txtStatConvMana = FindChildComponent<SpriteText>(trStatInfo, "_txtConvStatMana");
        
        Transform trOptionInfo_1 = FindChildComponent<Transform>(_tapStatInfo, "_bgOptionInfo_1");
        _txtOptionTitle_1 = FindChildComponent<SpriteText>(trOptionInfo_1, "_txtOptionTitle");
        _txtOptionDesc_1 = FindChildComponent<SpriteText>(trOptionInfo_1, "_txtOptionDesc");
        _txtOptionEnable_1 = FindChildComponent<SpriteText>(trOptionInfo_1, "_txtOptionEnable");
        
        Transform trOptionInfo_2 = FindChildComponent<Transform>(_tapStatInfo, "_bgOptionInfo_2");
        _txtOptionTitle_2 = FindChildComponent<SpriteText>(trOptionInfo_2, "_txtOptionTitle");
        _txtOptionDesc_2 = FindChildComponent<SpriteText>(trOptionInfo_2, "_txtOptionDesc");
        _txtOptionEnable_2 = FindChildComponent<SpriteText>(trOptionInfo_2, "_txtOptionEnable");

        //진화탭 설정
        Transform trEvolveInfo = FindChildComponent<Transform>(_tapEvolveContainer, "_bgPetInfo");
        Transform trEvolveChild = FindChildComponent<Transform>(trEvolveInfo, "_bgPetInfoTitle");
        _txtPetInfoTitle = FindChildComponent<SpriteText>(trEvolveChild, "_txtPetInfoTitle");
        _imgNext = FindChildComponent<PackedSprite>(trEvolveInfo, "_imgNext");
        // Both evolve icons are created at the origin; SetPetEvolveInfo moves them into place each
        // time it runs.
        _prevPetIcon = UIPetIcon.Create(trEvolveInfo, Vector2.zero, 1);
        _nextPetIcon = UIPetIcon.Create(trEvolveInfo, Vector2.zero, 1);
        _txtActiveSkill = FindChildComponent<SpriteText>(trEvolveInfo, "_txtActiveSkill");
        _txtBuffSkill = FindChildComponent<SpriteText>(trEvolveInfo, "_txtBuffSkill");
        _txtPassiveSkill_1 = FindChildComponent<SpriteText>(trEvolveInfo, "_txtPassiveSkill_1");
        _txtPassiveSkill_2 = FindChildComponent<SpriteText>(trEvolveInfo, "_txtPassiveSkill_2");
        _txtPassiveSkill_3 = FindChildComponent<SpriteText>(trEvolveInfo, "_txtPassiveSkill_3");

        Transform trEvolveMat = FindChildComponent<Transform>(_tapEvolveContainer, "_bgPetEvolveMat");
        Transform trEvolveMatChild = FindChildComponent<Transform>(trEvolveMat, "_bgPetEvolveMatTitle");
        _txtPetEvolveMatTitle = FindChildComponent<SpriteText>(trEvolveMatChild, "_txtPetEvolveMatTitle");
        _txtMaxEvolveDesc = FindChildComponent<SpriteText>(trEvolveMat, "_txtMaxEvolveDesc");
        Transform trGoldInfo = FindChildComponent<Transform>(trEvolveMat, "_bgGoldCount");
        _txtGoldValue = FindChildComponent<SpriteText>(trGoldInfo, "_txtGoldValue");
        _imgGoldIcon = FindChildComponent<PackedSprite>(trGoldInfo, "_imgGoldIcon");
        // The evolve button's handler sends RequestPetEvolve for _curPetCode. Whether the button
        // can be tapped is decided in SetPetEvolveMaterialInfo.
        _btnEvolve = SetInputDelegate<UIButton>(_tapEvolveContainer, "_btnEvolve", OnClickPetEvolve);

        _btnListOutBg = FindChildComponent<BTButton>(transform, "_btnListOutBg");
        _btnListInBg = FindChildComponent<BTButton>(_btnListOutBg.transform, "_btnListInBg");
        _scrList = FindChildComponent<UIScrollList>(_btnListInBg.transform, "_scrList");

        _imgListBg = FindChildComponent<Transform>(_btnListOutBg.transform, "_imgListBg");
        _imgPetIcon = FindChildComponent<PackedSprite>(_imgListBg.transform, "_imgPetIcon");
        _txtPetCount = FindChildComponent<SpriteText>(_imgListBg.transform, "_txtPetCount");
        _txtPetCountValue = FindChildComponent<SpriteText>(_imgListBg.transform, "_txtPetCountValue");
        _txtTip = FindChildComponent<SpriteText>(_btnListOutBg.transform, "_txtTip");
    }

    /// <summary>
    /// Called by Create. It chooses the starting pet, builds _petCodeList and one scroll slot per
    /// code, fills the static texts and equip-slot locks, then selects the pet, opens the UI and
    /// hides two alerts. Refresh handles later updates without creating slots again.
    /// </summary>
    public void Setup(int petCode)
    {
        // A positive petCode preselects that pet: its seq if PetManager owns it, otherwise seq 0
        // with the given code so the unowned pet is still shown. With 0, both fields are left as
        // they are and RefreshCurPet picks a default.
        if (petCode > 0)
        {
            PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(petCode);
            if (petInfo == null)
            {
                _curPetSeq = 0;
                _curPetCode = petCode;
            }
            else
            {
                _curPetSeq = petInfo._petSeq;
                _curPetCode = petInfo._petCode;
            }
        }

        // Hides the passive upgrade particle if one exists; nothing is created when it is absent.
        DisplayPassiveUpEffect(false);

        // The title bar is created only while _uiTitle is null, and CloseProccess closes it.
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIPetInfo, UIConstants.Property.Gold,
                                                                        UIConstants.Property.Gem, 
                                                                        UIConstants.Property.HeroCoin);
        }
                
        // Scans every code in the table's pet category; codes whose use_able is 0 or less are
        // dropped.
        List<int> codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.Pet));

        for (int i = 0; i < codes.Count; ++i)
        {
            bool useAble = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codes[i], "use_able") > 0;

            if (useAble)
            { 
                // Keeps only the first code seen for each original_pet_code. For example, if codes
                // 1, 2 and 3 have original codes 10, 10 and 20, the list becomes 1 and 3.
                if ( _petCodeList.Count == 0 )
                {
                    _petCodeList.Add(codes[i]);
                }
                else
                {
                    bool flag = _petCodeList.Exists((int p) => { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(p, "original_pet_code") == (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codes[i], "original_pet_code"); });
                    if ( !flag )
                    {
                        _petCodeList.Add(codes[i]);
                    }
                }
            }
        }

        // RefreshCurPet runs before RefreshPetList. When nothing is owned or equipped, its
        // fallback therefore takes _petCodeList[0] before any entry is swapped for an owned
        // variant.
        RefreshCurPet();
        RefreshPetList();

        // One slot is created per code, so slot i stays aligned with _petCodeList[i]. SelectPet
        // and RefreshSetSelectPet rely on this when they index the scroll list.
        for (int i = 0; i < _petCodeList.Count; ++i)
        { 
            UIPetInfoSlotRoot root = UIPetInfoSlotRoot.Create( _scrList );
            UIPetInfoSlotBase item = root._itemSlot;

            // When the created root has no _itemSlot, one more root is created and its slot is
            // used without a further check.
            if (item == null)
            {
                root = UIPetInfoSlotRoot.Create(_scrList);
                item = root._itemSlot;
            }

            // These defaults describe a pet the player does not own: seq 0, level 1 and an
            // undefined type. The inner loop overwrites them from any owned pet with the same
            // code, and the last match wins.
            int petSeq = 0;
            int petLevel = 1;
            enumPetType petType = enumPetType.UnDefined;

            for (int j = 0; j < _petList.Count; ++j)
            {
                if (_petCodeList[i] == _petList[j]._petCode)
                {
                    petSeq = _petList[j]._petSeq;
                    petLevel = _petList[j]._petLevel;
                    petType = _petList[j]._petType;
                }
            }            
            item.InsertItem(_petCodeList[i], petSeq, petLevel, petType);
        }

        _txtTip.Text = LocalizationUtil.GetMent(920222007);
        _txtPetCount.Text = LocalizationUtil.GetMent(920222005);

        _txtEquipedTitle.Text = LocalizationUtil.GetMent(920222002);
        _btnPetEquip.spriteText.Text = LocalizationUtil.GetMent(920222006);
        _btnPetUnEquip.spriteText.Text = LocalizationUtil.GetMent(920222021);
        _btnPetAlreadyEquip.spriteText.Text = LocalizationUtil.GetMent(920222002);

        _tapSkill.spriteText.Text = LocalizationUtil.GetMent(920222201);
        _tapStat.spriteText.Text = LocalizationUtil.GetMent(920222202);
        _tapEvolve.spriteText.Text = LocalizationUtil.GetMent(920222203);
       
        _txtStatTitle.Text = LocalizationUtil.GetMent(920222023);
        _txtConvTitle.Text = LocalizationUtil.GetMent(920222024);
        _txtStatAtkTitle.Text = LocalizationUtil.GetMent(920222401);
        _txtStatDefTitle.Text = LocalizationUtil.GetMent(920222402);
        _txtStatHealthTitle.Text = LocalizationUtil.GetMent(920222403);
        _txtStatManaTitle.Text = LocalizationUtil.GetMent(920222404);

        // Each equip slot unlocks once the hero's normal level reaches the value stored for that
        // slot. For example, a stored 30.0 becomes 30: a hero at level 25 sees the slot locked
        // with Lv.30, and at level 30 it is open.
        for (int i = 0; i < PetManager.MaxEquipSlotCount; i++)
        {
            int equipLimit = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204022 + i, "value");
            int curLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel;
            if (curLevel >= equipLimit)
            {
                _equipedSlots[i].SetLock(false);
            }
            else
            {
                _equipedSlots[i].SetLock(true, equipLimit);
            }
        }

        // Starts on the skill tab. The radio buttons are not synced here because the flag is left
        // false.
        SetTapInfo(enumPetTap.Skill);

        // RefreshSetSelectPet settles the final selection and forces SetSelectedPet to redraw.
        // That also redraws the current tab, so the skill tab drawn just above is drawn again for
        // the chosen pet.
        RefreshSetSelectPet();

        Open();

        SingletonGameObjectBase<AlertManager>.Instance.HideAlert(Constants.AlertType.NewPetBuyable);
        SingletonGameObjectBase<AlertManager>.Instance.HideAlert(Constants.AlertType.PetLevelupAble);
    }

    /// <summary> 선택된 펫을 다른 곳에서 UI호출할 때 사용하는 함수 </summary>
    /// <param name="petSeq">갱신할 펫의 DB Seq</param>
    /// <param name="petCode">갱신할 펫의 Code</param>
    public static void CallSetSelectedPet(int petSeq, int petCode, int petLv, enumPetState petState)
    {
        // Lets other code update the selection without holding a reference. It acts only if a
        // container named by GetDefaultName exists and is a UIPetInfo. isDirect stays false, so
        // reselecting the current code does nothing.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIPetInfo ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIPetInfo;
            if (ui != null)
            {
                ui.SetSelectedPet(petSeq, petCode, petLv, petState);
            }
        }
    }

    /// <summary> 선택된 펫 갱신시키는 함수 </summary>
    /// <param name="petSeq">갱신시킬 펫의 DB Seq</param>
    /// <param name="petCode">갱신시킬 펫의 Code</param>
    public void SetSelectedPet(int petSeq, int petCode, int petLv, enumPetState petState, bool isDirect = false)
    {
        // Redraws only when the code changes or isDirect forces it. With the same code, a change
        // of seq, level or state alone is ignored unless isDirect is true.
        if (_curPetCode != petCode || isDirect == true )
        {
            _curPetCode = petCode;
            _curPetSeq = petSeq;
            _curPetLv = petLv;
            _curPetState = petState;

            SetPetImg();
            SetPetName();

            // Redraws the open tab with the new selection, then marks exactly the list slots whose
            // code equals _curPetCode.
            SetTapInfo(_curPetTap);

            for (int i = 0; i < _scrList.Count; ++i)
            {
                UIPetInfoSlotRoot root = _scrList.GetItem(i).gameObject.GetComponent<UIPetInfoSlotRoot>();
                if (root != null)
                {
                    root._itemSlot.SetSeletedSlot(root._itemSlot._petCode == _curPetCode);                    
                }                
            }

            // Both badges are cleared first and turned on again only for a pet found by seq that
            // can level up or can evolve. When GetPet returns null, both stay off.
            _imgAlarmStat.gameObject.SetActive(false);
            _imgAlarmEvolve.gameObject.SetActive(false);

            PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.GetPet(_curPetSeq);
            if (petInfo != null)
            {
                if (petInfo.IsLevelUpAble(false) == true)
                {
                    _imgAlarmStat.gameObject.SetActive(true);
                }

                if (petInfo.IsEvolveEnable() == true)
                {
                    _imgAlarmEvolve.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary> 갱신시키는 함수 </summary>
    public override void Refresh()
    {
        // When active, rebuilds in the same order as Setup but reuses the existing slots. When
        // inactive, only _isRefresh is set, and OnEnable performs the refresh later.
        if (gameObject.activeInHierarchy == true)
        {
            RefreshCurPet();

            // 펫 목록 불러오기
            RefreshPetList();

            // 슬롯에 펫 정보 객체화 (pet seq number, lv, type)
            RefreshSlotFormPetList();

            // 펫 갱신시 기존 선택된 정보 유지하기
            RefreshSetSelectPet();

            // RefreshSetSelectPet has already redrawn the current tab through SetSelectedPet; this
            // call draws it once more.
            SetTapInfo(_curPetTap);
        }
        else
        {
            _isRefresh = true;
        }
    }

    private void OnEnable()
    {
        // OnEnable is the Unity callback for the object becoming active. It replays a refresh that
        // was skipped while the object was inactive.
        if (_isRefresh == true)
        {
            Refresh();
            _isRefresh = false;
        }
    }

    /// <summary> 소환했던 펫을 리스트에 갱신시키는 함수 </summary>
    /// <param name="summonPet">소환했던 펫의 Info</param>
    public void SetSummonPet(PetInfo summonPet)
    {
        // A null pet is ignored. Otherwise the summoned pet becomes the selection and is
        // auto-equipped into the first slot that is both unlocked by hero level and empty. At most
        // one slot is filled, and when none qualifies the pet stays unequipped.
        if (summonPet != null)
        {
            _curPetSeq = summonPet._petSeq;
            _curPetCode = summonPet._petCode;

            for (int i=0; i<PetManager.MaxEquipSlotCount; i++)
            {
                int equipLimit = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204022 + i, "value");
                int curLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel;
                if (curLevel >= equipLimit)
                {
                    PetInfo petData = SingletonGameObjectBase<PetManager>.Instance.GetEquipPet(i);
                    if (petData == null)
                    {//비어있는 슬롯이면 자동장착!!
                        SingletonGameObjectBase<PetManager>.Instance.EquipPet(i, summonPet._petSeq);
                        break;
                    }
                }
            }
            Refresh();
        }
    }
    
    #region ##########버튼####################################################################################
    protected void OnClickPetEvolve(ref POINTER_INFO ptr)
    {
        // Like the other pointer handlers in this class, it reacts only to TAP; any other input
        // event returns at once.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        SingletonGameObjectBase<PetManager>.Instance.RequestPetEvolve(_curPetCode);
    }
    #endregion

    #region   ##########탭설정####################################################################################
    protected void OnClickTapSkill(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;        
        // Tab clicks leave isSetRadioBtnValue false, so only the content is switched. SelectPet is
        // the path that also sets the buttons.
        SetTapInfo(enumPetTap.Skill);
    }

    protected void OnClickTapStat(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;
        SetTapInfo(enumPetTap.Stat);
    }

    protected void OnClickTapEvolve(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;
        SetTapInfo(enumPetTap.Evolve);
    }

    #endregion

    #region   ##########버튼####################################################################################
    protected void OnClickSetEquip(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // Enters slot-picking mode: SetEquipBtn(true) shows the UnEquip button and highlights the
        // unlocked equip slots. Taps on those slots call OnClickPetEquipButton.
        SetEquipBtn(true);
    }

    protected void OnClickSetUnEquip(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // Leaves slot-picking mode by running SetEquipBtn without the flag. This clears the
        // highlights and restores the button that matches the pet's state.
        SetEquipBtn();
    }

    public void OnClickPetEquipButton(int index)
    {
        // Equips the selected pet by seq into the tapped slot index, then closes slot-picking
        // mode. This method does not redraw the equip slot images; RefreshCurPet does that.
        SingletonGameObjectBase<PetManager>.Instance.EquipPet(index, _curPetSeq);
        SetEquipBtn();
    }
    #endregion

    #region   ##########경험치탭####################################################################################

    public void OnClickPetExpItemUsed(int itemCode, int itemCount)
    {
        // The pet is fetched by seq and dereferenced directly, so this path expects an owned
        // selection. SetPetStatTapTexts shows the item slots only when the state is neither
        // SummonDisable nor SummonEnable.
        UIPetInfoLevelPopup.Create(itemCode, itemCount, _curPetCode, SingletonGameObjectBase<PetManager>.Instance.GetPet(_curPetSeq).PetExp);
    }

    #endregion    

    #region ###################################### 갱신 ##################################################

    /// <summary>
    /// Has two jobs: choosing a default selection when none exists, and redrawing the equip slot
    /// images.
    /// </summary>
    public void RefreshCurPet()
    {
        // Fallback order when both seq and code are 0: the pet in equip slot 0, then the first
        // owned pet, then the first list code as an unowned pet with seq 0.
        if (_curPetSeq == 0 && _curPetCode == 0)
        {
            PetInfo equippedPet = SingletonGameObjectBase<PetManager>.Instance.GetEquipPet(0);
            if (equippedPet != null)
            {
                _curPetSeq = equippedPet._petSeq;
                _curPetCode = equippedPet._petCode;
            }
            else
            {
                List<PetInfo> petInfos = SingletonGameObjectBase<PetManager>.Instance.GetPetList();
                if (petInfos != null && petInfos.Count > 0)
                {
                    _curPetSeq = petInfos[0]._petSeq;
                    _curPetCode = petInfos[0]._petCode;
                }
                else
                {
                    _curPetSeq = 0;
                    _curPetCode = _petCodeList[0];
                }
            }
        }


        // Slots beyond the length of the equipped list lose their image. A null entry, or a code
        // of 0 or less, is skipped and keeps whatever image it had. Any other entry shows the
        // pet's icon_equipslot sprite at 78 by 78.
        List<PetInfo> equipedPets = SingletonGameObjectBase<PetManager>.Instance.GetEquipedPets();
        for (int i = 0; i < _equipedSlots.Length; i++)
        {
            if (i >= equipedPets.Count)
            {
                _equipedSlots[i].SetPetImageActivate(false);
                continue;
            }
            PetInfo petData = equipedPets[i];

            if(petData == null || petData._petCode <= 0)
                continue;

            int eequipSlotIcon = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petData._petCode, "icon_equipslot");
            _equipedSlots[i].SetPetImageActivate(true);
            ChangeSimpleSprite(_equipedSlots[i]._imgPet, eequipSlotIcon, 78, 78);     
        }
    }

    /// <summary>
    /// Copies the owned list. For each owned pet whose line is in _petCodeList, the line's code is
    /// replaced by the owned code and counted when the pet has a grade or pieces. The count is then
    /// written as owned/total.
    /// </summary>
    public void RefreshPetList()
    {
        if (_petList.Count > 0)
            _petList.Clear();

        List<PetInfo> petList = SingletonGameObjectBase<PetManager>.Instance.GetPetList();
        int petCount = 0; 
        for (int i = 0; i < petList.Count; ++i)
        {
            _petList.Add(petList[i]);
            
            // Finds the list entry with the same original_pet_code, so any variant of a pet line
            // maps to that line's single entry. Pets from lines not in the list are still copied,
            // but they are neither swapped nor counted.
            int index = _petCodeList.FindIndex((int p )=> { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(p, "original_pet_code") == (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petList[i]._petCode, "original_pet_code"); });

            if (index < 0)
                continue;

            //서버에서 받은 보유중인 펫의 정보에서 해당 되는 펫코드로 변경 하여 준다.
            bool own = petList[i]._petGrade > 0 || petList[i]._petPieceCount > 0;
            // A record with neither grade nor pieces is not owned: its line keeps its entry.
            if (own == false)
            {
                continue;
            }

            // Example: the list holds code 1 for a line, and the player owns that line's code 2
            // with grade 3. The entry becomes 2 and the count rises by one. If two owned pets
            // belong to one line, both count, and the later one's code stays.
            _petCodeList[index] = petList[i]._petCode;

            petCount++;
        }

        StringBuilder sb = new StringBuilder();
        // Shows owned over total, such as 4/12 when four owned pets matched lines among twelve
        // entries.
        _txtPetCountValue.Text = sb.ToString() + petCount + "/" + _petCodeList.Count;
    }

    /// <summary>
    /// Updates existing slots in place instead of creating them again. Each slot takes seq, code,
    /// level and pieces from the owned pet with the same seq, then redraws. A slot whose seq
    /// matches nothing keeps its values but is still refreshed.
    /// </summary>
    public void RefreshSlotFormPetList()
    {
        for (int i = 0; i < _scrList.Count; ++i)
        {
            UIPetInfoSlotRoot root = _scrList.GetItem(i).gameObject.GetComponent<UIPetInfoSlotRoot>();
            if (root != null)
            {
                for (int x = 0; x < _petList.Count; ++x)
                {
                    if (root._itemSlot._petSeq == _petList[x]._petSeq)
                    {
                        root._itemSlot._petSeq = _petList[x]._petSeq;
                        root._itemSlot._petCode = _petList[x]._petCode;
                        root._itemSlot._petLv = _petList[x]._petLevel;
                        root._itemSlot._petPieceCount = _petList[x]._petPieceCount;
                    }
                }
                root._itemSlot.Refresh();
            }
        }
    }

    public void RefreshSetSelectPet()
    {
        if (_curPetSeq == 0 && _curPetCode == 0)
        {
            // With no selection, the values of the first scroll slot are taken as they are,
            // including its state.
            UIPetInfoSlotRoot root = _scrList.GetItem(0).gameObject.GetComponent<UIPetInfoSlotRoot>();

            _curPetSeq      = root._itemSlot._petSeq;
            _curPetCode     = root._itemSlot._petCode;
            _curPetLv       = root._itemSlot._petLv;
            _curPetState    = root._itemSlot._curPetState;
        }
        else
        {
            // Otherwise the owned pet is looked up by seq, and failing that by code, which covers
            // a selection stored with seq 0.
            PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.GetPet(_curPetSeq);
                      
            // 보유 목록에 없으면 펫 코드로 다시 찾는다.
            if( petInfo == null )
                petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(_curPetCode);

            if (petInfo != null)
            {
                _curPetSeq      = petInfo._petSeq;
                _curPetCode     = petInfo._petCode;
                _curPetLv       = petInfo._petLevel;
                // An owned pet becomes ReinforceEnable when it has a grade and SummonDisable
                // otherwise. When no pet is found, the stored values are kept.
                _curPetState    = (petInfo._petGrade > 0) ? enumPetState.ReinforceEnable : enumPetState.SummonDisable;
            }            
        }

        // isDirect true makes SetSelectedPet redraw even though the code has not changed.
        SetSelectedPet( _curPetSeq, _curPetCode, _curPetLv, _curPetState , true );
    }

    #endregion

    #region    ###################################### 갱신 - 탭 설정 ##################################################

    /// <summary>
    /// Shows one container, hides the other two and redraws the shown tab from the current
    /// selection; hidden tabs are not redrawn until they are chosen. isSetRadioBtnValue also moves
    /// the radio selection to match, for callers that switch tabs in code.
    /// </summary>
    private void SetTapInfo(enumPetTap tap, bool isSetRadioBtnValue = false)
    {
        _curPetTap = tap;

        switch (tap)
        {
            case enumPetTap.Skill:
                _tapSkillContainer.gameObject.SetActive(true);
                _tapStatContainer.gameObject.SetActive(false);
                _tapEvolveContainer.gameObject.SetActive(false);

                RefreshPetSkillInfo(enumPetSkillSlot.All);
                if (isSetRadioBtnValue == true)
                {
                    _tapSkill.SetButtonSelected(true);
                    _tapStat.SetButtonSelected(false);
                    _tapEvolve.SetButtonSelected(false);
                }

                break;
            case enumPetTap.Stat:
                _tapSkillContainer.gameObject.SetActive(false);
                _tapStatContainer.gameObject.SetActive(true);
                _tapEvolveContainer.gameObject.SetActive(false);
                
                RefreshPetStatInfo();
                if (isSetRadioBtnValue == true)
                {
                    _tapSkill.SetButtonSelected(false);
                    _tapStat.SetButtonSelected(true);
                    _tapEvolve.SetButtonSelected(false);
                }
                break;
            case enumPetTap.Evolve:
                _tapSkillContainer.gameObject.SetActive(false);
                _tapStatContainer.gameObject.SetActive(false);
                _tapEvolveContainer.gameObject.SetActive(true);
                
                RefreshPetEvolveInfo();
                if (isSetRadioBtnValue == true)
                {
                    _tapSkill.SetButtonSelected(false);
                    _tapStat.SetButtonSelected(false);
                    _tapEvolve.SetButtonSelected(true);
                }
                break;
        }
    }

    /// <summary>
    /// Each skill slot tap arrives here with its own type; All is the full redraw used when the
    /// skill tab is drawn. The Active and Buff cases touch neither the passive highlights nor the
    /// equip button.
    /// </summary>
    public void RefreshPetSkillInfo(enumPetSkillSlot slotType = enumPetSkillSlot.All)
    {
        switch (slotType)
        { 
            case enumPetSkillSlot.Active:
                _activeSkillSlot._imgSelect.gameObject.SetActive(true);
                _buffSkillSlot._imgSelect.gameObject.SetActive(false);
                SetActiveSkillInfo();
                break;
            case enumPetSkillSlot.Buff: 
                _activeSkillSlot._imgSelect.gameObject.SetActive(false);
                _buffSkillSlot._imgSelect.gameObject.SetActive(true);
                SetBuffSkillInfo();
                break;

            case enumPetSkillSlot.Passive_1:
            case enumPetSkillSlot.Passive_2:
            case enumPetSkillSlot.Passive_3:
                for (int i = 0; i < PetManager.MaxPassiveCount; i++)
                {
                    // Exactly one passive slot is highlighted, the one whose index equals the
                    // tapped type, and the description panel shows that passive.
                    _passiveSkillSlot[i]._imgSelect.gameObject.SetActive(((int)slotType) == i);
                    SetPassiveSkillInfo((int)slotType);
                }
                break;
            case enumPetSkillSlot.All:
                // A full redraw highlights the active slot and the first passive. This matches the
                // texts written by SetActiveSkillInfo and by SetPassiveSkillInfo with index 0.
                _activeSkillSlot._imgSelect.gameObject.SetActive(true);
                _buffSkillSlot._imgSelect.gameObject.SetActive(false);
                SetActiveSkillIcons();
                SetActiveSkillInfo();

                for (int i = 0; i < PetManager.MaxPassiveCount; i++)
                {
                    _passiveSkillSlot[i]._imgSelect.gameObject.SetActive(i == 0);
                }
                SetPassiveSkillIcons();
                SetPassiveSkillInfo();
                SetEquipBtn();
                break;
            default: return;
        }
    }

    public void RefreshPetStatInfo()
    {
        SetPetStatTapTexts();
        SetPetStatInfo();
    }

    public void RefreshPetEvolveInfo()
    {
        SetPetEvolveInfo();
        SetPetEvolveMaterialInfo();
    }

    #endregion

    #region    ###################################### 툴팁 관련 함수 ##################################################
    public void SelectItem()
    {
        SetToolTip(_curMaterialCode);
    }

    public void SetToolTip(int itemCode)
    {
    }

    public void CloseToolTip()
    {
    }
    #endregion

    #region    ###################################### 갱신 - 펫 정보 ##################################################
    public void SetPetImg()
    {
        // The large image key comes from the pet's icon_largeIcon column, and the image is drawn
        // at 377 by 405.
        int petImgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "icon_largeIcon");
        ChangeSimpleSprite(_imgPet, petImgKey, 377, 405);
    }

    public void SetPetName()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(LocalizationUtil.FindName(_curPetCode));
        _txtName.Text = sb.ToString();
        sb.Length = 0;
    }
    #endregion

    #region    ###################################### 갱신 - 스킬 ##################################################

    /// <summary>
    /// Each icon is read in two steps: the pet row gives the skill code, and the skill row gives
    /// icon_img. The buff slot stays locked for an unowned pet or grade 4 and below, and unlocks at
    /// grade 5 and above.
    /// </summary>
    public void SetActiveSkillIcons()
    {
        // active icon
        int activeSkill = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "active_skill_code");
        int activeIcon = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(activeSkill, "icon_img");
        ChangeSimpleSprite(_activeSkillSlot._imgSkill, activeIcon, 70, 70);

        // buff icon
        int buffSkillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "buff_skill_code");
        int buffIcon =(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffSkillCode, "icon_img");
        ChangeSimpleSprite(_buffSkillSlot._imgSkill, buffIcon, 70, 70);

        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(_curPetCode);

        if (petInfo == null)
        {
            _buffSkillSlot.SetLock(true);
        }
        else
        {
            if (petInfo._petGrade > 4)
            {
                _buffSkillSlot.SetLock(false);
            }
            else
            {
                _buffSkillSlot.SetLock(true);
            }
        }        
    }

    /// <summary>
    /// Name and description come from the active skill code. The status line here is always drawn
    /// green, with no grade condition.
    /// </summary>
    public void SetActiveSkillInfo()
    {
        StringBuilder sb = new StringBuilder();
        
        int activeSkill = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "active_skill_code");
        sb.Append(LocalizationUtil.FindName(activeSkill));
        _txtActiveSkillName.Text = sb.ToString();
        sb.Length = 0;

        sb.Append(LocalizationUtil.FindDescription(activeSkill));
        _txtActiveSkillDesc.Text = sb.ToString();

        sb.Length = 0;

        _txtActiveSkillEnable.Text = sb + "[#00BE00]" + LocalizationUtil.GetMent(920222301); 
        sb.Length = 0;
    }

    public void SetBuffSkillInfo()
    {
        StringBuilder sb = new StringBuilder();

        int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "buff_skill_code");
        sb.Append(LocalizationUtil.FindName(skillCode));
        _txtActiveSkillName.Text = sb.ToString();
        sb.Length = 0;

        sb.Append(LocalizationUtil.FindDescription(skillCode));
        _txtActiveSkillDesc.Text = sb.ToString();
        sb.Length = 0;
        
        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(_curPetCode);

        // An unowned pet, or one with grade below 4, gets grey status text followed by a
        // requirement built from two ments through StringReplace. Grade 4 and above get green
        // text.
        if (petInfo == null || petInfo._petGrade < 4)
        {
            Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920222305),
                                                                                LocalizationUtil.GetMent(920222104));

            _txtActiveSkillEnable.Text = sb +"[#827D7A]" + LocalizationUtil.GetMent(920222302) + stringReplace._NewText;     
        }
        else
        {
            _txtActiveSkillEnable.Text = sb + "[#00BE00]" + LocalizationUtil.GetMent(920222302);
        }
        sb.Length = 0;
    }

    /// <summary>
    /// Each passive icon comes from the pet row's icon_passiveN_key column, with N counting from 1.
    /// Here every slot except the last is unlocked; the last unlocks only for an owned pet with
    /// grade above 4.
    /// </summary>
    public void SetPassiveSkillIcons()
    {
        StringBuilder sb = new StringBuilder();

        for ( int i = 0; i < PetManager.MaxPassiveCount; ++i )
        {
            int passiveSkill = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, sb + "icon_passive" + (i + 1) + "_key");
            ChangeSimpleSprite(_passiveSkillSlot[i]._imgSkill, passiveSkill, 70, 70);

            if (i < PetManager.MaxPassiveCount - 1)
            {
                _passiveSkillSlot[i].SetLock(false);
                continue;
            }

            PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(_curPetCode);

            if (petInfo == null)
            {
                _passiveSkillSlot[i].SetLock(true);
            }
            else
            {
                if (petInfo._petGrade > 4)
                {
                    _passiveSkillSlot[i].SetLock(false);
                }
                else
                {
                    _passiveSkillSlot[i].SetLock(true);
                }
            }
        }
    }

    /// <summary>
    /// Shows the passive at passiveIndex: its name, its description with the value spliced in, and
    /// a status line.
    /// </summary>
    public void SetPassiveSkillInfo(int passiveIndex = 0)
    {
        DisplayPassiveUpEffect(false);

        StringBuilder sb = new StringBuilder();

        int passiveCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, sb + "passive" + (passiveIndex + 1) + "_code");
        
        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(_curPetCode);

        // An unowned pet is replaced by new PetInfo(0, code), so GetPassiveValueWithIndex still
        // has an object to read.
        if (petInfo == null) petInfo = new PetInfo(0, _curPetCode);

        sb.Append(LocalizationUtil.FindName(passiveCode));
        _txtPassiveSkillName.Text = sb.ToString();
        sb.Length = 0;
        
        sb.Append("[#FF0000]");
        // The value is multiplied by 100 and wrapped in red followed by the description colour, so
        // 0.5 is written as 50. StringReplace then inserts this into the localized description.
        sb.Append(petInfo.GetPassiveValueWithIndex(passiveIndex) * 100);
        sb.Append("[#FEC377]");
        Constants.StringReplace txtReplace = new Constants.StringReplace(LocalizationUtil.FindDescription(passiveCode), sb.ToString());

        // A passive code of 0 gets a fixed placeholder text instead of the substituted
        // description.
        if (passiveCode != 0)
            _txtPassiveSkillDesc.Text = txtReplace._NewText;
        else
            _txtPassiveSkillDesc.Text = "Description is NULL";

        sb.Length = 0;

        // Indices 0 and 1 always show as available. Index 2 needs grade 5 or more; otherwise it
        // gets grey text plus a requirement from StringReplace. Since petInfo was replaced above
        // when null, only the grade test decides.
        if (passiveIndex < 2)
        {
            _txtPassiveSkillEnable.Text = sb + "[#00BE00]" + LocalizationUtil.GetMent(920222303); 
            sb.Length = 0;
        }
        else
        {
            if (petInfo == null || petInfo._petGrade < 5)
            {
                Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920222305),
                                                                                    LocalizationUtil.GetMent(920222105));

                _txtPassiveSkillEnable.Text = sb + "[#827D7A]" + LocalizationUtil.GetMent(920222303) + stringReplace._NewText;
            }
            else
            {
                _txtPassiveSkillEnable.Text = sb + "[#00BE00]" + LocalizationUtil.GetMent(920222303);
            }
        }
    }

    /// <summary>
    /// Chooses which of the three equip buttons is visible. Not-owned states show only the status
    /// button with red text, isEquipClicked enters slot-picking mode, and otherwise the pet found
    /// by seq decides.
    /// </summary>
    public void SetEquipBtn(bool isEquipClicked = false)
    {
        if (_curPetState == enumPetState.SummonDisable || _curPetState == enumPetState.SummonEnable)
        {
            StringBuilder sb = new StringBuilder();

            _btnPetEquip.gameObject.SetActive(false);
            _btnPetUnEquip.gameObject.SetActive(false);
            _btnPetAlreadyEquip.gameObject.SetActive(true);
            _btnPetAlreadyEquip.spriteText.Text = sb + "[#FF0000]" + LocalizationUtil.GetMent(920222034);

            return;
        }

        // In slot-picking mode, UnEquip becomes the way out and every equip slot is asked to
        // highlight. SetSelectImgActive keeps locked slots dark and untappable.
        if (isEquipClicked == true)
        {
            _btnPetEquip.gameObject.SetActive(false);
            _btnPetUnEquip.gameObject.SetActive(true);
            _btnPetAlreadyEquip.gameObject.SetActive(false);

            for (int i = 0; i < PetManager.MaxEquipSlotCount; i++)
            {
                _equipedSlots[i].SetSelectImgActive(true);
            }
            return;
        }

        // With no pet for the seq, all three buttons hide. An equipped pet shows the status button
        // with the same label Setup gave it, and an unequipped one shows Equip only when _curPetLv
        // is above 0. All these paths leave slot-picking mode by clearing the slot highlights
        // below.
        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.GetPet(_curPetSeq);
            
        if (petInfo == null)
        {
            _btnPetEquip.gameObject.SetActive(false);
            _btnPetUnEquip.gameObject.SetActive(false);
            _btnPetAlreadyEquip.gameObject.SetActive(false);
        }
        else if (petInfo._bEquip == true)
        {
            _btnPetEquip.gameObject.SetActive(false);
            _btnPetUnEquip.gameObject.SetActive(false);
            _btnPetAlreadyEquip.gameObject.SetActive(true);
            _btnPetAlreadyEquip.spriteText.Text = LocalizationUtil.GetMent(920222002);
        }
        else
        {
            _btnPetEquip.gameObject.SetActive(_curPetLv > 0);
            _btnPetUnEquip.gameObject.SetActive(false);
            _btnPetAlreadyEquip.gameObject.SetActive(false);
        }

        for (int i = 0; i < PetManager.MaxEquipSlotCount; i++)
        {
            _equipedSlots[i].SetSelectImgActive(false);
        }
    }

    #endregion

    #region    ###################################### 갱신 - 능력치 ##################################################
    private void SetPetStatTapTexts()
    {
        StringBuilder sb = new StringBuilder();

        // lv receives the pet's total exp from PetExp, or 0 when no pet is found. PetManager turns
        // it into the shown level, the exp reached within that level, and the exp that level
        // needs.
        int lv = 0;
        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.GetPet(_curPetSeq);
        if (petInfo != null)
        {
            lv = petInfo.PetExp;
        }
        
        _txtPetLevel.Text = sb + "LV." + SingletonGameObjectBase<PetManager>.Instance.GetPetLevelFromExp(lv);
        int curLvExp = SingletonGameObjectBase<PetManager>.Instance.GetPetCurExpFromTotalExp(lv);
        int curLvMAxExp = SingletonGameObjectBase<PetManager>.Instance.GetPetExpForNextLevelFromExp(lv); 
        // The float cast keeps the fraction: 30 out of 120 puts the bar at 0.25 with the label
        // 30/120.
        _imgPetExpProgress.Value = (float)curLvExp / curLvMAxExp;
        _imgPetExpProgress.spriteText.Text = sb.ToString() + curLvExp + "/" + curLvMAxExp;

        // Not-owned states hide every exp item slot and show a red notice. Otherwise each slot is
        // shown and recounts the player's items.
        if (_curPetState == enumPetState.SummonDisable || _curPetState == enumPetState.SummonEnable)
        {
            for ( int i = 0; i < PetManager.MaxExpItemSlotCount; ++i )
            {
                _btnExpItemSlot[i].SetActivate(false);
            }
            _txtNotSummonPet.gameObject.SetActive(true);
            _txtNotSummonPet.Text = sb + "[#FF0000]" + LocalizationUtil.GetMent(920222035);
        }
        else
        {            
            for (int i = 0; i < PetManager.MaxExpItemSlotCount; ++i)
            {
                _btnExpItemSlot[i].SetActivate(true);
                _btnExpItemSlot[i].SetItemCount();
            }            
            _txtNotSummonPet.gameObject.SetActive(false);
        }
    }

    private void SetPetStatInfo()
    {
        // Stats come from the owned pet, or from new PetInfo(0, code) for an unowned pet so that
        // base values still show.
        PetInfo curPetInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(_curPetCode);
        if (curPetInfo == null)
        {
            curPetInfo = new PetInfo(0, _curPetCode);
        }

        _txtStatAtk.Text = curPetInfo.GetPetAtk().ToString();
        _txtStatDef.Text = curPetInfo.GetPetDef().ToString();
        _txtStatHealth.Text = curPetInfo.GetPetHp().ToString();
        _txtStatMana.Text = curPetInfo.GetPetMp().ToString();
        _txtStatConvAtk.Text = curPetInfo.GetPetConversionAtk().ToString();
        _txtStatConvDef.Text = curPetInfo.GetPetConversionDef().ToString();
        _txtStatConvHealth.Text = curPetInfo.GetPetConversionHp().ToString();
        _txtStatConvMana.Text = curPetInfo.GetPetConversionMp().ToString();

        StringBuilder sb = new StringBuilder();
        // Both option rows use the same template ment, with the table's option1_value or
        // option2_value substituted in red.
        Constants.StringReplace newString = new Constants.StringReplace(LocalizationUtil.GetMent(920222032), sb + "[#FF0000]"
                                                                                                             + SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "option1_value")
                                                                                                             .ToString() + "[#FEC077]");

        _txtOptionTitle_1.Text = LocalizationUtil.GetMent(920222030);
        _txtOptionDesc_1.Text = newString._NewText;
        _txtOptionEnable_1.Text = LocalizationUtil.GetMent(920222303);


        newString = new Constants.StringReplace(LocalizationUtil.GetMent(920222032),sb + "[#FF0000]"
                                                                                            + SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "option2_value")
                                                                                            .ToString() + "[#FEC077]");

        _txtOptionTitle_2.Text = LocalizationUtil.GetMent(920222031);
        _txtOptionDesc_2.Text = newString._NewText;
        _txtOptionEnable_2.Text = LocalizationUtil.GetMent(920222303);
    }

    #endregion

    private void SetPetEvolveInfo()
    {
        StringBuilder sb = new StringBuilder();
        string onColor = "[#FEC377]";

        //펫이름
        _txtPetInfoTitle.Text = LocalizationUtil.FindName(_curPetCode);

        //보유스킬
        int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "active_skill_code");
        _txtActiveSkill.Text = sb + LocalizationUtil.FindName(skillCode) + onColor + LocalizationUtil.GetMent(920222027);

        skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "buff_skill_code");
        _txtBuffSkill.Text = sb + LocalizationUtil.FindName(skillCode) + onColor + LocalizationUtil.GetMent(920222028);

        skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "passive1_code");
        _txtPassiveSkill_1.Text = sb + LocalizationUtil.FindName(skillCode) + onColor + LocalizationUtil.GetMent(920222029);
        skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "passive2_code");
        _txtPassiveSkill_2.Text = sb + LocalizationUtil.FindName(skillCode) + onColor + LocalizationUtil.GetMent(920222029);
        skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "passive3_code");
        _txtPassiveSkill_3.Text = sb + LocalizationUtil.FindName(skillCode) + onColor + LocalizationUtil.GetMent(920222029);

        //진화후아이콘
        int nextCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "evolve_pet_code");

        // An evolve_pet_code of 0 means the pet has no next form. The current icon is centred at x
        // 0, _imgNext and the second icon hide, the max-evolve notice shows and the cost row
        // hides. Otherwise the two icons sit at x -85 and 85 and the cost row is visible.
        if( nextCode == 0 )
        {
            _nextPetIcon.gameObject.SetActive(false);
            _imgNext.gameObject.SetActive(false);
            _prevPetIcon.transform.localPosition = new Vector3(0f, 60f, -10f);           
            _prevPetIcon.SetData(_curPetSeq, _curPetCode, false, false, false);
            _txtMaxEvolveDesc.gameObject.SetActive(true);
            _txtMaxEvolveDesc.Text = LocalizationUtil.GetMent(920222035);
            _txtGoldValue.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            _nextPetIcon.gameObject.SetActive(true);
            _imgNext.gameObject.SetActive(true);
            _prevPetIcon.transform.localPosition = new Vector3(-85f, 60f, -10f);
            _nextPetIcon.transform.localPosition = new Vector3(85f, 60f, -10f);
            _prevPetIcon.SetData(_curPetSeq, _curPetCode, false, false, false);
            _nextPetIcon.SetData(_curPetSeq, nextCode, false, false, false);
            _txtMaxEvolveDesc.gameObject.SetActive(false);
            _txtGoldValue.transform.parent.gameObject.SetActive(true);
        }
    }

    private void SetPetEvolveMaterialInfo()
    {
        StringBuilder sb = new StringBuilder();
        _txtPetEvolveMatTitle.Text = LocalizationUtil.GetMent(920222025);

        // Material slots bind to _imgMaterialBg_1 through _imgMaterialBg_3 and read
        // evolve_material_itemN_code and its count; a code of 0 hides that slot. Init runs again
        // on every redraw, so each slot holds the current code.
        for (int i = 0; i < MaxEvolveMaterialCount; i++)
        {
            int itemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, sb + "evolve_material_item" + (i + 1) + "_code");
            int itemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, sb + "evolve_material_item" + (i + 1) + "_count");
            Transform tr = FindChildComponent<Transform>(_tapEvolveContainer, "_bgPetEvolveMat");
            _evolveMatIcon[i].Init(tr, this, i, itemCode);
            if (itemCode == 0)
            {
                _evolveMatIcon[i].SetObjectActivate(false);
            }
            else
            {
                _evolveMatIcon[i].SetData(itemCode, itemCount);
            }
        }

        _btnEvolve.gameObject.SetActive(true);

        _imgGoldIcon.SetFrame(0);
        int haveValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value;
        int needValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "evolve_price_gold");

        // The cost is in gold by default. When the gold price is 0, the hero coin price and
        // balance are used instead.
        if (needValue == 0)
        {
            haveValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value;
            needValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curPetCode, "evolve_price_herocoin");
            _imgGoldIcon.SetFrame(1);// 0은 골드, 1은 히어로 코인
        }

        // The have/need text turns green when the balance covers the price and red otherwise; for
        // example, 500 against 800 is red.
        _txtGoldValue.Text = haveValue >= needValue ? sb + "[#00FF3D]" + haveValue + "[#FFFFFF] / " + needValue : sb+ "[#FF0000]" + haveValue + "[#FFFFFF] / " + needValue;

        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(_curPetCode);
        // Button rules: an unowned pet or grade 0 is disabled with red text, and rank 10 is
        // disabled with a different label. Any other pet is enabled only when IsEvolveEnable is
        // true and the balance covers the price.
        if (petInfo == null || petInfo._petGrade == 0)
        {
            _btnEvolve.controlIsEnabled = false;
            _btnEvolve.spriteText.Text = sb + "[#FF0000]" + LocalizationUtil.GetMent(920222034);
        }
        else if (petInfo._petRank == 10)
        {
            _btnEvolve.controlIsEnabled = false;
            _btnEvolve.spriteText.Text = sb + "[#FFFFFF]" + LocalizationUtil.GetMent(920222033);
        }
        else
        {
            _btnEvolve.controlIsEnabled = petInfo.IsEvolveEnable() == false ? false : (haveValue >= needValue) ? true : false;
            _btnEvolve.spriteText.Text = sb + "[#FFFFFF]" + LocalizationUtil.GetMent(920222026);
        }
    }

    #region ##########패시브 스킬 강화 연출####################################################################################

    /// <summary>
    /// Showing creates the particle on first use, activates and plays it, and plays a UI sound.
    /// Hiding only deactivates an existing particle.
    /// </summary>
    protected void DisplayPassiveUpEffect(bool isShow)
    {
        if (isShow == true)
        {
            if (_particle_passiveUp == null)
            {
                CreatePassiveUpEffect();
            }

            _particle_passiveUp.gameObject.SetActive(true);
            _particle_passiveUp.Play();

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_ing, 1.0f, false);
        }
        else
        {
            if (_particle_passiveUp != null)
            {
                _particle_passiveUp.gameObject.SetActive(false);
            }
        }
    }

    protected void CreatePassiveUpEffect()
    {
        if (_particle_passiveUp == null)
        {
        }
    }
    #endregion

    #region ##########외부에서 강제로 시작보여지는 펫 목록 변경 뿌리기####################################################################################
    /// <summary>
    /// 지정한 펫을 선택하고, 지정한 탭으로 버튼과 내용을 함께 바꿔준다.
    /// </summary>
    /// <param name="petCode"></param>
    /// <param name="selectTab"></param>
    public void SelectPet( int petCode , enumPetTap selectTab )
    {
        // The index into _petCodeList is also the scroll item index, because Setup created one
        // slot per code in list order. Codes not in the list are ignored.
        int index = _petCodeList.IndexOf( petCode );

        if ( index == -1 )
            return;

        UIPetInfoSlotRoot root = _scrList.GetItem( index ).gameObject.GetComponent< UIPetInfoSlotRoot >();

        if ( root == null || root._itemSlot == null    )
            return;

        // The selection goes through CallSetSelectedPet, which skips the redraw when the code is
        // already selected. SetTapInfo then switches the tab, syncs the radio buttons and redraws
        // the tab for the selection, and the list scrolls to the slot.
        UIPetInfo.CallSetSelectedPet( root._itemSlot._petSeq, root._itemSlot._petCode, root._itemSlot._petLv, root._itemSlot._curPetState );
        SetTapInfo( selectTab, true );

        // 해당 슬롯으로 이동 및 셀렉트
        ExtensionMethods.ScrollList_ScrollYAxis( _scrList, index );
    }
    #endregion
    #region ##########본 클레스에서 쓰이는 구조체 정의####################################################################################
    /// <summary> 재료 아이템 선택 커맨드 </summary>
    private class CmdPetInfoSelectItem : CommandPattern
    {
        private UIPetInfo       _wnd;

        public CmdPetInfoSelectItem(UIPetInfo wnd)
        {
            _wnd = wnd;
        }

        public override void execute()
        {
            _wnd.SelectItem();
        }
    }

    /// <summary> 슬롯 구성<장착용,슬롯> </summary>
    struct EquipedSlot
    {
        /// <summary>
        /// Equip slot index passed to OnClickPetEquipButton when this slot is tapped.
        /// </summary>
        int                     _index;
        public UIButton         _btnSlot;
        public PackedSprite     _imgBg;
        public SimpleSprite     _imgPet;
        public PackedSprite     _imgSelect;
        public PackedSprite     _imgLock;
        public SpriteText       _txtLockLv;

        public void Init(int index, Transform parent)
        {
            _index = index;                        
            // The tap handler is an instance method of a struct, so the delegate is bound to a
            // boxed copy taken at this moment. _index is set first so the copy carries it; later
            // changes to the array element are not seen by the handler.
            _btnSlot = AddInputDelegate<UIButton>(parent.transform, "_equipedSlot" + index, OnClickPetEquipSlot);
            _imgBg = FindChildComponent<PackedSprite>(_btnSlot.transform, "_imgBg");
            _imgPet = FindChildComponent<SimpleSprite>(_imgBg.transform, "_imgPet");
            _imgSelect = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgSelect");
            _imgLock = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgLock");
            _txtLockLv = FindChildComponent<SpriteText>(_imgBg.transform, "_txtLockLv");

            SetSelectImgActive(false);
            SetPetImageActivate(false);
        }

        /// <summary>
        /// A locked slot shows the lock image and, when a level is given, Lv. followed by that
        /// level; -1 leaves the label empty.
        /// </summary>
        public void SetLock(bool isLock, int level = -1)
        {
            if (isLock == true)
            {
                _imgLock.gameObject.SetActive(true);
                _txtLockLv.gameObject.SetActive(true);
                _txtLockLv.Text = level == -1 ? string.Empty : "Lv." + level;
            }
            else
            {
                _imgLock.gameObject.SetActive(false);
                _txtLockLv.gameObject.SetActive(false);
            }
        }

        public void SetPetImageActivate(bool active)
        {
            _imgPet.gameObject.SetActive(active);
        }

        /// <summary>
        /// A request to highlight is refused while the lock image is active. The same flag enables
        /// or disables taps, so only unlocked slots can be picked in slot-picking mode.
        /// </summary>
        public void SetSelectImgActive(bool b)
        {
            if (b == true)
            {
                b = !_imgLock.gameObject.activeSelf;
            }

            _imgSelect.gameObject.SetActive(b);
            _btnSlot.controlIsEnabled = b;
        }

        private void OnClickPetEquipSlot(ref POINTER_INFO ptr)
        {
            if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
                return;

            // The handler finds the window by name instead of holding a reference, and uses the
            // result directly, so it expects the UIPetInfo container to exist.
            UIPetInfo ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPetInfo.GetDefaultName()) as UIPetInfo;
            ui.OnClickPetEquipButton(_index);
        }
    }

    /// <summary> 스킬 슬롯 구조체 정의 </summary>
    struct SkillSlot
    {
        public enumPetSkillSlot _slotType;
        public UIButton         _btnSlot;
        public SimpleSprite     _imgSkill;
        public PackedSprite     _imgSelect;
        public PackedSprite     _imgLock;

        public void Init(Transform parent, string rootName, enumPetSkillSlot type)
        {
            _slotType   = type;
            // As with EquipedSlot, _slotType is set before the delegate is made, so the bound copy
            // reports the right type. Lock and highlight start hidden.
            _btnSlot    = AddInputDelegate<UIButton>(parent, rootName, OnClickSkillSlot);
            _imgSkill   = FindChildComponent<SimpleSprite>(_btnSlot.transform, "_imgSkill");
            _imgSelect  = FindChildComponent<PackedSprite>(_imgSkill.transform, "_imgSelect");
            _imgLock    = FindChildComponent<PackedSprite>(_imgSkill.transform, "_imgLock");

            _imgLock.gameObject.SetActive(false);
            _imgSelect.gameObject.SetActive(false);
        }

        public void SetLock(bool isLock)
        {
            _imgLock.gameObject.SetActive(isLock);
        }

        private void OnClickSkillSlot(ref POINTER_INFO ptr)
        {
            if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
                return;

            UIPetInfo ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPetInfo.GetDefaultName()) as UIPetInfo;
            // Sends the slot's own type so RefreshPetSkillInfo highlights this slot and shows its
            // text.
            ui.RefreshPetSkillInfo(_slotType);
        }
    }

    /// <summary> 요구 경험치로 환산할 아이템 구조체 정의 </summary>
    struct ExpItemSlot
    {
        private int             _index;
        private int             _itemCode;
        private int             _itemCount;
        private UIButton        _btnSlot;
        private SpriteText      _txtItemCount;
        private PackedSprite    _imgExpItemAdd;

        public void Init(int index, Transform parent)
        {
            _index      = index;
            // Slot items use consecutive codes from 100250001, so slot 0 uses 100250001 and slot 1
            // uses 100250002. The hero's stock of the item is read here.
            _itemCode   = 100250001 + index;
            ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemCode);
            if (item != null)
            {
                _itemCount  = item._Amount;
            }
            else
            {
                _itemCount  = 0;
            }

            _btnSlot = FindChildComponent<UIButton>(parent.transform, "_btnExpItem_" + (index + 1));
            Transform expCount = FindChildComponent<Transform>(_btnSlot.transform, "_bgExpItem");
            _txtItemCount = FindChildComponent<SpriteText>(expCount, "_txtExpItemCount");
            _imgExpItemAdd = FindChildComponent<PackedSprite>(expCount, "_imgExpItemAdd");

            // The button is looked up again and bound to the tap handler. The delegate's struct
            // copy carries the index, code and child widgets set above.
            _btnSlot = SetInputDelegate<UIButton>(parent.transform, "_btnExpItem_" + (index + 1), OnClickItemSlot);
        }

        /// <summary>
        /// Rereads the stock: a positive count shows the number, and zero shows the add image
        /// instead.
        /// </summary>
        public void SetItemCount()
        {
            ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemCode);
            if(item != null)
            {
                _itemCount = item._Amount;
            }
            else
            {
                _itemCount = 0;
            }


            int itemCount = _itemCount;
            if (itemCount > 0)
            {
                _imgExpItemAdd.gameObject.SetActive(false);
                _txtItemCount.gameObject.SetActive(true);
                _txtItemCount.Text = itemCount.ToString();
            }
            else
            {
                _imgExpItemAdd.gameObject.SetActive(true);
                _txtItemCount.gameObject.SetActive(false);
            }
        }
        
        public void SetActivate(bool active)
        {
            _btnSlot.gameObject.SetActive(active);
        }

        private void OnClickItemSlot(ref POINTER_INFO ptr)
        {
            if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
                return;

            // The count is reread on tap so the choice uses current stock. With items, the level
            // popup opens through the window; without any, UIMoveDungeon opens for that item.
            SetItemCount();

            if (_itemCount > 0)
            {
                UIPetInfo ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPetInfo.GetDefaultName()) as UIPetInfo;
                ui.OnClickPetExpItemUsed(_itemCode, _itemCount);
            }
            else
            {
                UIMoveDungeon.Create(_itemCode, 920206001);
            }
        }
    }

    /// <summary> 진화 재료 구조체 </summary>
    struct PetEvolveMaterial
    {
        private UIPetInfo       _uiPetInfo;
        private int             _itemCode;
        private UIButton        _btnItem;
        private SimpleSprite    _imgItem;
        private PackedSprite    _imgNotEnough;
        private SpriteText      _txtCount;

        public void Init(Transform tr, UIPetInfo ui, int index, int itemCode)
        {
            StringBuilder sb = new StringBuilder();
            // _uiPetInfo is kept because ChangeSimpleSprite is called on that instance in SetData.
            _uiPetInfo      = ui;
            _itemCode       = itemCode;
            _btnItem        = FindChildComponent<UIButton>(tr, sb + "_imgMaterialBg_" + (index + 1));
            _imgItem        = FindChildComponent<SimpleSprite>(_btnItem.transform, "_imgMaterialItem");
            _imgNotEnough   = FindChildComponent<PackedSprite>(_imgItem.transform, "_imgMatNotEnough");
            _txtCount       = FindChildComponent<SpriteText>(_imgItem.transform, "_txtMatCount");

            _btnItem.SetInputDelegate(OnClickMaterial);
        }

        public void SetData(int itemCode, int needCount)
        {
            // Reactivates a slot hidden on an earlier redraw, then draws the item image and
            // compares stock with need.
            if (_btnItem.gameObject.activeSelf == false)
            {
                _btnItem.gameObject.SetActive(true);
            }

            _itemCode = itemCode;

            ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);
            int haveCount = item == null ? 0 : item._Amount;
            int itemImgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "item_img_key");
            _uiPetInfo.ChangeSimpleSprite(_imgItem, itemImgKey, 70, 70);
            
            // Enough stock disables the button and shows have/need plainly. Too little enables it
            // and shows the shortage mark and a red count, such as 2 /5.
            if (haveCount >= needCount)
            {
                _btnItem.controlIsEnabled = false;
                _imgNotEnough.gameObject.SetActive(false);
                _txtCount.Text = haveCount + "/" + needCount;
            }
            else
            {
                _btnItem.controlIsEnabled = true;
                _imgNotEnough.gameObject.SetActive(true);
                _txtCount.Text = "[#FF0000]" + haveCount + "[#FFFFFF] /" + needCount;
            }
        }

        public void SetObjectActivate(bool active)
        {
            _btnItem.gameObject.SetActive(active);
        }

        public void OnClickMaterial(ref POINTER_INFO ptr)
        {
            if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
                return;
            // Opens UIMoveDungeon for the material. Taps reach here only while SetData has left
            // the button enabled, which happens when stock is short.
            UIMoveDungeon.Create(_itemCode, 920206001);
        }
    }
    #endregion
}
