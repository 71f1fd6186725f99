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
	/// The callback is invoked once before the stage check, so a matching stage invokes it twice.
	/// </summary>
	public override bool MatchTrigger()
	{
		CallBack();
		if (SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode.Equals(stageCode) && SingletonGameObjectBase<StageManager>.Instance.GetCurrentAreaCode().Equals(areaCode))
		{
			CallBack();
			return true;
		}
		return false;
	}
}
