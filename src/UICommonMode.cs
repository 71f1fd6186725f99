using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Base of the mode windows (the arena UIPvp, the infinity tower UIInfinity): ranking tabs with a
/// paged list each, the hero's own record, the reward list, refresh and start buttons. The mode
/// fills the lists (GetRankList) and its own record; the base keeps tabs, pages and the grade
/// effect.
/// </summary>
public abstract class UICommonMode : UIContainerBase
{
    #region member class

    /// <summary>
    /// Order of the tabs: _btnTab(i+1) and _scrListLeague(i+1) in the prefab.
    /// </summary>
    public enum RankState
    {
        League,
        Friend,
        Guild,
        Special,
        Count
    }

    public class ModeTab
    {
        public int _curPage = 1;
        public int _maxPage = 0;
        public UIButton _btnTab;
        public PackedSprite _imgTab;
        public SpriteText _txtTab;
        public UIScrollList _scrListLeague;
    }

    #endregion

    #region member variable

    protected BTButton _btnListOutBg;
    protected BTButton _btnListInBg;
    protected PackedSprite _imgPageBg;
    protected UIButton _btnLeft;
    protected SpriteText _txtPage;
    protected UIButton _btnRight;
    protected SpriteText _txtWarning;
    protected SpriteText _txtNotice;

    protected BTButton _btnInfoOutBg;
    protected UIButton _btnRewardList;
    protected SpriteText _txtRewardList;
    protected UIButton _btnStart;
    protected SpriteText _txtStart;
    protected UIButton _btnRefresh;
    protected SpriteText _txtRefresh;

    protected BTButton _btnInfoInBg;
    protected PackedSprite _imgLeagueBg;
    protected SpriteText _txtLeague;
    protected PackedSprite _imgPoint;
    protected PackedSprite _imgUpEffect;
    protected PackedSprite _imgDownEffect;
    protected SpriteText _txtPointValue;
    protected SpriteText _txtVip;
    protected SpriteText _txtGs;
    protected SpriteText _txtMyRank;
    protected SpriteText _txtMyRankValue;
    protected SpriteText _txtMyRankPercent;
    protected SpriteText _txtPvpRank;
    protected SpriteText _txtPvpRankValue;
    protected SpriteText _txtPvpRankPercent;
    protected SpriteText _txtTotalScore;
    protected SpriteText _txtTotalScoreValue;
    protected SpriteText _txtWin;
    protected SpriteText _txtWinValue;
    protected SpriteText _txtDefeat;
    protected SpriteText _txtDefeatValue;
    protected SpriteText _txtEnterCount;
    protected SpriteText _txtEnterCountValue;
    protected SpriteText _txtEnterCountTip;
    protected SpriteText _txtRemainTime;
    protected SpriteText _txtRemainTimeValue;

    protected ModeTab[] _uiTab;
    protected UICommonBase _uiTitle;

    protected ModeInfoManager.ModeType _curMode;
    protected RankState _curState = RankState.Count;

    /// <summary>
    /// Whether SetupFromModeTypeDefault runs for the first time (one-time layout changes).
    /// </summary>
    protected bool _isFirstSetup = true;

    /// <summary>
    /// Runs once, when the mode's data has come in for the first time.
    /// </summary>
    protected System.Action _loadedComplete;

    protected ModeRewardInfo _myReward;
    protected Dictionary<SpecialRankType, SpecialRanker> _specailRanker;

    /// <summary>
    /// Rankers on one page of a list.
    /// </summary>
    protected int _maxPageCount = 10;

    /// <summary>
    /// Slots the current page holds.
    /// </summary>
    protected int _remainCount = 0;

    protected int _prevBattleGrade = 0;
    protected int _curBattleGrade = 0;

    /// <summary>
    /// The lists may be asked for again _refreshTime seconds (real time) after _waitRefresh.
    /// </summary>
    protected float _refreshTime = 10f;
    protected float _waitRefresh = 0f;
    protected bool _enableRefreshList = false;

