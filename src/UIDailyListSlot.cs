/*
 * Pooled prefab root for a daily-mission list row; initialization resets its local scale to one.
 */
using UnityEngine;

public class UIDailyListSlot : UIContainerRoot
{
    #region override method
    public static int GetPrefabPathKey()
    {
        return 980003;
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
    #endregion override method
}
