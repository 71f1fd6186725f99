/*
 * Drives the PvP ranking screen on top of the shared mode screen base. Setup stores the load
 * callback and fills score, season, VIP, hero score and ticket count from PVPSystem. It then
 * relabels and rearranges the tabs, requests a daily refresh whose callback switches to the league
 * list, and opens the screen. SetupFromModeType later updates rewards and grade, fires the load
 * callback once and starts event timing. Update polls elapsed real time to enable or disable the
 * start button when the event window begins or ends. The static Call helpers find the live
 * instance through UIControlManager by name, forward to it, and do nothing when none exists.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PVPRankInfo = PVPSystem.Info.Ranker;

public class UIPvp : UICommonMode
{
    /// <summary>
    /// Remaining PvP entries, set by SetPVPChance; the count gates both the start button in Setup
    /// and the confirmation in OnClickStart.
    /// </summary>
    private int curTicketCount = 0;

    #region member function
    public static string GetDefaultName() { return "UIPvp"; }
    public static UIPvp Create(System.Action loadedComplete = null)
    {
        UIPvp ui = UIContainerBase.Create<UIPvp>(GetDefaultName(), 351076, false, null);
        ui.Setup(loadedComplete);
        return ui;
    }

    public void Setup(System.Action loadedComplete)
    {
        _loadedComplete = loadedComplete;
        _curMode = ModeInfoManager.ModeType.Pvp;

        DisplayUpEffect(false);
        DisplayDownEffect(false);

        // Must come before the start-button line below, because it sets the curTicketCount that
        // line reads.
        SetMyInfo(PVPSystem.Self, PVPSystem.EnteringState, PVPSystem.Season);

        SetupFromModeTypeDefault();

        // 컬로세움 정보를 갱신 받는다.
        SingletonGameObjectBase<DailyInitManager>.Instance.CheckRefreshUI(
                                        UICommonMode.GetDefaultName(),
                                        (isSuccess) =>
                                        {
                                            // Runs when the refresh reports back, whatever
                                            // isSuccess is. It goes through the static helper, so
                                            // it does nothing if the screen has closed by then.
                                            UIPvp.CallSetFromState(RankState.League);
                                        });

        _imgPageBg.gameObject.SetActive(false);
        _btnRewardList.controlIsEnabled = true;

        // 특수 탭 비활성
        _uiTab[2]._btnTab.controlIsEnabled = false;
        // Tab 2 is disabled and shown in state 2; after the swap in SetupFromModeTypeDefault its
        // button sits where tab 3 was.
        _uiTab[2]._imgTab.SetState(2);

        // Example: with 3 entries left and no settlement running, the button is enabled; with 0
        // entries, or while settlement runs, it is disabled.
        _btnStart.controlIsEnabled = !(PVPSystem.EnteringState._isSettlementing || curTicketCount <= 0); // 보상이 준비 중이면 막는다.

        Open();
        SingletonGameObjectBase<AlertManager>.Instance.HideAlert(Constants.AlertType.OpenColosseum);
    }

    public override void SetupFromModeTypeDefault()
    {
        // The position swap runs only on first setup; a second swap on a later call would move the
        // tabs back.
        if (_isFirstSetup)
        {
            // 특수랭킹 보상 탭이 길드 전용 탭 자리 쪽에 위치하도록 순서를 변경해준다.
            Vector3 savedPos = _uiTab[3]._btnTab.transform.position;
            _uiTab[3]._btnTab.transform.position = _uiTab[2]._btnTab.transform.position;
            _uiTab[2]._btnTab.transform.position = savedPos;
        }
        _uiTab[3]._btnTab.gameObject.SetActive(true);
        _uiTab[3]._btnTab.SetInputDelegate(OnClickSpecial);

        _imgPoint.gameObject.SetActive(false);
        // Captures the grade from the stored ELO before SetRankingRewardList overwrites it, so the
        // old grade can be animated first.
        _prevBattleGrade = GameUtil.ELOIndex(GameUtil.GetELO(), 1);

        // The title bar is created once and reused on later setups.
        if (_uiTitle == null)
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIPvp,
                                           UIConstants.Property.Gold,
                                           UIConstants.Property.Gem,
                                           UIConstants.Property.SyncCoin,
                                           UIConstants.Property.None,
                                           Close);

        _txtRewardList.Text = LocalizationUtil.GetMent(920236016);
        _txtRefresh.Text = LocalizationUtil.GetMent(920236026);
        _txtStart.Text = LocalizationUtil.GetMent(920236015);
        _imgLeagueBg.gameObject.SetActive(false);
        _txtDefeat.Text = LocalizationUtil.GetMent(920236010);
        _txtMyRank.gameObject.SetActive(false);
        _txtMyRankPercent.gameObject.SetActive(false);
        _txtPvpRank.Text = LocalizationUtil.GetMent(920236008);
        _txtTotalScore.gameObject.SetActive(false);
        _txtTotalScoreValue.gameObject.SetActive(false);
        _txtWin.Text = LocalizationUtil.GetMent(920236009);

        _uiTab[0]._txtTab.Text = LocalizationUtil.GetMent(920236002); // 전체
        _uiTab[1]._txtTab.Text = LocalizationUtil.GetMent(920236003); // 친구
        _uiTab[2]._txtTab.Text = LocalizationUtil.GetMent(920236027);
        _uiTab[3]._txtTab.Text = LocalizationUtil.GetMent(920236025);

        _txtEnterCount.Text = LocalizationUtil.GetMent(920236017);
        base.SetupFromModeTypeDefault();
    }

    void Update()
    {
        if (true == _IsEventTime)
        {
            // _RemainOpen and _RemainClose are offsets in seconds from _StartTime. Example: with
            // _RemainOpen 30 and _RemainClose 3630, the button opens on the first frame more than
            // 30 s after SetEventTime and closes after 3630 s. The _IsOpen and _IsClose flags
            // limit each transition to one call.
            if (false == _IsOpen && Time.realtimeSinceStartup - _StartTime > _RemainOpen)
            {
                _IsOpen = true;
                SetPvpOpen();
            }

            if (false == _IsClose && Time.realtimeSinceStartup - _StartTime > _RemainClose)
            {
                _IsClose = true;
                // Clearing _IsEventTime stops all event polling until SetEventTime runs again.
                _IsEventTime = false;
                SetPvpClose();
            }
        }

        // Re-enables list refresh once _refreshTime seconds have passed since _waitRefresh.
        if (false == _enableRefreshList && Time.realtimeSinceStartup - _waitRefresh > _refreshTime)
        {
            _enableRefreshList = true;
        }
    }

    public override void SetupFromModeType()
    {
        StringBuilder str = new StringBuilder();

        _txtVip.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString("00");

        SetRankingRewardList();

        // The load callback fires at most once; clearing it keeps later calls from repeating it.
        if (_loadedComplete != null)
        {
            _loadedComplete();
            _loadedComplete = null;
        }

        SetEventTime();
        base.SetupFromModeType();
    }

    public void SetEventTime()
    {
        List<EventInfo> eventList = SingletonGameObjectBase<EventManager>.Instance.GetEventListByEventType(EventInfo.EventType.Pvp);
        // Only the first PvP event is used; with none, the event timing fields and flags are left
        // as they were.
        if (0 < eventList.Count)
        {
            PvpEventInfo eventInfo = eventList[0] as PvpEventInfo;
            _RemainOpen = eventInfo._StartTime;
            _RemainClose = eventInfo._EndTime;
            _NextOpen = eventInfo._OpenTime.ToLocalTime();                      // 열리는 시간
            _NextClose = eventInfo._CloseTime.ToLocalTime();                    // 닫히는 시간  
            _StartTime = Time.realtimeSinceStartup;
            // A positive open offset means the event has not started yet, so the closed state is
            // shown at once. Otherwise Update opens it on the first frame whose elapsed time
            // passes the offset.
            if (0 < _RemainOpen)
            {
                SetPvpClose();
            }
            _IsEventTime = true;
        }
    }

    private void SetPvpOpen()
    {
        StringBuilder txtBuilder = new StringBuilder();
        if (null != _myReward)
        {
            PvpRewardInfo pvpReward = _myReward as PvpRewardInfo;
            // With a win streak the label shows the next match number. Example: _Winning 2 gives 3
            // followed by the localized text, at size 32 instead of 40.
            if (null != pvpReward && 0 < pvpReward._Winning)
            {
                _txtStart.SetCharacterSize(32);
                txtBuilder.Append(pvpReward._Winning + 1);
                txtBuilder.Append(" ");
                txtBuilder.Append(LocalizationUtil.GetMent(920236020));
                _txtStart.Text = txtBuilder.ToString();
                txtBuilder.Length = 0;
            }
            else
            {
                _txtStart.SetCharacterSize(40);
                _txtStart.Text = LocalizationUtil.GetMent(920236015);
            }
        }
        else
        {
            _txtStart.SetCharacterSize(40);
            _txtStart.Text = LocalizationUtil.GetMent(920236015);
        }

        _txtStart.transform.localPosition = new Vector3(30, 0, -10);
        _txtStart.SetMaxWidth(180);
        _btnStart.controlIsEnabled = true;
    }

    private void SetPvpClose()
    {
        // Equal open and close times leave the label blank instead of showing a time range.
        if (_NextOpen == _NextClose)
        {
            _txtStart.Text = string.Empty;
        }
        else
        {
            _txtStart.Text = GameUtil.OpenCloseString(_NextOpen, _NextClose);
            _txtStart.transform.localPosition = new Vector3(0, 0, -10);
            _txtStart.SetCharacterSize(32);
            _txtStart.SetMaxWidth(0);
        }
        _btnStart.controlIsEnabled = false;
    }

    public static void CallSetSpecialRanker(Dictionary<SpecialRankType, SpecialRanker> specailDic)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIPvp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIPvp;

            if (ui != null)
                ui.SetSpecialRanker(specailDic);
        }
    }

    public void SetSpecialRanker(Dictionary<SpecialRankType, SpecialRanker> specailDic)
    {
        // Only stores the dictionary; this method redraws nothing.
        _specailRanker = specailDic;
    }

    public static void CallSetFromState(RankState state)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIPvp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIPvp;

            if (ui != null)
                ui.SetFromState(state);
        }
    }

    public static void CallSetupFromModeType()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIPvp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIPvp;

            if (ui != null)
                ui.SetupFromModeType();
        }
    }

    public static void CallCheckSelectedPage()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIPvp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIPvp;

            if (ui != null)
                ui.CheckSelectedPage();
        }
    }

    public override void GetRankList()
    {
        // Guild and any other state fill no list but still update the warning text.
        switch (_curState)
        {
            case RankState.League:
                SetRankerList(PVPSystem.RankerList);
                break;

            case RankState.Friend:
                SetFriendList(PVPSystem.FriendList);
                break;

            case RankState.Special:
                SetSpecialRankerList(PVPSystem.SpecialRankerList);
                break;
        }
        SetWarningTxt();
    }
    #endregion

    public override void OnClickStart()
    {
        // 서버 점검 중 - 클라에서 그동안 받아 놓은 서버 정보를 바탕으로 예외 처리.
        if (string.IsNullOrEmpty(PVPSystem.Server._ip) || 0 == PVPSystem.Server._port)
        {
            // An empty server address or port 0 means the cached server info is unusable, so the
            // tap is ignored without a message.
            return;
        }
        // 플레이 횟수 체크
        if (0 < curTicketCount)
        {
            // With no tickets left the tap does nothing; otherwise the wait room opens only after
            // the player confirms.
            UISystemPopUp.Show(new SystemPopupInfo(920101021, () =>
            {
                UIModePvpWaitRoom.Create(PVPNetManager.PlayType.Random);
            }
            , null
            , UISystemPopUp.ButtonTextCode.OK
            , UISystemPopUp.ButtonTextCode.Cancel));
        }
    }

    public override void SetRankingRewardList()
    {
        base.SetRankingRewardList();

        if (null != _myReward)
        {
            PvpRewardInfo pvpReward = _myReward as PvpRewardInfo;
            if (null != pvpReward)
            {
                SetMyTotalScore(pvpReward._Score, pvpReward._Rank, pvpReward._AllRanker, pvpReward._Win, pvpReward._Lose, pvpReward._Winning);
            }
            else
            {
                SetMyTotalScore(0, 0, 0, 0, 0, 0);
            }

            // The reward's score replaces the stored ELO here, which is why _prevBattleGrade had
            // to be read earlier in SetupFromModeTypeDefault.
            _curBattleGrade = GameUtil.ELOIndex(_myReward._Score, 1);
            GameUtil.SetELO(_myReward._Score);
            {
                _imgPoint.gameObject.SetActive(true);
                // Shows the previous grade first, before the reward request or GradeChangeEffect
                // runs.
                _imgPoint.PlayAnim("" + _prevBattleGrade);

                // _RankRewards is indexed by grade minus one, so grade 1 reads slot 0. A zero slot
                // triggers a reward request; any other value plays GradeChangeEffect.
                if (0 == _myReward._RankRewards[_curBattleGrade - 1])
                {
                    // The gem amount comes from the data table row at 710110000 plus the grade;
                    // for example, grade 3 reads row 710110003.
                    int gemReward = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((_curBattleGrade + 710110000), "reward_gem");
                    {
                        ProtocolManager.Instance.modeProtocol.RequestRankReward(_myReward._RankRewards, (_curBattleGrade)-1, gemReward, (isSuccess)=>
                        {
                            if (isSuccess)
                                UIModePvpPromotion.Create(ModeInfoManager.ModeType.Pvp, _curBattleGrade);
                        });
                    }
                }
                else
                {
                    GradeChangeEffect();
                }
            }
        }
        else
        {
            _imgPoint.gameObject.SetActive(false);
            SetMyTotalScore(0, 0, 0, 0, 0);
        }
    }

    protected override void SetMyTotalScore(int score, int rank, int allranker, int win, int defeat, int winnings = 0)
    {
        // Guild state leaves the score texts untouched.
        if (_curState == RankState.Guild)
            return;

        StringBuilder strBuilder = new StringBuilder();
        // Rank and ranker count must both be positive to show real values; otherwise the zero
        // layout below is used.
        if (0 < rank && 0 < allranker)
        {
            strBuilder.Append(score.ToString("N0"));
            strBuilder.Append(" ");
            strBuilder.Append(LocalizationUtil.GetMent(920236007));
            _txtPointValue.Text = strBuilder.ToString();
            strBuilder.Length = 0;
            _imgPoint.gameObject.SetActive(true);
            // Places the grade icon to the left of the score text, offset by the text's width plus
            // 10.
            _imgPoint.transform.localPosition = new Vector3(-_txtPointValue.TotalWidth - 10, 0, -10);

            strBuilder.Append(rank);
            strBuilder.Append(" ");
            strBuilder.Append(LocalizationUtil.GetMent(920236006));
            _txtPvpRankValue.Text = strBuilder.ToString();
            strBuilder.Length = 0;

            strBuilder.Append(win);
            strBuilder.Append(" ");
            strBuilder.Append(LocalizationUtil.GetMent(920236011));
            _txtWinValue.Text = strBuilder.ToString();
            strBuilder.Length = 0;

            strBuilder.Append(defeat);
            strBuilder.Append(" ");
            strBuilder.Append(LocalizationUtil.GetMent(920236012));
            _txtDefeatValue.Text = strBuilder.ToString();
            strBuilder.Length = 0;

            List<int> gradeCodeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModePVPGrade));
            int varGradeCode = 0;
            // Keeps the last grade code with sort_type 1 whose need_score is below the score, and
            // stops at the first one that is not. The codes are therefore taken to be in ascending
            // need_score order.
            for (int i = 0; i < gradeCodeList.Count; ++i)
            {
                if ((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(gradeCodeList[i], "sort_type") != 1)
                    continue;

                int needScore = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(gradeCodeList[i], "need_score");

                if (score > needScore)
                    varGradeCode = gradeCodeList[i];
                else
                    break;
            }

            int grade = varGradeCode;
            // The icon frame is the code's last digit, falling back to 1 when that digit is 0.
            // Example: a code ending in 4 gives frame 4, and varGradeCode 0, when no grade
            // matched, gives frame 1.
            int modifier = grade % 10;
            grade = modifier > 0 ? modifier : 1;

            _imgPoint.PlayAnim("" + grade);

            if (0 < allranker)
            {
                strBuilder.Append("(");
                // Shows rank as a rounded percentage of all rankers; for example, rank 30 of 200
                // gives (15%).
                strBuilder.Append(Mathf.Round((System.Convert.ToSingle(rank) / System.Convert.ToSingle(allranker)) * 100) + "");
                strBuilder.Append("%)");
                _txtPvpRankPercent.Text = strBuilder.ToString();
                strBuilder.Length = 0;

                // Shifts the rank text left by the percent text's width plus 10, so the two sit
                // side by side.
                _txtPvpRankValue.transform.localPosition = new Vector3(-_txtPvpRankPercent.TotalWidth - 10, 0, -10);
            }
            else
            {
                _txtPvpRankPercent.Text = "(100%)";
            }
        }
        else
        {
            _txtPointValue.Text = string.Empty;
            _imgPoint.gameObject.SetActive(false);

            strBuilder.Append(rank);
            strBuilder.Append(" ");
            strBuilder.Append(LocalizationUtil.GetMent(920236006));
            _txtPvpRankValue.Text = strBuilder.ToString();
            strBuilder.Length = 0;

            strBuilder.Append("0 ");
            strBuilder.Append(LocalizationUtil.GetMent(920236011));
            _txtWinValue.Text = strBuilder.ToString();
            strBuilder.Length = 0;

            strBuilder.Append("0 ");
            strBuilder.Append(LocalizationUtil.GetMent(920236012));
            _txtDefeatValue.Text = strBuilder.ToString();
            strBuilder.Length = 0;

            _txtPvpRankPercent.Text = string.Empty;
            _txtPvpRankValue.transform.localPosition = new Vector3(0, 0, -10);
            // Replaces the rank text set earlier in this branch, so with no ranking only the
            // localized message remains.
            _txtPvpRankValue.Text = LocalizationUtil.GetMent(920233206);
        }
    }

    public void SetRankerList(List<PVPRankInfo> rankerList)
    {
        // Each rebuild clears the scroll list first, so repeated calls do not stack entries.
        UIScrollList scroll = _uiTab[0]._scrListLeague;
        scroll.ClearList(true);
        for (int i = 0; i < rankerList.Count; ++i)
        {
            AddRankerSlot(scroll, RankState.League, rankerList[i]);
        }
    }

    public void SetFriendList(List<PVPRankInfo> friendList)
    {
        UIScrollList scroll = _uiTab[1]._scrListLeague;
        scroll.ClearList(true);
        for (int i = 0; i < friendList.Count; ++i)
        {
            AddRankerSlot(scroll, RankState.Friend, friendList[i]);
        }
    }

    public void SetSpecialRankerList(List<PVPSystem.Info.SpecialRanker> specialRankerList)
    {
        // Special rankers go into tab 3's list, the tab that SetupFromModeTypeDefault swaps into
        // place and wires to OnClickSpecial.
        UIScrollList scroll = _uiTab[3]._scrListLeague;
        scroll.ClearList(true);
        for (int i = 0; i < specialRankerList.Count; ++i)
        {
            // SpecialRanker entries are passed as PVPSystem.Info.Ranker, so the slot code receives
            // them through the base type.
            AddRankerSlot(scroll, RankState.Special, specialRankerList[i]);
        }
    }

    private void AddRankerSlot(UIScrollList ScrollList, RankState rankState, PVPSystem.Info.Ranker Ranker)
    {
        UICommonModeSlotRoot rankSlot = UICommonModeSlotRoot.Create(ScrollList);
        // If creating a slot fails, that entry is skipped and the rest of the list continues.
        if (rankSlot == null)
            return;
        rankSlot._itemSlot.InsertPVPRankerItem(Ranker, rankState);
    }

    public void SetMyInfo(PVPSystem.Info.Self self, PVPSystem.Info.EnteringState enteringStateInfo, PVPSystem.Info.Season seasonInfo)
    {
        // The season's total user count serves as the ranker count, and no win streak is passed,
        // so winnings default to 0.
        SetMyTotalScore(self._elo, self._rank, seasonInfo._totalUserCount, self._win, self._lose);
        SetSeasonRemainDay(seasonInfo._remainDay);
        SetVipLevel(SingletonGameObjectBase<VipBenefitInfo>.Instance.GetVipCode());
        SetHeroScore();
        SetPVPChance(enteringStateInfo._remainEnterCount, enteringStateInfo._maxEnterCount);
    }

    private void SetSeasonRemainDay(int seasonRemainDay)
    {
        int txtCode = 920236004;

        string TxtNotice = LocalizationUtil.GetMent(txtCode);

        List<string> strList = new List<string>();
        // Shows one more than the remaining days when positive, else 0; for example, 3 gives 4 and
        // 0 gives 0.
        if (0 < seasonRemainDay)
            strList.Add("" + (seasonRemainDay + 1));
        else
            strList.Add("0");

        Constants.StringReplace sr = new Constants.StringReplace(TxtNotice, strList.ToArray());
        _txtNotice.Text = sr._NewText;
    }

    private void SetVipLevel(int vipCode)
    {
        // Keeps the two lowest decimal digits, zero-padded; for example, 1207 gives 07.
        _txtVip.Text = (vipCode % 100).ToString("00");
    }

    private void SetHeroScore()
    {
        _txtGs.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value.ToString("N0");
    }

    private void SetPVPChance(int remainEnterCount, int maxEnterCount)
    {
        curTicketCount = remainEnterCount;
        _txtEnterCountTip.Text = LocalizationUtil.GetMent(920236019);
        StringBuilder strBuilder = new StringBuilder();

        // Color tags wrap the count. With none left, a different tag marks the 0 and the first tag
        // is restored before the total. Example: 3 of 5 gives the first tag, then 3 / 5 and the
        // localized suffix.
        if (0 < remainEnterCount)
        {
            strBuilder.Append("[#FECF3E]");
            strBuilder.Append(remainEnterCount);
        }
        else
        {
            strBuilder.Append("[#ED1C24]");
            strBuilder.Append(0);
            strBuilder.Append("[#FECF3E]");
        }
        strBuilder.Append(" / ");
        strBuilder.Append(maxEnterCount);
        strBuilder.Append(" ");
        strBuilder.Append(LocalizationUtil.GetMent(920236018));
        _txtEnterCountValue.Text = strBuilder.ToString();
    }
	
	protected override void CloseProccess()
	{
		// Pairs with HideAlert in Setup: closing the screen tells the alert manager the content
		// has closed.
		base.CloseProccess ();
		
		SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.OpenColosseum);
	}
}
