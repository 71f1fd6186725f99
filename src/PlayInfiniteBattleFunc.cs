/*
 * Counts PlayInfiniteBattle events toward a quest condition, but only while the current scene is
 * ModeInfinity. Each counted event adds one to progress, capped at the target, and reaching the
 * target marks the condition complete.
 */
using System;

using UnityEngine;

public class PlayInfiniteBattleFunc
	: CompleteFunctor
{
	#region Constructor

	public PlayInfiniteBattleFunc(CompleteCondition parent)
	{
		_Parent = parent;
		_ReceiveEventType = CommonEventType.PlayInfiniteBattle;
	}
	#endregion

	public override void InterceptEvent(BaseEvent evt)
	{
		if (_Parent._IsCompleteCondition)	return;

		PlayInfiniteBattleEvent e = evt as PlayInfiniteBattleEvent;
		if (null == e)
		{
			Debug.LogError("PlayInfiniteBattleEvent Event Type miss Cast");
			return;
		}

		Interaction(e._result);
	}

	protected override void Interaction(int code)
	{
		// The scene check sits in Interaction, after the cast has succeeded, so events raised
		// outside the infinite mode scene are dropped without a log.
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.ModeInfinity) return;

		if (_Parent._CompleteValue > _Parent._CurrentProgress)
			++_Parent._CurrentProgress;

		if (_Parent._CurrentProgress >= _Parent._CompleteValue)
			_Parent.SetCondition(1);
	}
}
