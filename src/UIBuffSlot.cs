/*
 * Prefab component for a buff slot. It supplies its path key and resets its scale to one.
 */
using UnityEngine;

public class UIBuffSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 351214;
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