    /// <summary>
    /// Set when the page could not be reloaded while the window was hidden.
    /// </summary>
    protected bool _isRefreshRank = false;

    /// <summary>
    /// The mode's event window: it opens _RemainOpen and closes _RemainClose seconds after
    /// _StartTime (real time); _NextOpen/_NextClose are the wall-clock times shown.
    /// </summary>
    public bool _IsEventTime = false;
    public bool _IsOpen = false;
    public bool _IsClose = false;
    protected float _StartTime = 0f;
    protected float _RemainOpen = 0f;
    protected float _RemainClose = 0f;
    protected System.DateTime _NextOpen;
    protected System.DateTime _NextClose;

    #endregion

    public static string GetDefaultName()
    {
        return "UICommonMode";
    }

    #region override

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    protected override void CloseProccess()
    {
        if (_uiTitle != null)
        {
            _uiTitle.Close();
            _uiTitle = null;
        }
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected override void SetChild()
    {
        _btnListOutBg = FindChildComponent<BTButton>(transform, "_btnListOutBg");
        _btnListInBg = FindChildComponent<BTButton>(_btnListOutBg.transform, "_btnListInBg");
        _imgPageBg = FindChildComponent<PackedSprite>(_btnListInBg.transform, "_imgPageBg");
        _btnLeft = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnLeft", OnClickPageBtn);
        _txtPage = FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");
        _btnRight = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnRight", OnClickPageBtn);
        _txtWarning = FindChildComponent<SpriteText>(_btnListInBg.transform, "_txtWarning");
        _txtNotice = FindChildComponent<SpriteText>(_btnListOutBg.transform, "_txtNotice");

        _btnInfoOutBg = FindChildComponent<BTButton>(transform, "_btnInfoOutBg");
        _btnRewardList = AddInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnRewardList", OnClickRewardList);
        _txtRewardList = FindChildComponent<SpriteText>(_btnRewardList.transform, "_txtRewardList");
        _btnStart = AddInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnStart", OnClickStartBtn);
        _txtStart = FindChildComponent<SpriteText>(_btnStart.transform, "_txtStart");
        _btnRefresh = AddInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnRefresh", OnClickRefresh);
        _txtRefresh = FindChildComponent<SpriteText>(_btnRefresh.transform, "_txtRefresh");

        _btnInfoInBg = FindChildComponent<BTButton>(_btnInfoOutBg.transform, "_btnInfoInBg");
        Transform info = _btnInfoInBg.transform;
        _imgLeagueBg = FindChildComponent<PackedSprite>(info, "_imgLeagueBg");
        _txtLeague = FindChildComponent<SpriteText>(_imgLeagueBg.transform, "_txtLeague");
        _imgPoint = FindChildComponent<PackedSprite>(info, "_imgPoint");
        _imgUpEffect = FindChildComponent<PackedSprite>(_imgPoint.transform, "_imgUpEffect");
        _imgDownEffect = FindChildComponent<PackedSprite>(_imgPoint.transform, "_imgDownEffect");
        _txtPointValue = FindChildComponent<SpriteText>(info, "_txtPointValue");
        _txtVip = FindChildComponent<SpriteText>(info, "_txtVip");
        _txtGs = FindChildComponent<SpriteText>(info, "_txtGs");
        _txtMyRank = FindChildComponent<SpriteText>(info, "_txtMyRank");
        _txtMyRankValue = FindChildComponent<SpriteText>(_txtMyRank.transform, "_txtMyRankValue");
        _txtMyRankPercent = FindChildComponent<SpriteText>(info, "_txtMyRankPercent");
        _txtPvpRank = FindChildComponent<SpriteText>(info, "_txtPvpRank");
        _txtPvpRankValue = FindChildComponent<SpriteText>(_txtPvpRank.transform, "_txtPvpRankValue");
        _txtPvpRankPercent = FindChildComponent<SpriteText>(_txtPvpRank.transform, "_txtPvpRankPercent");
        _txtTotalScore = FindChildComponent<SpriteText>(info, "_txtTotalScore");
        _txtTotalScoreValue = FindChildComponent<SpriteText>(info, "_txtTotalScoreValue");
        _txtWin = FindChildComponent<SpriteText>(info, "_txtWin");
        _txtWinValue = FindChildComponent<SpriteText>(_txtWin.transform, "_txtWinValue");
        _txtDefeat = FindChildComponent<SpriteText>(info, "_txtDefeat");
        _txtDefeatValue = FindChildComponent<SpriteText>(_txtDefeat.transform, "_txtDefeatValue");
        _txtEnterCount = FindChildComponent<SpriteText>(info, "_txtEnterCount");
        _txtEnterCountValue = FindChildComponent<SpriteText>(_txtEnterCount.transform, "_txtEnterCountValue");
        _txtEnterCountTip = FindChildComponent<SpriteText>(_txtEnterCount.transform, "_txtEnterCountTip");
        _txtRemainTime = FindChildComponent<SpriteText>(info, "_txtRemainTime");
        _txtRemainTimeValue = FindChildComponent<SpriteText>(_txtRemainTime.transform, "_txtRemainTimeValue");
        // Hidden until a mode shows the wait to its next entry (UIInfinity).
        _txtRemainTime.gameObject.SetActive(false);

        StringBuilder sb = new StringBuilder();
        _uiTab = new ModeTab[(int)RankState.Count];
        for (int i = 0; i < _uiTab.Length; ++i)
        {
            _uiTab[i] = new ModeTab();
            sb.Append("_btnTab").Append(i + 1);
            _uiTab[i]._btnTab = FindChildComponent<UIButton>(_btnListOutBg.transform, sb.ToString());
            sb.Length = 0;
            _uiTab[i]._imgTab = FindChildComponent<PackedSprite>(_uiTab[i]._btnTab.transform, "_imgTab");
            _uiTab[i]._txtTab = FindChildComponent<SpriteText>(_uiTab[i]._imgTab.transform, "_txtTab");
            sb.Append("_scrListLeague").Append(i + 1);
            _uiTab[i]._scrListLeague = FindChildComponent<UIScrollList>(_btnListInBg.transform, sb.ToString());
            sb.Length = 0;
        }

        _uiTab[(int)RankState.League]._btnTab.SetInputDelegate(OnClickLeague);
        _uiTab[(int)RankState.Friend]._btnTab.SetInputDelegate(OnClickFriend);
        _uiTab[(int)RankState.Guild]._btnTab.SetInputDelegate(OnClickGuild);
    }

    protected override void OnActiveBackStepUI(bool isActive)
    {
        base.OnActiveBackStepUI(isActive);
        if (isActive && _isRefreshRank)
        {
            _isRefreshRank = false;
            CheckSelectedPage();
        }
    }

    #endregion

    #region virtual

    /// <summary>
    /// Layout shared by the modes; the mode sets its own texts first and then calls this.
    /// </summary>
    public virtual void SetupFromModeTypeDefault()
    {
        _isFirstSetup = false;
        _enableRefreshList = true;
        _waitRefresh = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Refreshes the hero's record once the mode's data has come in.
    /// </summary>
    public virtual void SetupFromModeType()
    {
    }

    /// <summary>
    /// Fills the current tab's list from the mode's data.
    /// </summary>
    public abstract void GetRankList();

    public abstract void OnClickStart();

    /// <summary>
    /// Shows the reward list of the mode's rankings and takes the hero's record of the mode
    /// (ModeInfoManager's) as _myReward; the mode adds its own record's rewards.
    /// </summary>
    public virtual void SetRankingRewardList()
    {
        _myReward = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeRewardInfo(_curMode);
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICommonModeRewardPopup.GetDefaultName()))
        {
            return;
        }
        UICommonModeRewardPopup.Create(_curMode);
    }

