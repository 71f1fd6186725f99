using UnityEngine;

public class UICostumeClothSlot : UIContainerRoot {
	
	/// <summary>
	/// Gets the prefab path key.
	/// </summary>
	/// <returns>The prefab path key.</returns>
	public static int GetPrefabPathKey()
	{
		// Resource key used to load this slot's prefab.
		return 351208;
	}
	
	/// <summary>
	/// Ser UI data for prefab path key
	/// </summary>
	public override void InitializeResoucre()
	{
        // Pooled instances may come back with another scale, so it is reset on reuse.
        transform.localScale = Vector3.one;
	}
}
