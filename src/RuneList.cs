/*
 * Keeps the rune inventory in two pools: runes equipped on each page, keyed by page number, and
 * unequipped runes grouped by rank. _Sequence serves as a rune's identity, and equip and unequip
 * check it before moving a rune between the pools. Equip takes both the source rune and its placed
 * EquipRune copy. Page lists are created on demand, while unequipped lookups for an absent rank
 * return null or zero.
 */
using System.Collections.Generic;
using System.Linq;
using OBTARIX;

public class RuneList
{
    public RuneList()
    {
        _EquipRuneDic = new Dictionary<int, List<EquipRune>>();

        // Pages are numbered from 1, matching the page keys the other methods use.
        for (int page = 1; page <= RuneConstant.RuneCommonInfo._RuneMaxPage; page++)
        {
            _EquipRuneDic.Add(page, new List<EquipRune>());
        }

        _UnEquipRuneDic = new Dictionary<RuneConstant.RuneRank, List<Rune>>();
    }

    public Dictionary<int, List<EquipRune>> _EquipRuneDic { get; protected set; }
    public Dictionary<RuneConstant.RuneRank, List<Rune>> _UnEquipRuneDic { get; protected set; }

    public bool UnEquipContainsRank(RuneConstant.RuneRank rank)
    {
        return _UnEquipRuneDic.ContainsKey(rank);
    }

    public List<EquipRune> GetEquipRuneList(int currentPage)
    {
        // A missing page is created on first request, so callers get an empty list rather than a
        // missing key.
        if (!_EquipRuneDic.ContainsKey(currentPage))
        {
            _EquipRuneDic.Add(currentPage, new List<EquipRune>());
        }

        if (_EquipRuneDic.ContainsKey(currentPage))
        {
            return _EquipRuneDic[currentPage];
        }

        return null;
    }

    public bool Equip(int currentPage, Rune rune, EquipRune equipRune)
    {
        List<EquipRune> guardList = GetEquipRuneList(currentPage);

        #region 안전 확인
        // A rune whose sequence is already on this page is refused before either pool changes.
        for (int i = 0; i < guardList.Count; i++)
        {
            if (guardList[i]._Sequence == equipRune._Sequence)
            {
                return false;
            }
        }
        #endregion

        AddEquipRune(currentPage, equipRune);

        // RemoveUnEquipRune matches by reference first and then by sequence, so the passed Rune
        // need not be the same instance stored in the pool.
        RemoveUnEquipRune(rune);

        return true;
    }

    public bool UnEquip(int currentPage, EquipRune equipRune)
    {
        List<EquipRune> guardList = GetEquipRuneList(currentPage);
        #region 안전 확인
        bool isEquipped = false;
        for (int i = 0; i < guardList.Count; i++)
        {
            if (guardList[i]._Sequence == equipRune._Sequence)
            {
                isEquipped = true;
                break;
            }
        }
        if (!isEquipped)
        {
            return false;
        }
        #endregion

        // The rune returns to the unequipped pool only when its rank already has a list; otherwise
        // it just leaves the page.
        if (_UnEquipRuneDic.ContainsKey(equipRune.GetRank()))
        {
            AddUnEquipRune(equipRune);
        }

        RemoveEquipRune(currentPage, equipRune);
        return true;
    }

