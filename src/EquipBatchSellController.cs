/*
 * Sells every unequipped, sellable item of the selected grades in one request. TryBatchSell stores
 * the grade flags, asks for confirmation when any grade from index 2 upward is selected and then
 * calls BatchSell. BatchSell builds the sequence/amount list and the expected gold. CalResult
 * computes the same gold total for a preview.
 */
using System.Collections.Generic;

public class EquipBatchSellController
{
    bool[] _grades;

    /// <summary>
    /// Same threshold as batch decompose: a selected grade at this index or above triggers the
    /// confirmation popup.
    /// </summary>
    int _warningGradeIndex = 2;

    public EquipBatchSellController()
    {
    }

    //set grade value
    public void SetGrade(bool[] grades)
    {
        int result = CalResult(_grades);
    }

    public void TryBatchSell(bool[] grades)
    {
        _grades = grades;

        // With two or fewer grade flags, neither branch runs and nothing is sold.
        if (_warningGradeIndex < grades.Length)
        {
            bool isNeedConfirm = false;

            for (int i = _warningGradeIndex; i < grades.Length; ++i)
            {
                if (grades[i])
                {
                    isNeedConfirm = true;
                    break;
                }
            }

            if (isNeedConfirm)
            {
                UISystemPopUp.Show(new SystemPopupInfo(920804004, () =>
                {
                    BatchSell();
                }), false);
            }
            else
                BatchSell();
        }
    }

    /// <summary>
    /// Re-reads the items for the stored grade flags, so the confirmed callback sells the selection
    /// made in TryBatchSell.
    /// </summary>
    public void BatchSell()
    {
        List<ItemBase> itemBaseList = SingletonBase<ItemManager>.Instance.GetUnEquipListByGrade(_grades);

        int sellAmount = 0;

        List<ItemAmountInfo> itemAmountInfoList = new List<ItemAmountInfo>();
        if (itemBaseList != null && itemBaseList.Count > 0)
        {
            for (int i = 0, iCount = itemBaseList.Count; i < iCount; i++)
            {
                // Unsellable items are skipped entirely: they are neither sent nor counted in the
                // expected gold.
                if (itemBaseList[i]._ItemTableInfo.SellAble)
                {
                    ItemAmountInfo itemAmountInfo = new ItemAmountInfo(itemBaseList[i]._ItemSequence, itemBaseList[i]._Amount);
                    itemAmountInfoList.Add(itemAmountInfo);

                    // Expected gold is the sell price times the stack amount; for example, price
                    // 50 with amount 3 adds 150.
                    sellAmount += itemBaseList[i]._ItemTableInfo.SellPrice * itemBaseList[i]._Amount;
                }
            }
        }

        ProtocolManager.Instance.itemProtocol.RequestSellItems(itemAmountInfoList, sellAmount, 0,
                            (bool obj) =>
                            {
                                if (obj)
                                {
                                    UISystemFadeOutPopUp.Confirm(920804003/*일괄판매를 완료했습니다.*/);
                                }
                            }
                        );
    }

    /// <summary>
    /// Returns 0 for a null or empty list. Otherwise it uses the same sellable filter and price
    /// formula as BatchSell.
    /// </summary>
    public int CalResult(bool[] grades)
    {
        List<ItemBase> itemBaseList = SingletonBase<ItemManager>.Instance.GetUnEquipListByGrade(grades);
        if (itemBaseList != null && itemBaseList.Count > 0)
        {
            int sellAmount = 0;
            for (int i = 0, iCount = itemBaseList.Count; i < iCount; i++)
            {
                if (itemBaseList[i]._ItemTableInfo.SellAble)
                    sellAmount += itemBaseList[i]._ItemTableInfo.SellPrice * itemBaseList[i]._Amount;
            }

            return sellAmount;
        }
        return 0;
    }
}
