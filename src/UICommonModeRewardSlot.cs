/*
 * Prefab root for a mode reward slot, giving its path key and a unit scale.
 */
using UnityEngine;

public class UICommonModeRewardSlot : UIContainerRoot
{
	public UICommonModeRewardSlot()
	{
	
	}
	public static int GetPrefabPathKey()
	{
		return 351218;
	}
	public override void InitializeResoucre()
	{
		transform.localScale = Vector3.one;
	}
}
