using UnityEngine;

/// <summary>
/// Prefab wrapper for a boss-raid ranker slot; the path key is what the list loader uses.
/// </summary>
public class UIBossRaidSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 4280;
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
