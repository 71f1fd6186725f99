using System.Collections.Generic;

/// <summary>
/// The hero's blessings (cash buffs, stage buffs, fishing blessings), kept in a BlessData; tells
/// the kind of a buff code and sums blessings of one kind into one.
/// </summary>
public class BlessManager : SingletonGameObjectBase<BlessManager>
{
    private BlessData _blessData = new BlessData();

    /// <summary>
    /// The kind of the buff: the first six digits of its code, when they name a kind.
    /// </summary>
    public BlessInfo.BlessType GetBlessType(int buffCode)
    {
        int kind = buffCode / 1000;
        if (System.Enum.IsDefined(typeof(BlessInfo.BlessType), kind))
        {
            return (BlessInfo.BlessType)kind;
        }
        return BlessInfo.BlessType.None;
    }

    /// <summary>
    /// One blessing of the blessings given: the first one's code, the values added up and the
    /// longest time left; null when none is given.
    /// </summary>
    public BlessInfo SumBlessInfo(List<BlessInfo> blessList)
    {
        if (blessList == null || blessList.Count == 0)
        {
            return null;
        }

        BlessInfo sum = new BlessInfo();
        sum._BuffSeq = blessList[0]._BuffSeq;
        sum._BuffCode = blessList[0]._BuffCode;
        sum._BlessType = blessList[0]._BlessType;
        sum._StartTime = blessList[0]._StartTime;
        for (int i = 0; i < blessList.Count; i++)
        {
            sum._BuffValue += blessList[i]._BuffValue;
            if (blessList[i]._RestTime > sum._RestTime)
            {
                sum._RestTime = blessList[i]._RestTime;
            }
        }
        return sum;
    }

    /// <summary>
    /// The hero's blessings of the kind, summed into one; null when there is none.
    /// </summary>
    public BlessInfo GetBlessInfo(BlessInfo.BlessType blessType)
    {
        return SumBlessInfo(_blessData.GetBlessList().FindAll((BlessInfo bless) => bless._BlessType == blessType));
    }

    public void SetBlessList(List<BlessInfo> blessList)
    {
        _blessData.SetBlessList(blessList);
    }

    public void SetCashBuff(BlessInfo blessInfo)
    {
        _blessData.SetCashBuff(blessInfo);
    }

    public List<BlessInfo> GetCashBlessList()
    {
        return _blessData.GetCashBlessList();
    }

    public void UpdateBlesses(List<BlessInfo> blessList)
    {
        _blessData.UpdateBlesses(blessList);
    }

    public void DelBlesses(List<int> blessSeqs)
    {
        _blessData.DelBlesses(blessSeqs);
    }

    public void SetStageBless(BlessInfo blessInfo)
    {
        _blessData.SetStageBless(blessInfo);
    }

    public List<BlessInfo> GetStageBless()
    {
        return _blessData.GetStageBless();
    }

    public void DelStageBless()
    {
        _blessData.DelStageBless();
    }
}
