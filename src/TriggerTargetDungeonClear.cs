/*
 * Trigger that matches once the clear record for stageCode shows at least stageClearCount clears
 * and the stage maps to a positive area code; the areaCode field is not compared. With
 * stageClearCount 3, a Clear of 3 or more matches.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerTargetDungeonClear : TriggerBase
{
	[SerializeField]
	public int areaCode;

	[SerializeField]
	public int stageCode;

	[SerializeField]
	public int stageClearCount;

	public override bool MatchTrigger()
	{
		StageInfo stageInfo = SingletonGameObjectBase<StageManager>.Instance.FindStageClearInfo(stageCode);
		if (stageInfo != null && SingletonGameObjectBase<StageManager>.Instance.GetAreaCode(stageCode) > 0 && stageInfo.Clear >= stageClearCount)
		{
			CallBack();
			return true;
		}
		return false;
	}
}
