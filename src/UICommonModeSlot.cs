/*
 * Prefab root for a mode slot, giving its path key and a unit scale.
 */
using UnityEngine;

public class UICommonModeSlot : UIContainerRoot
{
	public UICommonModeSlot()
	{
	
	}
	public static int GetPrefabPathKey()
	{
		return 351219;
	}
	public override void InitializeResoucre()
	{
		transform.localScale = Vector3.one;
	}
}
