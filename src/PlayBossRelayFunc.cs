/*
 * Counts PlayBossRelay events toward a quest condition. Each event of the right type adds one to
 * progress until the target is reached, and then the condition is marked complete. No scene check
 * is made.
 */
using System;

using UnityEngine;

public class PlayBossRelayFunc
	: CompleteFunctor
{
	#region Constructor
	public PlayBossRelayFunc(CompleteCondition parent)
	{
		_Parent = parent;
		_ReceiveEventType = CommonEventType.PlayBossRelay;
	}
	#endregion

	public override void InterceptEvent(BaseEvent evt)
	{
		// The completion check comes before the cast, so once the condition is done a wrong event
		// type is no longer logged.
		if (_Parent._IsCompleteCondition)	return;

		PlayBossRelayEvent e = evt as PlayBossRelayEvent;
		if (null == e)
		{
			Debug.LogError("PlayBossRelayEvent  Event Type miss Cast");
			return;
		}

		Interaction(Convert.ToInt32(e._complete));
	}

	protected override void Interaction(int code)
	{
		if (_Parent._CompleteValue > _Parent._CurrentProgress)
			++_Parent._CurrentProgress;

		if (_Parent._CurrentProgress >= _Parent._CompleteValue)
			_Parent.SetCondition(1);
	}
}
