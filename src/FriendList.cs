/*
 * Keeps a list of FriendInfo entries looked up by character sequence. AddFriend and SetFriendList
 * keep at most one entry per sequence, replacing in place. GetList hands out sorted copies or
 * pages of the list. Sorting uses level or paragon level descending, or name ascending, and
 * GetList applies each set flag in turn, so the last applied sort decides the order. The
 * subclasses add no state except MyFriendList's _isSet flag and its UpdateList.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FriendListBase
{
    public class LevelSorter : IComparer<FriendInfo>
    {
        public int Compare(FriendInfo friendA, FriendInfo friendB)
        {
            // Negating CompareTo gives descending order, so levels 30 and 50 sort as 50 then 30.
            // List.Sort is unstable, so equal levels have no fixed order.
            return -friendA._Levels[0].CompareTo(friendB._Levels[0]);
        }
    }

    public class ParagonLevelSorter : IComparer<FriendInfo>
    {
        public int Compare(FriendInfo friendA, FriendInfo friendB)
        {
            return -friendA._Levels[1].CompareTo(friendB._Levels[1]);
        }
    }

    public class NameSorter : IComparer<FriendInfo>
    {
        public int Compare(FriendInfo friendA, FriendInfo friendB)
        {
            // Uses culture-sensitive string comparison, and a null name on friendA throws.
            return friendA._Name.CompareTo(friendB._Name);
        }
    }

    /// <summary>
    /// Values are bit flags and can be combined, e.g. 3 means Level then Name.
    /// </summary>
    public enum SortType
    {
        None = 0,
        Level = 1,
        Name = 2,
        ParagonLevel = 4,
    }

    public const int _NotExistIndex = -1;

    protected List<FriendInfo> _friendList = new List<FriendInfo>();

    public FriendListBase() { }

    public int _friendCount { get { return _friendList.Count; } }

    /// <summary>
    /// Linear scan that returns the first match, or -1.
    /// </summary>
    public int GetFriendIndex(int charSeq)
    {
        for (int i = 0; i < _friendList.Count; i++)
        {
            if (_friendList[i]._CharSeq == charSeq)
                return i;
        }

        return _NotExistIndex;
    }

    public bool IsExistFriend(int charSeq)
    {
        return GetFriendIndex(charSeq) != _NotExistIndex;
    }

    public FriendInfo GetFriend(int charSeq)
    {
        var index = GetFriendIndex(charSeq);
        if (index == _NotExistIndex)
            return null;

        return _friendList[index];
    }

    /// <summary>
    /// Exact, case-sensitive match on name; returns the first hit or null.
    /// </summary>
    public FriendInfo GetFriend(string name)
    {
        for(int i = 0; i< _friendList.Count; i++)
        {
            if (_friendList[i]._Name == name)
                return _friendList[i];
        }

        return null;
    }

    public void AddFriends(List<FriendInfo> friendInfos)
    {
        for (int i = 0; i < friendInfos.Count; i++)
        {
            AddFriend(friendInfos[i]);
        }
    }

    /// <summary>
    /// An existing entry with the same sequence is replaced at its current position, so the order
    /// of the list is kept.
    /// </summary>
    public void AddFriend(FriendInfo friendInfo)
    {
        var index = GetFriendIndex(friendInfo._CharSeq);
        if (index == _NotExistIndex)
            _friendList.Add(friendInfo);
        else
            _friendList[index] = friendInfo;
            
    }

    public void RemoveFriends(List<FriendInfo> friendInfos)
    {
        for (int i = 0; i < friendInfos.Count; i++)
        {
            RemoveFriend(friendInfos[i]._CharSeq);
        }
    }

    /// <summary>
    /// An unknown sequence is ignored.
    /// </summary>
    public void RemoveFriend(int charSeq)
    {
        var index = GetFriendIndex(charSeq);
        if (index == _NotExistIndex)
            return;

        _friendList.RemoveAt(index);
    }

    /// <summary>
    /// Goes through AddFriend, so duplicates in the input collapse into one entry: the last
    /// duplicate, at the position of the first.
    /// </summary>
    public void SetFriendList(List<FriendInfo> friendList)
    {
        _friendList.Clear();

        for (int i = 0; i < friendList.Count; i++)
        {
            AddFriend(friendList[i]);
        }
    }

    public void ClearList()
    {
        _friendList.Clear();
    }

    public List<FriendInfo> GetList(SortType sortType)
    {
        // Sorting a copy leaves the stored order untouched; the FriendInfo objects themselves are
        // shared.
        List<FriendInfo> copyFriendList = new List<FriendInfo>();
        copyFriendList.AddRange(_friendList);

        // Each set flag triggers a full re-sort, so with Level and Name both set the result ends
        // in name order.
        if ((sortType & SortType.Level) == SortType.Level)
            copyFriendList.Sort(new LevelSorter());
        if ((sortType & SortType.Name) == SortType.Name)
            copyFriendList.Sort(new NameSorter());
        if ((sortType & SortType.ParagonLevel) == SortType.ParagonLevel)
            copyFriendList.Sort(new ParagonLevelSorter());

        return copyFriendList;
    }

    public List<FriendInfo> GetList(SortType sortType, int countPerPage, int pageIndex)
    {
        var list = GetList(sortType);
        List<FriendInfo> pageList = new List<FriendInfo>();

        // For example, countPerPage 10 and pageIndex 2 gives indices 20 to 29; with 25 friends the
        // end clamps to 25, returning 20 to 24.
        int startIndex = countPerPage * pageIndex;
        int endIndex = countPerPage * pageIndex + countPerPage;

        // A page past the end, a negative page, or any page of an empty list returns null rather
        // than an empty list.
        if (startIndex < 0 || startIndex >= list.Count)
            return null;

        if (endIndex > list.Count)
            endIndex = list.Count;

        for (int i = startIndex; i < endIndex; i++)
            pageList.Add(list[i]);
        

        return pageList;
    }
}

public class MyFriendList : FriendListBase
{
    public bool _isSet = false;

    public MyFriendList() { }
    
    /// <summary>
    /// Removes the entry with the same sequence and appends the new one, moving it to the end. If
    /// no entry matches, nothing is added.
    /// </summary>
    public void UpdateList(FriendInfo targetFriend)
    {
        for (int i = _friendList.Count - 1; i >= 0; i--)
        {
            if (_friendList[i]._CharSeq == targetFriend._CharSeq)
            {
                _friendList.RemoveAt(i);
                _friendList.Add(targetFriend);
            }
        }
    }
}

public class SearchCharacterList : FriendListBase
{
    public SearchCharacterList() { }
}

public class WaitConfirmFriendList : FriendListBase
{
    public WaitConfirmFriendList() { }
}

public class RequestedFirendList : FriendListBase
{
    public RequestedFirendList() { }
}

public class OnlineGameFriendList : FriendListBase
{
    public OnlineGameFriendList() { }
}
