using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Constants;

/// <summary>
/// Holds the hero's quests: the tutorials (sort type 0, Quest objects built from their prefabs)
/// and the renewal quests (sort type 1, RenewalQuest objects), the codes of quests already
/// rewarded, and the quests completed during the current scene. Game events reach the quests
/// through OnMessage; rewards go to the server and come back through SetReward and SetNewQuest.
/// </summary>
public class QuestManager : SingletonGameObjectBase<QuestManager>
{
	/// <summary>
	/// The sort (manage) types the server files quests under.
	/// </summary>
	public const int TutorialManageType = 0;
	public const int RenewalManageType = 1;

	private Dictionary<int, Quest> _tutorials = new Dictionary<int, Quest>();
	private Dictionary<int, RenewalQuest> _renewalQuests = new Dictionary<int, RenewalQuest>();
	private HashSet<int> _completedQuestCodes = new HashSet<int>();
	private List<int> _currentSceneCompleteQuests = new List<int>();

	/// <summary>
	/// The list the server sent for the sort type replaces the quests of that type. An entry with
	/// "reward" set is a quest already rewarded: only its code is kept.
	/// </summary>
	public void ReceiveInformQuests(int manageType, ArrayList quests)
	{
		if (manageType == TutorialManageType)
		{
			DeleteTutorials();
		}
		else
		{
			DeleteRenewalQuests();
		}

		for (int i = 0; i < quests.Count; i++)
		{
			Dictionary<string, object> quest = quests[i] as Dictionary<string, object>;
			if (quest == null)
			{
				continue;
			}
			SetNewQuest(manageType, quest);
		}
	}

	/// <summary>
	/// Adds one quest of the sort type from its server record (idx, quest_code, quest_step,
	/// require_value1..3, reward).
	/// </summary>
	public void SetNewQuest(int manageType, Dictionary<string, object> data)
	{
		int seq = GameUtil.GetInt(data, "idx");
		int code = GameUtil.GetInt(data, "quest_code");
		if (code <= 0)
		{
			return;
		}

		if (GameUtil.GetInt(data, "reward") != 0)
		{
			_completedQuestCodes.Add(code);
			return;
		}

		int step = GameUtil.GetInt(data, "quest_step");
		int progress1 = GameUtil.GetInt(data, "require_value1");
		int progress2 = GameUtil.GetInt(data, "require_value2");
		int progress3 = GameUtil.GetInt(data, "require_value3");

		if (manageType == TutorialManageType)
		{
			CreateTutorial(seq, code, step, progress1, progress2, progress3);
		}
		else
		{
			RenewalQuest renewalQuest = CreateRenewalQuest(seq, code, step, progress1, progress2, progress3);
			if (renewalQuest != null)
			{
				AddRenewalQuest(renewalQuest);
			}
		}
		RefreshQuestWindow();
	}

