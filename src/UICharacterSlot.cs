/*
 * Prefab component for a character slot; it supplies its prefab path key and resets its scale to
 * one when its resources initialize.
 */
using UnityEngine;

public class UICharacterSlot : UIContainerRoot
{
	#region UIContainerRoot Override Function
	public static int GetPrefabPathKey()
	{
		return 351216;
	}

	//Resource Initialize
	public override void InitializeResoucre()
	{
        this.transform.localScale = Vector3.one;
	}
    #endregion
}
