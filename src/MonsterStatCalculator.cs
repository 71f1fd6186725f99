using UnityEngine;

/// <summary>
/// A monster's stat at its level from the three values of its stat row: value1 + value2 x
/// level ^ value3 (the form the table's growth values take elsewhere), whole for hit points.
/// </summary>
public static class MonsterStatCalculator
{
    public enum MonsterStatType
    {
        Hp,
        Def,
        Attack,
    }

    public static float GetStat(int level, float value1, float value2, float value3, MonsterStatType statType)
    {
        float stat = value1 + value2 * Mathf.Pow(level, value3);
        if (statType == MonsterStatType.Hp)
        {
            stat = Mathf.Round(stat);
        }
        return Mathf.Max(stat, 0f);
    }
}
