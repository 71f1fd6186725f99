/*
 * View for a VIP slot; it supplies the pool path key and resets scale to one.
 */
using UnityEngine;

public class UIVipSlot : UIContainerRoot
{
	public static int 			GetPrefabPathKey()
	{
		return 351234;
	}
	
	public override				void InitializeResoucre()
	{
		this.transform.localScale = Vector3.one;
	}
}