    public void AddEquipRune(int currentPage, EquipRune rune)
    {
        bool isContain = false;
        List<EquipRune> list = GetEquipRuneList(currentPage);

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i]._Sequence == rune._Sequence)
            {
                isContain = true;
                break;
            }
        }

        if(!isContain)
        {
            _EquipRuneDic[currentPage].Add(rune);
        }
    }

    public void RemoveEquipRune(int currentPage, EquipRune rune)
    {
        List<EquipRune> list = GetEquipRuneList(currentPage);

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i]._Sequence == rune._Sequence)
            {
                // Only the first entry with that sequence is removed.
                _EquipRuneDic[currentPage].Remove(list[i]);
                break;
            }
        }
    }

    public void AddUnEquipRune(Rune rune)
    {
        RuneConstant.RuneRank rank = rune.GetRank();

        if (!_UnEquipRuneDic.ContainsKey(rank))
        {
            _UnEquipRuneDic.Add(rank, new List<Rune>());
        }

        // List.Contains uses the rune's Equals, not its sequence, unlike the checks on equipped
        // runes.
        if (!_UnEquipRuneDic[rank].Contains(rune))
        {
            _UnEquipRuneDic[rank].Add(rune);
        }
    }

    public void EmptyUnEquipRune(RuneConstant.RuneRank rank)
    {
        if (_UnEquipRuneDic.ContainsKey(rank))
        {
            _UnEquipRuneDic.Remove(rank);
        }

        // The rank always ends up with a fresh empty list, and a list obtained earlier from
        // GetUnEquipRuneList keeps its old contents.
        _UnEquipRuneDic.Add(rank, new List<Rune>());
    }

    public void RemoveUnEquipRune(Rune rune)
    {
        RuneConstant.RuneRank rank = rune.GetRank();

        if (!_UnEquipRuneDic.ContainsKey(rank))
        {
            return;
        }

        if (_UnEquipRuneDic[rank].Contains(rune))
        {
            _UnEquipRuneDic[rank].Remove(rune);
        }
        else
        {
            // Falls back to a sequence match when a different object represents the same rune.
            List<Rune> list = _UnEquipRuneDic[rank];
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i]._Sequence == rune._Sequence)
                {
                    _UnEquipRuneDic[rank].Remove(list[i]);
                    return;
                }

            }
        }
    }

    public EquipRune GetEquipRune(int currentPage, int seq)
    {
        List<EquipRune> list = GetEquipRuneList(currentPage);

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i]._Sequence == seq)
            {
                return list[i];
            }
        }

        return null;
    }

    public int GetUnEquipRuneCount(RuneConstant.RuneRank rank)
    {
        return _UnEquipRuneDic.ContainsKey(rank) ? _UnEquipRuneDic[rank].Count : 0;
    }

    public bool IsBonus(int currentPage)
    {
        if (!_EquipRuneDic.ContainsKey(currentPage)) { return false; }

        List<EquipRune> equipRuneList = _EquipRuneDic[currentPage];

        if (equipRuneList.Count <= 0)
        {
            //no equip run list
            return false;
        }

        int equipIndexSum = 0;
        for (int i = 0; i < equipRuneList.Count; i++)
        {
            // Each equipped rune contributes the number of sockets its shape covers, as counted by
            // RuneManager.
            equipIndexSum += SingletonBase<RuneManager>.Instance.RuneIndexCount(equipRuneList[i]._ShapeType);
        }

        // The page earns the bonus only once the covered sockets reach or exceed
        // _RuneMaxSlotCount.
        if (equipIndexSum < RuneConstant.RuneCommonInfo._RuneMaxSlotCount)
        {
            return false;
        }

        return true;
    }

    public float GetBonusValueByIndex(int index)
    {
        int i = index - 1;

        // Indices start at 1: index 1 reads row 800208001 and index 2 reads row 800208002, each
        // from the value column.
        return (float)SingletonGameObjectBase<DataTable>.Instance.GetData(800208001 + i, "value");
    }

    public bool IsEmptySocket(int currentPage,List<int> indexList)
    {
        List<EquipRune> equipRuneList = GetEquipRuneList(currentPage);

        for (int i = 0; i < indexList.Count; i++)
        {
            for (int j = 0; j < equipRuneList.Count; j++)
            {
                // Socket lists are recomputed from each equipped rune's center for every requested
                // index, and a single overlap is enough to report the sockets as taken.
                List<int> socketIndexList = equipRuneList[j].GetEquipSocketIndexList();
                if (socketIndexList.Contains(indexList[i]))
                {
                    return false;
                }
            }
        }
        return true;
    }

    public List<Rune> GetUnEquipRuneList(RuneConstant.RuneRank rank)
    {
        if (_UnEquipRuneDic.ContainsKey(rank))
        {
            return _UnEquipRuneDic[rank];
        }
        return null;
    }
}
