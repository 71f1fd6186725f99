using System.Numerics;

/// <summary>
/// The hero's raid rank: place, damage score (with its unit) and how many took part.
/// </summary>
public class RaidRankInfo
{
    private static readonly string[] ScoreUnits = new string[] { "", "K", "M", "B", "T", "Q" };

    public int _Rank;
    public long _Score;
    public string _ScoreUnit;
    public int _AllRanker;

    public RaidRankInfo(int rank, string score, int allRanker)
    {
        _Rank = rank;
        SplitScore(score, out _Score, out _ScoreUnit);
        _AllRanker = allRanker;
    }

    /// <summary>
    /// A raid score comes as a decimal string that may pass the range of a long. One that fits is
    /// shown as it is; a larger one is counted in thousands (K), millions (M) ... until it fits.
    /// </summary>
    internal static void SplitScore(string score, out long value, out string unit)
    {
        BigInteger number;
        if (string.IsNullOrEmpty(score) || !BigInteger.TryParse(score, out number))
        {
            number = BigInteger.Zero;
        }

        int unitIndex = 0;
        while (number > long.MaxValue && unitIndex < ScoreUnits.Length - 1)
        {
            number /= 1000;
            unitIndex++;
        }
        value = number > long.MaxValue ? long.MaxValue : (long)number;
        unit = ScoreUnits[unitIndex];
    }
}
