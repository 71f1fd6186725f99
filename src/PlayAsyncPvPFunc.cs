/*
 * Advances a quest condition by one each time a PlayAsyncPvP event arrives while the current scene
 * is the async PvP scene. The condition is flagged complete once progress reaches its target.
 */
using System;

using UnityEngine;

/// <summary>
/// 비동기 PvP 모드
/// </summary>
public class PlayAsyncPvPFunc
	: CompleteFunctor
{
	#region Constructor

	public PlayAsyncPvPFunc(CompleteCondition parent)
	{
		_Parent = parent;
		_ReceiveEventType = CommonEventType.PlayAsyncPvP;
	}
	#endregion

	public override void InterceptEvent(BaseEvent evt)
	{
		PlayAsyncPvPEvent e = evt as PlayAsyncPvPEvent;
		if (null == e)
		{
			Debug.LogError("PlayAsyncPvPEvent Event Type miss Cast");
			return;
		}

		Interaction(e._result);
	}

	protected override void Interaction(int code)
	{
		// Completed conditions return before the scene check, so progress stops at the target.
		if (_Parent._IsCompleteCondition)	return;

		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.AsyncPvp)
			return;

		// This guard keeps progress from passing the target, so 3/3 stays at 3.
		if (_Parent._CompleteValue > _Parent._CurrentProgress)
			++_Parent._CurrentProgress;

		if (_Parent._CurrentProgress >= _Parent._CompleteValue)
			_Parent.SetCondition(1);
	}
}
