/*
 * Trigger that runs its callback and returns true only while the current scene is Square; any
 * other scene returns false.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerInSquare : TriggerBase
{
	public override bool MatchTrigger()
	{
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType.Equals(SceneType.Square))
		{
			CallBack();
			return true;
		}
		return false;
	}
}
