/*
 * Holds and shows one season's result. Create records the reward type and opens the popup, then
 * the mode's code calls the setters, each of which keeps its value in a public field. Rank, score,
 * attendance, reward and player rankers are also written to the labels or built as rows. SetMyInfo
 * and SetRaidMyInfo both end in SetRank: the first formats an integer score, the second shows the
 * score text as given.
 */
using System.Collections.Generic;

/// <summary>
/// Popup with the results of the last season of a mode: the hero's rank and score, the season
/// reward (money and items) and the top rankers (players, raid rankers or guilds), one
/// UIBtnLastSeasonReward row each. It opens before the mode's window (the mode's reply brings it),
/// so it stays out of the back steps, which would hide it under that window.
/// </summary>
public class UILastSeasonReward : UIContainerBase
{
    public enum RewardType
    {
        Normal,
        Guild
    }

    /// <summary>
    /// A season's reward: four kinds of money (cash, gold, honor, hero coin) and items by code.
    /// </summary>
    public class SeasonReward
    {
        public int _Cash;
        public int _Gold;
        public int _Honor;
        public int _HeroCoin;
        public List<KeyValuePair<int, int>> _Items = new List<KeyValuePair<int, int>>();

        public void SetMoney(int cash, int gold, int honor, int heroCoin)
        {
            _Cash = cash;
            _Gold = gold;
            _Honor = honor;
            _HeroCoin = heroCoin;
        }

        public void AddItem(int itemCode, int itemCount)
        {
            // Pairs are (item code, count), and the same code added twice stays as two separate
            // entries.
            _Items.Add(new KeyValuePair<int, int>(itemCode, itemCount));
        }
    }

    protected SpriteText _txtMyRank;
    protected SpriteText _txtMyScore;
    protected SpriteText _txtAttend;
    protected SpriteText _txtReward;

    /// <summary>
    /// Vertical spacing of ranker rows: row i sits at y = -90 * i, so the third row (i = 2) sits at
    /// -180.
    /// </summary>
    private const float RankerRowHeight = 90f;

    public RewardType _rewardType;
    public ModeInfoManager.ModeType _modeType;
    public int _myRank;
    public string _myScore = string.Empty;
    public bool _isAttend;
    public SeasonReward _reward;
    public List<ModeRankInfo> _rankers;
    public List<RaidRankerInfo> _raidRankers;
    public List<ModeGuildRankInfo> _guildRankers;

    public static string GetDefaultName()
    {
        return "UILastSeasonReward";
    }

    public static UILastSeasonReward Create(RewardType rewardType)
    {
        UILastSeasonReward ui = Create<UILastSeasonReward>(GetDefaultName(), 567774, false);
        ui._rewardType = rewardType;
        ui.Open();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    protected override void SetChild()
    {
        _txtMyRank = FindChildComponent<SpriteText>(transform, "_txtMyRank");
        _txtMyScore = FindChildComponent<SpriteText>(transform, "_txtMyScore");
        _txtAttend = FindChildComponent<SpriteText>(transform, "_txtAttend");
        // The attendance text starts hidden, and only SetAttend(true) shows it.
        _txtAttend.gameObject.SetActive(false);
        _txtReward = FindChildComponent<SpriteText>(transform, "_txtReward");
        AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void SetMyInfo(ModeInfoManager.ModeType modeType, int rank, int score)
    {
        _modeType = modeType;
        // N0 adds group separators and drops decimals, so a score of 12345 reads 12,345 in an
        // English culture.
        SetRank(rank, score.ToString("N0"));
    }

    public void SetRaidMyInfo(int rank, string score)
    {
        SetRank(rank, score);
    }

    private void SetRank(int rank, string score)
    {
        _myRank = rank;
        _myScore = score;
        // The rank is formatted the same way as an integer score, but the score text is written
        // unchanged.
        _txtMyRank.Text = rank.ToString("N0");
        _txtMyScore.Text = score;
    }

    public void SetAttend(bool isAttend)
    {
        _isAttend = isAttend;
        _txtAttend.gameObject.SetActive(isAttend);
    }

    public void SetReward(SeasonReward reward)
    {
        _reward = reward;
        // Only the cash amount goes into the localized template; gold, honor, hero coin and items
        // stay only in _reward.
        _txtReward.Text = new Constants.StringReplace(LocalizationUtil.GetMent(920239207), reward._Cash.ToString("N0"))._NewText;
    }

    public void SetRaidReward(SeasonReward reward)
    {
        SetReward(reward);
    }

    /// <summary>
    /// Each row receives _modeType, so SetMyInfo should run first; otherwise rows get the enum's
    /// default value.
    /// </summary>
    public void SetRanker(List<ModeRankInfo> rankers)
    {
        _rankers = rankers;
        for (int i = 0; i < rankers.Count; ++i)
        {
            UIBtnLastSeasonReward.Create(transform, new UnityEngine.Vector3(0f, -RankerRowHeight * i, -10f), rankers[i], _modeType);
        }
    }

    public void SetRaidRanker(List<RaidRankerInfo> rankers)
    {
        _raidRankers = rankers;
    }

    public void SetGuildRanker(List<ModeGuildRankInfo> rankers)
    {
        _guildRankers = rankers;
    }

    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            Close();
        }
    }
}
