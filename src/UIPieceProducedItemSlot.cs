/*
 * Prefab root for the produced-item slot; setup only resets its local scale to one.
 */
using UnityEngine;

public class UIPieceProducedItemSlot : UIContainerRoot
{
	public static int GetPrefabPathKey ()
	{
		return 568309; 		//로드맵 기획리스트 진행이며 변경요청
	}
	
	public override void InitializeResoucre ()
	{
		this.transform.localScale = Vector3.one;
	}
}
