/*
 * Tracks which socket on each page holds which EquipRune, storing the same rune under every socket
 * its shape covers. Equip either claims all of a rune's sockets or rolls back and fails; it
 * refuses sockets that are taken or still locked by the hero's heroic level. Locks are looked up
 * in the data table per page-relative socket, using RuneManager's current page. LineCheck decides
 * whether a placed shape has drifted across lines or off the page.
 */
using OBTARIX;
using System.Collections.Generic;
using System.Linq;

public class RuneSockets
{
    public RuneSockets ()
    {
        _Sockets = new Dictionary<int, Dictionary<int, EquipRune>>();
        for (int page = 1; page <= RuneConstant.RuneCommonInfo._RuneMaxPage; page++)
        {
            _Sockets.Add(page, new Dictionary<int, EquipRune>());
        }
    }

    public Dictionary<int, Dictionary<int,EquipRune>> _Sockets { get; protected set; }

    public string _LockSocketOrignData { get; protected set; }

    public bool Equip(int currentPage, EquipRune equipRune)
    {
        List<int> indexList = equipRune.GetEquipSocketIndexList();
        for (int i = 0; i < indexList.Count; i++)
        {
            // Socket indices run across pages, so subtracting (current page - 1) *
            // _RuneMaxSlotCount gives the position within the page that IsLockSocket expects. On
            // page 1 the index is unchanged. The page here comes from RuneManager, not from
            // currentPage.
            int pageIndex = indexList[i] - (SingletonBase<RuneManager>.Instance._CurrentRunePage - 1) * RuneConstant.RuneCommonInfo._RuneMaxSlotCount;

            if (IsLockSocket(pageIndex))
            {
                for (int j = 0; j < i; j++) _Sockets[currentPage].Remove(indexList[j]);
                return false;
            }

            CheckSocketTableKey(currentPage);

            // Sockets already added for this rune are rolled back if a later socket is locked
            // or taken.
            if (!_Sockets[currentPage].ContainsKey(indexList[i]))
            {
                _Sockets[currentPage].Add(indexList[i], equipRune);
            }
            else
            {
                for (int j = 0; j < i; j++) _Sockets[currentPage].Remove(indexList[j]);
                return false;
                //실패
            }
        }
        return true;
    }

    public bool UnEquip(int currentPage,EquipRune equipRune)
    {
        List<int> indexList = equipRune.GetEquipSocketIndexList();

        for (int i = 0; i < indexList.Count; i++)
        {
            CheckSocketTableKey(currentPage);

            if (_Sockets[currentPage].ContainsKey(indexList[i]))
            {
                _Sockets[currentPage].Remove(indexList[i]);
            }
            else
            {
                // Stops at the first socket not held, so sockets removed before it stay removed
                // when false is returned.
                return false;
            }
        }
        return true;
    }

    public EquipRune GetEquipedRuneSocket(int currentPage,int socketIndex)
    {
        CheckSocketTableKey(currentPage);

        if (_Sockets[currentPage].ContainsKey(socketIndex))
        {
            return _Sockets[currentPage][socketIndex];
        }
        return null;
    }

    public void RemoveEquipRune(int currentPage,EquipRune equipRune)
    {
        List<int> indexList = equipRune.GetEquipSocketIndexList();

        for (int i = 0; i < indexList.Count; i++)
        {
            // Unlike UnEquip, this ignores missing pages and sockets and removes whatever entries
            // are present.
            if(_Sockets.ContainsKey(currentPage) && _Sockets[currentPage].ContainsKey(indexList[i]))
            {
                _Sockets[currentPage].Remove(indexList[i]);
            }
        }
    }

    public bool IsEmptySocket(int currentPage, List<int> indexList)
    {
        for (int i = 0; i < indexList.Count; i++)
        {
            int pageIndex = indexList[i] - (SingletonBase<RuneManager>.Instance._CurrentRunePage - 1) * RuneConstant.RuneCommonInfo._RuneMaxSlotCount;

            // If the page has no table, no index is checked and the sockets count as empty.
            if (_Sockets.ContainsKey(currentPage))
            {
                if (_Sockets[currentPage].ContainsKey(indexList[i]))
                {
                    return false;
                }
                if (IsLockSocket(pageIndex))
                {
                    return false;
                }
            }
        }
        return true;
    }

    public bool IsEmptySocket(int currentPage, int index)
    {
        CheckSocketTableKey(currentPage);

        Dictionary<int, EquipRune> list = _Sockets[currentPage];
        bool IsEmpty = !list.ContainsKey(index);
        // IsLock holds the negation, so the result is true only for a socket that is unoccupied
        // and not locked.
        bool IsLock = !IsLockSocket(index);

        return IsEmpty && IsLock;
    }
    
    public bool IsLockSocket(int index)
    {
        // Page-relative indices above 11 are never locked; indices up to 11 are compared against
        // the table.
        if (index > 11)
        {
            return false;
        }

        // A socket is locked while the hero's heroic level is below that socket's need_lv.
        return SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[(int)ObjectInfo.InfoLevel.Heroic]._Value < GetSocketNeedLevel(index);
    }

    public int GetSocketNeedLevel(int index)
    {
        // The row id is 340000001 plus the page offset plus the index, so index 3 on page 1 reads
        // row 340000004.
        int id = 340000001 + ((SingletonBase<RuneManager>.Instance._CurrentRunePage - 1) * RuneConstant.RuneCommonInfo._RuneMaxSlotCount) + index;
        return (int)SingletonGameObjectBase<DataTable>.Instance.GetData(id, "need_lv");
    }

    public bool LineCheck(int currentPage, Rune rune, EquipRune equipRune)
    {
        List<int> runeLine = rune.GetSocketIndexLineList();
        List<int> equipRuneLine = equipRune.GetEquipSocketIndexLineList();
        List<int> equipRunesocketIndex = equipRune.GetEquipSocketIndexList();

        int index = rune.GetShapeCenterIndex();

        int runeCenterValue = runeLine[index];
        int equipRuneCenterValue = equipRuneLine[index];
        // centerDif is how many lines the placed shape sits from the rune's own layout, measured
        // at the shape center.
        int centerDif = equipRuneCenterValue - runeCenterValue;

        if (runeLine.Count != equipRuneLine.Count)
        {
            return false;
        }

        int start = 0;
        int max = 11;
        for (int i = 0; i < runeLine.Count; i++)
        {
            // Returns true, meaning the placement fails, when any socket's line breaks the offset
            // from the center or its page-relative index leaves 0 to 11; false means the shape
            // fits.
            bool isNot = runeLine[i] != equipRuneLine[i] - centerDif;

            int pageIndex = equipRunesocketIndex[i] - ((currentPage - 1) * RuneConstant.RuneCommonInfo._RuneMaxSlotCount);

            bool outOfRange = (start > pageIndex) || (max < pageIndex);
            if (isNot || outOfRange)
            {
                return true;
            }
        }
        return false;
    }

    void CheckSocketTableKey(int currentPage)
    {
        // Missing pages are created on demand, so dictionary lookups after this call do not fail
        // for an unknown page.
        if (!_Sockets.ContainsKey(currentPage))
        {
            _Sockets.Add(currentPage, new Dictionary<int, EquipRune>());
        }
    }
}
