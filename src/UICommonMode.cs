using UnityEngine;

public abstract class UICommonMode : UIContainerBase
{
    public enum RankState
    {
        League,
        Friend,
        Special,
        Guild,
        Count
    }

    public static string GetDefaultName()
    {
        return "UICommonMode";
    }

    public virtual void SetupFromModeTypeDefault()
    {
    }

    public virtual void SetupFromModeType()
    {
    }

    public abstract void GetRankList();

    public abstract void OnClickStart();

    public abstract void SetRankingRewardList();

    protected abstract void SetMyTotalScore(int score, int rank, int allranker, int win, int defeat, int winnings = 0);
}
