/*
 * Tracks one quest from offer to reward and keeps its progress in step with the server. Init reads
 * the quest table by code and builds two interactions (give and confirm) and three completion
 * conditions seeded with server progress. It also groups one container per condition under the
 * event type that container listens for. _Step carries the stage (0 none, 1 offered, 2 running,
 * 100 complete), and _CurrentQuestState turns it plus the conditions into a QuestState. Progress
 * then comes from OnMessage events and per-frame polling in Update, and every change is reported
 * through SendInfo. Init must run first, because nearly every member indexes
 * _CompleteConditionList or _QuestEvent.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// As a MonoBehaviour, Update runs once per frame while the component is enabled, and QuickMove
/// needs the component to run its coroutine.
/// </summary>
public class RenewalQuest : MonoBehaviour {
	//---------------------------------------------------------------------------------------------------
	public UnityEngine.GameObject _ParentObject { get; set; }
	public int _CompleteMaxCount { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	public bool _IsUpdate = false;
	//---------------------------------------------------------------------------------------------------
	protected TimedUpdater _sendUpdateProtocolTimer;
	//---------------------------------------------------------------------------------------------------
	protected Constants.ProtectedInt _step = new Constants.ProtectedInt();
	public int _Step { 
		get{
			return _step._Value;
		} 
		protected set{
			_step._Value = value;
		}
	}
	//---------------------------------------------------------------------------------------------------
	protected Constants.ProtectedInt _seq = new Constants.ProtectedInt();
	public int _Seq { 
		get{
			return _seq._Value;
		} 
		protected set{
			_seq._Value = value;
		}
	}
	//---------------------------------------------------------------------------------------------------
	protected Constants.ProtectedInt _code = new Constants.ProtectedInt();
	public int _Code { 
		get{
			return _code._Value;
		} 
		protected set{
			_code._Value = value;
		}
	}
	//---------------------------------------------------------------------------------------------------
	public string _Name { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	public string _Discription { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	public QuestSortType _SortType { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	public QuestShowUI _ShowUI { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	public OwnerType _OwnerType { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	public QuestState _CurrentQuestState { 
		// Steps 0, 1 and 100 map straight to a state; any other step, such as 2, is judged from
		// the conditions.
		get {
			if(_Step == 0){
				return QuestState.None;
			}
			if(_Step == 1) {
				return QuestState.Give;
			}
			if(_Step == 100) {
				return QuestState.Complete;
			}
			
			// Reading this property has a side effect: each condition of type None reached by the
			// loop is marked complete. The loop stops at the first unmet condition. For example,
			// with [met Kill, None, unmet Talk], the None one gets set, Talk returns Progress, and
			// None conditions after Talk are not touched until a later read.
			for(int i= 0; i < _CompleteConditionList.Length; i++) {
				if(_CompleteConditionList[i]._CompleteType == QuestCompleteType.None) {
					_CompleteConditionList[i].SetCondition(1);
				}
				if(_CompleteConditionList[i]._IsCompleteCondition  == false) {
					return QuestState.Progress;
				}
			}
			
			// Reached only when all three conditions are met, so a running quest reports Complete
			// even though _Step may still be 2.
			return QuestState.Complete;
		}
	}
	//---------------------------------------------------------------------------------------------------
	public QuestInteraction[] _QuestEvent { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	public QuestInteractionType _CurrentEvent { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	public int[] _NextQuestCodes { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	public int _NpcIconPathKey { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	public int _PrefabPathKey { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	public QuestStageProduce _InStageMent { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	// 조건 타입
	public CompleteConditionType _CompleteConditionType { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	// 조건
	public CompleteCondition[] _CompleteConditionList { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	// 퀘스트 완료 시 NPC
	public ObjectBase _CompleteNpc { get; protected set; }
	public QuestCompleteScene _CompleteScene { get; protected set; }
	//---------------------------------------------------------------------------------------------------
	public Dictionary<CommonEventType, List<CompleteContainer>> _EventCheckList = new Dictionary<CommonEventType, List<CompleteContainer>>();
	//---------------------------------------------------------------------------------------------------
	public void Init(int seq, int questCode, int step, int currentProgress1, int currentProgress2, int currentProgress3) {
		// The negated HasCode compared with true is taken when the code is missing; HasCode also
		// receives the message text for that case.
		if(!Constants.GenericTable<Constants.QuestColum>.HasCode(questCode, "NotFound QuestCode :" + questCode) == true) {
			// 월드맵 트리거에서 퀘스트 갱신 중 잘못된 코드로 요청이 날라 옴./
			return;
		}
		
		_Seq = seq;
		_Code = questCode;
		_Step = step;
		

		// Example: step 2 gives Confirm, so dialogues and the NPC, meeting and stage checks use
		// the confirm interaction. A step outside 1, 2 and 100 leaves _CurrentEvent as it was.
		if(_Step == 1) { 
			_CurrentEvent = QuestInteractionType.Give; 
		} else if(_Step == 2) { 
			_CurrentEvent = QuestInteractionType.Confirm; 
		} else if(_Step == 100) {
			_CurrentEvent = QuestInteractionType.Confirm; 
		}
		
		// Both interactions are always created, whatever the step, so switching _CurrentEvent
		// later never meets a missing entry.
		_QuestEvent = new QuestInteraction[2];
		_QuestEvent[0] = new QuestInteraction();
		_QuestEvent[1] = new QuestInteraction();
		
		_QuestEvent[0].Init(seq, questCode, QuestInteractionType.Give);
		_QuestEvent[1].Init(seq, questCode, QuestInteractionType.Confirm);
		
		// The column name is built as next_quest_ plus 1 to 4, matching the four slots.
		_NextQuestCodes = new int[4];
		for(int i= 0; i < _NextQuestCodes.Length; i++) {
			_NextQuestCodes[i] = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, "next_quest_" + (i+1));
		}
		
		_NpcIconPathKey = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.npc_icon);
		_PrefabPathKey = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.prefab_key);
		
		// Holds the per-quest rules read by other members: the And/Or operator, the auto-give flag
		// and the party flag.
		_CompleteConditionType = new CompleteConditionType();
		_CompleteConditionType.Init(questCode);
		
		_CompleteConditionList = new CompleteCondition[3];
		_CompleteConditionList[0] = new CompleteCondition();
		_CompleteConditionList[1] = new CompleteCondition();
		_CompleteConditionList[2] = new CompleteCondition();
		// Each condition reads its own table column (First, Second, Third) and gets a reference to
		// this quest.
		_CompleteConditionList[0].Init(this, questCode, ComplteConditionColumn.First);
		_CompleteConditionList[1].Init(this, questCode, ComplteConditionColumn.Second);
		_CompleteConditionList[2].Init(this, questCode, ComplteConditionColumn.Third);
		
		// The caller's progress is assigned after each condition's Init, so the server values
		// replace whatever Init left there.
		_CompleteConditionList[0]._CurrentProgress = currentProgress1;
		_CompleteConditionList[1]._CurrentProgress = currentProgress2;
		_CompleteConditionList[2]._CurrentProgress = currentProgress3;
		
		// Only a completed quest (step 100) has its conditions re-evaluated right away from the
		// restored progress.
		if(_Step == 100) {
			_CompleteConditionList[0].CheckProgress();
			_CompleteConditionList[1].CheckProgress();
			_CompleteConditionList[2].CheckProgress();
		}


		// Cleared first so that calling Init again on the same object does not add a second set of
		// containers.
		_EventCheckList.Clear();
		for(int i= 0; i < _CompleteConditionList.Length; i++) {
			
			CompleteContainer completeContainer = new CompleteContainer( _CompleteConditionList[i] );
			// When a container's functor reports an update, the whole quest state and all three
			// progress values are resent, not just that condition.
			completeContainer._CompleteFunctor._UpdateFunc = () => {
				SendInfo();
			};

			// Groups by the functor's receive type; for example, two conditions listening to the
			// same event end up in one list of two.
			if(_EventCheckList.ContainsKey(completeContainer._CompleteFunctor._ReceiveEventType)) {
				_EventCheckList[ completeContainer._CompleteFunctor._ReceiveEventType ].Add(completeContainer);
			} else {
				List<CompleteContainer> eventType = new List<CompleteContainer>();
				eventType.Add(completeContainer);
				_EventCheckList.Add( completeContainer._CompleteFunctor._ReceiveEventType , eventType);
			}
		}
		
		
		// These table integers are cast to enums below without a range check, so the table must
		// hold valid enum values.
		int showuiCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.showui);
		int questOwnerCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.quest_owner);
		int sortType = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.sort_type);
		
		// Read before the name lookup, so the level gate works even if the name or description
		// lookup returns early below.
		_NeedLevel = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.need_Lv);
		
		_SortType = (QuestSortType)sortType;
		_ShowUI = (QuestShowUI)showuiCode;
		_OwnerType = (OwnerType)questOwnerCode;
		
		_InStageMent = new QuestStageProduce();
		_InStageMent.Init(questCode);
		
		_CompleteScene = (QuestCompleteScene)Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.complete_scene);
		int nameCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.name_code);
		// A missing title logs an error and returns, leaving _Name and _Discription null;
		// everything above is already set, so the quest still works.
		if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(nameCode, "title") == false){
			Debug.LogError("boxCode not has name. code : "+ nameCode);
			return;
		}
		_Name = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(nameCode,"title");
		
		int descriptionCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.description_code);
		// A missing description also returns early; since this is the last step, only _Discription
		// stays null.
		if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(descriptionCode, "description") == false){
			Debug.LogError("description not has description. code : "+ descriptionCode);
			return;
		}
		_Discription = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(descriptionCode,"description");
	}
	//---------------------------------------------------------------------------------------------------
	public int _NeedLevel = 0; 
	//---------------------------------------------------------------------------------------------------
	void Reset() {

		if(_CurrentQuestState != QuestState.Complete) {
			_CompleteConditionList[0].SetCondition(0);
			_CompleteConditionList[1].SetCondition(0);
			_CompleteConditionList[2].SetCondition(0);
			
			_CompleteConditionList[0]._CurrentProgress = 0;
			_CompleteConditionList[1]._CurrentProgress = 0;
			_CompleteConditionList[2]._CurrentProgress = 0;
		}
	}
	//---------------------------------------------------------------------------------------------------
	public void UpdateQuest(int step, int currentProgress1, int currentProgress2, int currentProgress3) {
		if(_CurrentEvent != QuestInteractionType.Confirm) {
			_Step = step;
		}
		// Must run before the progress assignments below, otherwise the reset would zero the
		// values just received.
		Reset();
		
		_CompleteConditionList[0]._CurrentProgress = currentProgress1;
		_CompleteConditionList[1]._CurrentProgress = currentProgress2;
		_CompleteConditionList[2]._CurrentProgress = currentProgress3;
	}
	//---------------------------------------------------------------------------------------------------
	public void ForceUpdateQuest() {
		_CompleteConditionList[0].ForceCompleteConditionValue();
		_CompleteConditionList[1].ForceCompleteConditionValue();
		_CompleteConditionList[2].ForceCompleteConditionValue();
	}
	//---------------------------------------------------------------------------------------------------
	public void ForceCompleteQuest() {
		
		_CurrentEvent = QuestInteractionType.Confirm;
		_Step = 100;
		
		for(int i= 0; i < _CompleteConditionList.Length; i++) {
			
			if(_CompleteConditionList[i]._CompleteType == QuestCompleteType.None) {
				_CompleteConditionList[i].SetCondition(1);
				continue;
			}
			
			Action onEvent = null;
			if(_CompleteConditionList[i]._CompleteType != QuestCompleteType.Talking_Npc || 
			   _CompleteConditionList[i]._CompleteType != QuestCompleteType.Meeting_Npc ||
			   _CompleteConditionList[i]._CompleteType != QuestCompleteType.Stage_Clear) {
				
				_CompleteConditionList[i].SetCondition(1);
				onEvent = () => {
					
					SendInfo();
				};
			}
			
			// Called for each condition that is not of type None, before that condition's SendInfo
			// callback (if one was made) is run.
			_CompleteConditionList[i].IgnoreCompleteConditionValue();
			
			if(onEvent != null) {
				onEvent();
			}
		}
	}
	//---------------------------------------------------------------------------------------------------
	public void StartProcess() {
		// The auto-give value is an integer turned into a bool, so any nonzero value counts as
		// automatic.
		if(Convert.ToBoolean(_CompleteConditionType._AutoGive) ) {
			// 자동 퀘스트
			_sendUpdateProtocolTimer = new TimedUpdater(1.0f, SendUpdateProtocol);
		} else {
			// 수동 퀘스트
			_sendUpdateProtocolTimer = new TimedUpdater(1.0f, null);
		}
		
		// Copies the interaction's dialogue array into a new array, so the controller does not
		// receive the quest's own array.
		List<QuestDialogue> dialogues = new List<QuestDialogue>();
		for(int i= 0; i < _QuestEvent[(int)_CurrentEvent]._Dialogues.Length; i++) {
			dialogues.Add ( _QuestEvent[(int)_CurrentEvent]._Dialogues[i] );
		}
		
		SingletonBase<QuestDialogueController>.Instance.AddDialogue(dialogues.ToArray());
		SingletonBase<QuestDialogueController>.Instance.TryShowNextDialogue();
	}
	//---------------------------------------------------------------------------------------------------
	public void GiveQuest() {

		if(Convert.ToBoolean(_CompleteConditionType._AutoGive) ) {
			// 자동 퀘스트
			_sendUpdateProtocolTimer = new TimedUpdater(1.0f, SendUpdateProtocol);
		} else {
			// 수동 퀘스트
			_sendUpdateProtocolTimer = new TimedUpdater(1.0f, null);
		}
		
		List<QuestDialogue> dialogues = new List<QuestDialogue>();
		for(int i= 0; i < _QuestEvent[(int)_CurrentEvent]._Dialogues.Length; i++) {
			dialogues.Add ( _QuestEvent[(int)_CurrentEvent]._Dialogues[i] );
		}
		
		SingletonBase<QuestDialogueController>.Instance.AddDialogue(dialogues.ToArray());
		SingletonBase<QuestDialogueController>.Instance.TryShowNextDialogue();
	}

	//---------------------------------------------------------------------------------------------------
	// 타!이!머!
	public void SendUpdateProtocol() {
		if(_IsUpdate && _isReward == false){
			_sendUpdateProtocolTimer.Clear();
			_IsUpdate = false;
		}
	}

	//---------------------------------------------------------------------------------------------------
	public bool AllCompletes() {
		for(int i= 0; i < _CompleteConditionList.Length; i++) {
			if(_CompleteConditionList[i]._IsCompleteCondition == false) {
				return false;
			}
		}
		
		return true;
	}
	//---------------------------------------------------------------------------------------------------
	bool Completes() {
		for(int i= 0; i < _CompleteConditionList.Length; i++) {
			if(_CompleteConditionList[i]._IsCompleteCondition == true) {
				return true;
			}
		}
		
		return false;
	}
	//---------------------------------------------------------------------------------------------------
	public bool CheckCondition() {
		
		if(_CompleteConditionType._OperatorType == OperatorType.And) {
			return AllCompletes();
		} 
		
		return Completes();
	}

	/// <summary>
	/// True only when all three hold: the quest's party flag is 0, the scene is Field, and the
	/// current stage was started with a remote type other than None. Update and OnMessage then skip
	/// progress.
	/// </summary>
	public bool IsAbleParty() {
		if(_CompleteConditionType._PartyAble == 0 && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field && SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartRemoteType != Constants.StagePlayingInfo.StartRemoteType.None) {
			return true;
		}
		return false;
		
	}

	/// <summary>
	/// Compares against the hero's first level entry; equal counts as enough. Example: need 10 and
	/// hero level 9 gives false. SendInfo, Update and OnMessage all stop on false.
	/// </summary>
	public bool DoQuestLevel() {
		if(_NeedLevel > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value) {
			return false;
		}
		return true;
	}
	//---------------------------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------------------------
	// 아 진짜 이러기 싫은데 폴링 방식 밖에 없다! 부들부들
	public void Update() {

		if(DoQuestLevel() == false) {
			return;
		}

		// This read can mark None conditions met as a side effect, so a quest may leave Progress
		// without any handler below running.
		if(_CurrentQuestState != QuestState.Progress) {
			return;
		}

		if(IsAbleParty()) {
			return;
		}

		for(int i = 0; i < _CompleteConditionList.Length; ++ i) {
			if(_CompleteConditionList[i]._IsCompleteCondition == true) {
				continue;
			}
			
			switch(_CompleteConditionList[i]._CompleteType) {
				case QuestCompleteType.None: { NoneProccess(i); } break;
				// The handler receives this condition's first code but scans every condition of
				// the same type, so with duplicate types the first unmet one is the one processed.
				case QuestCompleteType.Talking_Npc: { TalkNpc(_CompleteConditionList[i]._FirstCompleteCode); } break;
				case QuestCompleteType.Meeting_Npc: { MeetingNpc(_CompleteConditionList[i]._FirstCompleteCode); } break;
				case QuestCompleteType.Stage_Clear: { StageClear(_CompleteConditionList[i]._FirstCompleteCode); } break;
			}
		}
	}
	//---------------------------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------------------------
	List<TempQuestInfo> GetNextQuestList(int[] nextCode = null) {
		List<TempQuestInfo> list = new List<TempQuestInfo>();
		int questCode = 0;
		
		int[] nexts;
		if(nextCode == null) {
			nexts = _NextQuestCodes;
		} else {
			nexts = nextCode;
		}
			
		
		for(int i= 0; i < nexts.Length; i++) {
			if(nexts[i] <= 0) {
				continue;
			}
			
			questCode = nexts[i];
			if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(questCode) == false) {
				Debug.LogError("Not Found Quest Code");
				continue;
			}
			// Reads quest_owner as a QuestOwnerType directly, whereas Init reads the same column
			// as an int and casts it to OwnerType.
			QuestOwnerType questOwnerCode = Constants.GenericTable<Constants.QuestColum>.GetTable<QuestOwnerType>(questCode, Constants.QuestColum.quest_owner);
			
			
			if(SingletonGameObjectBase<QuestManager>.Instance.IsExistCompletedQuestCode(questCode) == false) {
				//생성된게 아니라면 퀘스트코드만 끌어서 보여줌.
				TempQuestInfo data = new TempQuestInfo(questCode, questOwnerCode, 1);
				list.Add(data);
			}
		}
		return list;
	}
	

	/// <summary>
	/// Grants the quest reward at most once. If no data is passed, it is loaded by _Code. The order
	/// is experience, then gold, coin and gem, then the flag changes. _isReward is set last, so if
	/// an earlier call throws, the reward can be tried again.
	/// </summary>
	public void ProcessReward(CompleteRewardData data = null) {

		if(_isReward) {
			return;
		}

		CompleteRewardData rewardData = data;
		if(rewardData == null) {
			rewardData = new CompleteRewardData();
			rewardData.Load(_Code);
		}

		int exp = rewardData._Xp;
		// Experience goes to the paragon level track when the current stage info has the paragon
		// flag set, and to the normal track otherwise.
		LevelType levelType = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon == true ? LevelType.Paragon: LevelType.Normal;
		// Queue, apply, then level-up check, all on the same level type, so a level-up reflects
		// the experience just added.
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(exp, levelType, true);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp(levelType);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp(levelType);
		
		
		// Gold is set to an absolute value built from the current amount. Example: 500 held plus a
		// reward of 120 sets 620.
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value + rewardData._Gold);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddProperty_syncCoin(rewardData._Coin);
		SingletonBase<GameInfo>.Instance._userInfo.AddGem(rewardData._Gem);



		//----- 플래그 변화
		_IsUpdate = false; 

		// The timer is null if neither StartProcess nor GiveQuest has run.
		if(_sendUpdateProtocolTimer != null) {
			_sendUpdateProtocolTimer.Clear();
		}

		_isReward = true;
	}

	/// <summary>
	/// Finishes the quest locally: it marks any unmet condition met, then creates follow-up quests.
	/// It does nothing when the manager already records this code as completed.
	/// </summary>
	public void ProcessComplete() {
		if(SingletonGameObjectBase<QuestManager>.Instance.IsExistCompletedQuestCode(_Code)) {
			return;
		}

		for(int i= 0; i < _CompleteConditionList.Length; i++) {
			if(_CompleteConditionList[i]._IsCompleteCondition == false) {
				_CompleteConditionList[i].SetCondition(1);
			}
		}
		
		// 다음 퀘스트 생성
		for(int i = 0; i < _NextQuestCodes.Length; ++ i) {
			
			// Only an exact 0 is skipped here, unlike GetNextQuestList, which also skips negative
			// codes.
			if(_NextQuestCodes[i] == 0) {
				continue;
			}
			
			if(SingletonGameObjectBase<QuestManager>.Instance.IsExistCompletedQuestCode(_NextQuestCodes[i])) {
				continue;
			}
			
			int nextCode = _NextQuestCodes[i];
			
			// The new quest gets its code as its sequence number, step 1 and zero progress on all
			// three conditions. The manager may return null, in which case nothing is added.
			RenewalQuest renewalQuest = SingletonGameObjectBase<QuestManager>.Instance.CreateRenewalQuest(
				nextCode, nextCode, 1, 0, 0, 0);
			
			if(renewalQuest != null) {
				SingletonGameObjectBase<QuestManager>.Instance.AddRenewalQuest( renewalQuest );
			}
		}
	}

	/// <summary>
	/// Set only by ProcessReward. It blocks a second reward and stops SendUpdateProtocol from
	/// acting.
	/// </summary>
	public bool _isReward = false;

	//---------------------------------------------------------------------------------------------------
	public TempItemInfo GetRewardTempItemInfo_SerchInven() { 
		
		int _ItemCode = 0;
		CompleteRewardData rewardData = new CompleteRewardData();
		rewardData.Load(_Code);

		_ItemCode = rewardData._ItemCode;
		int _ItemCount = rewardData._ItemCount;
		
		TempItemInfo returnItem = default(TempItemInfo);
		
		if(_ItemCode > 0) {
			if(_ItemCount != Constants.GenericTable<Constants.QuestColum>.GetTable<int>(_Code, Constants.QuestColum.get_item_count)) {
				return null;
			}
			returnItem = SingletonBase<ItemManager>.Instance.GetTempItemInfo_SerchInven(_ItemCode, _ItemCount);

			if(returnItem._Amount <= 0) {
				return null;
			}
		}
		return returnItem;
	}
	//---------------------------------------------------------------------------------------------------
	public CompleteRewardData GetRewardItemInfo() { 
		
		int _ItemCode = 0;
		Quest.GetRewardItemInfoByHeroClass(_Code, ref _ItemCode);

		CompleteRewardData rewardData = new CompleteRewardData();
		rewardData.Load(_Code);

		if(_ItemCode > 0) {
			
			rewardData._ItemCode = _ItemCode;

			int _ItemCount = rewardData._ItemCount;
			if(_ItemCount != Constants.GenericTable<Constants.QuestColum>.GetTable<int>(_Code, Constants.QuestColum.get_item_count)) {
				return null;
			}

		}

		return rewardData;
	}
	
	//---------------------------------------------------------------------------------------------------
	public void Confirm() {
		ConfirmQuestEvent evt = new ConfirmQuestEvent(_Seq);
		OnMessage(this, evt);
	}
	//---------------------------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------------------------
	public SceneType _QuickMoveSceneType { 
		get {
			return Constants.GenericTable<Constants.QuestColum>.GetTable<SceneType>(_Code, Constants.QuestColum.complete_scene);
		}
	}
	//---------------------------------------------------------------------------------------------------
	public int _QuickMoveTargetCode { 
		get {
			return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(_Code, Constants.QuestColum.direct_move);
		}
	}
	//---------------------------------------------------------------------------------------------------
	public void QuickMove() {
		// The move spans several frames (scene load and object search), so it runs as a coroutine
		// on this component.
		StartCoroutine(QuickMoveProcess());
	}

	/// <summary>
	/// Checks each enum value from begin to end by number, both ends included, so the range covers
	/// every type declared numerically between them.
	/// </summary>
	bool CheckCompleteType(QuestCompleteType begin, QuestCompleteType end) {

		for(int i = (int) begin; i <= (int)end; ++ i) {
			if(FindCompleteType((QuestCompleteType)i)) {
				return true;
			}
		}
		return false;
	}
	//---------------------------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------------------------
	System.Collections.IEnumerator QuickMoveProcess() {
		
		switch(_QuickMoveSceneType) {
			case SceneType.MyVillage:
			case SceneType.Square: {
				UILoadingIndicator.Show();
				
				// Checked first, so a quest with both a Stage_Clear and a Skill_Levelup condition
				// goes to the world map, not the equip window.
				if(FindCompleteType(QuestCompleteType.Stage_Clear) || 
					FindCompleteType(QuestCompleteType.Kill_Monster)) {
					// 마을 or 광장 -> 필드씬
					// 퀘스트UI닫고, 월드맵 "켜진 후" 단일필드 선택창을 띄운다.
					SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
					
					// The callback runs after the world map opens; it checks that the container
					// exists and casts it before asking for the single-stage prepare view.
					SingletonGameObjectBase<StageManager>.Instance.OpenWorldMap(_QuickMoveTargetCode, () => {
						string worldMapName = UIWorldmap.GetDefaultName();
						if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(worldMapName)) {
							var mapUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(worldMapName) as UIWorldmap;
							
							if(mapUI != null) {
								mapUI.EnterSingleStagePrepare();
							}
						}
					} );
				} else if(CheckCompleteType(QuestCompleteType.Item_Extract_All, QuestCompleteType.Item_Enchant)) {
					// 광휘템/무기/방어구/장신구 강화
					// 퀘스트UI닫고, 캐릭터창을 연다 ("마을"로 이동함. 완료이기 때문.)
					SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());

					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.CharecterWindow);
					// Waits one frame; execution then falls through to hiding the indicator below.
					yield return 0;
				} else if(CheckCompleteType(QuestCompleteType.Skill_Levelup, QuestCompleteType.Skill_Evolve_All)) {
					// Active, Passive 3개 레벨업, 진화 5개 -> EquipPanel(장비, 스킬)

					// 퀘스트UI닫고, 마을로와서 장비창을 연다.
					SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
					
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EquipSkill);

					yield return 0;
				} else if(CheckCompleteType(QuestCompleteType.Pet_Levelup, QuestCompleteType.Pet_Enchant_5)) {
					// 펫 레벨 1회,  강화 1회로 마을로 이동.
					// 퀘스트UI닫고, 마을로와서 펫창을 연다.
					SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
					
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PetWindow);
					yield return 0;
				} else if(CheckCompleteType(QuestCompleteType.Rune_Compose_All, QuestCompleteType.Rune_Compose_SSS)) {
					// 잠식 조합. 확정적으로 루비로 조합하게 함.

					// 퀘스트UI닫고, 마을로와서 룬합성을 연다.
					SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
					
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ManageRune);
					yield return 0;
				} else {
					// Some play-content types replace the target with ERROR_CODE plus a fixed
					// offset; for example, Play_SyncPvP uses ERROR_CODE + 1. Other types keep
					// _QuickMoveTargetCode.
					const int ERROR_CODE = 440020000;
					int targetCode = _QuickMoveTargetCode;
					// 예외처리


					// 객체 들어와 있음.
					if(FindCompleteType(QuestCompleteType.Play_InfiniteBattel)) {
						targetCode = ERROR_CODE + 4;

					} else if(FindCompleteType(QuestCompleteType.Play_BossRelay)) {
						targetCode = ERROR_CODE + 2;
						
					} else if(FindCompleteType(QuestCompleteType.Play_BossRaid)) {
						targetCode = ERROR_CODE + 2;
						
					} else if(FindCompleteType(QuestCompleteType.Play_SyncPvP)) {
						targetCode = ERROR_CODE + 1;
						
					} else if(FindCompleteType(QuestCompleteType.Play_AsyncPvP_1)) {
						targetCode = ERROR_CODE + 1;
						
					} else if(FindCompleteType(QuestCompleteType.Play_AsyncPvP_2)) {
						targetCode = ERROR_CODE + 1;
						
					} else if(FindCompleteType(QuestCompleteType.Play_DailyDungeon)) {
						targetCode = ERROR_CODE + 4;
						
					} else if(targetCode == 0) {
						UILoadingIndicator.Hide();
						yield break;
					}
					// 마을 or 광장 -> 제3의 장소

					SingletonGameObjectBase<SceneManager>.Instance.ChangeState(_QuickMoveSceneType);
					
					ObjectBase obj = null;
					// Fallback position that is only replaced once the target object is found; the
					// hero is moved only on that path.
					UnityEngine.Vector3 postion = new Vector3(-0.134043f, 0.006578434f, -0.154276f); // 마을 포탈
					// The loop has no time limit: it yields every frame until the scene has loaded
					// and both the target object and the hero's actor root exist.
					while(true) {

						if(SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene) {
							obj = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(targetCode);
							
							if(obj != null && SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null) {
								// Places the hero just in front of the object, 0.02 units along
								// its forward direction.
								postion = obj.transform.position + (obj.transform.forward * 0.02f);
								
								// The agent controller is switched off while the transform is set
								// directly and then back on, so it picks up from the new spot.
								SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._NavAgentController.enabled = false;
								SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position = postion;
								SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._NavAgentController.enabled = true;
								break;
							}
						}
						yield return 0;
					} 

					SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
					SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.VillageFollowObject);

					// Closes the world map, quest and daily-mission windows, but only those that
					// are open.
					string[] closeUI = new string[]{UIWorldmap.GetDefaultName(), UIQuest.GetDefaultName(), UIDailyMission.GetDefaultName()};
					foreach(var name in closeUI) {
						if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(name)) {
							SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(name);
						}
					}

				}
				
				UILoadingIndicator.Hide();
				yield return 0;
				} break;
			
			// From the field, the world map opens on the target with no callback, and no loading
			// indicator is shown.
			case SceneType.Field: {
				// 필드 -> 마을 or 광장
				SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
				
				SingletonGameObjectBase<StageManager>.Instance.OpenWorldMap(_QuickMoveTargetCode, null);
			} break;
		} 
	}
	//---------------------------------------------------------------------------------------------------
	public bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isReceive = false;
		switch(evt._commonEventType)
		{
		case CommonEventType.GiveQuestEvent:
			GiveQuestEvent giveEvent = evt as GiveQuestEvent;
			if(giveEvent == null) {
				Debug.LogError("Quest Give Event Type miss Cast");
				// A miscast event is logged and reported as received, so no other handling runs
				// for it.
				return true;
			}
			//처리
			if(giveEvent._QuestSeq != _Seq) {
				return true;
			}
			// Give is honoured only at step 1. When the hero is below _NeedLevel, a popup shows
			// message 920803005 instead.
			if(_Step == 1) {
				if(_NeedLevel <= SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value) {
					GiveQuest();
				} else {
					UISystemFadeOutPopUp.Confirm(920803005, null);
				}
			}
			isReceive = true;
			break;
		case CommonEventType.CompleteQuestEvent:
			CompleteQuestEvent comEvent = evt as CompleteQuestEvent;
			if(comEvent == null) {
				Debug.LogError("complete Event Type miss Cast");
				return true;
			}
			//처리
			if(comEvent._QuestSeq != _Seq) {
				return true;
			}
			
			// The step is set before SendInfo, so the server receives the Complete state.
			_Step = 100;
			// The callback ignores isSuccess, so the completion dialogue may run even if the
			// request failed; it never runs if SendInfo stops at its level check.
			SendInfo((bool isSuccess) => {
				CompleteProccess();
			});
			
			if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuest.GetDefaultName())) {
				SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIQuest.GetDefaultName());
			}
			
			isReceive = true;
			break;
		case CommonEventType.ConfirmQuestEvent:
			ConfirmQuestEvent rewardQuestEvent = evt as ConfirmQuestEvent;
			if(rewardQuestEvent == null) {
				Debug.LogError("reward Event Type miss Cast");
				return true;
			}
			//처리
			
			if(rewardQuestEvent._QuestSeq != _Seq) {
				return true;
			}
			
			
			// ConfirmProccess fails only at step 0. Example: step 1 becomes event Confirm and step
			// 2, and the state sent is Progress or Complete, judged from the conditions.
			if(ConfirmProccess(_Seq)) {
				_Step = 2;
				SendInfo();
			}
			
			if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuest.GetDefaultName())) {
				SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIQuest.GetDefaultName());
			}
			isReceive = true;
			break;
		default:
			{
				// Order of gates: party mode, then hero level, then step 2, the only step at which
				// condition events count.
				if(IsAbleParty()) {		//파티관련 퀘스트는 단일 모드서는 증가 하지 않아야 한다.
					return true;
				}

				if(DoQuestLevel() == false) {
					return true;
				}

				if(_Step != 2) {
					return true;
				}
				
				// Every container listening to this event type gets it; a functor that changes
				// progress reports back through the SendInfo callback set in Init.
				if(_EventCheckList.ContainsKey(evt._commonEventType)) {
					List<CompleteContainer> container = _EventCheckList[ evt._commonEventType ];
					for(int i= 0; i < container.Count; i++) {
						container[i]._CompleteFunctor.InterceptEvent(evt);
					}
					isReceive = true;
				}

			} break;
		}

		return isReceive;
	}
	//---------------------------------------------------------------------------------------------------
	public bool IsExistEventType(CommonEventType type) {
		if(_EventCheckList == null) {
			return false;
		}
		
		if(_EventCheckList.ContainsKey(type)) {
			return true;
		}
		
		return false;
	}
	//---------------------------------------------------------------------------------------------------
	bool ConfirmProccess(int questSeq) {

		if(_Step == 0) {
			return false;
		}
		_CurrentEvent = QuestInteractionType.Confirm;
		return true;
	}
	//---------------------------------------------------------------------------------------------------
	void CompleteProccess() {
		if(_CurrentQuestState == QuestState.Complete) {
			
			if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != _QuickMoveSceneType) {
				return;
			}
			
			ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(_QuestEvent[(int)_CurrentEvent]._NpcCode);
			if(obj == null) {
				return;
			}

			List<QuestDialogue> dialogues = new List<QuestDialogue>();
			for(int i= 0; i < _QuestEvent[(int)_CurrentEvent]._Dialogues.Length; i++) {
				dialogues.Add ( _QuestEvent[(int)_CurrentEvent]._Dialogues[i] );
			}

			if(dialogues.Count > 0) {

				SingletonBase<QuestDialogueController>.Instance.AddDialogue(dialogues.ToArray());
				SingletonBase<QuestDialogueController>.Instance.TryShowNextDialogue();
			}
		}
	}
	//---------------------------------------------------------------------------------------------------
	bool FindCompleteType(QuestCompleteType type) {
		for(int i= 0; i < _CompleteConditionList.Length; i++) {
			if(_CompleteConditionList[i]._CompleteType == type) {
				return true;
			}
		}
		
		return false;
	}
	//---------------------------------------------------------------------------------------------------
	int FindCompleteTypeIndex(QuestCompleteType type) {
		for(int i= 0; i < _CompleteConditionList.Length; i++) {
			if(_CompleteConditionList[i]._CompleteType == type) {
				return i;
			}
		}
		
		return -1;
	}
	//---------------------------------------------------------------------------------------------------
	void ItemComposeCount(int code, Action afterAction = null) {
		for(int i = 0; i < _CompleteConditionList.Length; ++ i) {
			//조합 완료면 다이얼로그 마저 보여주는 부분으로 프로세스를 넘겨서 이쪽으로 들어오지 못하도록 막음.


			if(_CompleteConditionList[i]._CompleteType != QuestCompleteType.Item_Extract_All ) {
				continue;
			}
			
			if(_CompleteConditionList[i]._IsCompleteCondition == true) {
				continue;
			}
			
			if(_CurrentEvent != QuestInteractionType.Confirm) {
				return;
			}
			
			if(_CompleteConditionList[i]._FirstCompleteCode != 0 && _CompleteConditionList[i]._FirstCompleteCode != code) {
				continue;
			}
			
			// Progress only rises up to the target. Example: target 3 and progress 2 becomes 3,
			// which then triggers SendInfo.
			if(_CompleteConditionList[i]._CompleteValue > _CompleteConditionList[i]._CurrentProgress) {
				_CompleteConditionList[i]._CurrentProgress++;
			}

			if(_CompleteConditionList[i]._CompleteValue <= _CompleteConditionList[i]._CurrentProgress) {

				// The loop variable is shared by every pass of the for loop, so a copy is needed
				// for the callback to mark the right condition. The condition is marked met only
				// if the server reports success.
				int index = i;
				SendInfo((bool isSuccess) => {
					if(isSuccess) {
						_CompleteConditionList[index].SetCondition(1);
					}
				});

			}

		}
		
		if(afterAction != null) {
			afterAction();
		}
	}
	//---------------------------------------------------------------------------------------------------
	void StageClear(int stageCode) {
		for(int i = 0; i < _CompleteConditionList.Length; ++ i) {
			if(_CompleteConditionList[i]._CompleteType != QuestCompleteType.Stage_Clear) {
				continue;
			}
			//물론 조건이 이미 완료된게 있다면.... 일단 클리어 2번하는 경우는 없을 것임.
			if(_CompleteConditionList[i]._IsCompleteCondition == true) {
				continue;
			}
			
			// 일단 City에서만..?
			if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage) {
				return;
			}
			//프로세스 다 돌릴때까지 처리를 못하도록 막아야됨.
			if(_CurrentEvent != QuestInteractionType.Confirm) {
				return;
			}
			
			if(SingletonGameObjectBase<StageManager>.Instance.IsClearStage(stageCode) == false) {
				return;
			}
			
			StageInfo clearInfo = SingletonGameObjectBase<StageManager>.Instance.GetStageClearInfo(stageCode);
			if(clearInfo == null) {
				return;
			}
			
			// Convert.ToInt32(true) is 1, so the stored Clear value must be exactly 1.
			if(clearInfo.Clear != Convert.ToInt32(true)) {
				return;
			}
			
			int completeValue = _CompleteConditionList[i]._CompleteValue;
			
			// Example with target 3: a play count of 5 sets progress 3 and the condition is marked
			// met; a play count of 2 sets 2 and waits.
			if(clearInfo.PlayCount >= completeValue) {
				_CompleteConditionList[i]._CurrentProgress = completeValue;
			} else {
				// 스테이지 플레이 조건: 스테이지 조건이 3회 이상이면 퀘스트를 받고 플레이 횟수를 증가시키고
				//						퀘스트완료여부를 판단하기 때문에 3->2->1->0
				// 					    마지막 클리어시 +1로 체크하기에 0->1의 예외상황이 발생해
				//						마지막 퀘스트는 로컬에 가지고 있는 Count와 비교해준다.
				_CompleteConditionList[i]._CurrentProgress = clearInfo.PlayCount;
			}

			// Clamps to the target, then marks the condition and sends once per condition that
			// reaches it.
			if(_CompleteConditionList[i]._CurrentProgress >= completeValue) {
				_CompleteConditionList[i]._CurrentProgress = completeValue;
				_CompleteConditionList[i].SetCondition(1);
				SendInfo();
			}
		}
	}
	//---------------------------------------------------------------------------------------------------
	void NoneProccess(int index) {
		if(_CompleteConditionList[index]._CompleteType != QuestCompleteType.None) {
			return;
		}
		if(_CompleteConditionList[index]._IsCompleteCondition == true) {
			return;
		}

		if(_CompleteConditionList[index]._CompleteValue > _CompleteConditionList[index]._CurrentProgress) {
			_CompleteConditionList[index]._CurrentProgress = _CompleteConditionList[index]._CompleteValue;
		}
		
		_CompleteConditionList[index].SetCondition(1);
	}
	//---------------------------------------------------------------------------------------------------
	void MeetingNpc(int code, Action afterAction = null) {
		for(int i = 0; i < _CompleteConditionList.Length; ++ i) {
			
			//하나라도 오브젝트 타입이 아니면 패스.
			if(_CompleteConditionList[i]._CompleteType != QuestCompleteType.Meeting_Npc) {
				continue;
			}
			
			//물론 조건이 이미 완료된게 있다면.... 일단 클리어 2번하는 경우는 없을 것임.
			if(_CompleteConditionList[i]._IsCompleteCondition == true) {
				continue;
			}
			
			//프로세스 다 돌릴때까지 처리를 못하도록 막아야됨.
			if(_CurrentEvent != QuestInteractionType.Confirm) {
				return;
			}
			
			//현재 선택된 오브젝트 코드와 퀘스트에서 요구하고 있는 코드가 다르면 리턴.
			ObjectBase obj = SingletonGameObjectBase<InterectionObjectSelecter>.Instance.CurrectSelectedObj;
			// A missing selection or a different code returns from the method instead of
			// continuing, so the remaining conditions are not checked on this frame.
			if(obj == null) {
				return;
			}
			
			if(code != obj._ObjectCode) {
				return;
			}
			
			_CompleteConditionList[i].SetCondition(1);
	
			SendInfo();
		}
	}
	//---------------------------------------------------------------------------------------------------
	void TalkNpc(int code, Action afterAction = null) {
		for(int i = 0; i < _CompleteConditionList.Length; ++ i) {
			//하나라도 오브젝트 타입이 아니면 패스.
			if(_CompleteConditionList[i]._IsCompleteCondition == true) {
				continue;
			}
			
			if(_CompleteConditionList[i]._CompleteType != QuestCompleteType.Talking_Npc) {
				continue;
			}

			//이게 널이 아니면 (다이얼로그 진행중)
			if(_CompleteConditionList[i]._TargeObject != null) {
				return;
			}
			
			int firstCode = _CompleteConditionList[i]._FirstCompleteCode;
			
			// The NPC must exist in the scene; otherwise an error is logged and nothing is stored.
			ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(code);
			if(obj == null) {
				Debug.LogError("Not Found Npc Object");
				return;
			}
			
			if(_CompleteConditionList[i]._TargeObject == null) {
				_CompleteConditionList[i]._TargeObject = obj;
			} else {
				if(_CompleteConditionList[i]._TargeObject._ObjectCode == obj._ObjectCode) {
					return;
				}
			}
			
			List<QuestDialogue> dialogues = new List<QuestDialogue>();
			for(int j= 0; j < _QuestEvent[(int)_CurrentEvent]._Dialogues.Length; j++) {
				dialogues.Add ( _QuestEvent[(int)_CurrentEvent]._Dialogues[j] );
			}
			
			// With no dialogue the target stays assigned, so later frames stop at the target check
			// above.
			if(dialogues.Count > 0) {
				
				SingletonBase<QuestDialogueController>.Instance.AddDialogue(dialogues.ToArray());
				SingletonBase<QuestDialogueController>.Instance.TryShowNextDialogue();

				if(_CompleteConditionList[i]._CompleteValue != _CompleteConditionList[i]._CurrentProgress) {
					_CompleteConditionList[i]._CurrentProgress = _CompleteConditionList[i]._CompleteValue;
				}

				if(_CompleteConditionList[i]._IsCompleteCondition == false) {
					_CompleteConditionList[i].SetCondition(1);
					SendInfo();
				}
				
			}
		}
	}
	//---------------------------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------------------------
	public void SendInfo(Action<bool> afterEvent = null) {

		if(DoQuestLevel() == false) {
			return;
		}

		ProtocolManager.Instance.questProtocol.RequestQuest( 1, _Seq, _Code, (int)_CurrentQuestState, _CompleteConditionList[0]._CurrentProgress, _CompleteConditionList[1]._CurrentProgress, _CompleteConditionList[2]._CurrentProgress, afterEvent );
	}
	//---------------------------------------------------------------------------------------------------
}
