/*
 * Prefab root for a quest slot; setup only resets its local scale to one.
 */
using UnityEngine;

public class UIQuestSlot : UIContainerRoot
{
	public static int GetPrefabPathKey ()
	{
        return 351229; // 리뉴얼 후
	}
	
	public override void InitializeResoucre ()
	{
		this.transform.localScale = Vector3.one;
	}
}
