/*
 * View component for an instant-complete item row; it supplies the pool path key and resets scale
 * to one.
 */
using UnityEngine;

public class UIStageInstantCompleteItemSlot : UIContainerRoot
{
	public static int			GetPrefabPathKey()
	{
		return 4671;
	}

	public override			void InitializeResoucre()
	{
		this.transform.localScale = Vector3.one;
	}
}
