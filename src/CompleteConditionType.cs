/*
 * Reads a quest's operator type and its party_able and auto_give values from the quest table by
 * quest code. Until Init runs, the properties hold only their defaults.
 */
using Constants;

using UnityEngine;

public class CompleteConditionType
{
	public OperatorType _OperatorType
	{
		get; protected set;
	}

	public int _PartyAble
	{
		get; protected set;
	}

	public int _AutoGive
	{
		get; protected set;
	}

	public void Init(int questCode)
	{
		int code = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, QuestColum.operator_type);
		_OperatorType = (OperatorType)code;

		_PartyAble = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.party_able);
		_AutoGive = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.auto_give);
	}
}
