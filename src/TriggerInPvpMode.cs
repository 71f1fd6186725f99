/*
 * Trigger that runs its callback and returns true only while the current scene is PvpField; any
 * other scene returns false.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerInPvpMode : TriggerBase
{
	public override bool MatchTrigger()
	{
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType.Equals(SceneType.PvpField))
		{
			CallBack();
			return true;
		}
		return false;
	}
}
