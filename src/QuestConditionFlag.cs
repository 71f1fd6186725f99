/*
 * Tracks progress toward one quest condition against _CompleteCount and reports changes back to
 * its owning quest. Init must bind the quest before FlagProgress or FlagReset, since both write
 * its _IsUpdate.
 */
using System;
using UnityEngine;
using Constants;


[System.Serializable]
public class QuestConditionFlag
{
	public int _CompleteCount;

	protected QuestBase _quest;

	[SerializeField]
	protected int _GuideMentCode;

	public bool _IsShowCount = true;

	#region property
	public int _CurrentProgress { get; protected set; }

	#endregion

	#region function
	public void Init(QuestBase quest)
	{
		_quest = quest;
	}

	/// <summary>
	/// Complete once progress reaches the count; a count of 0 is complete from the start.
	/// </summary>
	public bool _IsComplete
	{
		get
		{
			if (_CurrentProgress >= _CompleteCount) return true;

			return false;
		}
	}

	public string _IconPath
	{
		get
		{
			return string.Empty;
		}
	}

	public string _GuideMent
	{
		get
		{
			if(_GuideMentCode > 0)
			{
				return LocalizationUtil.GetMent(_GuideMentCode);
			}

			return null;
		}
	}

	public void InitCurrentProgress(int current)
	{
		_CurrentProgress = current;
	}
	#endregion

	#region method

	/// <summary>
	/// Does nothing once complete; otherwise adds count, which can overshoot (4 of 5 plus 3 gives
	/// 7, complete).
	/// </summary>
	public void FlagProgress(int count = 1)
	{
		if (_CurrentProgress >= _CompleteCount)
			return;

		_CurrentProgress += count;
		_quest._IsUpdate = true;

		if(_IsComplete == true && _quest._IsAutoUpdate == true)
		{
			_quest.SendUpdateProtocol();
		}

		if(string.IsNullOrEmpty(_GuideMent) == false)
		{
			var info = new QuestProgressPopupInfo(_GuideMent, _CurrentProgress, _CompleteCount);
			UIQuestProgressPopup.AddGamePopupInfo(info);
		}

		// Checked after this flag's change, so the call that finishes the last open flag reports
		// the quest to QuestManager, unless the quest is still at step 1.
		if (_quest._CurrentQuestState == QuestState.Complete)
		{
			SingletonGameObjectBase<QuestManager>.Instance.AddCurrentSceneCompleteQuest(_quest._Seq);
		}
	}

	public void FlagReset()
	{
		_CurrentProgress = 0;
		_quest._IsUpdate = true;
	}


	public void SetGuideMentCode(int mentCode)
	{
		_GuideMentCode = mentCode;
	}
	#endregion
}
