/*
 * Sends quest requests (list, progress update, reward claim) to the server and handles their
 * responses. Each request method tags the call with the current user and hero identity, sends it
 * with a command number, shows a loading indicator, and registers an after-event against the
 * returned session ID. That after-event always ends by hiding the indicator. Replies come back
 * through Process, which picks a receive method by command; those methods check the data field and
 * pass the parsed values to QuestManager, ItemManager and the UI. Error shows a popup for some
 * return codes after the base class has handled the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Constants;
using Networks = Constants.Networks;
/// <summary>
/// 퀘스트 프로토콜
/// </summary>
public class QuestProtocol : ProtocolBase
{
	public QuestProtocol()
	{
	}



	public override void Error(Dictionary<string, object> receivedData)
	{
		// The base handling runs first, so these popups are added on top of whatever the base
		// class does for the same reply.
		base.Error(receivedData);

		// Replies without a return code get no popup here.
		if (receivedData.ContainsKey(Networks.ProtocolKey.ReturnCode))
		{
			int returnCode = Convert.ToInt32(receivedData[Networks.ProtocolKey.ReturnCode]);

			switch (returnCode)
			{
				// 찾을 수 없는 퀘스트 입니다.
				case 3010:
					// For this code the method returns with no popup, which keeps the player from
					// being shown this case.
					return;

				// 미션을 확인해주세요
				case 2000:
				{
					UISystemFadeOutPopUp.Confirm(920801006);
				}
				// Return codes that match no case fall out of the switch with nothing shown beyond
				// the base handling.
				break;
				case 10008:
				{
					UISystemFadeOutPopUp.Confirm(920803005);
				}
				break;
			}
		}
	}


	public override void Process(Dictionary<string, object> receivedData)
	{
		base.Process(receivedData);

		// The dictionary indexer throws if the Command key is missing, so every reply reaching
		// Process must carry one.
		Networks.Protocols.Quest command = (Networks.Protocols.Quest)Convert.ToInt32(receivedData[Networks.ProtocolKey.Command]);

		// Commands that match no case are ignored without a log.
		switch (command)
		{
			case Networks.Protocols.Quest.InformQuests:
				ReceiveInformQuests(receivedData);
				break;

			case Networks.Protocols.Quest.RequestQuest:
				ReceiveQuest(receivedData);
				break;

			case Networks.Protocols.Quest.RequestRewardQuest:
				ReceiveRewardQuest(receivedData);
				break;
		}
	}

	// 퀘스트 목록 요청
	public void RequestInformQuests(int manageType, Action<bool> afterEvent = null)
	{
		// The manage type is sent as sort_type and comes back in the reply's data field, so the
		// receive side knows which list to update.
		ProtocolData request = new ProtocolData();

		request.AddData(Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		request.AddData(Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		request.AddData(Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		request.AddData(Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		request.AddData("sort_type", manageType);
		// SendRequest returns the session ID that links this request to its after-event, so it
		// must be called before SetProcessAfterEvent.
		int sessionID = NetworkManager.instance.SendRequest(100000, request, true);

		UILoadingIndicator.Show(0.0f);
		// If afterEvent is null, += leaves a delegate holding only HideLodingIndicator, so the
		// indicator is hidden either way. If a callback is given, it runs first and the hide runs
		// after it, in the order the delegates were combined.
		afterEvent += HideLodingIndicator;
		SetProcessAfterEvent(sessionID, afterEvent);
	}

	// 퀘스트 목록 수신
	private void ReceiveInformQuests(Dictionary<string, object> receivedData)
	{
		// Each check below logs and returns before QuestManager is touched, so a malformed reply
		// leaves the quest list unchanged. If there is no data field at all, nothing is logged.
		if (receivedData.ContainsKey(Networks.ProtocolKey.DataField))
		{
			Dictionary<string, object> dataField = receivedData[Networks.ProtocolKey.DataField] as Dictionary<string, object>;
			if(dataField == null)
			{
				Debug.LogError("Quest List Empty Data null");
				return;
			}

			if (dataField.ContainsKey("quests") == false)
			{
				Debug.LogError("Quests Data Not Found");
				return;
			}

			ArrayList questArray = dataField["quests"] as ArrayList;
			if(questArray == null)
			{
				Debug.LogError("Quests Data ArrayList Can't Cast");
				return;
			}

			if (dataField.ContainsKey("sort_type") == false)
			{
				Debug.LogError("sort_type not contain");
				return;
			}

			// The sort type is read from the reply rather than the request, so the list is filed
			// under what the server echoed back.
			int manageType = Convert.ToInt32(dataField["sort_type"]);

			SingletonGameObjectBase<QuestManager>.Instance.ReceiveInformQuests(manageType, questArray);
		}
	}

	/// <summary>
	/// This method sends up to three progress values along with the quest's seq, code and
	/// condition. It uses the same identity fields and the same indicator and after-event handling
	/// as the list request.
	/// </summary>
	public void RequestQuest(int manageType, int questSeq, int questCode, int questCondition, int progress1, int progress2, int progress3, Action<bool> afterEvent = null)
	{
		ProtocolData request = new ProtocolData();

		request.AddData(Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		request.AddData(Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		request.AddData(Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		request.AddData("idx", questSeq);
		request.AddData(Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		request.AddData("quest_code", questCode);
		request.AddData("require_value1", progress1);
		request.AddData("require_value2", progress2);
		request.AddData("require_value3", progress3);
		request.AddData("quest_condition", questCondition);
		request.AddData("sort_type", manageType);
		int sessionID = NetworkManager.instance.SendRequest(100001, request, true);

		UILoadingIndicator.Show(0.0f);
		afterEvent += HideLodingIndicator;
		SetProcessAfterEvent(sessionID, afterEvent);
	}

	private void ReceiveQuest(Dictionary<string, object> receivedData)
	{
		// A return code of 2000 shows the mission popup and stops, so the data field is not read
		// for that reply.
		if (receivedData.ContainsKey(Networks.ProtocolKey.ReturnCode))
		{
			int result = Convert.ToInt32(receivedData[Networks.ProtocolKey.ReturnCode]);

			switch (result)
			{
				case 2000:
					UISystemFadeOutPopUp.Confirm(920801006);
					return;
			}
		}

		// A missing sort_type, or a quest entry that is not a dictionary, is logged and stops the
		// method.
		if (receivedData.ContainsKey(Networks.ProtocolKey.DataField))
		{
			Dictionary<string, object> dataField = receivedData[Networks.ProtocolKey.DataField] as Dictionary<string, object>;
			if(dataField == null)
			{
				Debug.LogError("Receive Quest Data Null");
				return;
			}

			if(dataField.ContainsKey("sort_type") == false)
			{
				Debug.LogError("not contain sort_type");
				return;
			}

			int sortType = Convert.ToInt32(dataField["sort_type"]);
			if (dataField.ContainsKey("quest"))
			{
				Dictionary<string, object> nextQuest = dataField["quest"] as Dictionary<string, object>;
				if(nextQuest == null)
				{
					Debug.LogError("Can't Casting Dictionary to Dictionary");
					return;
				}
			}
		}
	}

	/// <summary>
	/// The quest to reward is named by its seq (sent as idx) and its code, with manage type sent as
	/// sort_type.
	/// </summary>
	public void RequestRewardQuest(int manageType, int seq, int code, Action<bool> afterEvent = null)
	{
		ProtocolData request = new ProtocolData();

		request.AddData(Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		request.AddData(Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		request.AddData(Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		request.AddData("idx", seq);
		request.AddData(Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		request.AddData("quest_code", code);
		request.AddData("sort_type", manageType);
		int sessionID = NetworkManager.instance.SendRequest(100002, request, true);

		UILoadingIndicator.Show(0.0f);
		afterEvent += HideLodingIndicator;
		SetProcessAfterEvent(sessionID, afterEvent);
	}

	private void ReceiveRewardQuest(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey(Networks.ProtocolKey.ReturnCode))
		{
			int result = Convert.ToInt32(receivedData[Networks.ProtocolKey.ReturnCode]);

			switch (result)
			{
				// 유저가 소지하고 있지 않은 퀘스트 입니다.
				case 10008:
					UISystemFadeOutPopUp.Confirm(920803005);
					return;
			}
		}

		if (receivedData.ContainsKey(Networks.ProtocolKey.DataField))
		{
			Dictionary<string, object> dataField = receivedData[Networks.ProtocolKey.DataField] as Dictionary<string, object>;
			if(dataField == null)
			{
				Debug.LogError("ReceiveRewardQuest Data Not Found");
				return;
			}

			// idx, reward_wealth and item_add must all be present before anything is applied.
			// item_add is only checked for here; ItemManager reads it later from the whole data
			// field.
			if(dataField.ContainsKey("idx") == false)
			{
				Debug.LogError("ReceiveRewardQuest Idx(seq) Not Found");
				return;
			}
			if(dataField.ContainsKey("reward_wealth") == false)
			{
				Debug.LogError("ReceiveRewardQuest RewardWealth Not Found");
				return;
			}
			if(dataField.ContainsKey("item_add") == false)
			{
				Debug.LogError("ReceiveRewardQuest ItemAdd Not Found");
				return;
			}

			int seq = 0;
			CompleteRewardData rewardData = new CompleteRewardData();
			seq = Convert.ToInt32(dataField["idx"]);
			// A seq of zero or below is rejected even though the key exists.
			if(seq <= 0)
			{
				Debug.LogError("ReceiveRewardQuest idx value zero");
				return;
			}
			if(dataField.ContainsKey("quests") == false)
			{
				Debug.LogError("ReceiveRewardQuest Quests  Not Found");
				return;
			}

			Dictionary<string, object> rewards = dataField["reward_wealth"] as Dictionary<string, object>;
			if(rewards == null)
			{
				Debug.LogError("ReceiveRewardQuest rewards Can't Casting");
				return;
			}

			// Each reward key is optional; a missing key leaves the field as the new
			// CompleteRewardData set it. For example, {get_xp: 50, get_gold: 200} sets _Xp to 50
			// and _Gold to 200 and leaves _Gem and _Coin unchanged.
			if(rewards.ContainsKey("get_xp"))
				rewardData._Xp = Convert.ToInt32(rewards["get_xp"]);
			if(rewards.ContainsKey("get_gem"))
				rewardData._Gem = Convert.ToInt32(rewards["get_gem"]);
			if(rewards.ContainsKey("get_gold"))
				rewardData._Gold = Convert.ToInt32(rewards["get_gold"]);
			if(rewards.ContainsKey("get_coin"))
				rewardData._Coin = Convert.ToInt32(rewards["get_coin"]);

			ArrayList nextQuestList = dataField["quests"] as ArrayList;
			if(nextQuestList == null)
			{
				Debug.LogError("ReceiveRewardQuest nextQuestList Can't Casting");
				return;
			}

			if(dataField.ContainsKey("sort_type") == false)
			{
				Debug.LogError("sort_type not contain");
				return;
			}

			int sortType = Convert.ToInt32(dataField["sort_type"]);
			// SetReward receives the raw entry count of the next-quest list before any entry is
			// checked. If there are three entries and one is not a dictionary, SetReward is told 3
			// but SetNewQuest runs only twice.
			SingletonGameObjectBase<QuestManager>.Instance.SetReward(sortType, seq, rewardData, nextQuestList.Count);

			// Items are updated and the character state UI is refreshed after the reward is
			// recorded and before the follow-up quests are added.
			SingletonBase<ItemManager>.Instance.ParseUpdateItemData(dataField);
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());

			for (int i = 0; i < nextQuestList.Count; i++)
			{
				Dictionary<string, object> quest = nextQuestList[i] as Dictionary<string, object>;
				if(quest == null)
				{
					Debug.LogError("ReceiveRewardQuest newQuest Can't Casting");
					// A bad entry is skipped with continue, so the remaining follow-up quests are
					// still added.
					continue;
				}
				SingletonGameObjectBase<QuestManager>.Instance.SetNewQuest(sortType, quest);
			}
		}
	}
}
