using System;
using UnityEngine;

[Serializable]
public class TriggerTargetDungeon : TriggerBase
{
	[SerializeField]
	public int areaCode;

	[SerializeField]
	public int stageCode;

	/// <summary>
	/// Fires the callback and reports a match only while the current stage and area are the target.
	/// </summary>
	public override bool MatchTrigger()
	{
		if (SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode.Equals(stageCode) && SingletonGameObjectBase<StageManager>.Instance.GetCurrentAreaCode().Equals(areaCode))
		{
			CallBack();
			return true;
		}
		return false;
	}
}
