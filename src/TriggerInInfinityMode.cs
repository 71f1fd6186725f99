/*
 * Trigger that runs its callback and returns true only when the current scene type is
 * ModeInfinity; otherwise it returns false and runs nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerInInfinityMode : TriggerBase
{
	public override bool MatchTrigger()
	{
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType.Equals(SceneType.ModeInfinity))
		{
			CallBack();
			return true;
		}
		return false;
	}
}