    protected abstract void SetMyTotalScore(int score, int rank, int allranker, int win, int defeat, int winnings = 0);

    #endregion

    #region public

    /// <summary>
    /// Shows the tab of state (selected tab lit, the others dim, only its list visible) and fills
    /// it; picking the shown tab again does nothing.
    /// </summary>
    public void SetFromState(RankState state)
    {
        if (_curState == state)
        {
            return;
        }
        _curState = state;

        for (int i = 0; i < _uiTab.Length; ++i)
        {
            bool isSelected = i == (int)state;
            if (_uiTab[i]._btnTab.controlIsEnabled)
            {
                _uiTab[i]._imgTab.SetState(isSelected ? 0 : 1);
            }
            _uiTab[i]._scrListLeague.gameObject.SetActive(isSelected);
        }
        CheckSelectedPage();
    }

    /// <summary>
    /// Reloads the current tab's list and restarts the refresh button's wait.
    /// </summary>
    public virtual void CheckSelectedPage()
    {
        _waitRefresh = Time.realtimeSinceStartup;
        _enableRefreshList = false;
        if (_curState == RankState.Count)
        {
            return;
        }
        GetRankList();
    }

    /// <summary>
    /// The warning text shows when the current tab's list is empty.
    /// </summary>
    public void SetWarningTxt()
    {
        bool isEmpty = _curState == RankState.Count || _uiTab[(int)_curState]._scrListLeague.Count == 0;
        _txtWarning.gameObject.SetActive(isEmpty);
    }

