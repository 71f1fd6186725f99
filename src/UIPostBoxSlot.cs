/*
 * Prefab root for a post box slot; setup only resets its local scale to one.
 */
using UnityEngine;

public class UIPostBoxSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
        return 351228; //리뉴얼 파일 요청
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
