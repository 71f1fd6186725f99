/*
 * Prefab component for a raid reward slot: returns a fixed path key and resets scale on init.
 */
using UnityEngine;

public class UIRaidRewardSlot : UIContainerRoot
{
	// 자동 스크립트 생성

	public static int GetPrefabPathKey()
	{
		return 4486;
	}

	public override void InitializeResoucre()
	{
		transform.localScale = Vector3.one;
	}
}
