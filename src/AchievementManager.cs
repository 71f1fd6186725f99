/*
 * Keeps the client's copy of the player's achievements and daily missions, and turns gameplay
 * events into achievement requests sent through ProtocolManager's achievementProtocol. Server rows
 * arrive through SetAchieves, InitDailyAchieves and UpdateDailyAchieve and are split into an
 * in-progress dictionary keyed by the six-digit prefix of each table code, a list of completed
 * entries awaiting reward, a list of rewarded codes, and a separate daily dictionary. The gameplay
 * hooks (stage clear, monster kills, level unlocks, potion use) compute new progress, cap it at
 * complete_value and send a request without changing the stored entry. Local state moves only
 * through UpdateAchieve, CompleteAchieve and RewardAchieve. The display and alert queries filter
 * these collections by the category digits and the use_able column, and the daily defaults are
 * built lazily before daily lookups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Constants;
using Shared;
using OBTARIX;

public class AchievementManager : SingletonGameObjectBase<AchievementManager>
{
	/// <summary>
	/// Achievements in progress, keyed by the six-digit prefix of their nine-digit table code, so
	/// there is one entry per key; the update methods cast AchieveType values directly to these
	/// keys.
	/// </summary>
	protected Dictionary<int, AchievementInfo> _achievementList = new Dictionary<int, AchievementInfo>();
	/// <summary>
	/// Completed achievements whose reward has not been taken yet; RewardAchieve moves entries from
	/// here into _gotRewardAchieveList, and the alert methods count this list.
	/// </summary>
	protected List<AchievementInfo> _achievementCompleteList = new List<AchievementInfo>();
	/// <summary>
	/// Full table codes of achievements whose reward was taken; isCompleteAchieve checks this list
	/// first, so the create paths skip a rewarded code.
	/// </summary>
	protected List<int> _gotRewardAchieveList = new List<int> ();

	/// <summary>
	/// Daily missions, keyed the same way as _achievementList; MakeDefaultDailyAchieves fills it
	/// with defaults and server rows then overwrite entries.
	/// </summary>
	protected Dictionary<int, AchievementInfo> _dailyAchievementList = new Dictionary<int, AchievementInfo>();

	/// <summary>
	/// Read here only by CheckRequestFirstAchieve, where a value above zero stops the
	/// first-achievement batch from being created.
	/// </summary>
	public int _Score;

	/// <summary>
	/// Debounce period in seconds for the reserved potion update; Update counts checkDelay down
	/// from it.
	/// </summary>
	private float UpdateDelay = 4.0f;
	private float checkDelay = 4.0f;
	/// <summary>
	/// Potion uses gathered by ReserveUpdateUsePotion and sent as one additive update once the
	/// countdown runs out.
	/// </summary>
	private int reserveUsePotionCount = 0;

	public AchievementManager()
	{

	}

	/// <summary>
	/// Returns the live list, not a copy; the setter is empty, so assignments to the property are
	/// ignored.
	/// </summary>
	public List<int> _GotRewardAchieveList
	{
		get { return _gotRewardAchieveList; }
		private set {}
	}

	// 데이터 테이블의 코드를 이용해서, 리스트 기본키를 이용하여 데이터를 얻기 위해 키로 변환
	private int MakeKeyByTableCode(int code)
	{
		// For example, 521003001 becomes "521003001", its first six characters "521003", and key
		// 521003. A code with fewer than six digits makes Substring throw
		// ArgumentOutOfRangeException.
		string str = code.ToString();

		str = str.Substring(0, 6);
		return System.Convert.ToInt32(str);
	}

	/// <summary>
	/// Takes the first three digits of a code or key and subtracts 520 to get a category number, so
	/// 523010001 or 523010 both give 523 - 520 = 3; callers compare this with the int value of
	/// AchieveCategoryType or DailyMissionPage.
	/// </summary>
	private int MakeCategoryTypeByKey(int key)
	{
		string str = key.ToString();

		str = str.Substring(0, 3);

		int category = System.Convert.ToInt32(str) - 520;
		
		return category;
	}
		
	/// <summary>
	/// Routes one server row. Progress rows go into _achievementList, where the first row for a key
	/// wins and later ones are dropped; every other state goes into _achievementCompleteList unless
	/// the code is already complete or rewarded.
	/// </summary>
	private void Add(int achieveCode, int progressValue, AchieveState state)
	{
		AchievementInfo info = new AchievementInfo();

		info._tableCode = achieveCode;
		info._progressValue = progressValue;
		info._state = state;

		// Scales the code down by a thousand in float math and truncates it, which drops the last
		// three digits: 521003001 gives 521003, the same key MakeKeyByTableCode returns.
		int key = (int)(info._tableCode * 0.001f);

		if(info._state == AchieveState.Progress)
		{
			if(!_achievementList.ContainsKey(key))
				_achievementList.Add(key, info);
		}
		else
		{
			if(!isCompleteAchieve(info._tableCode))
				_achievementCompleteList.Add(info);
		}
	}

	/// <summary>
	/// Empties only the rewarded codes; the in-progress and completed collections stay as they are.
	/// </summary>
	public void ClearGotRewardAchieveList()
	{
		if(_gotRewardAchieveList != null)
			_gotRewardAchieveList.Clear();
	}

	/// <summary>
	/// Duplicates are ignored, so each code is recorded at most once.
	/// </summary>
	public void AddGotRewardAchieve(int achieveCode)
	{
		if(!_gotRewardAchieveList.Contains(achieveCode))
			_gotRewardAchieveList.Add(achieveCode);
	}

	// 업적 리스트에 해당 코드의 업적이 존재하는지 체크 후 데이터 반환
	public AchievementInfo GetAchieve(int achieveCode)
	{
		// The lookup goes by six-digit key, so any code with that prefix finds the same entry.
		// Only in-progress achievements are found; a completed one returns null.
		int key = MakeKeyByTableCode(achieveCode);
		if(_achievementList.ContainsKey(key))
			return _achievementList[key];

		return null;
	}

	// 진행중이거나 완료된 업적 리스트(모든 퀘스트)
	public void RequestAllAchieveList(System.Action afterAction = null)
	{
		// All three collections are cleared before the request, so the server's answer rebuilds
		// them from empty instead of merging into old entries that Add would otherwise keep,
		// because the first entry per key wins.
		_achievementList.Clear();
		_achievementCompleteList.Clear();
		_gotRewardAchieveList.Clear();

		// afterAction runs whatever the bool result is, including for a failed request.
		ProtocolManager.Instance.achievementProtocol.RequestInfromAchieves((bool res) => {
			if(afterAction != null)
				afterAction();
		});
	}

	//첫 업적 로딩시
	public void CheckRequestFirstAchieve()
	{
		// 모든 업적 리스트를 서버로부터 정보를 받는 시점
		// 업적 리스트에 데이터가 아무것도 없을때(최초 로그인시)
		// 데이터 가이드 돌기 전에 실행 되기 때문에 분기 할 수 없다.

		int achieveListCount = SingletonGameObjectBase<AchievementManager>.Instance.GetAchievementCount();
		int completeListCount = SingletonGameObjectBase<AchievementManager>.Instance.GetCompleteCount();

		// Runs only for a fresh account, with no score and both lists empty. A negative score is
		// set to 0 before the batch is requested.
		if(_Score <= 0 && achieveListCount + completeListCount <= 0)
		{
			_Score = 0;
			CreateFirstAchieve();
		}
	}

	// 해당 타입의 업적 리스트
	public List<AchievementInfo> GetAchieveList(AchieveCategoryType type, List<AchievementInfo> achieveList)
	{
		// Keeps the items whose category matches type and whose use_able column is USE_OK, then
		// sorts them with SortAchievementInfoClassCompare when there are at least two.
		List<AchievementInfo> targetList = new List<AchievementInfo>();

		foreach(AchievementInfo item in achieveList)
		{
			bool isEqual = false;

			int key = MakeCategoryTypeByKey(item._tableCode);
			if(key == (int)type)
				isEqual = true;

			if(isEqual && GenericTable<AchieveColum>.GetTable<int>(item._tableCode, AchieveColum.use_able) == (int)DB_USE_TYPE.USE_OK)
				targetList.Add(item);
		}

		if(targetList.Count > 1)
			targetList.Sort(new SortAchievementInfoClassCompare());
		
		return targetList;
	}
	/// <summary>
	/// Builds new AchievementInfo objects from the rewarded codes, because only codes are stored
	/// for them; they are filtered and sorted the same way as in the list overload.
	/// </summary>
	public List<AchievementInfo> GetGotRewardList(AchieveCategoryType type, List<int> gotRewardList)
	{
		List<AchievementInfo> targetList = new List<AchievementInfo>();
		
		for(int i=0; i<gotRewardList.Count; i++)
		{
			bool isEqual = false;

			int key = MakeCategoryTypeByKey(gotRewardList[i]);
			if(key == (int)type)
				isEqual = true;

			if(isEqual && GenericTable<AchieveColum>.GetTable<int>(gotRewardList[i], AchieveColum.use_able) == (int)DB_USE_TYPE.USE_OK)
				targetList.Add(new AchievementInfo(gotRewardList[i]));
		}
		
		if(targetList.Count > 1)
			targetList.Sort(new SortAchievementInfoClassCompare());
		
		return targetList;
	}

	/// <summary>
	/// Returns true when _achievementCompleteList holds any entry of the category, meaning a
	/// completed achievement whose reward is still waiting; AlertAction uses it to choose the tab
	/// to open.
	/// </summary>
	private bool HasGotReward(AchieveCategoryType type)
	{
		for(int i=0; i<_achievementCompleteList.Count; i++)
		{
			if((int)type == (MakeCategoryTypeByKey(_achievementCompleteList[i]._tableCode)))
				return true;
		}
		return false;
	}

	/// <summary>
	/// For each level gained, reads that level's table row and collects up to six achievements it
	/// unlocks, then sends them all in one RequestCreate. For example, curLevel 4 and nextLevel 6
	/// give level codes 310110005 and 310110006; a nextLevel not above curLevel gives no codes and
	/// the method returns early.
	/// </summary>
	public void CheckUnlockAchieve(int curLevel, int nextLevel)
	{
		int levelTableKey = 310110000;

		// 레벨테이블 코드 Key
		List<int> levelCodeList = new List<int>();

		// 새로 추가될 레벨테이블 코드 값을 알아냄
		int startLevel = 0;
		startLevel = curLevel + 1;
		for(; startLevel<=nextLevel; startLevel++)
			levelCodeList.Add(levelTableKey + startLevel);
	
		if(levelCodeList.Count <= 0)
			return;

		// 최종 확인
		List<AchievementInfo> tmpAchievementList = new List<AchievementInfo>();
		startLevel = 0;
		for(; startLevel<levelCodeList.Count; startLevel++)
		{
			if(DataTable.Instance.HasCode(levelCodeList[startLevel]))
			{
				// Columns unlock_achieve1_code to unlock_achieve6_code are read in order, and the
				// first missing column ends the row, so any later column after a gap is never
				// read.
				for(int i=0; i<6; i++)
				{
					if(!DataTable.Instance.HasData(levelCodeList[startLevel], "unlock_achieve" + (i+1) + "_code"))
						break;

					// 해당 레벨 코드의 보상으로 활성화되는 업적의 코드
					int achievementCode = (int)DataTable.Instance.GetData(levelCodeList[startLevel], "unlock_achieve" + (i+1) + "_code");

					int key = GameUtil.GetCategory(achievementCode, 0.001f);

					// Skips achievements already in progress, complete or rewarded, so a level-up
					// does not request them again.
					if(_achievementList.ContainsKey(key) || isCompleteAchieve(achievementCode))
					{
						continue;
					}

					// A zero code, or a code absent from the data table, is dropped.
					if(achievementCode > 0 && DataTable.Instance.HasCode(achievementCode))
						tmpAchievementList.Add(MakeAchieveInfoFromCode(achievementCode));
				}
			}
		}

		// Nothing is sent when no new achievement was found.
		if(tmpAchievementList.Count > 0)
			ProtocolManager.Instance.achievementProtocol.RequestCreate(tmpAchievementList);
	}

	// 업적 리스트 중 현재 해당 타입의 업적 리스트로 반환
	public List<AchievementInfo> GetAchieveList(AchieveCategoryType type)
	{
		// Daily missions come from their own dictionary: defaults are built if it is empty, then
		// an entry is kept when the hero's normal level meets need_level and use_able is USE_OK.
		// This branch does not sort, and it needs CharacterManager's hero to be set.
		if(type == AchieveCategoryType.Daily)
		{
			if(_dailyAchievementList == null)
				_dailyAchievementList = new Dictionary<int, AchievementInfo>();
			if(_dailyAchievementList.Count <= 0)
				MakeDefaultDailyAchieves();

			int characterLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[(int)LevelType.Normal]._Value;

			List<AchievementInfo> targetList = new List<AchievementInfo>();

			foreach(KeyValuePair<int, AchievementInfo> item in _dailyAchievementList)
			{
				int achieveCode = item.Value._tableCode;
				int needlevel = GenericTable<AchieveColum>.GetTable<int>(achieveCode, AchieveColum.need_level);
				if(needlevel <= characterLevel && GenericTable<AchieveColum>.GetTable<int>(achieveCode, AchieveColum.use_able) == (int)DB_USE_TYPE.USE_OK)
					targetList.Add(item.Value);
			}
			return targetList;
		}
		// The result lists completed entries awaiting reward first, then in-progress ones, then
		// rewarded ones, and each block is sorted separately by the comparer.
		List<AchievementInfo> completeList = GetAchieveList(type, _achievementCompleteList);
		List<AchievementInfo> progressList = GetAchieveList(type, _achievementList);
		List<AchievementInfo> gotRewardList = GetGotRewardList(type, _gotRewardAchieveList);

		completeList.AddRange(progressList);
		completeList.AddRange(gotRewardList);

		return completeList;
	}

	// 업적 리스트 반환
	public List<AchievementInfo> GetAchieveList(AchieveCategoryType type, Dictionary<int, AchievementInfo> achieveList)
	{
		// Uses the same filter as the list overload, but takes the category from the dictionary
		// key; the key has the same first three digits as the code, so the result is the same.
		List<AchievementInfo> targetList = new List<AchievementInfo>();
		
		foreach(KeyValuePair<int, AchievementInfo> item in achieveList)
		{
			AchievementInfo achieveInfo = item.Value;

			bool isEqual = false;

			int key = MakeCategoryTypeByKey(item.Key);
			if(key == (int)type)
				isEqual = true;

			if(isEqual && GenericTable<AchieveColum>.GetTable<int>(achieveInfo._tableCode, AchieveColum.use_able) == (int)DB_USE_TYPE.USE_OK)
				targetList.Add(achieveInfo);
		}
		
		if(targetList.Count > 1)
			targetList.Sort(new SortAchievementInfoClassCompare());
		
		return targetList;
	}

	// 업적리스트 중 업적 코드에 해당하는 업적 데이터 수정 후 서버에 요청
	// setValue가 true이면 progressValue 값으로 수정, false이면 기존 값에 progressValue 값 추가
	public void UpdateAchieveInfo(AchieveType type, int completeCode, int progressValue, bool setValue = true)
	{
		// Only an in-progress achievement stored under this type's key is updated, and only when
		// the caller's completeCode matches its complete_code; otherwise the call does nothing.
		// The request carries the new value, and the local entry is not changed here.
		if(_achievementList.ContainsKey((int)type))
		{
			AchievementInfo info = _achievementList[(int)type];

			int compareCode = GenericTable<AchieveColum>.GetTable<int>(info._tableCode, AchieveColum.complete_code);

			// 인자로 받은 완료 코드와 업적 리스트의 완료코드를 비교하여 같으면 진행 가능
			if(compareCode == completeCode)
			{
				// For example, with stored progress 3, progressValue 2 and setValue false, the
				// result is 5; with complete_value 5 the request goes out as Complete with 5, and
				// with complete_value 8 as Progress with 5.
				int setValueResult = progressValue;

				if(setValue == false)
					setValueResult = info._progressValue + progressValue;

				// Only a value above the current progress is sent; an unchanged one would go out as 0.
				if(setValueResult > info._progressValue)
				{
					int completeValue = GenericTable<AchieveColum>.GetTable<int>(info._tableCode, AchieveColum.complete_value);

					AchievementInfo updateValue = new AchievementInfo();
					updateValue._tableCode = info._tableCode;

					// 설정된 값이 완료 값 이상인지 체크하여 완료, 진행중에 대한 처리
					if(setValueResult >= completeValue)
					{
						// Progress is capped at complete_value, so an overshoot such as 7 against
						// a target of 5 still sends 5.
						updateValue._progressValue = completeValue;
						updateValue._state = AchieveState.Complete;
					}
					else if(setValueResult > info._progressValue)
					{
						updateValue._progressValue = setValueResult;
						updateValue._state = AchieveState.Progress;
					}

					// 업적 업데이트를 요청
					ProtocolManager.Instance.achievementProtocol.RequestUpdate(updateValue);
				}
			}
		}
	}

	public void UpdateAchieveInfoByCode(int achieveCode, int progressValue, bool setValue = true)
	{
		// Stops for codes whose use_able is USE_NO. Otherwise the code's category key is cast to
		// AchieveType and passed to the three-argument UpdateAchieveInfo, which does no
		// complete-code check.
		DB_USE_TYPE useType = (DB_USE_TYPE)DataTable.Instance.GetData(achieveCode, "use_able");
		if(useType == DB_USE_TYPE.USE_NO)
		{
			return;
		}

		int key = GameUtil.GetCategory(achieveCode, 0.001f);
		AchieveType achieveType = (AchieveType)key;

		UpdateAchieveInfo(achieveType, progressValue, setValue);
	}

	public void UpdateAchieveInfo(AchieveType type, int progressValue, bool setValue = true)
	{
		if(_achievementList.ContainsKey((int)type))
		{
			AchievementInfo info = _achievementList[(int)type];

			// Drops the update before any progress math when the stored code is missing from the
			// data table or switched off.
			if(!DataTable.Instance.HasCode(info._tableCode))
			{
				return;
			}
			if(GenericTable<AchieveColum>.GetTable<int>(info._tableCode, AchieveColum.use_able) == (int)DB_USE_TYPE.USE_NO)
			{
				return;
			}

			// For example, with stored progress 10, progressValue 4 and setValue true, 4 is not
			// above 10, so nothing is sent; with setValue false the result is 14.
			int setValueResult = progressValue;

			if(setValue == false)
				setValueResult = info._progressValue + progressValue;
			
			// Only a value above the current progress is sent; an unchanged one would go out as 0.
			if(setValueResult > info._progressValue)
			{
				int completeValue = GenericTable<AchieveColum>.GetTable<int>(info._tableCode, AchieveColum.complete_value);
				
				AchievementInfo updateValue = new AchievementInfo();
				updateValue._tableCode = info._tableCode;
				
				// 설정된 값이 완료 값 이상인지 체크하여 완료, 진행중에 대한 처리
				if(setValueResult >= completeValue)
				{
					// An additive call can overshoot the target, so the value is clamped to
					// complete_value before it is sent.
					updateValue._progressValue = completeValue;
					updateValue._state = AchieveState.Complete;
				}
				else if(setValueResult > info._progressValue)
				{
					updateValue._progressValue = setValueResult;
					updateValue._state = AchieveState.Progress;
				}

				// 업적 업데이트를 요청
				ProtocolManager.Instance.achievementProtocol.RequestUpdate(updateValue);
			}
		}
	}

	// Stage클리어 업적 Update progressValue=클리어한 Area
	public void UpdateAchieveInfoStageClear(int stageCode, bool isPartyPlay)
	{
		// The stage group is the first digit left after subtracting 610000000. For example,
		// 621001005 gives 11001005 and group 1, the normal types; a result starting with 2 or more
		// selects the hard types.
		string strKey = (stageCode - 610000000).ToString();
		
		int groupKey = System.Convert.ToInt32(strKey.Substring(0, 1));
		
		int areaCode = (int)DataTable.Instance.GetData(stageCode, StageTable.AreaCode);
		if(areaCode <= 0)
			return;
		
		string strArea = areaCode.ToString();
		// The area number is the last two digits of the area code, so an area code ending in 03
		// gives 3, which is added to the base AchieveType to reach that area's key. A non-positive
		// area code ends the method before any update, including the daily one.
		int areaKey = System.Convert.ToInt32(strArea.Substring(strArea.Length-2, 2));
		
		// DailyStageClear check
		AchievementManager.Instance.UpdateDailyAchieveInfo(AchieveType.DailyStageClear, 1, null);
		
		// stage Clear check
		AchieveType achieveType = AchieveType.StageClear;
		
		// Both branches below add one clear to the total for the chosen difficulty.
		if(groupKey > 1)
			achieveType = AchieveType.Hard_StageClear;
		
		// ALL 1 Add : 1그룹 & 2그룹
		if(achieveType == AchieveType.Hard_StageClear)
			AchievementManager.Instance.UpdateAchieveInfo(AchieveType.Hard_StageClear, 1, false);
		else
			AchievementManager.Instance.UpdateAchieveInfo(achieveType, 1, false);
		
		// Area_1
		AchieveType tmpAchieveType = achieveType + areaKey;
		// The area entry advances only when its complete_code equals this stage code, so only the
		// stage named in the achievement data counts.
		AchievementManager.Instance.UpdateAchieveInfo(tmpAchieveType, stageCode, 1, false);
		
		// partyAchieve Clear(area_1에만)
		if(isPartyPlay)
			AchievementManager.Instance.UpdateAchieveInfo(AchieveType.StageClear_Area1, 1, false);
	}

	// Stage Monster Kill 업적 Updage
	public void UpdateAchieveInfoMonsterKill(int stageCode, Dictionary<int, int> killList)
	{
		// An empty kill list ends the method before any parsing.
		if(killList.Count <= 0)
			return;
		
		// The group and area digits are derived exactly as in UpdateAchieveInfoStageClear.
		string strKey = (stageCode - 610000000).ToString();
		
		int groupKey = System.Convert.ToInt32(strKey.Substring(0, 1));
		
		int areaCode = (int)DataTable.Instance.GetData(stageCode, "area_code");
		if(areaCode <= 0)
			return;
		
		string strArea = areaCode.ToString();
		int areaKey = System.Convert.ToInt32(strArea.Substring(strArea.Length-2, 2));
		
		// MonsterKill
		AchieveType achieveType = AchieveType.KillMonster;
		
		// 1 = normal / 2 = hard
		if(groupKey > 1)
			achieveType = AchieveType.Hard_KillMonster;
		
		// The area key, for example KillMonster plus 3 for an area code ending in 03.
		AchieveType tmpAchieveType = achieveType + areaKey;

		int specialKillCount = 0;
		int totalKillCount = 0;
		
		//돌발 특수몹 코드가 들어잇는지 확인
		if(_achievementList.ContainsKey((int)tmpAchieveType))
		{
			// The area achievement's complete_code names one monster code, and only kills of that
			// code are added; totalKillCount sums all kills in the same pass. For example, kills
			// {A:3, B:2} with complete_code A add 3 to the area entry and give a total of 5.
			AchievementInfo info = _achievementList[(int)tmpAchieveType];
			int achieveCode = GenericTable<AchieveColum>.GetTable<int>(info._tableCode, AchieveColum.complete_code);
			int totalValue = 0;

			foreach(KeyValuePair<int, int> item in killList)
			{
				//돌발 특수몹이 있으면 처리
				if(item.Key == achieveCode)
				{
					specialKillCount = item.Value;
					totalValue += specialKillCount;
				}
				
				totalKillCount += item.Value;
			}
			
			// This call is made even when totalValue is 0; UpdateAchieveInfo then sends nothing,
			// because the sum does not exceed the stored progress.
			UpdateAchieveInfo(tmpAchieveType, achieveCode, totalValue, false);
		}

		// Update Killmonster Achieve
		if(_achievementList.ContainsKey((int)achieveType))
		{
			// The total is summed here only when the area branch did not run or counted no kills,
			// so kills are not counted twice.
			if(totalKillCount <= 0)
			{
				foreach(KeyValuePair<int, int> item in killList)
				{
					totalKillCount += item.Value;
				}
			}

			if(totalKillCount > 0)
			{
				// The general kill achievement passes complete code 0, so it advances only when
				// its complete_code column is 0.
				UpdateAchieveInfo(achieveType, 0, totalKillCount, false);
			}
		}
	}

	// Server 에서 업적 리스트 받아오기
	public void SetAchieves(ArrayList achieveList)
	{
		// [0] achieveCode : [1] progressValue : [2] state
		IEnumerator enumerator = achieveList.GetEnumerator();
		// Each element must be an ArrayList with at least three values; any other element type
		// makes the cast throw.
		while(enumerator.MoveNext())
		{
			ArrayList itemList = (ArrayList)enumerator.Current;

			int achieveCode = System.Convert.ToInt32(itemList[0]);
			int progressValue = System.Convert.ToInt32(itemList[1]);
			int state = System.Convert.ToInt32(itemList[2]);

			Add(achieveCode, progressValue, (AchieveState)state);
		}
	}

	// 업적 얻기
	public void CreateAchieve(int achieveCode, int progressValue, AchieveState state)
	{
		// A Complete achievement goes straight into the in-progress dictionary and RequestComplete
		// is sent; Dictionary.Add throws if the key is already present, so this path needs a new
		// key. Any other state goes through Add, and only when the key is free.
		int key = MakeKeyByTableCode(achieveCode);
		if(state == AchieveState.Complete)
		{
			AchievementInfo achieveInfo = new AchievementInfo();
			achieveInfo._tableCode = achieveCode;
			achieveInfo._progressValue = progressValue;
			achieveInfo._state = state;
			
			_achievementList.Add(key, achieveInfo);
			
			ProtocolManager.Instance.achievementProtocol.RequestComplete(achieveInfo);
			return;
		}

		if(!_achievementList.ContainsKey(key))
		{
			Add(achieveCode, progressValue, state);
		}
	}

	// 업적 업데이트
	public void UpdateAchieve(int achieveCode, int progressValue, AchieveState state)
	{
		// Switched-off codes are ignored. The entry is updated in place, so lists handed out
		// earlier see the change; a Complete state then passes to CompleteAchieve, which moves the
		// entry out of the dictionary.
		if((int)SingletonGameObjectBase<DataTable>.Instance.GetData(achieveCode, "use_able") == (int)DB_USE_TYPE.USE_NO)
		{
			return;
		}

		int key = MakeKeyByTableCode(achieveCode);
		
		if(_achievementList.ContainsKey(key))
		{
			AchievementInfo info = _achievementList[key];
			info._progressValue = progressValue;
			info._state = state;
		
			if(state == AchieveState.Complete)
			{
				CompleteAchieve(achieveCode, progressValue, state);
			}
		}
	}

	// 업적 포상
	public void CompleteAchieve(int achieveCode, int progressValue, AchieveState state)
	{
		if((int)SingletonGameObjectBase<DataTable>.Instance.GetData(achieveCode, "use_able") == (int)DB_USE_TYPE.USE_NO)
		{
			return;
		}


		int key = MakeKeyByTableCode(achieveCode);
		
		if(_achievementList.ContainsKey(key))
		{
			AchievementInfo info = _achievementList[key];
			info._progressValue = progressValue;
			info._state = state;
			
			// 완료된 업적 리스트에 추가
			AchievementInfo tmpInfo = new AchievementInfo();
			// A copy goes to the completed list, so the removal below does not touch it. Once the
			// key is removed, GetAchieve and the update methods no longer find the entry.
			tmpInfo._tableCode = info._tableCode;
			tmpInfo._progressValue = info._progressValue;
			tmpInfo._state = info._state;

			_achievementCompleteList.Add(tmpInfo);
			
			// 업적 리스트에서 제거
			_achievementList.Remove(key);
		}
	}

	/// <summary>
	/// Returns one AchievementInfo per code, in the same order, built by MakeAchieveInfoFromCode.
	/// </summary>
	public List<AchievementInfo> MakeAchieveInfoListFromCode(List<int> achieveCodeList)
	{
		List<AchievementInfo> result = new List<AchievementInfo>();

		foreach(int code in achieveCodeList)
		{
			result.Add(MakeAchieveInfoFromCode(code));
		}

		return result;
	}

	public AchievementInfo MakeAchieveInfoFromCode(int achieveCode)
	{
		AchievementInfo achieveInfo = new AchievementInfo();

		return achieveInfo;
	}

	/// <summary>
	/// Replaces the given progress with a live value for a few achievement types, found through the
	/// code's six-digit key. All other types keep progressValue, and so do LevelUp and
	/// ParagonLevelUp when there is no hero.
	/// </summary>
	public int CheckCreateAchieveValue(int achieveCode, int progressValue)
	{
		int key = MakeKeyByTableCode(achieveCode);

		switch((AchieveType)key)
		{
		case AchieveType.StageClear_AllSS:
		case AchieveType.Hard_StageClear_AllSS:
			// The achievement's complete_code is passed to StageManager to count stage clears, and
			// that count becomes the starting progress.
			int compleKey = GenericTable<AchieveColum>.GetTable<int>(achieveCode, AchieveColum.complete_code);
			return StageManager.Instance.GetStageClearCount(compleKey, 1);

		case AchieveType.ReachGSPoint:
			// ReachGSPoint needs CharacterManager's hero to be set here.
			CharacterInfo info = CharacterManager.Instance._Hero._Info;
			return info._Gs._Value;

		case AchieveType.ReachVipLevel:
			return VipBenefitInfo.Instance._VipLevel;
			
		case AchieveType.LevelUp:
			if(CharacterManager.Instance._Hero != null)
				return CharacterManager.Instance._Hero._Info._Levels[(int)LevelType.Normal]._Value;
			else
				return progressValue;

		case AchieveType.ParagonLevelUp:
			if(CharacterManager.Instance._Hero != null)
				return CharacterManager.Instance._Hero._Info._Levels[(int)LevelType.Paragon]._Value;
			else
				return progressValue;
		}
		
		return progressValue;
	}

	/// <summary>
	/// Moves the first completed entry with this exact code to the rewarded codes. The break is
	/// required because removing from a list during foreach makes the next MoveNext throw
	/// InvalidOperationException. A code that is not in the completed list changes nothing.
	/// </summary>
	public void RewardAchieve(int achieveCode)
	{
		foreach(AchievementInfo item in _achievementCompleteList)
		{
			if(item._tableCode == achieveCode)
			{
				_gotRewardAchieveList.Add (item._tableCode);
				_achievementCompleteList.Remove(item);
				break;
			}
		}
	}

	//토큰 얻는 최초 업적
	public void CreateFirstAchieve()
	{
		// Gathers the codes from the 521, 522 and 523 tables whose start column is SendOnce and
		// sends them in one RequestCreate, even when none qualify. It does not check for existing
		// entries; CheckRequestFirstAchieve calls it only when both lists are empty.
		List<AchievementInfo> tmpAchievementList = new List<AchievementInfo>();

		List<int> dailyList = DataTable.Instance.GetCodes(522);
		List<int> archieveList = DataTable.Instance.GetCodes(521);
		List<int> itemArchieveList = DataTable.Instance.GetCodes(523);

		int i = 0;

		for(i=0; i<archieveList.Count; i++)
		{
			int keyStateType = GenericTable<AchieveColum>.GetTable<int>(archieveList[i], AchieveColum.start);
			if(keyStateType == (int)AchieveStartType.SendOnce)
			   tmpAchievementList.Add(MakeAchieveInfoFromCode(archieveList[i]));
		}

		for(i=0; i<dailyList.Count; i++)
		{
			int keyStateType = GenericTable<AchieveColum>.GetTable<int>(dailyList[i], AchieveColum.start);
			if(keyStateType == (int)AchieveStartType.SendOnce)
				tmpAchievementList.Add(MakeAchieveInfoFromCode(dailyList[i]));
		}

		for(i=0; i<itemArchieveList.Count; i++)
		{
			int keyStateType = GenericTable<AchieveColum>.GetTable<int>(itemArchieveList[i], AchieveColum.start);
			if(keyStateType == (int)AchieveStartType.SendOnce)
				tmpAchievementList.Add(MakeAchieveInfoFromCode(itemArchieveList[i]));
		}

		ProtocolManager.Instance.achievementProtocol.RequestCreate(tmpAchievementList);
	}

	//스테이지 클리어 조건 달성시에만...토큰 얻는 업적
	public void CheckAddedAchieve()
	{
		//스테이지 체킹
		List<int> tmpAchievementList = new List<int>();
		
		// Reads the same three tables, but keeps SpecialSend codes that are neither in progress
		// nor complete or rewarded; the request goes out only when at least one code remains.
		List<int> dailyList = DataTable.Instance.GetCodes(522);
		List<int> archieveList = DataTable.Instance.GetCodes(521);
		List<int> itemArchieveList = DataTable.Instance.GetCodes(523);
		
		int i = 0;
		
		for(i=0; i<archieveList.Count; i++)
		{
			int keyStateType = GenericTable<AchieveColum>.GetTable<int>(archieveList[i], AchieveColum.start);
			if(keyStateType == (int)AchieveStartType.SpecialSend)
			{
				int myIntResult = System.Convert.ToInt32(archieveList[i]);
				// The result of GameUtil.GetCategory is the key checked in _achievementList, while
				// isCompleteAchieve compares the full code.
				int myAchieveKey = GameUtil.GetCategory(myIntResult, 0.001f);

				// A code is collected only when it is neither in progress nor already complete.
				if(!_achievementList.ContainsKey(myAchieveKey) && !isCompleteAchieve(myIntResult))
				{
					tmpAchievementList.Add(archieveList[i]);
				}
			}
		}
		
		for(i=0; i<dailyList.Count; i++)
		{
			int keyStateType = GenericTable<AchieveColum>.GetTable<int>(dailyList[i], AchieveColum.start);
			if(keyStateType == (int)AchieveStartType.SpecialSend)
			{
				int myIntResult2 = System.Convert.ToInt32(dailyList[i]);
				int myAchieveKey2 = GameUtil.GetCategory(myIntResult2, 0.001f);
				
				if(!_achievementList.ContainsKey(myAchieveKey2) && !isCompleteAchieve(myIntResult2))
				{
					tmpAchievementList.Add(dailyList[i]);
				}
			}
		}

		for(i=0; i<itemArchieveList.Count; i++)
		{
			int keyStateType = GenericTable<AchieveColum>.GetTable<int>(itemArchieveList[i], AchieveColum.start);
			if(keyStateType == (int)AchieveStartType.SpecialSend)
			{
				int myIntResult = System.Convert.ToInt32(itemArchieveList[i]);
				int myAchieveKey = GameUtil.GetCategory(myIntResult, 0.001f);
				
				if(!_achievementList.ContainsKey(myAchieveKey) && !isCompleteAchieve(myIntResult))
				{
					tmpAchievementList.Add(itemArchieveList[i]);
				}
			}
		}

		if(tmpAchievementList.Count > 0)
			ProtocolManager.Instance.achievementProtocol.RequestCreate(MakeAchieveInfoListFromCode(tmpAchievementList));
	}

	// 데이터 리스트에 완료리스트에 존재하는 코드와 비교
	public bool isCompleteAchieve(int code)
	{
		// Rewarded codes are checked first. Both lists compare full nine-digit codes, not
		// six-digit keys, so a code that differs only in its last three digits does not match.
		if(_gotRewardAchieveList.Contains(code))
			return true;
		for(int i=0, iend=_achievementCompleteList.Count; i<iend; ++i)
		{
			AchievementInfo item = _achievementCompleteList[i];
			if(item._tableCode == code)
			{
				return true;
			}
		}
		return false;
	}

	public DailyMissionPage GetCurrentDailyPage()
	{
		// The second page shows once the daily entry with code 520501001 has state GotReward; if
		// that entry is missing, the first page stays.
		DailyMissionPage page = DailyMissionPage.DailyFirstPage;
		int nomalDailyCompleteCode = 520501001;
		if(isGetRewardDaily(nomalDailyCompleteCode))
			page = DailyMissionPage.DailySecodPage;
		return page;
	}

	public bool isGetRewardDaily(int code)
	{
		// Scans by full table code, because the dictionary is keyed by the six-digit prefix.
		if(_dailyAchievementList != null)
		{
			foreach(KeyValuePair<int, AchievementInfo> item in _dailyAchievementList)
			{
				if(item.Value._tableCode == code)
				{
					if(item.Value._state == AchieveState.GotReward)
						return true;
				}
			}
		}
		return false;
	}

	// 업적 리스트 카운트
	public int GetAchievementCount()
	{
		if(_achievementList != null)
			return _achievementList.Count;
		return 0;
	}
	public int GetCompleteCount()
	{
		if(_achievementCompleteList != null)
			return _achievementCompleteList.Count;
		return 0;
	}
	/// <summary>
	/// Counts the daily missions in Complete state; GotReward entries are not counted.
	/// </summary>
	public int GetDailyCompleteCount()
	{
		if(_dailyAchievementList != null)
		{
			int result = 0;
			foreach(KeyValuePair<int, AchievementInfo> item in _dailyAchievementList)
			{
				if(item.Value._state == AchieveState.Complete)
					result++;
			}
			return result;
		}
		return 0;
	}
	public int GetDailyMissionOnePageMax()
	{
		// 일일 미션은 정해져있으니 고정 시킨다.
		return 5;
	}
	// 타입체크
	public bool IsPageDailyMissionForTableCode(DailyMissionPage type, int code)
	{
		// True when the code's first three digits minus 520 equal the page's int value, so any 521
		// code matches a page whose value is 1.
		int key = MakeCategoryTypeByKey(code);
		if(key == (int)type)
		{
			return true;
		}
		return false;
	}
	// 업적 체크
	public bool IsExistAchieve(int code)
	{
		// 완료 중이니
		if(isCompleteAchieve(code))
		{
			return true;
		}
		// Completed or rewarded achievements match by full code, but in-progress ones match by
		// key, so any code with that category key counts as existing.
		int key = GameUtil.GetCategory(code, 0.001f);
		if(_achievementList.ContainsKey(key))
		{
			return true;
		}

		return false;
	}
	// 일일 미션 초기화
	public void InitDailyAchieves(ArrayList dailyList)
	{
		// Defaults are rebuilt first, so missions the server does not mention read as progress 0,
		// and rows whose key is not among the defaults are ignored. Each matching row replaces the
		// default object with a new one.
		MakeDefaultDailyAchieves();
		if(dailyList != null && dailyList.Count > 0)
		{
			IEnumerator enumerator = dailyList.GetEnumerator();
			while(enumerator.MoveNext())
			{
				// Fields are read at the positions named in AchieveProtocolType; an element that
				// is not an ArrayList gives null, and the indexing then throws
				// NullReferenceException.
				ArrayList player = enumerator.Current as ArrayList;
				int tableCode = System.Convert.ToInt32(player[(int)AchieveProtocol.AchieveProtocolType.AchieveCode]); 
				int value = System.Convert.ToInt32(player[(int)AchieveProtocol.AchieveProtocolType.AchieveValue]); 
				int type = System.Convert.ToInt32(player[(int)AchieveProtocol.AchieveProtocolType.AchieveType]); 

				int key = MakeKeyByTableCode(tableCode);
				if(_dailyAchievementList.ContainsKey(key))
				{
					AchievementInfo common = new AchievementInfo();
					common._tableCode = tableCode;
					common._progressValue = value;
					common._state = (AchieveState)type;
					// 값 변경
					_dailyAchievementList[key] = common;
				}
			}
		}
	}

	// 기본 확인 서버에서 값이 넘어 올수도 있기때문에 기본 초기화
	private void MakeDefaultDailyAchieves()
	{
		// Clearing first makes this a full reset, so any daily progress held before is lost.
		_dailyAchievementList.Clear();
		// 업적테이블에서 데일리 미션을 찾는다.
		List<int> datas = DataTable.Instance.GetCodes(52);
		string numbericString;
		string classifyCode;

		for(int i = 0; i < datas.Count; ++i)
		{
			numbericString = datas[i].ToString();
			classifyCode = numbericString.Substring(0, 3);

			// Only codes starting with 520 or 521 become daily entries; if two codes shared a
			// six-digit prefix, Dictionary.Add would throw.
			if(classifyCode != "520" && classifyCode != "521")
				continue;

			// 기본 객체 생성하기
			AchievementInfo addInfo = new AchievementInfo();
			addInfo._tableCode = datas[i];
			addInfo._progressValue = 0;
			addInfo._state = AchieveState.Progress;
			// 관리 하는 리스트에 넣기
			int key = MakeKeyByTableCode(addInfo._tableCode);
			_dailyAchievementList.Add(key, addInfo);
		}
	}

	public void UpdateDailyAchieve(ArrayList dailyInfo, int count = 0)
	{
		// Runs only when the list holds more rows than count; with the default of 0, any non-empty
		// list is applied.
		if(dailyInfo != null && dailyInfo.Count > count)
		{
			IEnumerator enumerator = dailyInfo.GetEnumerator();
			while(enumerator.MoveNext())
			{
				ArrayList players = enumerator.Current as ArrayList;
				int tableCode = System.Convert.ToInt32(players[(int)AchieveProtocol.AchieveProtocolType.AchieveCode]); 
				int value = System.Convert.ToInt32(players[(int)AchieveProtocol.AchieveProtocolType.AchieveValue]); 
				int type = System.Convert.ToInt32(players[(int)AchieveProtocol.AchieveProtocolType.AchieveType]); 

				int key = MakeKeyByTableCode(tableCode);
				if(_dailyAchievementList.ContainsKey(key))
				{
					// Existing objects are changed in place rather than replaced, so lists
					// returned earlier by GetAchieveList(Daily) show the new values.
					_dailyAchievementList[key]._tableCode = tableCode;
					_dailyAchievementList[key]._progressValue = value;
					_dailyAchievementList[key]._state = (AchieveState)type;
				}
			}
		}
	}
	public List<AchievementInfo> GetDailyAchieveList()
	{
		List<AchievementInfo> result = new List<AchievementInfo>();
		foreach(KeyValuePair<int, AchievementInfo> item in _dailyAchievementList)
		{
			// 레벨업을 보상으로 퀘스트 완료 처리
			if(item.Value._tableCode == 520050001 || item.Value._tableCode == 521051001)
			{
				continue;
			}
			result.Add(item.Value);
		}

		return result;
	}
	/// <summary>
	/// Returns the entry with code 520050001, or null when the defaults have not been built or the
	/// code is absent.
	/// </summary>
	public AchievementInfo GetCompleteDailyAchieve()
	{
		foreach(KeyValuePair<int, AchievementInfo> item in _dailyAchievementList)
		{
			if(item.Value._tableCode == 520050001)
			{
				return item.Value;
			}
		}
		
		return null;
	}
	public void UpdateDailyAchieveInfo(AchieveType type, int progressValue = 1, System.Action<bool> afterEvent = null)
	{
		if(_dailyAchievementList.Count <= 0)
			MakeDefaultDailyAchieves();

		// The hero is read before anything else is checked, so it must be set even when the type
		// has no daily entry.
		int characterLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[(int)LevelType.Normal]._Value;
		bool isRequested = false;

		// 있으면
		if(_dailyAchievementList.ContainsKey((int)type))
		{
			// Only Progress entries at or above need_level are advanced; completed or rewarded
			// entries fall through to the afterEvent call below.
			AchievementInfo info = _dailyAchievementList[(int)type];

			if(GenericTable<AchieveColum>.GetTable<int>(info._tableCode, AchieveColum.use_able) == (int)DB_USE_TYPE.USE_NO)
			{
				// 바로 나가기
				return;
			}

			if(info._state == AchieveState.Progress)
			{
				int code = info._tableCode;
				int needLevel = GenericTable<AchieveColum>.GetTable<int>(code, AchieveColum.need_level);
				if(characterLevel >= needLevel)
				{
					// For example, progress 2 plus 1 with complete_value 3 sends Complete with 3,
					// and with complete_value 5 sends Progress with 3. A negative progressValue
					// fails the check below, and nothing is sent.
					int setValueResult = info._progressValue + progressValue;
					// 설정된 값 사이즈가 기존 값 이상인지 체크
					if(setValueResult >= info._progressValue)
					{
						int completeValue = GenericTable<AchieveColum>.GetTable<int>(info._tableCode, AchieveColum.complete_value);
						AchievementInfo updateValue = new AchievementInfo();
						updateValue._tableCode = info._tableCode;
				
						// 설정된 값이 완료 값 이상인지 체크하여 완료, 진행중에 대한 처리
						if(setValueResult >= completeValue)
						{
							updateValue._progressValue = completeValue; // complete value ... not added
							updateValue._state = AchieveState.Complete;
							// 게임 저장 요청은 보내지 않고 업적 업데이트만 보냄
							isRequested = true;
							ProtocolManager.Instance.achievementProtocol.RequestUpdateDaily(updateValue._tableCode, updateValue._progressValue, afterEvent);
						}
						else if(info._progressValue < setValueResult)
						{
							updateValue._progressValue = setValueResult;
							updateValue._state = AchieveState.Progress;
							isRequested = true;
							ProtocolManager.Instance.achievementProtocol.RequestUpdateDaily(updateValue._tableCode, updateValue._progressValue, afterEvent);
						}
						// 특별 처리
						else if(progressValue == 0)
						{
							// 기존 디비 값이 미션 완료가 업데이트 됬다가 다시 초기화 되면 서버에서 조작이 된 상태(오바)
							isRequested = true;
							// With progressValue 0, the first two branches fail unless the stored
							// value has already reached complete_value, and this branch sends 0 as
							// the new value rather than the stored one.
							ProtocolManager.Instance.achievementProtocol.RequestUpdateDaily(updateValue._tableCode, progressValue, afterEvent);
						}
					}
				}
			}

			// When no request went out, afterEvent is called at once with true; when one did,
			// afterEvent is passed to RequestUpdateDaily instead. A USE_NO mission returns earlier
			// and a missing type skips this block, so afterEvent is not called in either case.
			if(isRequested == false && afterEvent != null)
			{
				afterEvent(true);
				afterEvent = null;
			}
		}
	}
	
	// for black point alert
	public bool IsAlert(Constants.AlertType alertType)
	{
		// ClearArchievement is on while any completed achievement awaits its reward, and
		// ClearDailyMission while any daily is Complete; any other alert type returns false.
		bool result = false;
		switch(alertType)
		{
		case Constants.AlertType.ClearArchievement:
			if(GetCompleteCount() > 0)
				result = true;
			break;
		case Constants.AlertType.ClearDailyMission:
			if(GetDailyCompleteCount() > 0)
				result = true;
			break;
		}
		return result;
	}
	
	public List<int> GetCompleteListForAlert(Constants.AlertType alertType)
	{
		// Returns the codes behind the same conditions IsAlert checks; any other alert type gives
		// an empty list.
		List<int> result = new List<int>();
		switch(alertType)
		{
		case Constants.AlertType.ClearArchievement:
			if(_achievementCompleteList != null)
			{
				for(int i=0; i<_achievementCompleteList.Count; ++i)
				{
					result.Add(_achievementCompleteList[i]._tableCode);
				}
			}
			break;
		case Constants.AlertType.ClearDailyMission:
			if(_dailyAchievementList != null)
			{
				foreach(KeyValuePair<int, AchievementInfo> item in _dailyAchievementList)
				{
					if(item.Value._state == AchieveState.Complete)
						result.Add(item.Value._tableCode);
				}
			}
			break;
		}
		return result;
	}
	
	public void AlertAction(Constants.AlertType alertType)
	{
		switch(alertType)
		{
		case Constants.AlertType.ClearArchievement:
			// Opens the achievement UI on the first category with a pending reward, checked in the
			// order Normal, Field, Item; if none has one, nothing opens.
			if(HasGotReward(AchieveCategoryType.Normal))
				UIAchieve.Create(UIAchieve.AchieveTabState.Noraml);
			else if(HasGotReward(AchieveCategoryType.Field))
				UIAchieve.Create(UIAchieve.AchieveTabState.Dungeon);
			else if(HasGotReward(AchieveCategoryType.Item))
				UIAchieve.Create(UIAchieve.AchieveTabState.Item);
			break;
		case Constants.AlertType.ClearDailyMission:
			UIDailyMission.Create();
			break;
		}
	}

	public void Update()
	{
		// Counts down every frame. When the count reaches zero it restarts at UpdateDelay, and any
		// reserved count is sent as one additive update on the StageClear_Area3 key and then
		// zeroed.
		checkDelay -= Time.deltaTime;
		if(checkDelay <= 0)
		{
			checkDelay = UpdateDelay;
			if(reserveUsePotionCount > 0)
			{
				SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.StageClear_Area3, reserveUsePotionCount, false);
				reserveUsePotionCount = 0;
			}
		}
	}

	public void ReserveUpdateUsePotion(int count)
	{
		// Each reservation also restarts the countdown, so the update goes out UpdateDelay seconds
		// after the last use: three uses one second apart send a single update of 3 about four
		// seconds after the third.
		reserveUsePotionCount += count;
		checkDelay = UpdateDelay;
	}

	// LobbyUIDailyMissionRoot list item
	public bool GetDailyAchieveReward(int tableCode, out int itemCode, out int count, out string type)
	{
		if(DataTable.Instance.HasCode(tableCode))
		{
			// Reward kinds are tried in a fixed order (gold, hero coin, gem, stamina, then item),
			// and the first positive column wins. Gold and hero coin amounts are scaled by level
			// through GetDailyLevelRangeCalculateWithBonus, while gem and stamina use the raw
			// value.
			int value = GenericTable<AchieveColum>.GetTable<int>(tableCode, AchieveColum.reward_gold);
			if(value > 0)
			{
				itemCode = 0;
				count = GetDailyLevelRangeCalculateWithBonus(tableCode, DailyRewardBonusType.Daily_Gold);
				type = "gold";
				return true;
			}
			value = GenericTable<AchieveColum>.GetTable<int>(tableCode, AchieveColum.reward_herocoin);
			if(value > 0)
			{
				itemCode = 0;
				count = GetDailyLevelRangeCalculateWithBonus(tableCode, DailyRewardBonusType.Daily_HeroCoin);	
				type = "herocoin";
				return true;
			}
			value = GenericTable<AchieveColum>.GetTable<int>(tableCode, AchieveColum.reward_gem);
			if(value > 0)
			{
				itemCode = 0;
				count = value;	
				type = "gem";
				return true;
			}
			value = GenericTable<AchieveColum>.GetTable<int>(tableCode, AchieveColum.reward_stamina);
			if(value > 0)
			{
				itemCode = 0;
				count = value;	
				type = "stamina";
				return true;
			}

			// An item reward returns true only for the listed item codes. Any other item code
			// returns false with type empty, but itemCode and count are still filled in; an
			// unknown tableCode returns false with every output zero or empty.
			itemCode = GenericTable<AchieveColum>.GetTable<int>(tableCode, AchieveColum.reward_item_code);
			count = GenericTable<AchieveColum>.GetTable<int>(tableCode, AchieveColum.reward_item_count);
			switch(itemCode)
			{
			case 110610001:
				type = "token";
				return true;
			case 100220003:
			case 120710001:
				type = "joker";
				return true;
			default:
				type = string.Empty;
				break;
			}
			return false;
		}
		itemCode = 0;
		count = 0;
		type = string.Empty;
		return false;
	}
	// 보상 계산
	public int GetDailyLevelRangeCalculateWithBonus(int tableCode, DailyRewardBonusType rewardBonusType)
	{
		int result = 0;
		int level = 0;
		if(rewardBonusType == DailyRewardBonusType.Daily_Gold)
		{
			level = GenericTable<AchieveColum>.GetTable<int>(tableCode, AchieveColum.reward_gold);
		}
		else if(rewardBonusType == DailyRewardBonusType.Daily_HeroCoin)
		{
			level = GenericTable<AchieveColum>.GetTable<int>(tableCode, AchieveColum.reward_herocoin);
		}
		// The bonus adds one more base amount per full ten normal levels, using integer division:
		// base 100 at level 37 gives 100 + 100 * 3 = 400, and levels below 10 give the base alone.
		// Other bonus types leave the base at 0 and return 0.
		result = level + (level * (CharacterManager.Instance._Hero._Info._Levels[(int)LevelType.Normal]._Value / 10));
		return result;
	}
	
	public AchieveCheckType GetDailyMissionCheckType(int tableCode)
	{
		// Reads the achieve_check_type column and casts it to AchieveCheckType without a range
		// check.
		return (AchieveCheckType)(GenericTable<AchieveColum>.GetTable<int>(tableCode, AchieveColum.achieve_check_type));
	}
}
