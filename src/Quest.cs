/*
 * Represents one running quest whose settings come from a data table row keyed by _Code. Init
 * binds sequence and code, loads progress for the three condition flags, picks a stream type from
 * the item table sort type and initialises every step, and StartQuest in QuestBase then starts
 * them. Most properties read the table on each access rather than caching. RewardQuest and
 * ProcessReward both grant experience and finish by clearing the pending update and setting
 * _isReward. After that, the operate, step, update and reward gates all refuse work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;




[ExecuteInEditMode]
public class Quest : QuestBase
{
	#region property
	public QuestOwnerType _OwnerType { get; protected set; }

	/// <summary>
	/// Fixed in Init from the showui column combined with _IsOperateAble; later changes to either
	/// do not update it.
	/// </summary>
	public bool _IsShowUI { get; protected set; }

	public QuestStreamType _QuestStreamType { get; protected set; }


	public int _PathKey
	{
		get
		{
			// Read on each access; the unboxing cast needs the cell to hold an int, as do the
			// other int casts of table values in this class.
			return (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(_Code, "prefab_key");
		}
	}

	/// <summary>
	/// Step 1 gives Give regardless of flags; otherwise any of the first MaxFlagCount flags below
	/// its count gives Progress. Step 2 with flags at 5/5, 2/3, 1/1 gives Progress, and at 5/5,
	/// 3/3, 1/1 gives Complete. The flag array needs at least three entries.
	/// </summary>
	public override QuestState _CurrentQuestState
	{
		get
		{
			if(_CurrentStep == 1)
			{
				return QuestState.Give;
			}

			for(int i = 0;i < QuestBase.MaxFlagCount;++i)
			{
				if (_QuestConditionFlag[i]._IsComplete == false) return QuestState.Progress;
			}

			return QuestState.Complete;
		}
	}

	public SceneType _QuickMoveSceneType
	{
		get
		{
			return (SceneType)(int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(_Code, "complete_scene");
		}
	}

	/// <summary>
	/// Used as an object code to find in MyVillage and Square, and as the world map target in
	/// Field.
	/// </summary>
	public int _QuickMoveTargetCode
	{
		get
		{
			return (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(_Code, "direct_move");
		}
	}

	public string _QuestName
	{
		get 
		{
			return GetQuestName(_Code);
		}
	}

	public string _QuestDiscription
	{
		get
		{
			return GetQuestDiscription(_Code);
		}
	}
	#endregion

	#region function
	public static string GetQuestName(int code)
	{
		return LocalizationUtil.FindName(code);
	}

	/// <summary>
	/// Two lookups: the description column holds a ment code, which is then localized.
	/// </summary>
	public static string GetQuestDiscription(int code)
	{
		var descriptionCode = (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(code, "description");
		return LocalizationUtil.GetMent(descriptionCode);
	}

	/// <summary>
	/// _code is set before SetQuestStreamType and the table reads because they key on _Code;
	/// _IsOperateAble is set true just before _IsShowUI, so the showui column alone decides it.
	/// </summary>
	public void Init(int seq, int code, int step, QuestOwnerType ownerType, int flag1Progress, int flag2Progress, int flag3Progress)
	{
		_seq._Value = seq;
		_code._Value = code;

		_OwnerType = ownerType;

		InitQuestConditionFlag(flag1Progress, flag2Progress, flag3Progress);

		SetQuestStreamType();

		InitStep(step);

		_IsAbleParty = System.Convert.ToBoolean((int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(_Code, "party_able"));
		_IsOperateAble = true;
		_IsShowUI = System.Convert.ToBoolean((int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(_Code, "showui")) & _IsOperateAble;
	}


	
	/// <summary>
	/// Refuses once rewarded or with operation off, and also while party play is not allowed, the
	/// scene is Field and the stage start remote type is not None.
	/// </summary>
	protected override bool IsAbleOperate()
	{
		if (_isReward || _IsOperateAble == false) return false;

		if (_IsAbleParty == false
			&& SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field
			&& SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartRemoteType != Constants.StagePlayingInfo.StartRemoteType.None)
		{
			return false;
		}


		return (transform != null);
	}

	/// <summary>
	/// Step changes check only the reward and operate gates, not scene or party state.
	/// </summary>
	protected override bool IsAbleProgressStep()
	{
		if (_isReward || _IsOperateAble == false) return false;

		return true;
	}

	/// <summary>
	/// A sort type of 0 or below, or one outside Tutorial, Hero and Sub such as GuildTrial, leaves
	/// the stream type unchanged.
	/// </summary>
	void SetQuestStreamType()
	{
		var sortType = ItemTableInfo.GetItemInfo(_Code).SortType;

		if (sortType <= 0)
			return;

		switch ((QuestSortType)sortType)
		{
		case QuestSortType.Tutorial:
			this._QuestStreamType = QuestStreamType.Tutorial;
			break;

		case QuestSortType.Hero:
			this._QuestStreamType = QuestStreamType.Hero;
			break;

		case QuestSortType.Sub:
			this._QuestStreamType = QuestStreamType.Sub;
			break;
		}
	}

	/// <summary>
	/// Sends RewardQuestEvent to QuestManager, builds post reward entries for GuildTrial quests,
	/// then grants the table's experience and marks the quest rewarded, so a second call returns at
	/// the first check.
	/// </summary>
	public void RewardQuest()
	{
		if (_isReward || _IsOperateAble == false) return;

		var sortType = ItemTableInfo.GetItemInfo(_Code).SortType;

		if (sortType <= 0) return;

		int rewardItemCode = 0;
		GetRewardItemInfoByHeroClass(_Code, ref rewardItemCode);
		// Outside GuildTrial, a positive class reward item for which CheckExpendInven returns true
		// stops the reward here, before any event or experience.
		if (sortType != (int)QuestSortType.GuildTrial
			&& rewardItemCode > 0
			&& SingletonBase<ItemManager>.Instance.CheckExpendInven(rewardItemCode))
			return;

		var nextQuestList = GetNextQuestList();

		var evt = new RewardQuestEvent(_Seq);
		SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, evt);

		// Gem and gold entries are made only for positive amounts, and the item entry only for a
		// positive class item code.
		if (sortType == (int)QuestSortType.GuildTrial)
		{
			PostRewardInfo postRewardInfo = null;
			var postRewardItemInfo = default(PostRewardItemInfo);
			List<PostRewardItemInfo> rewardItemList = new List<PostRewardItemInfo>();
			var rewardGemInfo = GetRewardGemInfo();

			if (rewardGemInfo > 0)
			{
				postRewardItemInfo = new PostRewardItemInfo();
				postRewardItemInfo._RewardType._Value = (int)Constants.POST_REWARD.GEM;
				postRewardItemInfo._ItemCode._Value = 0;
				postRewardItemInfo._Amount._Value = rewardGemInfo;
				postRewardItemInfo._IsAccumulate = false;

				// Each entry is kept only when its stored amount equals a second read of the same
				// column.
				if(postRewardItemInfo._Amount._Value == GetRewardGemInfo())
					rewardItemList.Add(postRewardItemInfo);
			}

			var rewardGoldInfo = GetRewardGoldInfo();

			if (rewardGoldInfo > 0)
			{
				postRewardItemInfo = new PostRewardItemInfo();
				postRewardItemInfo._RewardType._Value = (int)Constants.POST_REWARD.GOLD;
				postRewardItemInfo._ItemCode._Value = 0;
				postRewardItemInfo._Amount._Value = rewardGoldInfo;
				postRewardItemInfo._IsAccumulate = false;

				if (postRewardItemInfo._Amount._Value == GetRewardGoldInfo())
					rewardItemList.Add(postRewardItemInfo);
			}

			if (rewardItemCode > 0)
			{
				var rewardItemCount = (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(_Code, "get_item_count");
				postRewardItemInfo = new PostRewardItemInfo();

				postRewardItemInfo._RewardType._Value = (int)Constants.POST_REWARD.ITEM;
				postRewardItemInfo._ItemCode._Value = rewardItemCode;
				postRewardItemInfo._Amount._Value = rewardItemCount;
				postRewardItemInfo._IsAccumulate = ItemTableInfo.GetItemInfo(rewardItemCode).IsAccumulateItem;

				if (postRewardItemInfo._Amount._Value == (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(_Code, "get_item_count"))
					rewardItemList.Add(postRewardItemInfo);
			}

			// The title joins the quest name, and the comment joins the description, each with a
			// space and localized text for one fixed code; setting Length to 0 reuses the builder
			// between them.
			if (rewardItemList.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(_QuestName);
				sb.Append(" ");
				sb.Append(LocalizationUtil.GetMent(920910001));

				postRewardInfo = new PostRewardInfo();
				postRewardInfo._PostTitle = sb.ToString();

				sb.Length = 0;
				sb.Append(_QuestDiscription);
				sb.Append(" ");
				sb.Append(LocalizationUtil.GetSubTitle(920910001));
				postRewardInfo._PostComent = sb.ToString();

				postRewardInfo._PostRewardItemInfo = rewardItemList;
			}
		}
		else
		{
			var rewardItemInfo = GetRewardTempItemInfo_SerchInven();
		}


		// Experience here always goes to the Normal level type, unlike ProcessReward, which uses
		// Paragon when the stage playing info says so.
		var rewardXp = (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(_Code, "get_xp");
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(rewardXp,LevelType.Normal, true);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.SendProtocolDelayDeltaExp(LevelType.Normal);

		_IsUpdate = false;
		_sendUpdateProtocolTimer.Clear();
		_isReward = true;
	}

	public int GetRewardGoldInfo()
	{
		return GetRewardGoldInfo(_Code);
	}

	public int GetRewardGemInfo()
	{
		return GetRewardGemInfo(_Code);
	}
	#endregion

	#region static method
	public static int GetRewardGoldInfo(int code)
	{
		return (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(code, "get_gold");
	}

	public static int GetRewardGemInfo(int code)
	{
		return (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(code, "get_gem");	
	}

	/// <summary>
	/// Picks the item column for the hero's class; other class codes leave itemCode untouched, so
	/// callers start it at 0 to mean no item.
	/// </summary>
	public static void GetRewardItemInfoByHeroClass(int questCode, ref int itemCode)
	{
		switch ((Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode)
		{
		case Constants.HeroClassCode.Knight:
			itemCode = (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(questCode, "get_item_knight");
			break;
		case Constants.HeroClassCode.Archer:
			itemCode = (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(questCode, "get_item_archer");
			break;
		case Constants.HeroClassCode.Wizard:
			itemCode = (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(questCode, "get_item_wizard");
			break;
		case Constants.HeroClassCode.Hammerlin:
			itemCode = (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(questCode, "get_item_hammerlin");
			break;
		}
	}

	/// <summary>
	/// Returns null when the count column differs between two reads or the item manager gives an
	/// amount of 0 or less; with no class item code it returns null without calling the item
	/// manager.
	/// </summary>
	public TempItemInfo GetRewardItemInfo()
	{
		int rewardItemCode = 0;
		GetRewardItemInfoByHeroClass(_Code, ref rewardItemCode);
		var rewardItemCount = (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(_Code, "get_item_count");

		TempItemInfo rewardItemInfo = null;

		if (rewardItemCode > 0)
		{
			if (rewardItemCount != (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(_Code, "get_item_count"))
				return null;

			rewardItemInfo = SingletonBase<ItemManager>.Instance.GetTempItemInfo(string.Empty, rewardItemCode, rewardItemCount, false);

			if (rewardItemInfo._Amount <= 0)
				return null;
		}

		return rewardItemInfo;
	}

	/// <summary>
	/// Same checks as GetRewardItemInfo, but builds the item through GetTempItemInfo_SerchInven,
	/// which takes no name.
	/// </summary>
	public TempItemInfo GetRewardTempItemInfo_SerchInven()
	{
		int rewardItemCode = 0;
		GetRewardItemInfoByHeroClass(_Code, ref rewardItemCode);
		var rewardItemCount = (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(_Code, "get_item_count");

		TempItemInfo rewardItemInfo = null;

		if (rewardItemCode > 0)
		{
			if (rewardItemCount != (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(_Code, "get_item_count"))
				return null;

			rewardItemInfo = SingletonBase<ItemManager>.Instance.GetTempItemInfo_SerchInven(rewardItemCode, rewardItemCount, false);

			if (rewardItemInfo._Amount <= 0)
				return null;
		}

		return rewardItemInfo;
	}

	/// <summary>
	/// Splits the next_quest column on commas and skips empty parts, codes of 0 or below, codes
	/// QuestManager reports completed and codes found as tutorials. For example "7,,0,9" gives
	/// entries for 7 and 9 when neither is completed or a tutorial; a non-numeric part makes
	/// Convert.ToInt32 throw.
	/// </summary>
	List<TempQuestInfo> GetNextQuestList()
	{
		var nextQuestCodes = (string)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(_Code, "next_quest");
		var splitStrings = nextQuestCodes.Split(',');

		List<TempQuestInfo> tempQuestInfoList = new List<TempQuestInfo>();

		int nextQuestCode = 0;
		for(int i =0;i < splitStrings.Length;i++)
		{
			if (string.IsNullOrEmpty(splitStrings[i])) continue;

			nextQuestCode = Convert.ToInt32(splitStrings[i]);

			if (nextQuestCode <= 0) continue;

			var ownerType = (QuestOwnerType)(int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(nextQuestCode, "quest_owner");

			if (SingletonGameObjectBase<QuestManager>.Instance.IsExistCompletedQuestCode(nextQuestCode) == true) continue;
			if (SingletonGameObjectBase<QuestManager>.Instance.FindTutorial(nextQuestCode) != null) continue;

			// nextQuest는 무조건 1단계부터 시작 
			var tempQuestInfo = new TempQuestInfo(nextQuestCode, ownerType, 1);
			tempQuestInfoList.Add(tempQuestInfo);
		}

		return tempQuestInfoList;
	}

	/// <summary>
	/// Clears the timer and pending flag only with a pending update, auto update on, no reward yet
	/// and operation on; otherwise the pending state stays for a later call.
	/// </summary>
	public override void SendUpdateProtocol()
	{
		if (_IsUpdate == false || _IsAutoUpdate == false || _isReward || _IsOperateAble == false)
			return;

		_sendUpdateProtocolTimer.Clear();
		_IsUpdate = false;
	}
	#endregion

	#region Event handler

	/// <summary>
	/// The event helpers send through this quest's own OnMessage, so events are dropped while
	/// IsAbleOperate is false; ConfirmQuest then also tries SendUpdateProtocol.
	/// </summary>
	public void GiveQuest()
	{
		var giveEvent = new GiveQuestEvent(_Seq);
		OnMessage(this, giveEvent);
	}

	public void ConfirmQuest()
	{
		var confirmEvent = new ConfirmQuestEvent(_Seq);
		OnMessage(this, confirmEvent);

		SendUpdateProtocol();
	}

	public void CompleteQuest()
	{
		var completeEvent = new CompleteQuestEvent(_Seq);
		OnMessage(this, completeEvent);
	}


	/// <summary>
	/// Runs as a coroutine on this component, so it stops if the object is deactivated or destroyed
	/// before it ends.
	/// </summary>
	public void QuickMove()
	{
		StartCoroutine(QuickMoveProcess());
	}


	/// <summary>
	/// Scene types other than MyVillage, Square and Field do nothing. In MyVillage and Square it
	/// switches scene if needed and shows the loading indicator while it waits for the target and
	/// moves the hero next to it. It then resets the camera and closes the world map, quest and
	/// daily mission windows.
	/// </summary>
	IEnumerator QuickMoveProcess()
	{
		switch (_QuickMoveSceneType)
		{
			case SceneType.MyVillage:
			case SceneType.Square:
				{
					if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != _QuickMoveSceneType)
					{
						SingletonGameObjectBase<SceneManager>.Instance.ChangeState(_QuickMoveSceneType);
					}

					ObjectBase obj = null;
					UILoadingIndicator.Show(0);
					Vector3 postion = new Vector3(-0.134043f, 0.006578434f, -0.154276f);
					// Polls once a frame until the scene reports loaded, the target object exists
					// and the hero has an actor root.
					while (true)
					{
						if (SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == true)
						{
							obj = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(_QuickMoveTargetCode);
							if (obj != null && SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
							{
								// Target position plus 0.02 units along the target's forward
								// direction.
								postion = obj.transform.position + obj.transform.forward * 0.02f;
								// The nav controller is switched off while the position is written
								// and on again afterwards.
								SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._NavAgentController.enabled = false;
								SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position = postion;
								SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._NavAgentController.enabled = true;
								break;
							}

						}

						yield return null;
					}

					SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(global::Constants.CameraModeState.None);
					SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(global::Constants.CameraModeState.VillageFollowObject);

					if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIWorldmap.GetDefaultName()))
					{
						SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIWorldmap.GetDefaultName());
					}

					if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuest.GetDefaultName()))
					{
						SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
					}

					if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIDailyMission.GetDefaultName()))
					{
						SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIDailyMission.GetDefaultName());
					}

					UILoadingIndicator.Hide();
				}
				break;

			// Field closes the quest window without the existence check used above and opens the
			// world map for the target code.
			case SceneType.Field:
				{
					SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
					SingletonGameObjectBase<StageManager>.Instance.OpenWorldMap(_QuickMoveTargetCode, null);
				}
				break;
		}

	}

	/// <summary>
	/// Grants a reward once. It uses the given data or loads it from the table by _Code, adds
	/// experience and applies level ups for the current level type, then adds gold, coin and gem.
	/// </summary>
	public void ProcessReward(CompleteRewardData data = null)
	{
		if (this._isReward == true) return;

		var completeRewardData = data;
		if (completeRewardData == null)
		{
			completeRewardData = new CompleteRewardData();
			completeRewardData.Load(this._Code);
		}

		var rewardXp = completeRewardData._Xp;

		var level_Type = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon ? LevelType.Paragon : LevelType.Normal;

		SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(rewardXp, level_Type, true);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp(level_Type);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp(level_Type);



		// Gold is written as the hero's current gold plus the reward.
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value + completeRewardData._Gold);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddProperty_syncCoin(completeRewardData._Coin);
		SingletonBase<GameInfo>.Instance._userInfo.AddGem(completeRewardData._Gem);

		this._IsUpdate = false;
		// The timer exists only after StartQuest, so this check lets a quest that never started be
		// rewarded.
		if (this._sendUpdateProtocolTimer != null)
		{
			this._sendUpdateProtocolTimer.Clear();
		}

		this._isReward = true;
	}
	#endregion
}
