using System.Collections.Generic;

/// <summary>
/// The result of a boss relay run: its score, the season total with it, the bosses killed, the
/// experience and the reward pockets.
/// </summary>
public class BossRelayResult
{
    public int _Score;
    public int _TotalScore;
    public int _MonsterKillCount;
    public int _Exp;
    public List<BossRelayPocket> _Pockets;

    public BossRelayResult(int score, int totalScore, int monsterKillCount, int exp, List<BossRelayPocket> pockets)
    {
        _Score = score;
        _TotalScore = totalScore;
        _MonsterKillCount = monsterKillCount;
        _Exp = exp;
        _Pockets = pockets;
    }
}
