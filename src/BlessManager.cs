using System.Collections.Generic;

/// <summary>
/// Keeps the hero's blessings - the cash buffs the server informs, the fishing rod and fishing
/// EXP bonuses, and the stage blessings a stage start gives - in one BlessData, and merges the
/// blessings of one kind into the single entry the bars and the fishing show.
/// </summary>
public class BlessManager : SingletonGameObjectBase<BlessManager>
{
    protected BlessData _blessData = new BlessData();

    /// <summary>
    /// The kind of a buff code: its category, the code without its last three digits (330220001
    /// is a fishing rod). A code of no known kind is None.
    /// </summary>
    public BlessInfo.BlessType GetBlessType(int buffCode)
    {
        BlessInfo.BlessType blessType = (BlessInfo.BlessType)(buffCode / 1000);
        if (System.Enum.IsDefined(typeof(BlessInfo.BlessType), blessType))
        {
            return blessType;
        }
        return BlessInfo.BlessType.None;
    }

    /// <summary>
    /// One entry for several blessings of a kind: the highest code (the best grade) with its seq,
    /// the values added up, and the time of the one that lasts longest. Null for an empty list.
    /// </summary>
    public BlessInfo SumBlessInfo(List<BlessInfo> blessList)
    {
        if (blessList == null || blessList.Count == 0)
        {
            return null;
        }

        List<BlessInfo> sorted = new List<BlessInfo>(blessList);
        sorted.Sort(new BlessData.BlessCodeSort());

        BlessInfo sum = new BlessInfo();
        sum._BuffSeq = sorted[0]._BuffSeq;
        sum._BuffCode = sorted[0]._BuffCode;
        sum._BlessType = sorted[0]._BlessType;
        sum._StartTime = sorted[0]._StartTime;
        sum._RestTime = sorted[0]._RestTime;
        for (int i = 0; i < sorted.Count; i++)
        {
            sum._BuffValue += sorted[i]._BuffValue;
            if (sorted[i]._StartTime + sorted[i]._RestTime > sum._StartTime + sum._RestTime)
            {
                sum._StartTime = sorted[i]._StartTime;
                sum._RestTime = sorted[i]._RestTime;
            }
        }
        return sum;
    }

    /// <summary>
    /// The blessings of one kind merged into one entry; null when the hero has none of it.
    /// </summary>
    public BlessInfo GetBlessInfo(BlessInfo.BlessType blessType)
    {
        List<BlessInfo> blessList = _blessData.GetBlessList();
        blessList.RemoveAll(bless => bless._BlessType != blessType);
        return SumBlessInfo(blessList);
    }

    public void SetBlessList(List<BlessInfo> blessList)
    {
        _blessData.SetBlessList(blessList);
    }

    public List<BlessInfo> GetCashBlessList()
    {
        return _blessData.GetCashBlessList();
    }

    public void SetCashBuff(BlessInfo buffInfo)
    {
        _blessData.SetCashBuff(buffInfo);
    }

    public List<BlessInfo> GetStageBless()
    {
        return _blessData.GetStageBless();
    }

    public void SetStageBless(BlessInfo buffInfo)
    {
        _blessData.SetStageBless(buffInfo);
    }

    public void DelStageBless()
    {
        _blessData.DelStageBless();
    }

    public void UpdateBlesses(List<BlessInfo> updateBlessList)
    {
        _blessData.UpdateBlesses(updateBlessList);
    }

    public void DelBlesses(List<int> delBlessSeqList)
    {
        _blessData.DelBlesses(delBlessSeqList);
    }
}
