using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The conditions that remove a quest trigger before it has run out: the trigger goes as soon
/// as any of them matches. Without conditions it is never removed this way.
/// </summary>
[Serializable]
public class QuestTriggerDestroyConditionOperator
{
	[SerializeField]
	protected List<TriggerBase> _conditionList = new List<TriggerBase>();

	public bool _IsComplete { get; protected set; }

	public void StartOperator()
	{
		_IsComplete = false;
		HandleUpdate();
	}

	public void HandleUpdate()
	{
		if (_IsComplete)
		{
			return;
		}
		for (int i = 0; i < _conditionList.Count; i++)
		{
			if (_conditionList[i] != null && _conditionList[i].MatchTrigger())
			{
				_IsComplete = true;
				return;
			}
		}
	}

	/// <summary>
	/// True when the event completed the destroy condition.
	/// </summary>
	public bool OnMessage(object sender, BaseEvent evt)
	{
		bool wasComplete = _IsComplete;
		HandleUpdate();
		return !wasComplete && _IsComplete;
	}
}
