/*
 * Plain value struct that bundles a quest code, an owner type and a step, filled by a single
 * constructor.
 */
using UnityEngine;

using Constants;

public struct TempQuestInfo	//임시로 갖고 있을 퀘스트 데이터
{
	public int				_QuestCode;
	public QuestOwnerType	_OwnerType;
	public int				_Step;

	public TempQuestInfo(int questCode, QuestOwnerType ownerType, int step)
	{
		_QuestCode		= questCode;
		_OwnerType		= ownerType;
		_Step			= step;
	}
}
