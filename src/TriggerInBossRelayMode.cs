/*
 * Trigger that runs its callback and returns true only when the current scene type is
 * ModeBossRelay; otherwise it returns false and runs nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerInBossRelayMode : TriggerBase
{
	public override bool MatchTrigger()
	{
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType.Equals(SceneType.ModeBossRelay))
		{
			CallBack();
			return true;
		}
		return false;
	}
}
