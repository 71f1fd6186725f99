/// <summary>
/// The hero's infinity tower season: place, points (the score) and how many took part, with the
/// guild's reward standing when there is one.
/// </summary>
public class InfinityRewardInfo : ModeRewardInfo
{
    public ModeGuildRewardInfo _GuildRewardInfo;

    public InfinityRewardInfo(int rank, int point, int allRanker, ModeGuildRewardInfo guildRewardInfo = null) : base(rank, point, allRanker)
    {
        _GuildRewardInfo = guildRewardInfo;
    }
}
