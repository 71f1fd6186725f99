/*
 * Runs the Infinity mode ranking screen. Create builds the container and calls Setup, which fills
 * the static labels, reads the ticket cooldown and opens the screen. GetRankList then refreshes
 * the ticket, notice and own-score header through SetupFromModeType, and rebuilds the visible page
 * of the rank list through CheckSelectedPage and the InitPage coroutine. Update runs every frame:
 * it reopens the list-refresh gate after _refreshTime seconds and ticks the start-button cooldown.
 * The static Call helpers look up the live UIInfinity by name, so outside callbacks reach
 * whichever instance is registered. The per-tab state in _uiTab, _curState, _remainCount and
 * _maxPageCount is shared by InitPage and SetPageBtn.
 */
using Constants;
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInfinity : UICommonMode
{
    /// <summary>
    /// Seconds left before the start button is enabled again. Setup copies it from the Infinity
    /// ticket's _TicketRemain, RemainTimeCounting lowers it every frame, and it is clamped at 0 so
    /// the countdown stops there.
    /// </summary>
    protected float _remainTime;

    public static string GetDefaultName()
    {
        string str = "UIInfinity";
        return str;
    }

    public static UIInfinity Create(Action loadedComplete = null)
    {
        // Setup runs straight after creation, but loadedComplete is only invoked later, at the end
        // of the first SetupFromModeType.
        UIInfinity infinity = UIContainerBase.Create<UIInfinity>(GetDefaultName(), 0x55ae4, false, null);
        infinity.Setup(loadedComplete);
        return infinity;
    }

    private void Update()
    {
        // CheckSelectedPage clears _enableRefreshList and stamps _waitRefresh. The gate reopens
        // once more than _refreshTime seconds of real time have passed, and realtimeSinceStartup
        // is not affected by Time.timeScale.
        if (!this._enableRefreshList && ((Time.realtimeSinceStartup - this._waitRefresh) > this._refreshTime))
        {
            this._enableRefreshList = true;
        }
        // The countdown runs only while time is positive. RemainTimeCounting clamps the value to
        // 0, so ticking stops after it first reaches zero.
        if (this._remainTime > 0f)
        {
            this.RemainTimeCounting();
        }
    }

    public void Setup(Action loadedComplete)
    {
        // InitPage passes _curMode to every slot's InsertItem, so it has to be set before any list
        // is built.
        this._curMode = ModeInfoManager.ModeType.Infinity;
        this._loadedComplete = loadedComplete;
        base.DisplayUpEffect(false);
        base.DisplayDownEffect(false);
        this.SetupFromModeTypeDefault();
        // The daily-reset check is keyed by the UICommonMode name. Its callback goes through the
        // static CallSetFromState, which switches to the League tab and does nothing if no
        // UIInfinity container is registered.
        SingletonGameObjectBase<DailyInitManager>.Instance.CheckRefreshUI(UICommonMode.GetDefaultName(), obj => CallSetFromState(UICommonMode.RankState.League));
        // The cooldown label text is set once here but stays hidden until RemainTimeCounting shows
        // it.
        this._txtRemainTime.Text = LocalizationUtil.GetMent(920233510);
        this.SetActiveRemainText(false);
        this._remainTime = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._ModeTickets[ModeTicketInfo.TicketType.Infinity]._TicketRemain;
        // The button stays disabled while a cooldown remains. For example, a _TicketRemain of 90
        // disables it, and RemainTimeCounting enables it again about 90 seconds later.
        this._btnStart.controlIsEnabled = this._remainTime > 0f ? false : true;
        base.Open();
    }

    public override void SetupFromModeTypeDefault()
    {
        base.SetupFromModeTypeDefault();
        // The fourth tab is hidden, and only tabs 0 to 2 get label text below.
        this._uiTab[3]._btnTab.gameObject.SetActive(false);
        // The title bar is created only once, so later calls keep the existing one. Its close
        // button calls base.Close.
        if (this._uiTitle == null)
        {
            this._uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIInfinity, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.HeroCoin, UIConstants.Property.None, new Action(base.Close));
        }
        this._txtRewardList.Text = LocalizationUtil.GetMent(920234013);
        this._txtRefresh.Text = LocalizationUtil.GetMent(920234019);
        this._txtStart.Text = LocalizationUtil.GetMent(920234012);
        this._imgLeagueBg.gameObject.SetActive(true);
        this._txtLeague.Text = LocalizationUtil.GetMent(920234014);
        this._txtMyRank.Text = LocalizationUtil.GetMent(920234008);
        this._txtTotalScore.Text = LocalizationUtil.GetMent(920234009);
        // The win, defeat, point and PvP rank fields of the shared layout are hidden, because this
        // mode shows only rank and score.
        this._txtDefeat.gameObject.SetActive(false);
        this._txtDefeatValue.gameObject.SetActive(false);
        this._txtPointValue.gameObject.SetActive(false);
        this._txtPvpRank.gameObject.SetActive(false);
        this._txtPvpRankPercent.gameObject.SetActive(false);
        this._txtWin.gameObject.SetActive(false);
        this._txtWinValue.gameObject.SetActive(false);
        this._uiTab[0]._txtTab.Text = LocalizationUtil.GetMent(920234002);
        this._uiTab[1]._txtTab.Text = LocalizationUtil.GetMent(920234003);
        this._uiTab[2]._txtTab.Text = LocalizationUtil.GetMent(920234020);
        this._txtEnterCount.Text = LocalizationUtil.GetMent(920234015);
    }

    private void RemainTimeCounting()
    {
        // This uses scaled frame time, unlike the refresh gate in Update, which uses real time.
        this._remainTime -= Time.deltaTime;
        if (this._remainTime <= 0f)
        {
            this._remainTime = 0f;
            this.SetActiveRemainText(false);
            this._btnStart.controlIsEnabled = true;
        }
        else
        {
            // Seconds are truncated, then split into minutes and seconds. For example, 125.7
            // becomes 125, which shows as "02:05", and more than 99 minutes gives three minute
            // digits.
            int minutes = ((int) this._remainTime) / 60;
            int seconds = ((int) this._remainTime) % 60;
            StringBuilder builder = new StringBuilder();
            builder.Append(minutes.ToString("00"));
            builder.Append(":");
            builder.Append(seconds.ToString("00"));
            this._txtRemainTimeValue.Text = builder.ToString();
            // Both labels are re-shown on every frame while time remains, and hidden again once
            // the countdown hits zero.
            this.SetActiveRemainText(true);
        }
    }

    private void SetActiveRemainText(bool isActive)
    {
        this._txtRemainTime.gameObject.SetActive(isActive);
        this._txtRemainTimeValue.gameObject.SetActive(isActive);
    }

    public override void SetupFromModeType()
    {
        base.SetupFromModeType();
        StringBuilder builder = new StringBuilder();
        // The VIP level is shown with at least two digits, so 3 shows as "03".
        this._txtVip.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString("00");
        this.SetRemainDay();
        int ticketCount = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._ModeTickets[ModeTicketInfo.TicketType.Infinity]._TicketCount;
        int ticketLimit = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._ModeTickets[ModeTicketInfo.TicketType.Infinity]._TicketLimit;
        // Remaining entries equal limit minus used. With limit 5 and count 2 the label reads "3 /
        // 5" plus the unit text, in the first colour. When the count reaches or passes the limit,
        // a 0 is shown in the second colour and the first colour is restored before " / limit".
        int remainTickets = ticketLimit - ticketCount;
        if (remainTickets > 0)
        {
            builder.Append("[#FECF3E]");
            builder.Append(remainTickets);
        }
        else
        {
            builder.Append("[#ED1C24]");
            builder.Append(0);
            builder.Append("[#FECF3E]");
        }
        builder.Append(" / ");
        builder.Append(ticketLimit);
        builder.Append(" ");
        builder.Append(LocalizationUtil.GetMent(920234016));
        this._txtEnterCountValue.Text = builder.ToString();
        builder.Length = 0;
        this._txtEnterCountTip.Text = LocalizationUtil.GetMent(920234017);
        // The start label is moved to a fixed local offset inside its button each time the header
        // is refreshed.
        this._txtStart.transform.localPosition = new Vector3(30f, 0f, -10f);
        this.SetRankingRewardList();
        // loadedComplete is cleared after it is invoked, so later refreshes through GetRankList do
        // not call it again.
        if (this._loadedComplete != null)
        {
            this._loadedComplete();
            this._loadedComplete = null;
        }
    }

    public void SetRemainDay()
    {
        if (this._txtNotice != null)
        {
            string format = LocalizationUtil.GetMent(920234004);
            List<string> args = new List<string>();
            // A positive _RemainDay is shown plus one; otherwise "0" is shown. For example,
            // _RemainDay 2 shows 3. StringReplace puts the argument into the localized format, and
            // _NewText holds the result.
            if (SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._RemainDay > 0)
            {
                args.Add((SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._RemainDay + 1).ToString());
            }
            else
            {
                args.Add("0");
            }
            StringReplace replace = new StringReplace(format, args.ToArray());
            this._txtNotice.Text = replace._NewText;
        }
    }

    public static void CallSetFromState(UICommonMode.RankState state)
    {
        // Each static Call helper finds the container by name and casts it to UIInfinity. If the
        // container is missing or of another type, the helper does nothing.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIInfinity uIContainerBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIInfinity;
            if (uIContainerBase != null)
            {
                uIContainerBase.SetFromState(state);
            }
        }
    }

    public static void CallSetupFromModeType()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIInfinity uIContainerBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIInfinity;
            if (uIContainerBase != null)
            {
                uIContainerBase.SetupFromModeType();
            }
        }
    }

    public static void CallCheckSelectedPage()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIInfinity uIContainerBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIInfinity;
            if (uIContainerBase != null)
            {
                uIContainerBase.CheckSelectedPage();
            }
        }
    }

    public void CheckSelectedPage()
    {
        // The refresh gate restarts first. A coroutine cannot start on an inactive GameObject, so
        // when the screen is hidden only _isRefreshRank is set and the rebuild is left to whatever
        // reads that flag.
        this._waitRefresh = Time.realtimeSinceStartup;
        this._enableRefreshList = false;
        if (base.gameObject.activeInHierarchy)
        {
            base.StartCoroutine(this.InitPage());
        }
        else
        {
            this._isRefreshRank = true;
        }
    }

    private IEnumerator InitPage()
    {
        // The loading indicator covers the whole rebuild, including both frame waits, and is
        // hidden only on the last line.
        UILoadingIndicator.Show(0f);
        // Any state other than the three handled below leaves the count at 0, so no rows are
        // shown.
        int curListCount = 0;
        switch (this._curState)
        {
            case UICommonMode.RankState.League:
                curListCount = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._LeagueRankInfoList.Count;
                break;

            case UICommonMode.RankState.Friend:
                curListCount = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._FriendRankInfoList.Count;
                break;

            case UICommonMode.RankState.Guild:
                curListCount = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._GuildRankInfoList.Count;
                break;
        }
        // The page is raised to at least 1 so that the row offset computed below is never
        // negative.
        if (this._uiTab[(int) this._curState]._curPage < 1)
        {
            this._uiTab[(int) this._curState]._curPage = 1;
        }
        // Rows on the current page. With _maxPageCount 10 and 23 entries, pages 1 and 2 get 10
        // rows. Page 3 gets 23 % 10 = 3 rows, because 3*10 = 30 exceeds 23. An empty list gives 0
        // rows.
        if (curListCount > 0)
        {
            if ((this._uiTab[(int) this._curState]._curPage * this._maxPageCount) <= curListCount)
            {
                this._remainCount = this._maxPageCount;
            }
            else
            {
                this._remainCount = curListCount % this._maxPageCount;
            }
        }
        else
        {
            this._remainCount = 0;
        }
        // Ceiling division: 23 entries give 3 pages, 20 give 2 and 0 give 0.
        if ((curListCount % this._maxPageCount) != 0)
        {
            this._uiTab[(int) this._curState]._maxPage = (curListCount / this._maxPageCount) + 1;
        }
        else
        {
            this._uiTab[(int) this._curState]._maxPage = curListCount / this._maxPageCount;
        }
        // The tab's scroll list is resized to exactly _remainCount slots. New slot roots are
        // appended, or items are removed from index 0 until the count matches. The rows are reused
        // and only their contents are replaced below.
        int scrollCount = this._uiTab[(int) this._curState]._scrListLeague.Count;
        if (this._remainCount != scrollCount)
        {
            if (this._remainCount > scrollCount)
            {
                for (int i = 0; i < (this._remainCount - scrollCount); i++)
                {
                    UICommonModeSlotRoot slotRoot = UICommonModeSlotRoot.Create(this._uiTab[(int) this._curState]._scrListLeague);
                    UICommonModeSlotBase slotBase = slotRoot._itemSlot;
                    if (slotBase == null)
                    {
                        slotRoot = UICommonModeSlotRoot.Create(this._uiTab[(int) this._curState]._scrListLeague);
                        slotBase = slotRoot._itemSlot;
                    }
                }
            }
            else if (this._remainCount < scrollCount)
            {
                while (this._remainCount != this._uiTab[(int) this._curState]._scrListLeague.Count)
                {
                    this._uiTab[(int) this._curState]._scrListLeague.RemoveItem(0, true);
                }
            }
        }
        // Waiting for the end of the frame lets the added or removed slots settle before they are
        // filled.
        yield return new WaitForEndOfFrame();
        // Index of the page's first entry in the full list. Page 3 with 10 per page gives 20, so
        // rows 0 to 2 show entries 20 to 22.
        int pageDepth = (this._uiTab[(int) this._curState]._curPage - 1) * this._maxPageCount;
        switch (this._curState)
        {
            case UICommonMode.RankState.League:
            {
                List<ModeRankInfo> rankInfoList = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._LeagueRankInfoList;
                for (int i = 0; i < this._remainCount; i++)
                {
                    // Rows without a UICommonModeSlotRoot component are skipped and keep whatever
                    // they showed before.
                    UICommonModeSlotRoot slotRoot = this._uiTab[(int) this._curState]._scrListLeague.GetItem(i).gameObject.GetComponent<UICommonModeSlotRoot>();
                    if (slotRoot != null)
                    {
                        slotRoot._itemSlot.InsertItem(rankInfoList[i + pageDepth], this._curMode);
                    }
                }
                break;
            }
            case UICommonMode.RankState.Friend:
            {
                List<ModeRankInfo> friendRankInfoList = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._FriendRankInfoList;
                for (int i = 0; i < this._remainCount; i++)
                {
                    UICommonModeSlotRoot slotRoot = this._uiTab[(int) this._curState]._scrListLeague.GetItem(i).gameObject.GetComponent<UICommonModeSlotRoot>();
                    if (slotRoot != null)
                    {
                        slotRoot._itemSlot.InsertItem(friendRankInfoList[i + pageDepth], this._curMode);
                    }
                }
                break;
            }
            case UICommonMode.RankState.Guild:
            {
                // The guild tab reads ModeGuildRankInfo entries rather than ModeRankInfo, so a
                // different InsertItem overload fills these rows.
                List<ModeGuildRankInfo> guildRankInfoList = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._GuildRankInfoList;
                for (int i = 0; i < this._remainCount; i++)
                {
                    UICommonModeSlotRoot slotRoot = this._uiTab[(int) this._curState]._scrListLeague.GetItem(i).gameObject.GetComponent<UICommonModeSlotRoot>();
                    if (slotRoot != null)
                    {
                        slotRoot._itemSlot.InsertItem(guildRankInfoList[i + pageDepth], this._curMode);
                    }
                }
                break;
            }
        }
        // A second frame wait comes before the warning text, the page buttons and hiding the
        // indicator.
        yield return new WaitForEndOfFrame();
        this.SetWarningTxt();
        this.SetPageBtn();
        UILoadingIndicator.Hide();
    }

    private void SetPageBtn()
    {
        // curPage is clamped into the range 1 to maxPage, and each arrow is enabled only if there
        // is a page in its direction. With an empty list, maxPage is 0: curPage first becomes 1,
        // then 0, both arrows end up disabled and the label reads "0 / 0".
        if (this._uiTab[(int) this._curState]._curPage <= 1)
        {
            this._uiTab[(int) this._curState]._curPage = 1;
            this._btnLeft.controlIsEnabled = false;
        }
        else
        {
            this._btnLeft.controlIsEnabled = true;
        }
        if (this._uiTab[(int) this._curState]._curPage >= this._uiTab[(int) this._curState]._maxPage)
        {
            this._uiTab[(int) this._curState]._curPage = this._uiTab[(int) this._curState]._maxPage;
            this._btnRight.controlIsEnabled = false;
        }
        else
        {
            this._btnRight.controlIsEnabled = true;
        }
        StringBuilder builder = new StringBuilder();
        builder.Append(this._uiTab[(int) this._curState]._curPage);
        builder.Append(" / ");
        builder.Append(this._uiTab[(int) this._curState]._maxPage);
        this._txtPage.Text = builder.ToString();
    }

    public override void GetRankList()
    {
        // The work goes through the static helpers, so it acts on the container registered under
        // this name rather than on this instance directly.
        CallSetupFromModeType();
        CallCheckSelectedPage();
    }

    public override void OnClickStart()
    {
        SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.StartInfinity();
    }

    public override void SetRankingRewardList()
    {
        // Only an InfinityRewardInfo supplies score and rank. A null value or any other type shows
        // zeros.
        this._myReward = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._MyRankInfo;
        if (this._myReward != null)
        {
            InfinityRewardInfo myReward = this._myReward as InfinityRewardInfo;
            if (myReward != null)
            {
                this.SetMyTotalScore(myReward._Score, myReward._Rank, myReward._AllRanker, 0, 0, 0);
            }
            else
            {
                this.SetMyTotalScore(0, 0, 0, 0, 0, 0);
            }
        }
        else
        {
            this.SetMyTotalScore(0, 0, 0, 0, 0, 0);
        }
    }

    protected override void SetMyTotalScore(int score, int rank, int allranker, int win, int defeat, int winnings = 0)
    {
        // In the Guild state nothing is updated, so the previous header text stays.
        if (this._curState != UICommonMode.RankState.Guild)
        {
            StringBuilder builder = new StringBuilder();
            // A real rank is shown only when rank, total rankers and score are all positive;
            // otherwise the placeholder branch runs.
            if ((rank > 0) && ((allranker > 0) && (score > 0)))
            {
                builder.Append(score.ToString("N0"));
                builder.Append(" ");
                builder.Append(LocalizationUtil.GetMent(920234007));
                this._txtTotalScoreValue.Text = builder.ToString();
                builder.Length = 0;
                if (allranker > 0)
                {
                    builder.Append("(");
                    // Percentile is rank divided by total rankers times 100, rounded. For example,
                    // rank 12 of 200 shows "(6%)".
                    builder.Append(Mathf.Round((((float) Convert.ToSingle(rank)) / ((float) Convert.ToSingle(allranker))) * 100f));
                    builder.Append("%)");
                    this._txtMyRankPercent.Text = builder.ToString();
                    builder.Length = 0;
                    builder.Append(rank);
                    builder.Append(" ");
                    builder.Append(LocalizationUtil.GetMent(920234006));
                    this._txtMyRankValue.Text = builder.ToString();
                    builder.Length = 0;
                    // The rank text is shifted left by the percent label's width plus 10, so the
                    // two texts sit side by side without overlapping.
                    this._txtMyRankValue.transform.localPosition = new Vector3(-(this._txtMyRankPercent.TotalWidth + 10f), 0f, -10f);
                }
                else
                {
                    this._txtMyRankPercent.Text = "(100%)";
                }
            }
            else
            {
                // For the no-rank case the percent is cleared, the rank text returns to its base
                // position and shows a localized placeholder, and the score reads 0.
                this._txtMyRankPercent.Text = string.Empty;
                this._txtMyRankValue.transform.localPosition = new Vector3(0f, 0f, -10f);
                this._txtMyRankValue.Text = LocalizationUtil.GetMent(920233206);
                builder.Append("0 ");
                builder.Append(LocalizationUtil.GetMent(920234007));
                this._txtTotalScoreValue.Text = builder.ToString();
                builder.Length = 0;
            }
        }
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();
        // Closing the screen also closes any alert content of type RemainModeInfinityCount.
        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.RemainModeInfinityCount);
    }
}
