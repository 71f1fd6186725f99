/*
 * Wraps a trigger list and a state that moves from None to Progress to Complete. StartStep starts
 * the triggers, and updates and events reach them only during Progress.
 */
using System;
using UnityEngine;

using Constants;

public class QuestStepBase : MonoBehaviour
{
	[SerializeField]
	[HideInInspector]
	protected QuestTriggerList _questTriggerList;
	
	#region property
	public QuestStepState _StepState { get; protected set; }
	#endregion

	#region function
	public void Init()
	{
		_questTriggerList.Init(this);
	}

	/// <summary>
	/// A step starts only from None, so calling this again, or calling it on a completed step, is
	/// ignored.
	/// </summary>
	public void StartStep()
	{
		if (_StepState != QuestStepState.None) return;

		_StepState = QuestStepState.Progress;
		_questTriggerList.StartTriggers();
	}

	public void StopTriggers()
	{
		_questTriggerList.StopTriggers();
	}

	/// <summary>
	/// Add, remove and remove-all run as coroutines on this component, so the list change may
	/// finish on a later frame.
	/// </summary>
	public void AddQuestTrigger(QuestTrigger questTrigger)
	{
		StartCoroutine(_questTriggerList.AddTrigger(questTrigger));
	}

	public void RemoveQuestTrigger(QuestTrigger questTrigger)
	{
		StartCoroutine(_questTriggerList.RemoveTrigger(questTrigger));
	}

	public void RemoveQuestTriggerAll()
	{
		StartCoroutine(_questTriggerList.RemoveTriggerAll());
	}




	public void HandleUpdate()
	{
		if (_StepState != QuestStepState.Progress) return;

		_questTriggerList.HandleUpdate();
	}

	public void OnMessage(object sender, BaseEvent evt)
	{
		if (_StepState != QuestStepState.Progress) return;

		_questTriggerList.OnMessage(sender, evt);
	}

	/// <summary>
	/// Only a step in Progress can complete; the triggers are not stopped here.
	/// </summary>
	public void ComplteteStep()
	{
		if (_StepState != QuestStepState.Progress) return;

		_StepState = QuestStepState.Complete;
	}

	/// <summary>
	/// Editor context-menu helper: creates a child object with a QuestTrigger but does not add it
	/// to the trigger list.
	/// </summary>
	[ContextMenu("Create QuestTrigger")]
	public QuestTrigger CreateQuestTrigger()
	{
		var triggerObj = new GameObject();
		triggerObj.transform.parent = transform;

		var triggerComponent = triggerObj.AddComponent<QuestTrigger>();

		return triggerComponent;
	}
	#endregion
}
