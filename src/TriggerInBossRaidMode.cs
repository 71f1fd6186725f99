/*
 * Trigger that matches while the current scene is BossRaid, running its callback before it returns
 * true; in any other scene it returns false without calling it.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerInBossRaidMode : TriggerBase
{
	public override bool MatchTrigger()
	{
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType.Equals(SceneType.BossRaid))
		{
			CallBack();
			return true;
		}
		return false;
	}
}
