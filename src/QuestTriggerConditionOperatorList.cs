using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start conditions of a quest trigger (TriggerBase conditions set on the trigger's
/// prefab). Each condition counts as met from the moment it matches until the list is reset;
/// the list is complete when all of them (And) or any of them (Or) are met.
/// </summary>
[Serializable]
public class QuestTriggerConditionOperatorList
{
	[SerializeField]
	protected List<TriggerBase> _conditionList = new List<TriggerBase>();

	[NonSerialized]
	private HashSet<int> _matchedIndexes = new HashSet<int>();

	public void StartOperators()
	{
		ResetOperatorList();
		HandleUpdate();
	}

	public void ResetOperatorList()
	{
		_matchedIndexes.Clear();
	}

	/// <summary>
	/// Checks the conditions not yet met; true when one of them matched now.
	/// </summary>
	public bool HandleUpdate()
	{
		bool isMatched = false;
		for (int i = 0; i < _conditionList.Count; i++)
		{
			if (_conditionList[i] == null || _matchedIndexes.Contains(i))
			{
				continue;
			}
			if (_conditionList[i].MatchTrigger())
			{
				_matchedIndexes.Add(i);
				isMatched = true;
			}
		}
		return isMatched;
	}

	/// <summary>
	/// An event may make a condition hold (a scene entered, a UI opened ...), so the conditions are
	/// checked again; true when one matched.
	/// </summary>
	public bool OnMessage(object sender, BaseEvent evt)
	{
		return HandleUpdate();
	}

	public bool _IsComplete(QuestTriggerOperatorType operatorType)
	{
		int count = 0;
		for (int i = 0; i < _conditionList.Count; i++)
		{
			if (_conditionList[i] != null)
			{
				count++;
			}
		}
		if (count == 0)
		{
			return true;
		}
		return (operatorType == QuestTriggerOperatorType.And) ? _matchedIndexes.Count >= count : _matchedIndexes.Count > 0;
	}
}
