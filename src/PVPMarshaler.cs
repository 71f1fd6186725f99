using Nettention.Proud;

/// <summary>
/// Marshals what the PVP peers tell each other about themselves (HSPVPC2C.SystemInfo) on top of
/// P2PMarshaler: the user, the PVP record the waiting room shows, the playing info and the power.
/// </summary>
public class PVPMarshaler : P2PMarshaler
{
    public static void Write(Message msg, PVPNetManager.PVPUserInfo info)
    {
        Write(msg, info._userInfo);
        Write(msg, info._rewardInfo != null);
        if (info._rewardInfo != null)
        {
            Write(msg, info._rewardInfo._Rank);
            Write(msg, info._rewardInfo._Score);
            Write(msg, info._rewardInfo._Win);
            Write(msg, info._rewardInfo._Lose);
            Write(msg, info._rewardInfo._AllRanker);
            Write(msg, info._rewardInfo._Winning);
        }
        Write(msg, info._playingInfo._useBuffCount);
        Write(msg, info._offense);
        Write(msg, info._defense);
    }

    public static bool Read(Message msg, out PVPNetManager.PVPUserInfo info)
    {
        info = new PVPNetManager.PVPUserInfo();
        bool hasReward;
        bool ok = Read(msg, out info._userInfo) & Read(msg, out hasReward);
        if (hasReward)
        {
            int rank, score, win, lose, allRanker, winning;
            ok &= Read(msg, out rank) & Read(msg, out score) & Read(msg, out win) & Read(msg, out lose)
                & Read(msg, out allRanker) & Read(msg, out winning);
            info._rewardInfo = new PvpRewardInfo(info._userInfo._CharInfo._Sequence, rank, score, win, lose, win + lose, allRanker, winning, null);
        }
        ok &= Read(msg, out info._playingInfo._useBuffCount) & Read(msg, out info._offense) & Read(msg, out info._defense);
        return ok;
    }
}