	/// <summary>
	/// An open quest window lists the quests anew (a quest rewarded leaves it, a new one joins it).
	/// </summary>
	private void RefreshQuestWindow()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuest.GetDefaultName()))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIQuest.GetDefaultName());
		}
	}

	private Quest CreateTutorial(int seq, int code, int step, int progress1, int progress2, int progress3)
	{
		Quest old;
		if (_tutorials.TryGetValue(seq, out old))
		{
			_tutorials.Remove(seq);
			if (old != null)
			{
				Object.Destroy(old.gameObject);
			}
		}

		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		if (!table.HasData(code, "prefab_key"))
		{
			Debug.LogError("Not Found Quest Code : " + code);
			return null;
		}

		int prefabKey = (int)table.GetData(code, "prefab_key");
		SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadQuestAssetbundle(prefabKey);
		GameObject go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(prefabKey, null, true) as GameObject;
		Quest quest = go == null ? null : go.GetComponent<Quest>();
		if (quest == null)
		{
			if (go != null)
			{
				Object.Destroy(go);
			}
			return null;
		}

		go.name = "Quest_" + code;
		go.transform.parent = transform;
		QuestOwnerType ownerType = (QuestOwnerType)(int)table.GetData(code, "quest_owner");
		quest.Init(seq, code, step, ownerType, progress1, progress2, progress3);
		quest.StartQuest();
		_tutorials[seq] = quest;
		return quest;
	}

	/// <summary>
	/// Makes a renewal quest object under the manager; null when the quest table has no such code.
	/// </summary>
	public RenewalQuest CreateRenewalQuest(int seq, int code, int step, int progress1, int progress2, int progress3)
	{
		GameObject go = new GameObject("RenewalQuest_" + code);
		go.transform.parent = transform;
		RenewalQuest quest = go.AddComponent<RenewalQuest>();
		quest._ParentObject = gameObject;
		quest.Init(seq, code, step, progress1, progress2, progress3);
		if (quest._Code != code)
		{
			Object.Destroy(go);
			return null;
		}
		return quest;
	}

	public void AddRenewalQuest(RenewalQuest quest)
	{
		if (quest == null)
		{
			return;
		}

		RenewalQuest old;
		if (_renewalQuests.TryGetValue(quest._Seq, out old) && old != null && old != quest)
		{
			Object.Destroy(old.gameObject);
		}
		_renewalQuests[quest._Seq] = quest;
	}

	public RenewalQuest GetRenewalQuest(int seq)
	{
		RenewalQuest quest;
		_renewalQuests.TryGetValue(seq, out quest);
		return quest;
	}

	public Quest GetTutorial(int seq)
	{
		Quest quest;
		_tutorials.TryGetValue(seq, out quest);
		return quest;
	}

	/// <summary>
	/// The tutorial of the quest code, or null.
	/// </summary>
	public Quest FindTutorial(int code)
	{
		foreach (Quest quest in _tutorials.Values)
		{
			if (quest != null && quest._Code == code)
			{
				return quest;
			}
		}
		return null;
	}

	public bool IsExistCompletedQuestCode(int code)
	{
		return _completedQuestCodes.Contains(code);
	}

	/// <summary>
	/// Passes the event to every quest. A reward event asks the server for the quest's reward.
	/// </summary>
	public void OnMessage(object sender, BaseEvent evt)
	{
		if (evt == null)
		{
			return;
		}

		if (evt._commonEventType == CommonEventType.RewardQuestEvent)
		{
			RewardQuestEvent rewardEvent = evt as RewardQuestEvent;
			if (rewardEvent != null)
			{
				RequestReward(rewardEvent._QuestSeq);
			}
			return;
		}

		foreach (Quest quest in new List<Quest>(_tutorials.Values))
		{
			if (quest != null)
			{
				quest.OnMessage(sender, evt);
			}
		}
		foreach (RenewalQuest quest in new List<RenewalQuest>(_renewalQuests.Values))
		{
			if (quest != null)
			{
				quest.OnMessage(sender, evt);
			}
		}
	}

	private void RequestReward(int seq)
	{
		Quest tutorial = GetTutorial(seq);
		if (tutorial != null)
		{
			ProtocolManager.Instance.questProtocol.RequestRewardQuest(TutorialManageType, seq, tutorial._Code);
			return;
		}

		RenewalQuest quest = GetRenewalQuest(seq);
		if (quest != null)
		{
			ProtocolManager.Instance.questProtocol.RequestRewardQuest(RenewalManageType, seq, quest._Code);
		}
	}

	/// <summary>
	/// True when some quest listens for the event type; tutorials follow their steps, which may
	/// take any event, so any tutorial counts.
	/// </summary>
	public bool IsExistEvent(CommonEventType type)
	{
		foreach (Quest quest in _tutorials.Values)
		{
			if (quest != null && quest._IsOperateAble)
			{
				return true;
			}
		}
		foreach (RenewalQuest quest in _renewalQuests.Values)
		{
			if (quest != null && quest.IsExistEventType(type))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The server paid the reward of the quest: it is applied, the quest's code counts as
	/// completed and the quest object goes.
	/// </summary>
	public void SetReward(int manageType, int seq, CompleteRewardData rewardData, int nextQuestCount)
	{
		if (manageType == TutorialManageType)
		{
			Quest quest = GetTutorial(seq);
			if (quest == null)
			{
				return;
			}
			quest.ProcessReward(rewardData);
			_completedQuestCodes.Add(quest._Code);
			_tutorials.Remove(seq);
			Object.Destroy(quest.gameObject);
		}
		else
		{
			RenewalQuest quest = GetRenewalQuest(seq);
			if (quest == null)
			{
				return;
			}
			quest.ProcessReward(rewardData);
			// The server sends the next quests itself when it has them; otherwise they are made here.
			if (nextQuestCount == 0)
			{
				quest.ProcessComplete();
			}
			_completedQuestCodes.Add(quest._Code);
			_renewalQuests.Remove(seq);
			Object.Destroy(quest.gameObject);
		}
		_currentSceneCompleteQuests.Remove(seq);
		RefreshQuestWindow();
	}

	public void RewardTutorial(int seq)
	{
		Quest quest = GetTutorial(seq);
		if (quest != null)
		{
			quest.RewardQuest();
		}
	}

	public void ConfirmTutorial(int seq)
	{
		Quest quest = GetTutorial(seq);
		if (quest != null)
		{
			quest.ConfirmQuest();
		}
	}

	public void SetConfirm(int seq)
	{
		RenewalQuest quest = GetRenewalQuest(seq);
		if (quest != null)
		{
			quest.Confirm();
		}
	}

	public void QuickMove(int seq)
	{
		RenewalQuest quest = GetRenewalQuest(seq);
		if (quest != null)
		{
			quest.QuickMove();
			return;
		}
		Quest tutorial = GetTutorial(seq);
		if (tutorial != null)
		{
			tutorial.QuickMove();
		}
	}

	private bool IsCompulsionTutorial(Quest quest)
	{
		return quest != null && quest._QuestStreamType == QuestStreamType.Tutorial && quest._IsOperateAble;
	}

	/// <summary>
	/// True while a tutorial that the hero must play (stream type Tutorial) is held.
	/// </summary>
	public bool IsExistCompulsionEnterTutorial()
	{
		foreach (Quest quest in _tutorials.Values)
		{
			if (IsCompulsionTutorial(quest))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True while such a tutorial has been accepted and is not finished.
	/// </summary>
	public bool IsExistProgressCompulsionTutorial()
	{
		foreach (Quest quest in _tutorials.Values)
		{
			if (IsCompulsionTutorial(quest) && quest._CurrentQuestState == QuestState.Progress)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True while the first quest of a new character is still to be played.
	/// </summary>
	public bool IsExistFirstTutorial()
	{
		return FindTutorial((int)HeroesHamburger.TableEnum.QuestCode.FirstQuest) != null;
	}

	/// <summary>
	/// True when some quest is shown in the quest window.
	/// </summary>
	public bool IsExistShowUI()
	{
		foreach (Quest quest in _tutorials.Values)
		{
			if (quest != null && quest._IsShowUI)
			{
				return true;
			}
		}
		foreach (RenewalQuest quest in _renewalQuests.Values)
		{
			if (quest != null && quest._ShowUI == QuestShowUI.Visible)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The renewal quests the quest window shows, by sequence.
	/// </summary>
	public List<RenewalQuest> GetShowUIRenewalQuests()
	{
		List<RenewalQuest> quests = new List<RenewalQuest>();
		foreach (RenewalQuest quest in _renewalQuests.Values)
		{
			if (quest != null && quest._ShowUI == QuestShowUI.Visible)
			{
				quests.Add(quest);
			}
		}
		quests.Sort((x, y) => x._Seq.CompareTo(y._Seq));
		return quests;
	}

	/// <summary>
	/// Shown quests offered but not accepted yet.
	/// </summary>
	public int GetNewQuestCount()
	{
		int count = 0;
		foreach (RenewalQuest quest in _renewalQuests.Values)
		{
			if (quest != null && quest._ShowUI == QuestShowUI.Visible && quest._CurrentQuestState == QuestState.Give)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Shown quests complete and waiting for their reward.
	/// </summary>
	public int GetCompleteQuestCount()
	{
		int count = 0;
		foreach (RenewalQuest quest in _renewalQuests.Values)
		{
			if (quest != null && quest._ShowUI == QuestShowUI.Visible && quest._CurrentQuestState == QuestState.Complete)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// True when a renewal quest asks for a clear of the stage; resultState is 0 while the quest
	/// runs and 1 once it is complete.
	/// </summary>
	public bool IsQuestStage(int stageCode, out int resultState)
	{
		resultState = -1;
		foreach (RenewalQuest quest in _renewalQuests.Values)
		{
			if (quest == null || quest._CompleteConditionList == null)
			{
				continue;
			}
			for (int i = 0; i < quest._CompleteConditionList.Length; i++)
			{
				CompleteCondition condition = quest._CompleteConditionList[i];
				if (condition._CompleteType == QuestCompleteType.Stage_Clear && condition._FirstCompleteCode == stageCode)
				{
					QuestState state = quest._CurrentQuestState;
					if (state == QuestState.Complete)
					{
						resultState = 1;
					}
					else if (state == QuestState.Progress && resultState < 0)
					{
						resultState = 0;
					}
				}
			}
		}
		return resultState >= 0;
	}

	public void AddCurrentSceneCompleteQuest(int seq)
	{
		if (!_currentSceneCompleteQuests.Contains(seq))
		{
			_currentSceneCompleteQuests.Add(seq);
		}
	}

	public void ClearCurrentSceneCompleteQuest()
	{
		_currentSceneCompleteQuests.Clear();
	}

	/// <summary>
	/// Sends the progress of every renewal quest that changed.
	/// </summary>
	public void UpdateQuests()
	{
		foreach (RenewalQuest quest in new List<RenewalQuest>(_renewalQuests.Values))
		{
			if (quest != null && quest._IsUpdate)
			{
				quest.SendInfo();
				quest._IsUpdate = false;
			}
		}
	}

	private void Update()
	{
		foreach (Quest quest in new List<Quest>(_tutorials.Values))
		{
			if (quest != null)
			{
				quest.HandleUpdate();
			}
		}
	}

	/// <summary>
	/// Drops the tutorial objects and unloads the bundles that CreateTutorial loaded for them.
	/// </summary>
	private void DeleteTutorials()
	{
		foreach (Quest quest in _tutorials.Values)
		{
			if (quest != null)
			{
				SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(quest._Code, "prefab_key"), false);
				Object.Destroy(quest.gameObject);
			}
		}
		_tutorials.Clear();
	}

	private void DeleteRenewalQuests()
	{
		foreach (RenewalQuest quest in _renewalQuests.Values)
		{
			if (quest != null)
			{
				Object.Destroy(quest.gameObject);
			}
		}
		_renewalQuests.Clear();
	}

	/// <summary>
	/// Drops the quest objects; the completed codes stay.
	/// </summary>
	public void ClearQuests()
	{
		DeleteTutorials();
		DeleteRenewalQuests();
		_currentSceneCompleteQuests.Clear();
	}

	/// <summary>
	/// Drops everything the manager knows of the character's quests.
	/// </summary>
	public void AllDelQuest()
	{
		ClearQuests();
		_completedQuestCodes.Clear();
	}
}

/// <summary>
/// Mail reward: title, text and the items it carries.
/// </summary>
public class PostRewardInfo
{
	public string _PostTitle;
	public string _PostComent;

	public List< PostRewardItemInfo > _PostRewardItemInfo = new List< PostRewardItemInfo >();
}

/// <summary>
/// One reward entry; ProtectedInt wraps each number stored here.
/// </summary>
public class PostRewardItemInfo
{
	public ProtectedInt		_RewardType			= new ProtectedInt();	// 골드, 경험치, 아이템
	public ProtectedInt 	_ItemCode			= new ProtectedInt();		// 아이템일 때
	public ProtectedInt		_Amount				= new ProtectedInt();
	public bool				_IsAccumulate		= false;
}
