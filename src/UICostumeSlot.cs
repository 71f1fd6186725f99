/*
 * Pooled prefab root for a costume shop slot; initialization resets its local scale to one.
 */
using UnityEngine;

public class UICostumeSlot : UIContainerRoot
{
    #region override method
    public static int GetPrefabPathKey()
    {
        return 351207;
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
    #endregion override method
}
