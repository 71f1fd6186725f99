/*
 * Counts PlaySyncPvP events toward a quest condition with no scene check. Each event adds one to
 * progress up to the target, and reaching the target marks the condition complete.
 */
using System;

using UnityEngine;

public class PlaySyncPvPFunc
	: CompleteFunctor
{
	#region Constructor

	public PlaySyncPvPFunc(CompleteCondition parent)
	{
		_Parent = parent;
		_ReceiveEventType = CommonEventType.PlaySyncPvP;
	}
	#endregion

	public override void InterceptEvent(BaseEvent evt)
	{
		if (_Parent._IsCompleteCondition)	return;

		PlaySyncPvPEvent e = evt as PlaySyncPvPEvent;
		if (null == e)
		{
			Debug.LogError("PlaySyncPvPEvent  Event Type miss Cast");
			return;
		}

		// No field of the event is read, so each event counts once.
		Interaction(1);
	}

	protected override void Interaction(int code)
	{
		if (_Parent._CompleteValue > _Parent._CurrentProgress)
			++_Parent._CurrentProgress;

		if (_Parent._CurrentProgress >= _Parent._CompleteValue)
			_Parent.SetCondition(1);
	}
}