    public void DisplayUpEffect(bool isShow)
    {
        _imgUpEffect.gameObject.SetActive(isShow);
    }

    public void DisplayDownEffect(bool isShow)
    {
        _imgDownEffect.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Shows the grade emblem moving from _prevBattleGrade to _curBattleGrade: the up effect for a
    /// promotion, the down effect for a demotion.
    /// </summary>
    public void GradeChangeEffect()
    {
        DisplayUpEffect(_curBattleGrade > _prevBattleGrade);
        DisplayDownEffect(_curBattleGrade < _prevBattleGrade);
        _imgPoint.gameObject.SetActive(true);
        _imgPoint.PlayAnim("" + _curBattleGrade);
        _prevBattleGrade = _curBattleGrade;
    }

    #endregion

    #region input

    protected void OnClickLeague(ref POINTER_INFO ptr)
    {
        OnClickTab(ref ptr, RankState.League);
    }

    protected void OnClickFriend(ref POINTER_INFO ptr)
    {
        OnClickTab(ref ptr, RankState.Friend);
    }

    protected void OnClickGuild(ref POINTER_INFO ptr)
    {
        OnClickTab(ref ptr, RankState.Guild);
    }

    protected void OnClickSpecial(ref POINTER_INFO ptr)
    {
        OnClickTab(ref ptr, RankState.Special);
    }

    private void OnClickTab(ref POINTER_INFO ptr, RankState state)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            SetFromState(state);
        }
    }

    /// <summary>
    /// The arrows turn the current tab's page; the mode reloads the list for it.
    /// </summary>
    private void OnClickPageBtn(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || _curState == RankState.Count)
        {
            return;
        }
        PlayUISound(UIConstants.UISound.button_arrow);
        ModeTab tab = _uiTab[(int)_curState];
        int page = tab._curPage + (ptr.targetObj.transform == _btnLeft.transform ? -1 : 1);
        if (page < 1 || page > tab._maxPage)
        {
            return;
        }
        tab._curPage = page;
        GetRankList();
    }

    private void OnClickRewardList(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            SetRankingRewardList();
        }
    }

    private void OnClickStartBtn(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            OnClickStart();
        }
    }

    /// <summary>
    /// Asks for the lists again, at most once per _refreshTime seconds.
    /// </summary>
    private void OnClickRefresh(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || !_enableRefreshList)
        {
            return;
        }
        PlayUISound(UIConstants.UISound.button_basic);
        CheckSelectedPage();
    }

    #endregion
}
