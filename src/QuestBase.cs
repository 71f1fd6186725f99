/*
 * Base for quest objects: holds identity, condition flags, an ordered list of steps and an
 * optional global step, and routes work to them. StartQuest creates the update timer and starts
 * the global step and the current step. OnMessage and HandleUpdate then pass events and frames
 * only to the global step and the current step. Both sit behind the virtual IsAbleOperate, which
 * returns false here, so nothing flows unless a subclass overrides it.
 */
using UnityEngine;

using Constants;

public class QuestBase : MonoBehaviour
{
	public enum ManagerType
	{
		Quest,
		Assignment,
		QuestEx,

		None
	}

	public const int MaxFlagCount = 3;


	protected Constants.ProtectedInt _seq;
	protected Constants.ProtectedInt _code;

	public QuestConditionFlag[] _QuestConditionFlag;

	[HideInInspector]
	[SerializeField]
	protected QuestStep[] _questStepList;

	[SerializeField]
	[HideInInspector]
	protected QuestGlobalStep _questGlobalStep;

	protected bool _isReward = false;

	[HideInInspector]
	public bool _IsUpdate = false;

	protected TimedUpdater _sendUpdateProtocolTimer;

	public bool _IsAutoUpdate = true;

	#region property
	public int _Seq
	{
		get
		{
			return this._seq._Value;
		}
	}

	public int _Code
	{
		get
		{
			return this._code._Value;
		}
	}

	public int _CurrentStep { get; protected set; }

	/// <summary>
	/// _CurrentStep counts from 1; step 0 gives index -1, which the bounds checks treat as no
	/// current step.
	/// </summary>
	protected int _CurrentStepIndex
	{
		get { return _CurrentStep - 1; }
	}

	public virtual QuestState _CurrentQuestState { get; set; }

	public bool _IsAbleParty { get; protected set; }

	public bool _IsOperateAble { get; protected set; }
	#endregion


	#region function

	/// <summary>
	/// Every flag is bound to this quest; only the first three get a progress value, and flags past
	/// them keep their own.
	/// </summary>
	protected void InitQuestConditionFlag(int flag1Progress, int flag2Progress, int flag3Progress)
	{
		int[] progressSortArray = new int[MaxFlagCount];
		progressSortArray[0] = flag1Progress;
		progressSortArray[1] = flag2Progress;
		progressSortArray[2] = flag3Progress;

		for (int i = 0; i < _QuestConditionFlag.Length; i++)
		{
			_QuestConditionFlag[i].Init(this);

            if (i < progressSortArray.Length)
            {
                _QuestConditionFlag[i].InitCurrentProgress(progressSortArray[i]);
            }
		}
	}

	protected void InitStep(int step)
	{
		_CurrentStep = step;

		for (int i = 0; i < _questStepList.Length; i++)
		{
			_questStepList[i].Init();
		}

		if (_questGlobalStep != null)
		{
			_questGlobalStep.Init();
		}
	}

	/// <summary>
	/// With auto update off the timer gets no callback. InitStep must run first, since this reads
	/// _CurrentStep and the step list.
	/// </summary>
	public void StartQuest()
	{
		if (_IsOperateAble == false) return;

		if (_IsAutoUpdate)
		{
			_sendUpdateProtocolTimer = new TimedUpdater(1f, SendUpdateProtocol);
		}
		else
		{
			_sendUpdateProtocolTimer = new TimedUpdater(1f, null);
		}

		if (_questGlobalStep != null)
		{
			_questGlobalStep.StartStep();
		}

		if (_CurrentStepIndex >= 0 && _questStepList.Length > _CurrentStepIndex)
		{
			_questStepList[_CurrentStepIndex].StartStep();
		}

		RemoveOldStepTrigger();
	}

	public void OnMessage(object sender, BaseEvent evt)
	{
		if (IsAbleOperate() == false) return;

		if (_questGlobalStep != null)
		{
			_questGlobalStep.OnMessage(sender, evt);
		}

		if (_CurrentStepIndex >= 0 && _CurrentStepIndex < _questStepList.Length)
		{
			_questStepList[_CurrentStepIndex].OnMessage(sender, evt);
		}
	}

	protected virtual bool IsAbleOperate()
	{
		return false;
	}

	/// <summary>
	/// With three steps at step 1, step 1 completes, step 2 starts, step 1's triggers are removed
	/// and an update is marked. From step 3 the count becomes 4 and it returns without marking an
	/// update.
	/// </summary>
	public void ProgressStep(int delta = 1)
	{
		if (IsAbleProgressStep() == false) return;

		if (_CurrentStepIndex >= 0 && _CurrentStepIndex < _questStepList.Length)
		{
			_questStepList[_CurrentStepIndex].ComplteteStep();
		}

		_CurrentStep += delta;
		if (_CurrentStep > _questStepList.Length)
		{
			return;
		}

		_questStepList[_CurrentStepIndex].StartStep();
		RemoveOldStepTrigger();
		_IsUpdate = true;
	}

	protected virtual bool IsAbleProgressStep()
	{
		return false;
	}

	public void HandleUpdate()
	{
		if (IsAbleOperate() == false) return;

		if (_questGlobalStep != null)
		{
			_questGlobalStep.HandleUpdate();
		}

		// An out of range step also skips the timer below, and the timer advances only outside the
		// Field scene.
		if (_CurrentStepIndex < 0 || _CurrentStepIndex >= _questStepList.Length) return;

		_questStepList[_CurrentStepIndex].HandleUpdate();

		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.Field
			&& _sendUpdateProtocolTimer != null)
		{
			_sendUpdateProtocolTimer.Update();
		}
	}

	/// <summary>
	/// Steps before the current one lose all triggers; at step 3 that is indices 0 and 1.
	/// </summary>
	protected void RemoveOldStepTrigger()
	{
		for (var i = 0 ; i < _CurrentStepIndex ; i++)
		{
			_questStepList[i].RemoveQuestTriggerAll();

		}
	}

	public virtual void SendUpdateProtocol()
	{
		// do nothing
	}


	/// <summary>
	/// No bounds check here: the current step index must be within the step list.
	/// </summary>
	public void StopCurrentStepTrigger()
	{
		_questStepList[_CurrentStepIndex].StopTriggers();
	}
	#endregion
}
