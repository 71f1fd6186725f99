/// <summary>
/// The hero's boss relay season in one league: place, points and how many took part.
/// </summary>
public class RelayRewardInfo : ModeRewardInfo
{
    public int _LeagueType;
    public int _Rank;
    public int _Point;
    public int _AllRanker;
    public ModeGuildRewardInfo _GuildRewardInfo;

    public RelayRewardInfo(int leagueType, int rank, int point, int allRanker, ModeGuildRewardInfo guildRewardInfo)
    {
        _LeagueType = leagueType;
        _Rank = rank;
        _Point = point;
        _AllRanker = allRanker;
        _GuildRewardInfo = guildRewardInfo;
    }
}
