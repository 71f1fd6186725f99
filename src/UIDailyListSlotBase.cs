/*
 * Fills one scroll row of the daily-mission list with up to three mission buttons. The row's
 * _index picks which three entries of the sorted daily achievement list it shows. The child prefab
 * comes from and returns to the pool under its type name, and Initialize finds the three buttons
 * on the first fill and reuses them afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class UIDailyListSlotBase : UILItemChildContainerBase
{
    #region Con,Des
    public UIDailyListSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {

    }

    #endregion

    #region Variable
    /// <summary>
    /// Row number in the list; row n covers list entries 3n to 3n+2.
    /// </summary>
    public int _index;
    protected UIDailyListSlot _uiRoot;

    protected BTButton _btn;

    public List<UIBtnDailyMission> _dailyMissionList = new List<UIBtnDailyMission>();
    #endregion //Variable

    #region override method

    /// <summary>
    /// Orders achievements by ascending _tableCode, so each row gets a stable slice of the list.
    /// </summary>
    public class SortCode : IComparer<AchievementInfo>
    {
        public SortCode()
        {
        }
        public int Compare(AchievementInfo x, AchievementInfo y)
        {
            return x._tableCode.CompareTo(y._tableCode);
        }
    }
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UIDailyListSlot>();
        }
        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIDailyListSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIDailyListSlot.GetPrefabPathKey();
    }
    protected override GameObject GetChildResource()
    {
        UIDailyListSlot prefab = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIDailyListSlot).ToString()) as UIDailyListSlot;
        if (prefab == null)
        {
            return null;
        }
        return prefab.gameObject;
    }

    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }
        _uiRoot = _child.GetComponent<UIDailyListSlot>();
        _btn = UIDailyListSlot.FindChildComponent<BTButton>(_child.transform, "_btn");
    }

    /// <summary>
    /// Sorts the returned list, then takes the slice from _index*3 up to the smaller of
    /// (_index+1)*3 and the count. Example: with 7 entries and _index 2, start is 6, 9 ≥ 7 so end
    /// is 7, and one button is shown while two are hidden. Each fill re-sorts the list before
    /// slicing.
    /// </summary>
    protected override void Initialize()
    {
        List<AchievementInfo> dailyList = SingletonGameObjectBase<AchievementManager>.Instance.GetDailyAchieveList();
        dailyList.Sort(new SortCode());

        int startIndex = _index * 3;
        int endIndex = 0;

        if ((_index + 1) * 3 >= dailyList.Count)
        {
            endIndex = dailyList.Count;
        }
        else
        {
            endIndex = (_index + 1) * 3;
        }

        // On the first fill, buttons named UIBtnDailyMission1 to UIBtnDailyMission3 are found and
        // kept. Later fills reuse them. Buttons past the end of the row are hidden.
        if (this._dailyMissionList != null && this._dailyMissionList.Count == 0)
        {
            StringBuilder btnName = new StringBuilder();
            for (int i = startIndex; i < startIndex + 3; ++i)
            {
                btnName.Append("UIBtnDailyMission");
                btnName.Append(i - startIndex + 1);
                UIBtnDailyMission dailyBtn = UIDailyListSlot.FindChildComponent<UIBtnDailyMission>(_btn.transform, btnName.ToString());
                if (i < endIndex)
                {
                    dailyBtn.Setup(dailyList[i]);
                    dailyBtn.gameObject.SetActive(true);
                }
                else
                {
                    dailyBtn.gameObject.SetActive(false);
                }
                this._dailyMissionList.Add(dailyBtn);
                // Clears the builder so the next name is not appended onto this one.
                btnName.Length = 0;
            }
        }
        else
        {
            for (int i = startIndex; i < startIndex + 3; ++i)
            {
                if (i < endIndex)
                {
                    this._dailyMissionList[i - startIndex].Setup(dailyList[i]);
                    this._dailyMissionList[i - startIndex].gameObject.SetActive(true);
                }
                else
                {
                    this._dailyMissionList[i - startIndex].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Initialize reads _index to choose the row's entries. The clip rect refresh is skipped when
    /// the slot has no root.
    /// </summary>
    public void InsertItem(int index)
    {
        _index = index;
        _isInit = true;
        EnableChildObject();
        if (_uiLitemRoot != null)
        {
            _uiLitemRoot.RefreshClipedRect();
        }
    }

    /// <summary>
    /// Places three columns 410 apart around zero: index 0 gives x -410, 1 gives 0, and 2 gives
    /// 410.
    /// </summary>
    public Vector3 GetPosition(int index)
    {
        float x = -410 + (index * 410);
        float y = 0;
        return new Vector3(x, y, 0f);
    }
    #endregion
}
