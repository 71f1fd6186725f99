/*
 * Trigger that runs its callback and returns true only while the current scene is MyVillage; any
 * other scene returns false.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerInVillage : TriggerBase
{
	public override bool MatchTrigger()
	{
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType.Equals(SceneType.MyVillage))
		{
			CallBack();
			return true;
		}
		return false;
	}
}
