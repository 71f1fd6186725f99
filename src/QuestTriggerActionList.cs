using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a quest trigger does when its conditions are met: each action is a TriggerBase whose
/// trigger action runs (the quest step hangs its reactions on them). The list is complete once
/// it has run, until it is reset for the next repeat.
/// </summary>
[Serializable]
public class QuestTriggerActionList
{
	[SerializeField]
	protected List<TriggerBase> _actionList = new List<TriggerBase>();

	public bool _IsComplete { get; protected set; }

	public void StartTriggerAction()
	{
		if (_IsComplete)
		{
			return;
		}
		for (int i = 0; i < _actionList.Count; i++)
		{
			if (_actionList[i] != null)
			{
				_actionList[i].MatchTrigger();
			}
		}
		_IsComplete = true;
	}

	public void ResetTriggerAcion()
	{
		_IsComplete = false;
	}
}
