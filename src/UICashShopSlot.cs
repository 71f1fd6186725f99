/*
 * A UI container for a shop slot prefab, with a fixed prefab key and a unit scale reset on
 * initialisation.
 */
using UnityEngine;

public class UICashShopSlot : UIContainerRoot
{
    public UICashShopSlot()
    {
    }

    public static int GetPrefabPathKey()
    {
        return 351215;
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
