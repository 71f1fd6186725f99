/*
 * Holds one achievement's table code, progress and state, and keeps the progress inside a
 * ProtectedInt. IsCompare matches all three values, while the comparer sorts by table code alone.
 */
using System.Collections;
using Constants;
using System.Collections.Generic;

/// <summary>
/// 퀘스트 정보 클라이언트 저장 여부를 정하지 않음으로 이곳에 템플릿이다
///
/// 현재 위치는 임시이다
/// </summary>
public class AchievementInfo
{
    public int _tableCode;
	private ProtectedInt _progressVal = new ProtectedInt();

	public AchieveState _state = AchieveState.Progress;


    public AchievementInfo() { }
    public AchievementInfo(int tableCode) 
	{
		_tableCode = tableCode;
		// A record built from a table code alone starts as GotReward. The parameterless
		// constructor keeps the field initializer's Progress.
		_state = AchieveState.GotReward;
	}

	public int _progressValue { get { return _progressVal._Value; } set { _progressVal._Value = value; } }


	public bool IsCompare(AchievementInfo target)
	{
		return(_tableCode == target._tableCode && _progressValue == target._progressValue && _state == target._state);
	}

}





public class SortAchievementInfoClassCompare : IComparer<AchievementInfo>, IComparer
{
	public int Compare(AchievementInfo x, AchievementInfo y)
	{
		return(x._tableCode.CompareTo(y._tableCode));
	}

	public int Compare(object x, object y)
	{
		return(Compare((AchievementInfo)x, (AchievementInfo)y));
	}
}
