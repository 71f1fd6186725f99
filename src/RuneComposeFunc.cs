/*
 * Counts rune compose events toward a quest condition. For each rune sequence in the event it
 * looks up the rune and checks it against the condition's first complete code (0 accepts any code)
 * and against the rank set through SetRuneCompose (All accepts any rank). The first rune that
 * matches adds one to progress and ends the scan, so one event counts at most once.
 */
using System;

using UnityEngine;

public class RuneComposeFunc
	: CompleteFunctor
{
	#region Serializable

	public enum RuneComposeRank : int { All = 0, D = 1, C = 2, B = 3, A = 4, S = 5, SS = 6, SSS = 7 }
	protected RuneComposeRank _compose;
	#endregion

	public RuneComposeFunc(CompleteCondition parent)
	{
		_Parent = parent;
		_ReceiveEventType = CommonEventType.RuneCompose;
	}

	public override void InterceptEvent(BaseEvent evt)
	{
		RuneComposeEvent e = evt as RuneComposeEvent;
		if (null == e)
		{
			Debug.LogError("RuneComposeEvent null");
			return;
		}

		if (_Parent._IsCompleteCondition)	return;

		for (int i = 0; i < e._seqList.Count; ++i)
		{
			Rune instanceData = SingletonBase<RuneManager>.Instance.GetRuneByIndex(e._seqList[i]);
			// A rune that cannot be found ends the whole scan, even if later entries would match.
			if (null == instanceData)		return;

			if (_Parent._FirstCompleteCode != 0 && _Parent._FirstCompleteCode != instanceData._Code)	continue;
			// The rune's integer rank is compared as this enum, so rank 3 matches B.
			if (_compose != RuneComposeRank.All && _compose != (RuneComposeRank)instanceData._Rank)	continue;

			Interaction(instanceData._Rank);
			return;
		}
	}

	protected override void Interaction(int code)
	{
		if(_Parent._CompleteValue > _Parent._CurrentProgress)
			++_Parent._CurrentProgress;

		if( _Parent._CurrentProgress >= _Parent._CompleteValue )
			_Parent.SetCondition(1);
		// The update callback runs on every counted event, including the one that completes the
		// condition.
		if(_UpdateFunc != null)
		_UpdateFunc();
	}

	public void SetRuneCompose(RuneComposeRank type)
	{
		this._compose = type;
	}
}
