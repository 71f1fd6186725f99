/*
 * Pooled prefab root for an equipment alchemy slot; initialization resets its local scale to one.
 */
using UnityEngine;

public class UIEquipAlchemySlot : UIContainerRoot {
    #region override method
    public static int GetPrefabPathKey()
    {
        return 351220;
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
    #endregion override method
}
