/*
 * Holds one completion condition of a quest. Init reads six quest-table columns whose names end in
 * the numeric value of the ComplteConditionColumn order, so one quest row can carry several
 * conditions, and then resets progress. The counters are stored in ProtectedInt and Protectedfloat
 * fields and read and written through plain int and float properties. Functors elsewhere raise
 * _CurrentProgress and call SetCondition. CheckProgress, ForceCompleteConditionValue and
 * IgnoreCompleteConditionValue bring the completion flag and the progress count into line.
 */
using System;

using Constants;

using UnityEngine;

public class CompleteCondition
{
	//퀘스트.
	public RenewalQuest _Quest
	{
		get; protected set;
	}

	//미션의 목적.
	public QuestCompleteType _CompleteType
	{
		get; protected set;
	}

	public int _QuestTermCode
	{
		get; protected set;
	}

	//1번째 완료 코드.
	protected ProtectedInt _firstCompleteCode = new ProtectedInt(0);
	public int _FirstCompleteCode
	{
		get { return _firstCompleteCode._Value; }
		protected set { _firstCompleteCode._Value = value; }
	}

	//2번천 완료 코드.
	protected ProtectedInt _secondCompleteCode = new ProtectedInt(0);
	public int _SecondCompleteCode
	{
		get { return _secondCompleteCode._Value; }
		protected set { _secondCompleteCode._Value = value; }
	}

	//퍼센트로 표현.
	protected Protectedfloat _getItemRate = new Protectedfloat(0f);
	public float _GetItemRate
	{
		get { return _getItemRate._Value; }
		protected set { _getItemRate._Value = value; }
	}

	//퀘스트를 완료하기 위한 카운트.
	protected ProtectedInt _completeValue = new ProtectedInt(0);
	public int _CompleteValue
	{
		get { return _completeValue._Value; }
		protected set { _completeValue._Value = value; }
	}

	//조건 만족 여부.
	public bool _IsCompleteCondition
	{
		get; protected set;
	}


	//조건 현재 진행도.
	protected ProtectedInt _currentProgress = new ProtectedInt(0);
	public int _CurrentProgress
	{
		get { return _currentProgress._Value; }
		set { _currentProgress._Value = value; }
	}

	//카운트 표시 여부.
	public bool _IsShowCount
	{
		get; protected set;
	}

	public ObjectBase _TargeObject
	{
		get; set;
	}

	//안내 내용.
	public string _GuideMent
	{
		// Returns null when no term code is set (zero or negative); otherwise it returns the
		// localized text for that code.
		get { return _QuestTermCode > 0 ? LocalizationUtil.GetMent(_QuestTermCode) : null; }
	}


	public void Init(RenewalQuest quest, int questCode, ComplteConditionColumn order)
	{
		//값 읽기.
		string str = (Convert.ToInt32(order)).ToString();
		// Column names take the order's integer value as a suffix: an order whose value is 2 reads
		// quest_complete_type_2 through complete_value_2. The reads below index this array from 0
		// to 5, so its order matters.
		string[] columnNames = new string[] { "quest_complete_type_" + str, "quest_term_code_" + str
			, "first_complete_code_" + str, "second_complete_code_" + str, "get_item_rate_" + str
			, "complete_value_" + str };

		int completeValue = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, columnNames[0]);
		_CompleteType = (QuestCompleteType)completeValue;
		_QuestTermCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, columnNames[1]);
		_FirstCompleteCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, columnNames[2]);
		_SecondCompleteCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, columnNames[3]);
		_GetItemRate = Constants.GenericTable<Constants.QuestColum>.GetTable<float>(questCode, columnNames[4]);
		_CompleteValue = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, columnNames[5]);

		// Every Init resets progress and the target object, so re-initialising a condition
		// discards earlier progress. _IsCompleteCondition is not reset here.
		_CurrentProgress = 0;
		_TargeObject = null;

		// The count is hidden only for the two NPC talk and meet types. Every other type shows its
		// progress.
		if (_CompleteType != QuestCompleteType.Talking_Npc && _CompleteType != QuestCompleteType.Meeting_Npc)
		{
			_IsShowCount = true;
		}

		else
		{
			_IsShowCount = false;
		}
	}
	
	
	public void CheckProgress()
	{
		// Sets the flag once progress reaches the target and never clears it. With a
		// _CompleteValue of 0, a progress of 0 already satisfies it.
		if(_CurrentProgress >= _CompleteValue)
		{
			_IsCompleteCondition = true;
		}
	}

	
	//조건 설정.
	public void SetCondition(int progress)
	{
		// Any nonzero value marks the condition complete and zero clears it. For example,
		// SetCondition(3) gives true.
		_IsCompleteCondition = Convert.ToBoolean(progress);
	}


	public void ForceCompleteConditionValue() 
	{
		// Raises progress to the target only when the condition is already flagged complete, so
		// 2/5 becomes 5/5.
		if(_IsCompleteCondition && _CompleteValue > _CurrentProgress)
		{
			_CurrentProgress = _CompleteValue;
		}
	}


	public void IgnoreCompleteConditionValue()
	{
		// Raises progress to the target whatever the flag says, but does not set the flag itself.
		if(_CompleteValue > _CurrentProgress)
		{
			_CurrentProgress = _CompleteValue;
		}
	}
}
