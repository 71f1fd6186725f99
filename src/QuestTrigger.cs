/*
 * Fires an action list when its condition operators all hold, then optionally reloads and repeats.
 * It asks its parent step to remove it when a destroy condition holds or, with auto destroy on,
 * when it is complete. Conditions are checked each frame in HandleUpdate and on each event in
 * OnMessage; during reload neither path evaluates them.
 */
using System;
using Debug = UnityEngine.Debug;
using UnityEngine;



[ExecuteInEditMode]
public class QuestTrigger : MonoBehaviour
{
	[SerializeField]
	[HideInInspector]
	private int _id;

	protected QuestStepBase _parentStep;

	[SerializeField]
	protected int _RepeatCount;

	[SerializeField]
	protected float _ReloadTime;


	protected float _currentReloadTime = 0;
	protected int _currentRepeatCount = 0;

	protected bool _isReloading;


	[SerializeField]
	[HideInInspector]
	protected QuestTriggerConditionOperatorList _questTriggerCondtionOperatorList;

	[SerializeField]
	[HideInInspector]
	protected QuestTriggerActionList _questTriggerActionList;

	[SerializeField]
	[HideInInspector]
	protected QuestTriggerParametersList _questTriggerTargetList;

	[HideInInspector]
	[SerializeField]
	protected QuestTriggerDestroyConditionOperator _questTriggerDestroyConditionOperatorList;


	public bool _IsAutoDestroy = true;
	#region property
	public int _ID 
	{ 
		get
		{
			return _id;
		}
	}
	
	public bool _IsStarted { get; protected set; }

	/// <summary>
	/// A negative _RepeatCount means unlimited. With 2, the first run reloads and the counter
	/// becomes 1 with a reset, and the second run leaves the counter at 2 with no reset. Both 0 and
	/// 1 allow a single run.
	/// </summary>
	public bool _IsAbleRepeat
	{
		get
		{
			if (_RepeatCount < 0) return true;
			if (_currentRepeatCount < _RepeatCount) return true;

			return false;
		}
	}

	public bool _IsComplete 
	{
		get
		{
			if (_questTriggerActionList._IsComplete == true && _IsAbleRepeat == false) return true;

			return false;
		}
	}
	#endregion


	#region function
	public void Init()
	{

	}

	/// <summary>
	/// Runs once per start: checks start conditions at once, starts the destroy operator, sends
	/// itself a StartQuestTriggerEvent and runs one update.
	/// </summary>
	public void StartTrigger(QuestStepBase parentStep)
	{
		if (this._IsStarted) return;

		this._IsStarted = true;
		this._parentStep = parentStep;

		_questTriggerCondtionOperatorList.StartOperators();

		/// 항상 체크하지 않아도 되는 스타트 조건충족에 대한 체크
		if (_questTriggerCondtionOperatorList._IsComplete(QuestTriggerOperatorType.And) == true)
		{
			_questTriggerActionList.StartTriggerAction();
		}

		_questTriggerDestroyConditionOperatorList.StartOperator();
		var startParam = new StartQuestTriggerEvent();
		OnMessage(this, startParam);

		HandleUpdate();
	}

	/// <summary>
	/// Only clears the started flag; counters and reload state are kept for a later StartTrigger.
	/// </summary>
	public void StopTrigger()
	{
		if (!this._IsStarted) return;

		this._IsStarted = false;
	}

	public void HandleUpdate()
	{
		if (!_IsStarted) return;

		// The destroy check runs before and after the condition pass, so a trigger completed in
		// this call can be removed in the same call.
		UpdateQuestTriggerDestroyCondition();
		if (_IsComplete) return;

		UpdateReloadTime();

		// QuestTrigger Action Condition.
		if (!_isReloading)
		{
			UpdateQuestTriggerCondition();
		}

		// QuestTrigger Destroy Condition.
		UpdateQuestTriggerDestroyCondition();
	}

	void UpdateQuestTriggerCondition()
	{
		_questTriggerCondtionOperatorList.HandleUpdate();
		if (_questTriggerCondtionOperatorList._IsComplete(QuestTriggerOperatorType.And)== true)
		{
			_questTriggerActionList.StartTriggerAction();
			StartReload();
		}
	}

	void UpdateQuestTriggerDestroyCondition()
	{
		if (_IsComplete && _IsAutoDestroy && !_IsAbleRepeat)
		{
			this._parentStep.RemoveQuestTrigger(this);
			return;
		}

		_questTriggerDestroyConditionOperatorList.HandleUpdate();
		if (_questTriggerDestroyConditionOperatorList._IsComplete == true)
		{
			_parentStep.RemoveQuestTrigger(this);
		}
	}

	void StartReload()
	{
		if (_IsAbleRepeat == false) return;

		_currentReloadTime = 0f;

		// A reload time of 0 finishes the reload at once, so the next check can fire again.
		if (_ReloadTime == 0)
		{
			CompleteReload();
		}
		else
		{
			_isReloading = true;
		}
	}

	void StopReload()
	{
		_currentReloadTime = 0f;
		_isReloading = false;
	}

	void CompleteReload()
	{
		StopReload();

		// Conditions and actions reset only if another repeat is left; otherwise the action list
		// stays complete.
		_currentRepeatCount++;
		if(_IsAbleRepeat)
		{
			_questTriggerCondtionOperatorList.ResetOperatorList();
			_questTriggerActionList.ResetTriggerAcion();
		}
	}

	void UpdateReloadTime()
	{
		if (!_isReloading) return;

		if (!_IsAbleRepeat)
		{
			StopReload();
			return;
		}

		// Time is compared before it is added, so with a reload time of 1 and frames of 0.4 the
		// reload ends on the fourth update.
		if (_currentReloadTime >= _ReloadTime)
		{
			CompleteReload();
		}
		else
		{
			_currentReloadTime += Time.deltaTime;
		}
	}

	public void OnMessage(object sender, BaseEvent evt)
	{
		// Events arriving during reload are dropped, destroy-condition events included.
		if (!this._IsStarted || _IsComplete || _isReloading) return;

		// Result = true when QuestTriggerAction Condition Operator OnMessage event string is match.
		var result = this._questTriggerCondtionOperatorList.OnMessage(sender, evt);
		if (result && this._questTriggerCondtionOperatorList._IsComplete(QuestTriggerOperatorType.And))
		{
			this._questTriggerActionList.StartTriggerAction();
			StartReload();
		}

		result = this._questTriggerDestroyConditionOperatorList.OnMessage(sender, evt);
		if (result && this._questTriggerDestroyConditionOperatorList._IsComplete)
		{
			this._parentStep.RemoveQuestTrigger(this);
		}
	}
	#endregion
}
