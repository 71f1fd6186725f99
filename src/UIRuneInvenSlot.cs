using UnityEngine;

/// <summary>
/// Prefab wrapper for a rune inventory slot; the path key is what the list loader uses.
/// </summary>
public class UIRuneInvenSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 351231;
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
