/*
 * Decomposes every unequipped item of the selected grades in one request. The caller passes one
 * flag per grade, GradeCount of them in total. GetResultPowders previews the powder totals,
 * TryBatchDecompose asks for confirmation when a higher grade is selected, and BatchDecompose
 * sends the list. The flags are stored in _grades so that the confirmed callback decomposes the
 * same selection.
 */
using System.Collections.Generic;

public class EquipBatchDecomposeController
{
    public const int GradeCount = 4;

    bool[] _grades;

    /// <summary>
    /// Grades at this index or above need confirmation; with four grades, selecting index 2 or 3
    /// shows the popup.
    /// </summary>
    int _warningGradeIndex = 2;

    public EquipBatchDecomposeController()
    {
    }

    public int[] GetResultPowders(bool[] grades)
    {
        _grades = grades;

        // Sums powder types 0 and 1 with one GetPowder call per item. Example: items giving (3,1)
        // and (2,0) produce [5,1].
        int powderCount = 2;
        int[] result = new int[powderCount];

        List<ItemBase> itemBaseList = SingletonBase<ItemManager>.Instance.GetUnEquipListByGrade(_grades);
        if (itemBaseList != null && itemBaseList.Count > 0)
        {
            for (int i = 0, iCount = itemBaseList.Count; i < iCount; i++)
            {
                for (int j = 0; j < powderCount; ++j)
                    result[j] += itemBaseList[i]._ItemTableInfo.GetPowder((Constants.Powder)j);
            }
        }

        return result;
    }
    public void TryBatchDecompose(bool[] grades)
    {
        _grades = grades;

        // With two or fewer grade flags, neither branch runs and nothing is decomposed.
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
                UISystemPopUp.Show(new SystemPopupInfo(920809001, () =>
                {
                    BatchDecompose();
                }), false);
            }
            else
                BatchDecompose();
        }
    }
    public void BatchDecompose()
    {
        // The item list is read again at send time rather than reusing the preview's list.
        List<ItemBase> itemBaseList = SingletonBase<ItemManager>.Instance.GetUnEquipListByGrade(_grades);
        if (itemBaseList == null) return;

        int powderAmount = 0;
        List<ItemAmountInfo> itemAmountInfoList = new List<ItemAmountInfo>();

        if (itemBaseList != null && itemBaseList.Count > 0)
        {
            for (int i = 0, iCount = itemBaseList.Count; i < iCount; i++)
            {
                //아이템 분해시 필요 정보 패킷전송은 단일 분해시에 사용하는 것을 이용함.
                ItemAmountInfo itemAmountInfo = new ItemAmountInfo(itemBaseList[i]._ItemSequence, itemBaseList[i]._Amount);
                itemAmountInfoList.Add(itemAmountInfo);

                // Expected powder is the per-item Powder times the stack amount; for example,
                // Powder 4 on a stack of 3 adds 12.
                powderAmount += itemBaseList[i]._ItemTableInfo.Powder * itemBaseList[i]._Amount;
            }
        }

        // The batch UI is closed before sending, and the callback shows the completion popup only
        // on success.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIEquipBatchDecompose.GetDefaultName());
        ProtocolManager.Instance.itemProtocol.RequestDecomposeItem(itemAmountInfoList, powderAmount,
                            (bool obj) =>
                            {
                                if (obj)
                                {
                                    UISystemFadeOutPopUp.Confirm(920809002/*분해가 완료되었습니다.*/);
                                }
                            }
                        );
    }
}
