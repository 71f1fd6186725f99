/*
 * Boss raid screen with two parts: a ranking board in three tabs (league, friend, season) and a
 * panel showing the current raid monster. Tab and page changes ask ModeInfoManager for data with a
 * type code of 1, 2 or 4. The replies come back through the static Call* methods, which find the
 * open instance by its default name and fill the list, the player's own rank, the raid info or the
 * in-game flag. The monster panel switches between open and waiting states. Update drives the
 * switch each frame, comparing seconds elapsed since _recordTime with the open and close offsets.
 * The refresh button is throttled so it can be used at most once per _refreshTime seconds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIBossRaid : UIContainerBase
{
    /// <summary>
    /// Each value except Count is also the index into _uiTab, so the order must match the
    /// _btnTab1.._btnTab3 children built in SetChild. Count serves as "no tab selected".
    /// </summary>
    public enum RankState : int
    {
        /// <summary>리그</summary>
        League = 0,
        /// <summary>친구</summary>
        Friend = 1,
        /// <summary>시즌</summary>
        Season = 2,
        /// <summary>카운터</summary>
        Count = 3
    }

    /// <summary>
    /// Per-tab UI handles plus that tab's own paging, so switching tabs keeps each tab's page.
    /// </summary>
    public class RaidTab
    {
        /// <summary>
        /// Page shown for this tab. It is 0 until SetPageBtn or a server reply sets it, so the
        /// first request for a tab is sent with page 0.
        /// </summary>
        public int _CurPage = 0;
        /// <summary>
        /// Last page reported by the server for this tab. While it is 0, SetPageBtn pulls _CurPage
        /// down to 0.
        /// </summary>
        public int _MaxPage = 0;
        /// <summary>탭 버튼 </summary>
        public UIButton _btnTab = null;
        /// <summary>탭 이미지 </summary>
        public PackedSprite _imgTab = null;
        /// <summary>탭 텍스트 </summary>
        public SpriteText _txtTab = null;
        /// <summary>리그 리스트 </summary>
        public UIScrollList _scrListLeague = null;
        /// <summary>
        /// Row for the player's own rank, created lazily under the tab's scroll list. The Friend
        /// tab never gets one.
        /// </summary>
        public UIBtnBossRaid _btnMyInfo = null;
    }

    /// <summary>리스트 바깥 배경</summary>
    protected BTButton _btnListOutBg = null;
    /// <summary>리스트 안쪽 배경</summary>
    protected BTButton _btnListInBg = null;

    // Image
    /// <summary>리글 페이지 배경 이미지</summary>
    protected PackedSprite _imgPageBg = null;
    /// <summary>리글 페이지 좌측 이동 버튼</summary>
    protected UIButton _btnLeft = null;
    /// <summary>리글 페이지 텍스트</summary>
    protected SpriteText _txtPage = null;
    /// <summary>리글 페이지 우측 이동 버튼</summary>
    protected UIButton _btnRight = null;
    /// <summary>리글 탭 경고 텍스트</summary>
    protected SpriteText _txtWarning = null;
    /// <summary>스크롤 리스트 안쪽 이미지</summary>
    protected PackedSprite _imgLine1 = null;
    /// <summary>스크롤 리스트 밖쪽 이미지</summary>
    protected PackedSprite _imgLine2 = null;

    // { 추가사항 
    protected SpriteText _txtNotice = null;
    /// <summary>
    /// Shows the reference time built by SetRecordTime, or is left empty when neither open nor
    /// close applies.
    /// </summary>
    protected SpriteText _txtRecordTime = null;
    // } 

    //{ 안내 텍스트UI
    /// <summary>안내 영역 바깥 배경</summary>
    protected BTButton _btnInfoOutBg = null;
    /// <summary>미션 보상버튼</summary>
    protected UIButton _btnRewardList = null;
    // 레이드 리워드 리스트버튼에 들어가는 텍스트
    /// <summary>레이드 보상 버튼 글씨</summary>
    protected SpriteText _txtRewardList = null;
    /// <summary>레이드 입장 버튼</summary>
    protected UIButton _btnStart = null;
    /// <summary>레이드 입장 버튼 글씨</summary>
    protected SpriteText _txtStart = null;
    /// <summary>레이드 갱신 버튼</summary>
    protected UIButton _btnRefresh = null;
    /// <summary>레이드 갱신 버튼 글씨</summary>
    protected SpriteText _txtRefresh = null;
    //}

    //{ 레이드 몬스터 정보UI
    /// <summary>안내 영역 안쪽 배경</summary>
    protected BTButton _btnInfoInBg = null;
    /// <summary>레이드 몬스터 이름 배경 이미지</summary>
    protected PackedSprite _imgNameBg = null;
    /// <summary>레이드 몬스터 이름</summary>
    protected SpriteText _txtName = null;
    /// <summary>레이드 몬스터 이미지</summary>
    protected SimpleSprite _imgRaidMonster = null;
    /// <summary>레이드 몬스터 체력바 이미지</summary>
    protected PackedSprite _imgRaidHpBg = null;
    /// <summary>레이드 몬스터 체력바 </summary>
    protected UIProgressBar _barRaidHp = null;
    /// <summary>레이드 몬스터 체력바 텍스트</summary>
    protected SpriteText _txtRaidHp = null;
    /// <summary>레이드 몬스터 남은 시간</summary>
    protected SpriteText _txtRaidRestTime;
    /// <summary>레이드 몬스터 남은 시간 설정</summary>
    protected SpriteText _txtRaidRestTimeValue;
    /// <summary>레이드 몬스터 대기 시간</summary>
    protected SpriteText _txtRaidWaitTime;
    /// <summary>레이드 몬스터 대기 시간 설정</summary>
    protected SpriteText _txtRaidWaitTimeValue;
    //}

    //탭 개수
    protected int _tabCount = 0;
    //{ 탭 
    protected RaidTab[] _uiTab = null;  //탭 배열
    //}
    
    protected UICommonBase _uiTitle = null;

    /// <summary>현재 보여지는 리스트</summary>
    protected RankState _curState = RankState.Count;

    //새로고침 버튼 정보 갱신(10초)
    protected float _refreshTime = 10f;
    //{ 추가 사항
    protected bool _isRefresh = false;

    /// <summary>
    /// Monster info taken from ModeInfoManager in SetRaidInfo. SetRaidClose returns early when this
    /// is null.
    /// </summary>
    protected RaidMonsterInfo _raidInfo = null;

    /// <summary>
    /// Local-time open and close moments. SetRaidClose uses them only to build the start button's
    /// opening-hours text.
    /// </summary>
    protected DateTime _OpenTime;
    protected DateTime _CloseTime;
    /// <summary>
    /// Realtime stamp (Time.realtimeSinceStartup scale) that the open and close offsets count from.
    /// </summary>
    protected float _recordTime = 0;
    /// <summary>
    /// Seconds after _recordTime at which the raid opens.
    /// </summary>
    protected float _RemainOpen = 0;
    /// <summary>
    /// Seconds after _recordTime at which the raid closes. For example, with _recordTime 100,
    /// _RemainOpen 30 and _RemainClose 3630, Update opens the raid once realtime passes 130 and
    /// closes it once realtime passes 3730.
    /// </summary>
    protected float _RemainClose = 0;

    /// <summary>
    /// Gate for the open/close logic in Update. It is set only when SetRaidInfo found monster info,
    /// and cleared when the raid ends or the open countdown runs out.
    /// </summary>
    protected bool _isSetRaid = false;

    /// <summary>
    /// True while the open countdown is showing. Update uses it together with _IsClose to pick
    /// which countdown to tick.
    /// </summary>
    public bool    _IsOpen = false;
    /// <summary>
    /// True while the waiting countdown is showing. SetRaidWaitTime clears it when that countdown
    /// goes negative.
    /// </summary>
    public bool    _IsClose = false;

    /// <summary>
    /// Set from the server's _InGameState by SetIngameState. OnClickStart asks to start the mode
    /// only when this is true.
    /// </summary>
    protected bool _ingameState = false; // 레이드 실행가능상태
    /// <summary>
    /// Starts false. Update turns it on once realtime exceeds _waitRefresh + _refreshTime, which
    /// with _waitRefresh 0 means after 10 seconds of app time.
    /// </summary>
    protected bool _enableRefreshList = false; // 새로고침 제한
    protected float _waitRefresh = 0;// 새로고침 확인 타임스템프
    /// <summary>
    /// Localized templates loaded once in Setup and reused by the open/close display methods.
    /// </summary>
    [NonSerialized()] protected string _waitRaid    = "";
    [NonSerialized()] protected string _openRaid    = "";
    [NonSerialized()] protected string _waitTime    = "";
    [NonSerialized()] protected string _remainTime  = "";
    [NonSerialized()] protected string _enterRaid   = "";
    /// <summary>
    /// Last computed countdown values. SetRaidWaitTime and SetRaidRestTime redo the text only when
    /// the new value differs from these.
    /// </summary>
    protected float _restOpenTime = 0;
    protected float _restCloseTime = 0;
    protected string _raidMonsterName = "";
    public UIBossRaid() : base()
    {
    }

    public new static string GetDefaultName()
    {
        return "UIBossRaid";
    }

    public new static UIBossRaid Create()
    {
        // Builds the container under its default name, then runs Setup right away, so SetChild
        // must already have filled the tabs and text fields by this point.
        UIBossRaid ui = UIContainerBase.Create<UIBossRaid>(UIBossRaid.GetDefaultName(), 4279, false);
        ui.Setup();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        // Marks this UI as handling the back input, which OnInputBack answers by closing.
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

    //외곽에서 해당 오브젝트들을 지움
    protected override void CloseProccess()
    {
        // Closing while the boss raid scene is current sends the game back to the village before
        // the container is destroyed.
        SceneType type = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;

        if (type == SceneType.BossRaid)
        {
            SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
        }

        // The title bar is a separate UI created in Setup, so it has to be closed on its own.
        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }

        UIControlManager.Instance.DestroyUIContainer(_name, null);
    }

    protected override void SetChild()
    {
        base.SetChild();

        _btnListOutBg = FindChildComponent<BTButton>(transform, "_btnListOutBg");
        // Each lookup below searches under a parent found just before it, so the order matters. A
        // missing parent object would throw here.
        _btnListInBg = FindChildComponent<BTButton>(_btnListOutBg.transform, "_btnListInBg");

        //리그 영역(?) page
        _imgPageBg = FindChildComponent<PackedSprite>(_btnListInBg.transform, "_imgPageBg");

        // Both page arrows share OnClickPageBtn, which tells them apart by the object names
        // "_btnLeft" and "_btnRight".
        _btnLeft = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnLeft", OnClickPageBtn);
        _txtPage = FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");
        _btnRight = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnRight", OnClickPageBtn);

        //scrlist에 들어가는 타이틀, 이미지
        _txtWarning = FindChildComponent<SpriteText>(_btnListInBg.transform, "_txtWarning");
        _imgLine1 = FindChildComponent<PackedSprite>(_btnListInBg.transform, "_imgLine1");    //scrlist 배경1           

        //{ 추가사항 
        _txtNotice = FindChildComponent<SpriteText>(_btnListOutBg.transform, "_txtNotice");
        _txtRecordTime = FindChildComponent<SpriteText>(_btnListOutBg.transform, "_txtRecordTime");
        //} 


        // 안내 텍스트UI가 들어있는 위아래 창
        _btnInfoOutBg = FindChildComponent<BTButton>(transform, "_btnInfoOutBg");

        //레이드 리워드 리스트
        _btnRewardList = AddInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnRewardList", OnClickRewardList); // 레이드 리워드 리스트 버튼
        _txtRewardList = FindChildComponent<SpriteText>(_btnRewardList.transform, "_txtRewardList");

        //레이드 시작
        _btnStart = AddInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnStart", OnClickStart);         // 레이드 시작 버튼 
        _txtStart = FindChildComponent<SpriteText>(_btnStart.transform, "_txtStart");

        //레이드 갱신
        _btnRefresh = AddInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnRefresh", OnClickRefresh);   // 레이드 새로고침 버튼
        _txtRefresh = FindChildComponent<SpriteText>(_btnRefresh.transform, "_txtRefresh");

        _btnInfoInBg = FindChildComponent<BTButton>(_btnInfoOutBg.transform, "_btnInfoInBg");
        //보스 전투 이름
        _imgNameBg = FindChildComponent<PackedSprite>(_btnInfoInBg.transform, "_imgNameBg");
        _txtName = FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtName");

        //몬스터 이미지
        _imgRaidMonster = FindChildComponent<SimpleSprite>(_btnInfoInBg.transform, "_imgRaidMonster");
        //체력바 
        _imgRaidHpBg = FindChildComponent<PackedSprite>(_btnInfoInBg.transform, "_imgRaidHpBg");
        _barRaidHp = FindChildComponent<UIProgressBar>(_imgRaidHpBg.transform, "_barRaidHp");
        _txtRaidHp = FindChildComponent<SpriteText>(_barRaidHp.transform, "_txtRaidHp");

        //레이드 몬스터 남음 시간
        _txtRaidRestTime = FindChildComponent<SpriteText>(_btnInfoInBg.transform, "_txtRaidRestTime");
        _txtRaidRestTimeValue = FindChildComponent<SpriteText>(_txtRaidRestTime.transform, "_txtRaidRestTimeValue");

        //레이드 몬스터 대기 남은 시간
        _txtRaidWaitTime = FindChildComponent<SpriteText>(_btnInfoInBg.transform, "_txtRaidWaitTime");
        _txtRaidWaitTimeValue = FindChildComponent<SpriteText>(_txtRaidWaitTime.transform, "_txtRaidWaitTimeValue");


        //각 리스트 등록
        StringBuilder sb = new StringBuilder();

        // Three tabs, one per RankState value below Count. Child names are numbered from 1, so tab
        // index 0 maps to "_btnTab1" and "_scrListLeague1".
        _tabCount = 3;
        _uiTab = new RaidTab[_tabCount];
        for (int i = 0; i < _tabCount; ++i)
        {
            _uiTab[i] = new RaidTab();

            sb.Append("_btnTab");
            sb.Append(i + 1);
            _uiTab[i]._btnTab = FindChildComponent<UIButton>(_btnListOutBg.transform, sb.ToString());
            // The builder is cleared after each name so the next name does not append to the
            // previous one.
            sb.Length = 0;
            _uiTab[i]._imgTab = FindChildComponent<PackedSprite>(_uiTab[i]._btnTab.transform, "_imgTab");
            _uiTab[i]._txtTab = FindChildComponent<SpriteText>(_uiTab[i]._imgTab.transform, "_txtTab");
            sb.Append("_scrListLeague");
            sb.Append(i + 1);
            _uiTab[i]._scrListLeague = FindChildComponent<UIScrollList>(_btnListInBg.transform, sb.ToString());
            sb.Length = 0;
        }

        // Handlers are bound by RankState index, so this depends on the enum order matching the
        // numbered children.
        _uiTab[(int)RankState.League]._btnTab.SetInputDelegate(OnClickLeague);
        _uiTab[(int)RankState.Friend]._btnTab.SetInputDelegate(OnClickFriend);
        _uiTab[(int)RankState.Season]._btnTab.SetInputDelegate(OnClickSeason);

        //#1460 레이드 입장 버튼 디폴트 활성화
        _btnStart.controlIsEnabled = true;
    }

    // 진입
    public void Setup()
    {
        // The title UI is created only once, even if Setup runs again.
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIBossRaid, UIConstants.Property.Gem, UIConstants.Property.None);
        }

        for (int i = 0; i < _tabCount; ++i)
        {
            // Tab labels come from consecutive ment ids starting at 920278002, in RankState order.
            _uiTab[i]._txtTab.Text = LocalizationUtil.GetMent(920278002 + i);
        }
        _txtRefresh.Text = LocalizationUtil.GetMent(920278012);
        _txtRewardList.Text = LocalizationUtil.GetMent(920278013);

        _waitRaid = LocalizationUtil.GetMent(920278016);
        _openRaid = LocalizationUtil.GetMent(920278020);
        _waitTime = LocalizationUtil.GetMent(920278017);
        _remainTime = LocalizationUtil.GetMent(920278021);
        _enterRaid = LocalizationUtil.GetMent(920278022);

        // Open runs before SetFromState so the container is shown before the first list request
        // goes out.
        Open();

        //초기화시 1번만 갱신
        SetFromState(RankState.League);
    }

    /// <summary>
    /// Does nothing when the requested tab is already current. Otherwise it highlights only the
    /// chosen tab, requests its list, then updates the page arrows.
    /// </summary>
    public void SetFromState(RankState state)
    {
        if (_curState != state)
        {
            _curState = state;

            for (int i = 0; i < _tabCount; ++i)
            {
                if (i == (int)_curState)
                {
                    TapSetup(true, i);
                }
                else
                {
                    TapSetup(false, i);
                }
            }

            GetList();
            SetPageBtn();
        }
    }

    /// <summary>
    /// Switches one tab between selected (animation "1", list shown, select colour) and unselected
    /// (animation "0", list hidden, enable colour).
    /// </summary>
    public void TapSetup(bool isOn, int tapIndex)
    {
        if (isOn)
        {
            _uiTab[tapIndex]._imgTab.PlayAnim("1");
            _uiTab[tapIndex]._scrListLeague.gameObject.SetActive(true);

            _uiTab[tapIndex]._txtTab.SetColor(UIConstants.UIConst.UITabSelect);
        }
        else
        {
            _uiTab[tapIndex]._imgTab.PlayAnim("0");
            _uiTab[tapIndex]._scrListLeague.gameObject.SetActive(false);

            _uiTab[tapIndex]._txtTab.SetColor(UIConstants.UIConst.UITabEnable);
        }
    }

    /// <summary>
    /// Sends the ranking request for the current tab at its stored page, using type 1 for League, 2
    /// for Friend and 4 for Season. The answer arrives later through CallSetList. _curState of
    /// Count matches no case and sends nothing.
    /// </summary>
    public void GetList()
    {
        switch (_curState)
        {
            case RankState.League:
                {
                    if (_uiTab[(int)_curState]._btnMyInfo == null)
                    {
                        _uiTab[(int)_curState]._btnMyInfo = UIBtnBossRaid.Create(_uiTab[(int)_curState]._scrListLeague.transform);
                    }
                    _imgLine1.gameObject.SetActive(true);
                    // The league tab shows the divider image and owns a "my info" row. The friend
                    // tab below hides the divider and has no such row.
                    SingletonGameObjectBase<ModeInfoManager>.Instance.RequestInforms(ModeInfoManager.ModeType.Raid, 1, _uiTab[(int)_curState]._CurPage);
                }
                break;
            case RankState.Friend:
                {
                    _imgLine1.gameObject.SetActive(false);
                    SingletonGameObjectBase<ModeInfoManager>.Instance.RequestInforms(ModeInfoManager.ModeType.Raid, 2, _uiTab[(int)_curState]._CurPage);
                }
                break;
            case RankState.Season:
                {
                    if (_uiTab[(int)_curState]._btnMyInfo == null)
                    {
                        _uiTab[(int)_curState]._btnMyInfo = UIBtnBossRaid.Create(_uiTab[(int)_curState]._scrListLeague.transform);
                    }
                    _imgLine1.gameObject.SetActive(true);
                    SingletonGameObjectBase<ModeInfoManager>.Instance.RequestInforms(ModeInfoManager.ModeType.Raid, 4, _uiTab[(int)_curState]._CurPage);
                }
                break;
        }
    }

    /// <summary>
    /// Clamps the current tab's page to between 1 and _MaxPage, turns the arrows on or off at the
    /// ends and writes "cur / max". For example, page 3 of 5 gives both arrows enabled and "3 / 5".
    /// Page 0 with max 0 first becomes 1, then is pulled back to 0, leaving both arrows off and "0
    /// / 0".
    /// </summary>
    private void SetPageBtn()
    {
        // 첫 페이지 이하면 1페이지로 고정
        if (_uiTab[(int)_curState]._CurPage <= 1)
        {
            _uiTab[(int)_curState]._CurPage = 1;
            _btnLeft.controlIsEnabled = false;
        }
        else
        {
            _btnLeft.controlIsEnabled = true;
        }

        // This check runs after the lower clamp, so the upper bound wins when _MaxPage is below 1.
        if (_uiTab[(int)_curState]._CurPage >= _uiTab[(int)_curState]._MaxPage)
        {
            _uiTab[(int)_curState]._CurPage = _uiTab[(int)_curState]._MaxPage;
            _btnRight.controlIsEnabled = false;
        }
        else
        {
            _btnRight.controlIsEnabled = true;
        }

        //UI 페이지 설정
        StringBuilder sb = new StringBuilder();
        sb.Append(_uiTab[(int)_curState]._CurPage);
        sb.Append(" / ");
        sb.Append(_uiTab[(int)_curState]._MaxPage);
        _txtPage.Text = sb.ToString();
    }

    /// <summary>
    /// Entry point for ranking replies. It is a no-op if the boss raid UI is not open.
    /// </summary>
    public static void CallSetList()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBossRaid.GetDefaultName()))
        {
            UIBossRaid ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBossRaid.GetDefaultName()) as UIBossRaid;

            if (ui != null)
            {
                ui.SetList();
            }
        }
    }

    /// <summary>
    /// Fills the current tab from the latest raid ranking data. The reply is applied to whichever
    /// tab is current when it arrives.
    /// </summary>
    public void SetList()
    {
        //페이지 설정
        _uiTab[(int)_curState]._CurPage = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeListCurPage(ModeInfoManager.ModeType.Raid);
        _uiTab[(int)_curState]._MaxPage = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeListMaxPage(ModeInfoManager.ModeType.Raid);

        List<RaidRankerInfo> rankerInfoList = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo.GetRankInfoList();

        // With rows, the list is resized to the row count and each slot gets one ranker. With no
        // rows, the list is emptied so stale entries do not remain.
        if (rankerInfoList != null && rankerInfoList.Count > 0)
        {
            int count = rankerInfoList.Count;
            UIScrollList scrlist = _uiTab[(int)_curState]._scrListLeague;
            BalanceScrlist(scrlist, count);

            for (int i = 0; i < count; ++i)
            {
                // Slots without a UIBossRaidSlotRoot component are skipped and keep their old
                // content.
                UIBossRaidSlotRoot slotCor = scrlist.GetItem(i).gameObject.GetComponent<UIBossRaidSlotRoot>();
                if (slotCor != null)
                {
                    slotCor._itemSlot.InsertItem(rankerInfoList[i]);
                }
            }
        }
        else
        {
            UIScrollList scrlist = _uiTab[(int)_curState]._scrListLeague;
            if (scrlist != null && scrlist.Count > 0)
            {
                scrlist.ClearList(true);
            }
        }

        // The warning text appears only when the list ended up empty.
        if (_uiTab[(int)_curState]._scrListLeague.Count > 0)
        {
            _txtWarning.Text = string.Empty;
        }
        else
        {
            _txtWarning.Text = LocalizationUtil.GetMent(920278015);
        }

        // Run last, so the arrows reflect the page numbers just read from ModeInfoManager.
        SetPageBtn();
    }

    /// <summary>
    /// Entry point for the "my rank" reply. It is a no-op if the UI is not open.
    /// </summary>
    public static void CallSetMyInfo()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBossRaid.GetDefaultName()))
        {
            UIBossRaid ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBossRaid.GetDefaultName()) as UIBossRaid;

            if (ui != null)
            {
                ui.SetMyInfo();
            }
        }
    }

    /// <summary>
    /// Sets the player's own rank row for the current tab from league or season rank info,
    /// resetting the row when that info is null. The Friend tab has no row and skips this step. It
    /// then handles pending rewards and the remaining-days notice.
    /// </summary>
    public void SetMyInfo()
    {
        //내 랭킹 정보 셋팅
        switch (_curState)
        {
            case RankState.League:
                if (_uiTab[(int)_curState]._btnMyInfo == null)
                {
                    _uiTab[(int)_curState]._btnMyInfo = UIBtnBossRaid.Create(_uiTab[(int)_curState]._scrListLeague.transform);
                }

                // League reads _RankInfo while Season below reads _SeasonRankInfo. Each creates
                // its row first if GetList has not already done so.
                RaidRankInfo myInfo = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo._RankInfo;
                if (myInfo != null)
                {
                    _uiTab[(int)_curState]._btnMyInfo.Setup(myInfo);
                }
                else
                {
                    _uiTab[(int)_curState]._btnMyInfo.Reset();
                }
                break;
            case RankState.Season:
                if (_uiTab[(int)_curState]._btnMyInfo == null)
                {
                    _uiTab[(int)_curState]._btnMyInfo = UIBtnBossRaid.Create(_uiTab[(int)_curState]._scrListLeague.transform);
                }

                RaidRankInfo myInfo2 = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo._SeasonRankInfo;
                if (myInfo2 != null)
                {
                    _uiTab[(int)_curState]._btnMyInfo.Setup(myInfo2);
                }
                else
                {
                    _uiTab[(int)_curState]._btnMyInfo.Reset();
                }
                break;
        }

        //보상이 담긴 후에 불려야 한다
        if (SingletonGameObjectBase<ModeInfoManager>.Instance.IsExistModeRewardInfo(ModeInfoManager.ModeType.Raid))
        {
            var raid = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo;

            if (raid != null)
            {
                if (raid._IsLastSeasonReward)
                {
                    SingletonGameObjectBase<ModeInfoManager>.Instance.UpdateLastSeansonInfo(ModeInfoManager.ModeType.Raid);
                }
                else
                {
                    if (raid._RewardSeqNotYet > 0)
                    {
                        SingletonGameObjectBase<ModeInfoManager>.Instance.RequestRaidReward();
                    }
                }
            }
        }

        // Positive remaining days are shown one higher and anything else as 0. For example,
        // _RemainDay 2 shows 3 and -1 shows 0.
        int day = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo._RemainDay;

        if (day > 0)
        {
            ++day;
        }
        else
        {
            day = 0;
        }

        Constants.StringReplace sr = new Constants.StringReplace(
            LocalizationUtil.GetMent(920278010),
            new string[]
            {
                day.ToString()
            }
            );
        _txtNotice.Text = sr._NewText;
    }
    /// <summary>
    /// 레이드 오픈 전까지 * 남은시간(10/07 10:30 기준)
    /// </summary>	
    public void SetBeforeRaidTime()
    {
        // While open, the reference time is the monster's open time. While waiting, it is the
        // previous raid's open time. If neither flag is set, the text is cleared.
        if(_IsOpen)
        {
            if(SingletonGameObjectBase<ModeInfoManager>.Instance._RaidMonsterInfo != null)
            {
                SetRecordTime(SingletonGameObjectBase<ModeInfoManager>.Instance._RaidMonsterInfo._OpenTime.ToLocalTime());
            }
            else
            {
                _txtRecordTime.Text = string.Empty;
            }
        }
        else if (_IsClose)
        {
            SetRecordTime(SingletonGameObjectBase<ModeInfoManager>.Instance._BeforeRaidOpenTime.ToLocalTime());
        }
        else
        {
            _txtRecordTime.Text = string.Empty;
        }
    }
    /// <summary>
    /// 기준 시작 시간 계산
    /// </summary>
    public void SetRecordTime(DateTime targetTime)
    {
        // Formats the target as two-digit month/day and hour:minute and puts both into ment
        // 920278011. For example, 3 January 09:05 gives "01/03" and "09:05".
        StringBuilder sb = new StringBuilder();
        sb.Append(targetTime.Month.ToString("00"));
        sb.Append("/");
        sb.Append(targetTime.Day.ToString("00"));
        
        string time = sb.ToString();

        sb.Length = 0;  // 0으로 초기화

        sb.Append(targetTime.Hour.ToString("00"));
        sb.Append(":");
        sb.Append(targetTime.Minute.ToString("00"));

        string time2 = sb.ToString();

        sb.Length = 0;  // 0으로 초기화

        Constants.StringReplace sr = new Constants.StringReplace(LocalizationUtil.GetMent(920278011), time, time2);
        _txtRecordTime.Text = sr._NewText;
    }

    /// <summary>
    /// Entry point for raid monster info replies. It is a no-op if the UI is not open.
    /// </summary>
    public static void CallSetRaidInfo()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBossRaid.GetDefaultName()))
        {
            UIBossRaid ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBossRaid.GetDefaultName()) as UIBossRaid;

            if (ui != null)
            {
                ui.SetRaidInfo();
            }
        }
    }

    /// <summary>
    /// Resets the open/close flags and reloads timing from ModeInfoManager. When info is present it
    /// arms Update through _isSetRaid. When it is absent it shows a popup whose OK closes this UI,
    /// and hides the HP bar and monster image.
    /// </summary>
    public void SetRaidInfo()
    {
        _isSetRaid = false;
        _IsOpen = false;
        _IsClose = false;
        
        RaidMonsterInfo raidMonInfo = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidMonsterInfo;

        if (raidMonInfo != null)
        {
            _raidInfo = raidMonInfo;
            _recordTime = _raidInfo._RecordTime;
            // The start and end values are used as second offsets from _recordTime, matching the
            // realtime arithmetic in Update.
            _RemainOpen = _raidInfo._StartTime;
            _RemainClose = _raidInfo._EndTime;
            _OpenTime  = _raidInfo._OpenTime.ToLocalTime();
            _CloseTime = _raidInfo._CloseTime.ToLocalTime();
            
            // A positive open offset means the raid has not started yet, so the waiting display is
            // shown at once rather than on the first Update.
            if(_RemainOpen > 0)
            {
                SetRaidClose();
            }

            _isSetRaid = true;
        }
        else
        {
            UISystemPopUp.Show(new SystemPopupInfo(920878015, () =>
            {
                UIControlManager.Instance.CloseUIContainer(UIBossRaid.GetDefaultName());
            },
            UISystemPopUp.ButtonTextCode.OK),
            false);
            _raidInfo = null;
            _isSetRaid = false;
            _imgRaidHpBg.gameObject.SetActive(false);
            _imgRaidMonster.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Each frame, with elapsed = realtime - _recordTime: once elapsed passes _RemainOpen the raid
    /// opens and its close countdown ticks. Once elapsed passes _RemainClose it switches to waiting
    /// and the open countdown ticks. The refresh throttle is released after _refreshTime seconds.
    /// </summary>
    private void Update()
    {
        if(_isSetRaid)
        {
            if(_IsOpen == false && Time.realtimeSinceStartup - _recordTime > _RemainOpen)
            {
                SetRaidOpen();
            }

            if (_IsOpen == true && _IsClose == false)
            {
                SetRaidRestTime();
            }

            if (_IsClose == false && Time.realtimeSinceStartup - _recordTime > _RemainClose)
            {
                SetRaidClose();
            }

            if(_IsClose == true && _IsOpen == false)
            {
                SetRaidWaitTime();
            }
        }

        // Runs even when no raid is set, so the refresh button's cool-down does not depend on raid
        // data.
        if (!_enableRefreshList && (Time.realtimeSinceStartup - _waitRefresh) > _refreshTime)
        {
            _enableRefreshList = true;
        }
    }

    /// <summary>
    /// Shows the open raid: image, HP, close countdown, name and enter button. An end state of 1
    /// instead switches straight to the waiting display and stops Update's raid handling.
    /// </summary>
    public void SetRaidOpen()
    {
        int raidMonsterCode = _raidInfo._RaidMonsterCode;

        SetRaidImg(raidMonsterCode);
        _imgRaidHpBg.gameObject.SetActive(true);

        int endState = _raidInfo._EndState;

        double raidHp = _raidInfo._HpPercent;

        // 공개용 레이드 종료 조건 대응
        // 공개용 레이드는 종료 시간 예약이 없을수 있어서 체력 1 or 종료 상태일때 종료처리 필요
        if (endState == 1)
        {
            SetRaidClose();
            _isSetRaid = false;
            return;
        }
        else
        {
            // 체력 0일때 체력 => 1%로 보이는 증상 수정
            StringBuilder sb = new StringBuilder();
            // HP below 1 is a fraction, rounded to 4 places then scaled to percent, so 0.12345
            // becomes 0.1235 and then 12.35, shown as "12.35%". A value of 1 or more is shown as
            // 100%.
            if (raidHp < 1)
            {
                raidHp = Math.Round(raidHp, 4);

                raidHp *= 100;
            }
            else // 체력 100% 보이도록 설정
            {
                raidHp = 100;
            }
            sb.Append(raidHp);
            sb.Append("%");
            _txtRaidHp.Text = sb.ToString();
            sb.Length = 0;
            // The bar takes 0 to 1, so the percent is scaled back by 0.01.
            _barRaidHp.Value = Convert.ToSingle(raidHp * 0.01f);

            _txtRaidRestTime.gameObject.SetActive(true);
            _txtRaidWaitTime.gameObject.SetActive(false);
            _txtRaidRestTime.Text = _remainTime;
            _txtRaidRestTimeValue.Text = string.Empty;
            // #11368 TotalWidth를 가져오려면 한 프레임 소요 
            _txtRaidRestTimeValue.transform.localPosition = new Vector3(_txtRaidRestTime.TotalWidth + 30, 0, -10);

            SetRaidRestTime();
        }

        // The display name is found in two steps: raid code to "monster_code", then that code to
        // "easy_data_code", which gives the name id.
        int monsterCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(raidMonsterCode, "monster_code");
        int nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(monsterCode, "easy_data_code");
        string raidName = LocalizationUtil.FindName(nameCode);
        Constants.StringReplace sr = new Constants.StringReplace(_openRaid, raidName);
        _txtName.Text = sr._NewText;
        _txtName.SetColor(new Color(255 / 255.0f, 53 / 255.0f, 61 / 255.0f));

        //#1460 레이드 입장 버튼 디폴트 활성화
        _btnStart.controlIsEnabled = true;        
        _txtStart.transform.localPosition = new Vector3(35, 0, -10);
        _txtStart.SetCharacterSize(38);
        _txtStart.Text = _enterRaid;

        // Flags are set last so that SetBeforeRaidTime picks the open-time branch.
        _IsOpen = true;
        _IsClose = false;
        SetBeforeRaidTime();
    }

    /// <summary>
    /// Recomputes seconds until close and shows them as HH:MM:SS. Convert.ToInt32 rounds to the
    /// nearest whole number, so 3725.4 becomes 3725 and shows "01:02:05". A negative value clears
    /// the text and turns off both _IsOpen and _isSetRaid, which stops Update's raid handling.
    /// </summary>
    public void SetRaidRestTime()
    {
        if(_restCloseTime != (_RemainClose + _recordTime - Time.realtimeSinceStartup))
        {
            _restCloseTime = _RemainClose + _recordTime - Time.realtimeSinceStartup;

            int restTime = Convert.ToInt32(_restCloseTime);

            if (restTime >= 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append((restTime / 3600).ToString("00"));
                sb.Append(":");
                sb.Append(((restTime % 3600) / 60).ToString("00"));
                sb.Append(":");
                sb.Append((restTime % 60).ToString("00"));

                _txtRaidRestTimeValue.Text = sb.ToString();
                sb.Length = 0;
            }
            else
            {
                _txtRaidRestTimeValue.Text = string.Empty;
                _IsOpen = false;
                _isSetRaid = false;
            }
        }
    }

    /// <summary>
    /// Shows the waiting state: image only with no HP bar, a wait label naming the monster, and the
    /// opening hours on the start button. It then sets _IsClose and updates the reference time.
    /// </summary>
    public void SetRaidClose()
    {
        if (_raidInfo == null)
            return;

        int raidMonsterCode = _raidInfo._RaidMonsterCode;

        SetRaidImg(raidMonsterCode);
        _imgRaidHpBg.gameObject.SetActive(false);
        _txtRaidRestTime.gameObject.SetActive(false);
        _txtRaidWaitTime.gameObject.SetActive(true);

        // The name lookup goes through the "monster" column here, while SetRaidOpen goes through
        // "monster_code".
        int monGroupCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(raidMonsterCode, "monster");
        int nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(monGroupCode, "easy_data_code");
        StringBuilder sb = new StringBuilder();
        // A colour tag is put in front of the monster name before it is inserted into the wait
        // template.
        sb.Append("[#FF353D]");
        sb.Append(LocalizationUtil.FindName(nameCode));
        
        Constants.StringReplace sr = new Constants.StringReplace(_waitTime, sb.ToString());
        sb.Length = 0;
        _txtName.Text = _waitRaid;
        _txtName.SetColor(new Color(158 / 255.0f, 122 / 255.0f, 89 / 255.0f));
        _txtRaidWaitTime.Text = sr._NewText;
        _txtRaidWaitTimeValue.Text = string.Empty;

        //#11446 현지화 처리 - '자정' 문자열에 따른 포지션 보정
        _txtStart.SetCharacterSize(30);
        _txtStart.transform.localPosition = new Vector3(0, 0, -10);
        _txtStart.Text = GameUtil.OpenClose24Hour(_OpenTime, _CloseTime);

        _IsOpen = false;
        _IsClose = true;
        SetBeforeRaidTime();
    }

    /// <summary>
    /// Counts down to opening in the same HH:MM:SS form as SetRaidRestTime. Once negative, it
    /// clears the text and _IsClose, which lets Update's open check take over again.
    /// </summary>
    public void SetRaidWaitTime()
    {
        if (_restOpenTime != (_RemainOpen + _recordTime - Time.realtimeSinceStartup))
        {
            _restOpenTime = _RemainOpen + _recordTime - Time.realtimeSinceStartup;

            int restTime = Convert.ToInt32(_restOpenTime);

            if (restTime >= 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append((restTime / 3600).ToString("00"));
                sb.Append(":");
                sb.Append(((restTime % 3600) / 60).ToString("00"));
                sb.Append(":");
                sb.Append((restTime % 60).ToString("00"));

                _txtRaidWaitTimeValue.Text = sb.ToString();
                sb.Length = 0;
            }
            else
            {
                _txtRaidWaitTimeValue.Text = string.Empty;
                _IsClose = false;
            }
        }
    }
    // 이미지 사이즈에 맞게 출력되도록 변경 (406, 250)
    public void SetRaidImg(int raidMonsterCode)
    {
        if (raidMonsterCode > 0 && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(raidMonsterCode, "icon_img_key"))
        {
            int icon_img_key = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(raidMonsterCode, "icon_img_key");
            if (icon_img_key > 0)
            {
                ChangeSimpleSprite(_imgRaidMonster, icon_img_key, 406,250, false, null, true);
            }
            else
            {
                ClearSimpleSprite(_imgRaidMonster);
            }           
        }
        else
        {
            ClearSimpleSprite(_imgRaidMonster);
        }
    }   

    /// <summary>
    /// When hidden, the reload is postponed through _isRefresh and done by OnEnable the next time
    /// the object becomes active.
    /// </summary>
    public override void Refresh()
    {
        if (transform.gameObject.activeInHierarchy)
        {
            GetList();
            SetPageBtn();
        }
        else
        {
            _isRefresh = true;
        }
    }

    /// <summary>
    /// Makes the list hold exactly targetCount items. It creates new slots when short, and removes
    /// from index 0 when long. For example, 3 items with a target of 5 gets 2 new slots, and 7
    /// items with a target of 5 loses its first two.
    /// </summary>
    public void BalanceScrlist(UIScrollList target, int targetCount)
    {
        int count = target.Count;

        if (count != targetCount)
        {
            if (targetCount > count)
            {
                for (int i = 0; i < (targetCount - count); ++i)
                {
                    UIBossRaidSlotRoot slot = UIBossRaidSlotRoot.Create(target);
                    // If a created slot has no _itemSlot, one more slot is created in its place,
                    // once only.
                    if (slot._itemSlot == null) // 하이라키에 하나가 안 생겼던 문제, 서버에서 응답 받을 때만 악용했을 때 발생하는 일
                    {
                        slot = UIBossRaidSlotRoot.Create(target);
                    }
                }
            }
            else if (targetCount < count)
            {
                // The Count > 0 check keeps the loop from running on an empty list.
                while (targetCount != target.Count && target.Count > 0)
                {
                    target.RemoveItem(0, true);
                }
            }
        }
    }

    // 탭 클릭
    protected void OnClickLeague(ref POINTER_INFO ptr)
    {
        // Only taps count. The tab handlers differ only in the RankState they pass, and
        // SetFromState ignores a tab that is already selected.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.select_basic);

            SetFromState(RankState.League);
        }
    }

    protected void OnClickFriend(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.select_basic);

            SetFromState(RankState.Friend);
        }
    }

    protected void OnClickSeason(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.select_basic);

            SetFromState(RankState.Season);
        }
    }

    // 페이지 넘기기
    protected void OnClickPageBtn(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_arrow);

            // Maps the current tab to the same request type codes as GetList: 1, 2 and 4.
            int Type = 0;
            switch (_curState)
            {
                case RankState.League:
                    Type = 1;
                    break;
                case RankState.Friend:
                    Type = 2;
                    break;
                case RankState.Season:
                    Type = 4;
                    break;
            }

            switch (ptr.targetObj.name)
            {
                // The page number changes here before the request goes out, and SetList later
                // overwrites it with the page the server reports.
                case "_btnLeft": // 방어적 코드 _currPage가 0일때 보이면 안됨
                    int previousPage = _uiTab[(int)_curState]._CurPage;
                    if (previousPage < 1)
                    {
                        return;
                    }
                    _uiTab[(int)_curState]._CurPage = previousPage - 1;
                    SingletonGameObjectBase<ModeInfoManager>.Instance.RequestInforms(ModeInfoManager.ModeType.Raid, Type, _uiTab[(int)_curState]._CurPage);
                    break;

                case "_btnRight":
                    int nextPage = _uiTab[(int)_curState]._CurPage;
                    int maxPage = _uiTab[(int)_curState]._MaxPage;
                    // No request is sent when already on or past the last known page.
                    if (nextPage >= maxPage)
                    {
                        return;
                    }
                    _uiTab[(int)_curState]._CurPage = nextPage + 1;
                    SingletonGameObjectBase<ModeInfoManager>.Instance.RequestInforms(ModeInfoManager.ModeType.Raid, Type, _uiTab[(int)_curState]._CurPage);
                    break;
            }
        }
    }

    /// <summary>랭킹보상 버튼</summary>
    protected void OnClickRewardList(ref POINTER_INFO ptr)
    {
        // Opens the raid reward popup on tap.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            UIRaidRewardPopup.Create();
        }
    }

    /// <summary>레이드 입장 버튼</summary>
    protected void OnClickStart(ref POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_dungeonenter);

            // A mode start is requested only when the server reports the raid is enterable and
            // monster info is loaded. The scene changes to the boss raid only if the start
            // callback reports success.
            if (_ingameState)
            {
                if(_raidInfo == null) // raidInfo가 null면 팝업창 띄워 놓고 입장하기를 해도 입장이 안 됨
                {
                    // This early return also skips the start popup below.
                    return;
                }

                SingletonGameObjectBase<ModeInfoManager>.Instance.StartMode(ModeInfoManager.ModeType.Raid, (ret) =>
                {
                    if (ret)
                    {
                        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.BossRaid);
                    }
                });
            }
            //Raid 상세 정보창            
            UIBossRaidStartPopup.Create();
        }
    }

    /// <summary>레이드 갱신 버튼</summary>
    protected void OnClickRefresh(ref POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            // An accepted refresh starts the cool-down from now and reloads the current tab. A
            // refresh during the cool-down only shows a warning.
            if (_enableRefreshList)
            {
                _enableRefreshList = false;
                _waitRefresh = Time.realtimeSinceStartup;
                GetList();
                SetPageBtn();   
            }
            else 
            {
                UISystemFadeOutPopUp.Warning(920833004, null);
            }
        }
    }

    private void OnEnable()
    {
        // Completes a Refresh that was postponed while the object was inactive.
        if(_isRefresh)
        {
            Refresh();
            _isRefresh = false;
        }
    }

    /// <summary>
    /// Entry point for the in-game state reply. It is a no-op if the UI is not open.
    /// </summary>
    public static void CallSetIngameState()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBossRaid.GetDefaultName()))
        {
            UIBossRaid ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBossRaid.GetDefaultName()) as UIBossRaid;

            if (ui != null)
            {
                ui.SetIngameState();
            }
        }
    }

    /// <summary>
    /// Enterable only when raid info exists and its _InGameState is positive. Without raid info the
    /// flag is reset to false.
    /// </summary>
    public void SetIngameState()
    {
        if (SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo != null)
        {
            _ingameState = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo._InGameState > 0
                ? true : false;
        }
        else
        {
            _ingameState = false;
        }
    }
}
