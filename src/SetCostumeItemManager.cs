/*
 * Builds the sorted list of set costume items for one hero class from data table codes, and
 * separately holds item codes the caller marks as owned. SetClass rebuilds the set list on each
 * call; the owned list changes only through AddHaveSetItem and ClearHaveSetItemList.
 */
using System.Collections.Generic;
using UnityEngine;
using Constants;
using OBTARIX;


public class SetCostumeItemManager : SingletonBase<SetCostumeItemManager>
{
    private List<SetCostumeItemBase> _setItemList = new List<SetCostumeItemBase>();
    /// <summary>
    /// May hold duplicates; IsHas is a linear Contains over it.
    /// </summary>
    private List<int> _haveList = new List<int>();

    public List<SetCostumeItemBase> SetItemList
    {
        get { return _setItemList; }
    }

    public void AddHaveSetItem(int itemCode)
    {
        _haveList.Add(itemCode);
    }

    public void ClearHaveSetItemList()
    {
        _haveList.Clear();
    }

    /// <summary>
    /// Returns the live list, so caller changes alter this manager's state.
    /// </summary>
    public List<int> GetHaveList()
    {
        return _haveList;
    }

    public bool IsHas(int itemCode)
    {
        return _haveList.Contains(itemCode);
    }

    protected SetCostumeItemBase CreateSetItem(int itemCode)
    {
        SetCostumeItemBase setBase = new SetCostumeItemBase(itemCode);
        return setBase;
    }

    public void SetClass(Constants.HeroClassCode classCode)
    {
        List<int> dropList = new List<int>();
        int category1 = GameUtil.GetCategoryCode(CodeTableCategory.Costume);
        // A class with no case leaves dropList empty, so the set list ends up empty.
        switch (classCode)
        {
            case HeroClassCode.Knight:
                {
                    dropList = DataTable.Instance.GetCodes(category1, 110);
                }
                break;
            case HeroClassCode.Archer:
                {
                    dropList = DataTable.Instance.GetCodes(category1, 120);
                }
                break;
            case HeroClassCode.Wizard:
                {
                    dropList = DataTable.Instance.GetCodes(category1, 130);
                }
                break;
            case HeroClassCode.Hammerlin:
                {
                    dropList = DataTable.Instance.GetCodes(category1, 140);
                }
                break;
        }

        _setItemList.Clear();

        for (int i = 0; i < dropList.Count; i++)
        {
            _setItemList.Add(CreateSetItem(dropList[i]));
        }

        _setItemList.Sort(new CostumeItemSort());
    }

    /// <summary>
    /// Orders by SellType descending, then item code descending. Example: SellType 2 comes before
    /// 1; with equal SellType, code 5002 comes before 5001.
    /// </summary>
    private class CostumeItemSort : IComparer<SetCostumeItemBase>
    {
        public int Compare(SetCostumeItemBase x, SetCostumeItemBase y)
        {
            if (x.SellType == y.SellType)
            {
                return -x._ItemCode.CompareTo(y._ItemCode);
            }
            else
            {
                return -x.SellType.CompareTo(y.SellType);
            }
        }
    }
}
