/*
 * View for a stage rank reward row; it supplies the pool path key and resets scale to one.
 */
using UnityEngine;

public class UIStageRankRewardSlot : UIContainerRoot
{
	public static int 			GetPrefabPathKey()
	{
		return 351233;
	}
	
	public override				void InitializeResoucre()
	{
		this.transform.localScale = Vector3.one;
	}


}
