/*
 * Runs one field (stage) session as a scene-level singleton. InitFieldPlay resets revive counters,
 * loads the stage object and applies event rate bonuses. StartFieldPlay then spawns the hero and
 * chains camera, UI and optional fake party hero setup into the hero's creation callback. Update
 * advances play time, stage missions and combos while the state is not eNONE. Leaving or clearing
 * a stage drops the state back to eNONE, and the village or restart scene change waits in a
 * coroutine until SetStageResultProcess(true) has been called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Other code reaches this class through SingletonGameObjectBase&lt;FieldPlayManager&gt;.Instance,
/// as ToggleAutoPlay does for its own loading check.
/// </summary>
public class FieldPlayManager : SingletonGameObjectBase<FieldPlayManager>
{
	public bool _TestModeOnOff;
	public bool _IsRangeCheck;
	public bool _IsNotifyCheck;
	public bool _IsDamageInfoLog;
	public bool _IsNonCoolTime;
	public bool _IsNonNeedMp;
	public bool _IsExpLog;
	public bool _IsRewardLog;
	public bool _IsMonsterInfoLog;
	public bool _IsMonsterSkillInfoLog;
	public bool _IsAiSkillDetectCheck;
	public bool _IsWizardShieldView;

	/// <summary>
	/// _Awake overwrites _ColorStayTime with 0.13, _ColorFadeTime with 0 and _FlashRatio with 0.6,
	/// so these three initializers and any inspector values for them do not survive startup.
	/// </summary>
	public float _ColorStayTime = 0.1f;
	public float _ColorFadeTime;
	public float _FlashRatio = 5f;

	public ShakeSupporter.ShakeType _ShakeType_Normal;
	public float _TotalShakeTime_Normal = 0.15f;
	public float _MaxShakeDelta_Normal = 0.001f;
	public float _ShakeTick_Normal = 0.03f;

	public ShakeSupporter.ShakeType _ShakeType_Large;
	public float _TotalShakeTime_Large = 0.15f;
	public float _MaxShakeDelta_Large = 0.001f;
	public float _ShakeTick_Large = 0.03f;

	/// <summary>
	/// StartFieldPlay sets eLOADING, FieldLoadingComplete sets ePLAY and RequestStagePlayingInfo
	/// sets eNONE; IsPlaying, Update and RequestStagePlayingInfo all gate on it.
	/// </summary>
	public eFieldPlayState _CurrStageState { get; private set; }

	public Constants.StagePlayingInfo _StagePlayingInfo { get; protected set; }
	public ComboManager _ComboManager { get; protected set; }
	public StageController _currentStageController { get; protected set; }
	public EliteMonsterSpawnManager _eliteSpawnManager { get; protected set; }
	public FieldMissionManager _FieldMissionManager { get; protected set; }
	/// <summary>
	/// While true, IsUpdateTime returns false, so Update stops advancing play time and refreshing
	/// stage missions.
	/// </summary>
	public bool _IsBossDirection { get; protected set; }
	public FakePartyHero _FakePartyHero { get; protected set; }
	public AutoPlayPathList _autoPlayPathList;
	/// <summary>
	/// Cleared in _Awake and set only by FieldLoadingComplete; Update skips input, timing and
	/// mission work until it is true, and ToggleAutoPlay waits on it.
	/// </summary>
	public bool _FieldLoadingComplete { get; protected set; }

	/// <summary>
	/// True once a fake hero has been assigned, or earlier when the run was started with remote
	/// type FakeHero, so it can be true before SetFakePartyHero is called.
	/// </summary>
	public bool _IsFakeParty
	{
		get
		{
			if (_FakePartyHero != null)
				return true;

			if (_StagePlayingInfo != null && _StagePlayingInfo._StartRemoteType == Constants.StagePlayingInfo.StartRemoteType.FakeHero)
				return true;

			return false;
		}
	}

	/// <summary>
	/// InitFieldPlay resets both revive counters to zero at the start of each session.
	/// </summary>
	public int _payReviveCount;
	public int _RevieveCount;
	/// <summary>
	/// Read from the stage table's rebirth_able_count for a positive stage code, otherwise -1.
	/// </summary>
	public int _ReviveLimit;
	public int _FreeReviveLimit;	// 무료 부활 가능 횟수
	/// <summary>
	/// Gate for the village and restart coroutines; InitFieldPlay clears it and LeaveStage sets it
	/// through SetStageResultProcess(true).
	/// </summary>
	private bool _isEndResultProcess;

	/// <summary>
	/// The seed that GetSyncedSeed hands out next; each call replaces it with a value derived from
	/// itself.
	/// </summary>
	int _spawnCheckSeed;
	/// <summary>
	/// Set by Enter; OnAppPause returns early until then.
	/// </summary>
	protected bool _isStepEnd;
	private bool _isSetPower;
	protected float _saveTimeScale;

	/// <summary>
	/// Any state other than eNONE counts as playing, including eLOADING while the hero is still
	/// being created.
	/// </summary>
	public bool IsPlaying()
	{
		if (_CurrStageState == eFieldPlayState.eNONE)
		{
			return false;
		}

		return true;
	}

	public void ChangeStagePlayState(eFieldPlayState ChangeState)
	{
		_CurrStageState = ChangeState;
	}

	/// <summary>
	/// Creates the session info and combo objects before any other method can use them. Later
	/// sessions reuse the same _StagePlayingInfo instance, which InitFieldPlay clears and
	/// reinitialises instead of replacing.
	/// </summary>
	protected override void _Awake()
	{
		base._Awake();

		_StagePlayingInfo = new Constants.StagePlayingInfo();
		_ComboManager = new ComboManager();
		_FieldLoadingComplete = false;
		_CurrStageState = eFieldPlayState.eNONE;
		_ColorFadeTime = 0f;
		_ColorStayTime = 0.13f;
		_FlashRatio = 0.6f;
	}

	/// <summary>
	/// With a cached path list it calls Init and rebuilds the path from the actor's position.
	/// Otherwise it looks up an AutoPlayPathList in the scene and builds the path without calling
	/// Init. When none exists the field stays null, so the next call searches the scene again.
	/// </summary>
	public void InitAutoPlayPathList(Player actorRoot)
	{
		if (_autoPlayPathList != null)
		{
			_autoPlayPathList.Init();

			var charFirstPosition = actorRoot.transform.position;
			_autoPlayPathList.UpdatePath(charFirstPosition);
		}
		else
		{
			UnityEngine.Object findPos = UnityEngine.Object.FindObjectOfType(typeof(AutoPlayPathList));

			if (findPos != null)
			{
				_autoPlayPathList = findPos as AutoPlayPathList;

				if (_autoPlayPathList != null)
				{
					_autoPlayPathList.UpdatePath(actorRoot.transform.position);
				}
			}
			else
			{
				_autoPlayPathList = null;
			}
		}
	}

	/// <summary>
	/// StartFieldPlay depends on this method running first, because this is where the stage
	/// controller that supplies the hero spawn point is created. SetFieldEventRate runs after the
	/// stage load so that it reads the stage code that load stored.
	/// </summary>
	public void InitFieldPlay()
	{
		_isEndResultProcess = false;

		List<int> seqList = null;

		// Party play starts from the party's character sequences and solo play starts from an
		// empty list; in both cases the hero's own sequence is appended.
		if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
		{
			seqList = SingletonGameObjectBase<PartyNetManager>.Instance._CharacterSequences;
		}
		else
		{
			seqList = new List<int>();
		}

		seqList.Add(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		SingletonGameObjectBase<ObjectManager>.Instance.InitUniqueCode();

		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroDeadCount = 0;

		_RevieveCount = 0;
		_payReviveCount = 0;

		if (SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode > 0)
		{
			_ReviveLimit = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "rebirth_able_count");
			// GetData returns this value as a boxed float, so it must be unboxed as float before
			// the int conversion, which truncates it: for example, 2.7 becomes 2.
			_FreeReviveLimit = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109201, "value");
		}
		else
		{
			_ReviveLimit = -1;
			_FreeReviveLimit = 0;
		}

		SingletonBase<PickChecker>.Instance.DoNothing();
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.DoNothing();
		SingletonBase<CameraManager>.Instance.Initialize();

		// A fresh elite spawn manager is created each session; InitEliteSpawnManager initialises
		// it later for the stage code.
		_eliteSpawnManager = new EliteMonsterSpawnManager();
		CreateSubManager();
		CreateStageObject();

		_StagePlayingInfo.ClearPlayTime();
		_StagePlayingInfo.Init();

		EnumHelper.PresetFastToString<Constants.ActorCommonAniName>();

		GameUtil.ContAngle(Vector3.zero, Vector3.zero);

		SetFieldEventRate();
		// The paragon flag follows the drop info's hard-stage check. StartFieldPlay reads it to
		// pick index 1 of the hero's level and exp arrays instead of index 0.
		_StagePlayingInfo.SetParagon(SingletonGameObjectBase<ItemDropManager>.Instance._StageDropInfo.IsStageHard());
	}

	public void CreateSubManager()
	{
		_FieldMissionManager = new FieldMissionManager();
	}

	/// <summary>
	/// Event values are percentages scaled by 0.01, so a StageUpExp value of 30 passes 0.3. Stage
	/// events go through the Set* methods first, then active hot-time events go through the Add*
	/// methods. A hot-time exp value of 50 therefore passes 0.5 to AddExpRateUp after any stage exp
	/// rate has been set.
	/// </summary>
	void SetFieldEventRate()
	{
		List<StageEventInfo> stageEventList = SingletonGameObjectBase<EventManager>.Instance.GetEventInfoListByStageCode(_StagePlayingInfo._stageCode);
		for (int ii = 0; ii < stageEventList.Count; ++ii)
		{
			switch ((EventInfo.EventTypeCode)stageEventList[ii]._EventCode)
			{
				case EventInfo.EventTypeCode.StageUpGold: _StagePlayingInfo.SetGoldRateUp(stageEventList[ii]._EventValue * 0.01f); break;
				case EventInfo.EventTypeCode.StageUpExp: _StagePlayingInfo.SetExpRateUp(stageEventList[ii]._EventValue * 0.01f); break;
				case EventInfo.EventTypeCode.StageUpDropEvolve: _StagePlayingInfo.SetDropEvolveRateUp(stageEventList[ii]._EventValue * 0.01f); break;
				case EventInfo.EventTypeCode.StageUpDropEquip: _StagePlayingInfo.SetDropEquipRateUp(stageEventList[ii]._EventValue * 0.01f); break;

				default:
					break;
			}
		}

		List<EventInfo> usingEventList = SingletonGameObjectBase<EventManager>.Instance.GetUsingEventListByEventType(EventInfo.EventType.HotTime);
		for (int ii = 0; ii < usingEventList.Count; ++ii)
		{
			switch ((EventInfo.EventTypeCode)usingEventList[ii]._EventCode)
			{
				case EventInfo.EventTypeCode.HotTimeUpThirtyExp:
				case EventInfo.EventTypeCode.HotTimeUpFiftyExp:
					_StagePlayingInfo.AddExpRateUp(usingEventList[ii]._EventValue * 0.01f);
					break;

				case EventInfo.EventTypeCode.HotTimeUpThirtyGold:
				case EventInfo.EventTypeCode.HotTimeUpFiftyGold:
					_StagePlayingInfo.AddGoldRateUP(usingEventList[ii]._EventValue * 0.01f);
					break;

				default: break;
			}
		}

		// Runs after both loops, so the drop manager receives the equip and evolve rates that the
		// stage events set.
		SingletonGameObjectBase<ItemDropManager>.Instance.SetDropLateUp(_StagePlayingInfo._DropEquipRateUp, _StagePlayingInfo._DropEvolveRateUp);
	}
	
	/// <summary>
	/// Runs inside the hero-creation callback built in StartFieldPlay. The potion slot is skipped
	/// in the tutorial field, and the combo container starts hidden.
	/// </summary>
	protected void InitUI()
	{
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.TutorialField)
		{
			UIPotionSlot.Create();
		}

		UIBtnPause.Create();

		SingletonGameObjectBase<InputController>.Instance.CreateInputButtons();
		SingletonGameObjectBase<InputController>.Instance.CreateMoveController();

		UICtnCombo ui = UICtnCombo.Create();
		if (ui != null)
			ui.IsVisible = false;

		// 스테이지 미션
		UIStageMissionPopUp.Create(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
	}

	/// <summary>
	/// Switching to ePLAY and setting the flag unlocks Update's per-frame work and lets a waiting
	/// fake hero start auto play. Start UI is shown only for a nonzero stage code.
	/// </summary>
	public void FieldLoadingComplete()
	{
		_FieldLoadingComplete = true;
		ChangeStagePlayState(eFieldPlayState.ePLAY);

		if (_currentStageController != null)
		{
			_currentStageController.LoadComplete();
		}

		if (SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode != 0)
		{
			ShowFieldStartUI();
		}
	}
	
	void ShowFieldStartUI()
	{
		int stageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;

		UIFieldTitle.Create(stageCode);

		// The mission popup appears only when a field mission was chosen, which leaves
		// _MissionCode nonzero.
		if (_FieldMissionManager._MissionCode != 0)
			UIFieldMissionPopup.Create();

		UIStageAchieve uiStageAchieve = UIStageAchieve.Create();
		if (uiStageAchieve != null)
		{
			uiStageAchieve.SetUpdateStageAchieveInfo();
			uiStageAchieve.ShowUI();
		}
	}

	/// <summary>
	/// Uses the manager created in InitFieldPlay, so it must be called after that; with a zero
	/// stage code the manager stays uninitialised.
	/// </summary>
	public void InitEliteSpawnManager()
	{
		int stageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
		if (stageCode != 0)
		{
			_eliteSpawnManager.Init(stageCode);
		}
	}

	/// <summary>
	/// The seed, -1 by default, is passed through unchanged. Only a successful mission setup
	/// creates the mission button, which is shown with image 0.
	/// </summary>
	public void SetFieldMission(int seed = -1)
	{
		if (_FieldMissionManager != null)
		{
			bool sucess = _FieldMissionManager.SetFieldMission(seed);
			if (sucess)
			{
                var btn = UIBtnFieldMission.Create();
                btn.SetMissionImage(0);
			}
		}
	}

	/// <summary>
	/// Besides pausing play time through IsUpdateTime, turning direction on parks the fake hero and
	/// forces the stage's map objects to load. Turning it off sends the fake hero back to
	/// attacking.
	/// </summary>
	public void SetBossDirection(bool isDirection)
	{
		_IsBossDirection = isDirection;
		WaitFakeHero(isDirection);

		if (_IsBossDirection && _currentStageController != null)
		{
			_currentStageController.ForceMapObjectLoad();
		}
	}
	
	// 화면 포커스 없어지는 연출때 다 처치해서 아직 멈춰있던 가짜 유저가 계속 서있기 떄문에 이동시켜준다.
	public void WaitFakeHero(bool on)
	{
		// A fake hero in the die state is left alone, and each branch is skipped when the hero is
		// already in its target state. Parking disables the nav agent and collider after the state
		// change. Resuming re-enables both before the state change, so the attack-move state is
		// entered with them active.
		if(_FakePartyHero != null && _FakePartyHero._ActorRoot._StateMachine._CurrentKey != Constants.ObjectState.AutoPlayerDie)
		{
			if (on)
			{
				if (_FakePartyHero._ActorRoot._StateMachine._CurrentKey != Constants.ObjectState.AutoPlayerWait)
				{
					_FakePartyHero._ActorRoot.ChangeState(Constants.ObjectState.AutoPlayerWait, true);
					_FakePartyHero._ActorRoot._NavAgentController._Agent.enabled = false;
					_FakePartyHero._ActorRoot.collider.enabled = false;
				}
			}
			else
			{
				if (_FakePartyHero._ActorRoot._StateMachine._CurrentKey != Constants.ObjectState.AutoPlayerMoveToAttack)
				{
					_FakePartyHero._ActorRoot._NavAgentController._Agent.enabled = true;
					_FakePartyHero._ActorRoot.collider.enabled = true;
					_FakePartyHero._ActorRoot.ChangeState(Constants.ObjectState.AutoPlayerMoveToAttack, true);
				}
			}
		}
	}

	public void SetFakePartyHero(FakePartyHero FakePartyHero)
	{
		_FakePartyHero = FakePartyHero;
	}
	
	/// <summary>
	/// Turns the hero into a party-style field actor: no obstacle avoidance, a trigger capsule
	/// collider and the Player tag. StartFieldPlay applies this to the real hero when a fake party
	/// hero joins.
	/// </summary>
	public void SetPartyFieldHeroInfo(Player heroPlayer)
	{
		if (heroPlayer == null)
		{
			Debug.LogError("heroPlayer is null");
		}

		heroPlayer._NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;

		heroPlayer.GetComponent<CapsuleCollider>().isTrigger = true;

		heroPlayer.gameObject.tag = "Player";
	}

	// 스테이지(맵) 오브젝트 생성
	void CreateStageObject()
	{
		// Only a positive stage code loads a stage; the table supplies the resource keys for the
		// stage prefab and the background.
		if (SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode > 0)
		{
			StartCoroutine(CreateStageObject((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "prefab_key"), (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "background_key")));
		}
	}

	/// <summary>
	/// StartCoroutine runs this body immediately up to the yield, so _currentStageController and
	/// the stage code are already set when InitFieldPlay continues. The stage prefab must carry a
	/// StageController component.
	/// </summary>
	IEnumerator CreateStageObject(int stagePrefabPathKey, int backgroundPrefabPathKey)
	{
		GameObject stageObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(stagePrefabPathKey) as GameObject;		
		_currentStageController = stageObject.GetComponent<StageController>();
		_currentStageController.SetStageMonsterData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
		_StagePlayingInfo.SetStageCode(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
		SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(backgroundPrefabPathKey);

		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Builds one delegate that runs after the hero actor is created. It sets up the camera,
	/// movement space, UI and the hero's navigators first. Then it runs either the fake-party setup
	/// followed by completeAction, or completeAction directly. Combining the delegates with +=
	/// keeps that order.
	/// </summary>
	public void StartFieldPlay(Action completeAction)
	{
		ChangeStagePlayState(eFieldPlayState.eLOADING);

		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			// Index 1 of the level and exp arrays is used when _IsParagon was set in
			// InitFieldPlay, and index 0 otherwise.
			_StagePlayingInfo.SetStartLevel(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[_StagePlayingInfo._IsParagon ? 1 : 0]._Value);
			_StagePlayingInfo.SetStartExp(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Exps[_StagePlayingInfo._IsParagon ? 1 : 0]);
		}

		var action = new Action(() =>
		{
			SettingCamera();
			SingletonGameObjectBase<InputController>.Instance.SetMovementSpace();
			InitUI();

			if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
			{
				SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateZoneGateNavigator();
				SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateOffscreenEnemyTracker();
			}
		});

		// A fake party hero is created only in solo play with an auto player sequence above zero.
		// In that case completeAction runs at the end of the added delegate, after the hero's
		// unique code is changed to the hero sequence.
		if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay && SingletonGameObjectBase<StageManager>.Instance._AutoPlayerSequence > 0)
		{
			action += new Action(() =>
			{
				CreateFakePartyHero();
				// The friend-request prompt is deferred until a scene load completes.
				SingletonGameObjectBase<SceneManager>.Instance.AddSceneLoadCompleteAction(AskFakeHeroRequestFriend);

				SetPartyFieldHeroInfo(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);

				SingletonGameObjectBase<ObjectManager>.Instance.ChangeUniqueCode(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._UniqueCode, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

				if (completeAction != null)
					completeAction();
			});
		}
		else
		{
			if (completeAction != null)
				action += completeAction;
		}

		CreateHeroActor(action);
	}
	
	/// <summary>
	/// 가짜 유저가 친구 신청을 한다.
	/// </summary>
	void AskFakeHeroRequestFriend(SceneType sceneType)
	{
		// Returns when friend requests are unavailable. Otherwise the popup appears only if the
		// fake hero is neither a friend nor already requested, and confirming it sends the request
		// for that hero's sequence.
		if (SingletonGameObjectBase<ContentsExcuteManager>.Instance
			.GetContentsAvailable(ContentsExcuteManager.ContentsType.RequestFriendship) == false)
		{
			return;
		}

		if (!SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.IsExistFriend(_FakePartyHero._CharSeq)
		 && !SingletonGameObjectBase<FriendManager>.Instance._RequestedFriendshipList.IsExistFriend(_FakePartyHero._CharSeq))
		{
			UISystemPopUp.Show(
				new SystemPopupInfo(920821401,
					() => { SingletonGameObjectBase<FriendManager>.Instance.RequestFriendship(_FakePartyHero._CharSeq); },
					null));
		}
	}

	/// <summary>
	/// Without a hero, a temporary character is set up with argument 1 first. The spawn point comes
	/// from _currentStageController, so the stage load or a test setup must have set it.
	/// </summary>
	public void CreateHeroActor(Action completeAction)
	{
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero == null)
		{
			SingletonBase<GameInfo>.Instance.InitTempCharacter();
			SingletonBase<GameInfo>.Instance.SetTempPlayingCharacter(1);
		}

		HeroSpawnPosition heroSpawnPosition = _currentStageController._HeroSpawnPosition;
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(heroSpawnPosition.transform.position, heroSpawnPosition.transform.rotation, completeAction);
	}

	/// <summary>
	/// Builds character info from the stage manager's auto player with both skill group levels at
	/// 0. It takes the weapon enchant level from the equipped items, or 0 without a weapon, and
	/// spawns the hero at the hero spawn point. Once the hero is spawned, ToggleAutoPlay enables
	/// its auto play.
	/// </summary>
	public void CreateFakePartyHero()
	{
		int[] skillLevels = new int[2];
		skillLevels[(int)SkillGroupType.Active] = 0;
		skillLevels[(int)SkillGroupType.Passive] = 0;

		CharacterInfo characterInfo = new CharacterInfo(SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._CharacterSeq, SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._ClassCode, SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._Name, SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._Levels, skillLevels, 0, 0, 0);

		int userVipLevel = SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._Vip;
		Dictionary<Constants.EquipmentParts, EquipmentItem> equipedItems = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._CharacterSeq);

		if (equipedItems == null)
		{
			Debug.LogError("equipedItems is null");
		}

		int weaponEnchantLevel = 0;
		if (equipedItems.ContainsKey(Constants.EquipmentParts.Weapon))
		{
			weaponEnchantLevel = equipedItems[Constants.EquipmentParts.Weapon]._EnchantLevel;
		}

		HeroSpawnPosition heroSpawnPosition = _currentStageController._HeroSpawnPosition;
		SingletonGameObjectBase<CharacterManager>.Instance.CreateFakePartyHero(characterInfo, SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._CharacterSeq, heroSpawnPosition.transform.position, Vector3.zero, userVipLevel, weaponEnchantLevel, (spawnFakeHero) =>
		{
			StartCoroutine(ToggleAutoPlay(spawnFakeHero));
		});
	}

	/// <summary>
	/// Polls once per frame until the fake hero's actor has finished creation and field loading is
	/// complete, then enables auto play a single time and stops. If either condition never becomes
	/// true, it keeps polling.
	/// </summary>
	IEnumerator ToggleAutoPlay(FakePartyHero fakeHero)
	{
		while (true)
		{
			if (fakeHero != null && fakeHero._ActorRoot != null && fakeHero._ActorRoot._IsCompleteCreate && SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete)
			{
				SingletonBase<GameInfo>.Instance.ToggleAutoPlay(fakeHero._ActorRoot, true);
				break;
			}
			yield return 0;
		}
	}

	/// <summary>
	/// Called from the hero-creation callback and from the test setup, after the hero actor exists.
	/// </summary>
	public void SettingCamera()
	{
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
		SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);
	}

	public void SettingTest(Transform heroSpawnPos)
	{
	}

	/// <summary>
	/// Loading-gated work runs first: input, then play time and stage mission refresh unless a boss
	/// direction is active, then the field mission update. While playing with a fully created hero,
	/// the alwayssuperpower cheat reapplies superpower with its stored parameters when its first
	/// parameter is true and _isSetPower is false. Combos update whenever the state is not eNONE.
	/// </summary>
	private void Update()
	{
		if (_FieldLoadingComplete)
		{
			InputProcess();

			if (IsUpdateTime())
			{
				_StagePlayingInfo.UpdatePlayTime(Time.deltaTime);

				// 미션 Refresh
				SingletonGameObjectBase<StageMissionManager>.Instance.Refresh();
			}


			if (_FieldMissionManager != null)
			{
				_FieldMissionManager.MissionUpdate();
			}
		}

		if (IsPlaying() && SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;

			if (player != null && player._IsCompleteCreate && SingletonGameObjectBase<CheatManager>.Instance.IsCheatSucceeded("alwayssuperpower"))
			{
				bool bEnable = (bool)SingletonGameObjectBase<CheatManager>.Instance.GetCheatedParameter("alwayssuperpower", 0);

				if (!_isSetPower && bEnable && SingletonGameObjectBase<CheatManager>.Instance.IsCheatSucceeded("superpower"))
				{
					SingletonGameObjectBase<CheatManager>.Instance.DoCheatFromCode("superpower", SingletonGameObjectBase<CheatManager>.Instance.GetCheatedParameters("superpower"));
				}
			}
		}

		if (IsPlaying())
		{
			_ComboManager.ManualUpdate();
		}
	}

	public bool IsUpdateTime()
	{
		if (_IsBossDirection)
		{
			return false;
		}

		return true;
	}

	public void AddCombo(bool caching = false)
	{
		_ComboManager.AddCombo(caching);
	}

	public void ResetFever(bool remainCheck = false)
	{
		_ComboManager.ResetFever(remainCheck);
	}

	public void UpdateFever(float feverValue)
	{
		_ComboManager.UpdateFever(feverValue);
	}

	/// <summary>
	/// With screen-touch control, release and tap touches drive movement and executed swipes drive
	/// swiping. With any other control type, only executed swipes are handled. Touches are
	/// processed in list order.
	/// </summary>
	protected void InputProcess()
	{
		if (SingletonGameObjectBase<TouchManager>.Instance._touches != null && SingletonGameObjectBase<TouchManager>.Instance._touches.Count > 0)
		{
			for (int ii = 0; ii < SingletonGameObjectBase<TouchManager>.Instance._touches.Count; ++ii)
			{
				if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch)
				{
					switch (SingletonGameObjectBase<TouchManager>.Instance._touches[ii]._touchState)
					{
						case TouchInfoPhase.Release:
						case TouchInfoPhase.Tap:
							SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchMove(SingletonGameObjectBase<TouchManager>.Instance._touches[ii]);
							break;
						case TouchInfoPhase.Swipe_Excute:
							SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchSwipe(SingletonGameObjectBase<TouchManager>.Instance._touches[ii]);
							break;
						default:
							break;
					}
				}
				else
				{
					switch (SingletonGameObjectBase<TouchManager>.Instance._touches[ii]._touchState)
					{
						case TouchInfoPhase.Swipe_Excute:
							SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchSwipe(SingletonGameObjectBase<TouchManager>.Instance._touches[ii]);
							break;
						default:
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns 0 when the hero has no actor root; this reads _Hero directly, so a hero must exist.
	/// </summary>
	public float GetSkillCoolTime(int skillCode)
	{
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
			return SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.GetSkillCoolTime(skillCode);

		return 0f;
	}

	/// <summary>
	/// Destroys spawned objects, syncs stage missions and removes the stage bless before ending
	/// play. It then sets the result flag so that a pending ReturnToVillage or RetryStage can
	/// proceed.
	/// </summary>
	public void LeaveStage()
	{
		if (_currentStageController != null)
		{
			_currentStageController.DestroySpawnObjects();
		}

		// 스테이지 미션 체크
		SingletonGameObjectBase<StageMissionManager>.Instance.SyncStageMission(_StagePlayingInfo._stageCode);

		SingletonGameObjectBase<BlessManager>.Instance.DelStageBless();

		RequestStagePlayingInfo();
		SetStageResultProcess(true);
	}

	/// <summary>
	/// Finishes the mission checks and ends play before handing _StagePlayingInfo and afterEvent to
	/// the stage clear request. Unlike LeaveStage, it does not set the result flag.
	/// </summary>
	public void RequestClearedStageInfo(Action<bool> afterEvent)
	{
		// 미션 체크
		SingletonGameObjectBase<StageMissionManager>.Instance.EndCheck();

		RequestStagePlayingInfo();

		SingletonGameObjectBase<StageManager>.Instance.StageClear(_StagePlayingInfo, afterEvent);
	}

	/// <summary>
	/// Returns unless playing, so repeated calls act only once per session. It drops the state to
	/// eNONE, clears the kill list and clears the delayed exp updaters for both normal and paragon
	/// levels.
	/// </summary>
	void RequestStagePlayingInfo()
	{
		if (!IsPlaying())
		{
			return;
		}

		ChangeStagePlayState(eFieldPlayState.eNONE);

		// 사운드 정지
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.StopSoundByEndField();

		_StagePlayingInfo._killMonsterList.Clear();

		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.ClearDelayExpUpdater(LevelType.Normal);
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.ClearDelayExpUpdater(LevelType.Paragon);
		}
	}

	public void SetStageResultProcess(bool isEnd)
	{
		_isEndResultProcess = isEnd;
	}

	public void ReturnToVillage()
	{
		StartCoroutine(ChangeVillageScene());
	}

	/// <summary>
	/// Waits frame by frame until SetStageResultProcess(true) has been called, then switches to the
	/// village scene.
	/// </summary>
	IEnumerator ChangeVillageScene()
	{
		while (!_isEndResultProcess)
		{
			yield return 0;
		}

		SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
	}

	public void RetryStage()
	{
		StartCoroutine(ChangeRestartFieldScene());
	}

	/// <summary>
	/// Once the result flag is set, the stage code and hard mode are captured in locals. A
	/// scene-load callback restores them only for the RestartField scene, so the restarted field
	/// loads the same stage and difficulty.
	/// </summary>
	IEnumerator ChangeRestartFieldScene()
	{
		while (!_isEndResultProcess)
		{
			yield return 0;
		}

		int stageCode = _StagePlayingInfo._stageCode;
		bool isHard = SingletonGameObjectBase<StageManager>.Instance._IsHardMode;

		SingletonGameObjectBase<SceneManager>.Instance.AddSceneLoadCompleteAction((SceneType sceneType) =>
		{
			if (sceneType == SceneType.RestartField)
			{
				SingletonGameObjectBase<StageManager>.Instance.SetStageCode(stageCode);
				SingletonGameObjectBase<StageManager>.Instance.SetHardMode(isHard);
			}
		});
		SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.RestartField);
	}

	public void NextStage(Action afterAction)
	{
		// Started by name, so afterAction reaches the coroutine as its object argument.
		StartCoroutine("NextStageProccess", afterAction);
	}

	IEnumerator NextStageProccess(object afterActionObj)
	{
		Debug.LogError("please renewal");
		yield return 0;
	}

	void ChangeNextStageScene(bool isSuccess)
	{
		if (isSuccess == false)
		{
			return;
		}
	}

	/// <summary>
	/// Ignored when no stage controller exists.
	/// </summary>
	public void SetCurrentZoneController(ZoneController controller)
	{
		if (_currentStageController != null)
		{
			_currentStageController._curZoneController = controller;
		}
	}

	public ZoneController GetCurrentZoneController()
	{
		if (_currentStageController != null)
		{
			return _currentStageController._curZoneController;
		}

		return null;
	}

	/// <summary>
	/// Test entry that takes a StageController already in the scene and a fixed stage code, then
	/// runs the normal StartFieldPlay with a completion that switches to ePLAY.
	/// </summary>
	public void TestPlay()
	{
		// Data
		SingletonBase<GameInfo>.Instance._GamePlayType = GamePlayType.Test;

		// Setting
		SingletonBase<PickChecker>.Instance.DoNothing();
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.DoNothing();
		SingletonBase<CameraManager>.Instance.Initialize();

		_currentStageController = UnityEngine.Object.FindObjectOfType(typeof(StageController)) as StageController;

		SingletonGameObjectBase<StageManager>.Instance.SetStageCode(610010001);
		// Monster data is loaded only when the scene has a StageController.
		if (_currentStageController != null)
		{
			_currentStageController.SetStageMonsterData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
		}

		{
			StartFieldPlay(() => { ChangeStagePlayState(eFieldPlayState.ePLAY); });
		}
	}

	/// <summary>
	/// Builds a test hero directly. When there is no hero, a temporary character is made from seq,
	/// itemCodes and skillCodes. The hero is spawned at the scene's HeroSpawnPosition with no
	/// callback, and an empty StageController is added on a new GameObject for the current stage
	/// code. The state stays at eLOADING, and _FieldLoadingComplete is not set here.
	/// </summary>
	public void TestPlay(int seq, int[] itemCodes = null, int[] skillCodes = null)
	{
		// Data
		SingletonBase<GameInfo>.Instance._GamePlayType = GamePlayType.Test;

		ChangeStagePlayState(eFieldPlayState.eLOADING);
		// Setting
		SingletonBase<CameraManager>.Instance.Initialize();

		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero == null)
		{
			SingletonBase<GameInfo>.Instance.InitTempCharacter();
			SingletonBase<GameInfo>.Instance.SetTempPlayingCharacter(seq, itemCodes, skillCodes);
		}

		HeroSpawnPosition heroSpawnPosition = UnityEngine.Object.FindObjectOfType(typeof(HeroSpawnPosition)) as HeroSpawnPosition;
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(heroSpawnPosition.transform.position, heroSpawnPosition.transform.rotation, null);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateZoneGateNavigator();
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateOffscreenEnemyTracker();
		SettingCamera();

		SingletonGameObjectBase<InputController>.Instance.CreateInputButtons();

		GameObject gameObject = new GameObject("StageController");
		_currentStageController = gameObject.AddComponent<StageController>();

		_currentStageController.SetStageMonsterData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);

		_StagePlayingInfo.SetStageCode(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
	}

	public void TestPvpCreateHeroActor()
	{
		// Spawns the existing hero at the scene's HeroSpawnPosition with no completion callback.
		HeroSpawnPosition heroSpawnPosition = UnityEngine.Object.FindObjectOfType(typeof(HeroSpawnPosition)) as HeroSpawnPosition;
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(heroSpawnPosition.transform.position, heroSpawnPosition.transform.rotation, null);
	}

	/// <summary>
	/// Resets combo and fever and destroys the stage object through the resource manager;
	/// _currentStageController still holds its reference afterwards.
	/// </summary>
	public void ArrangeData()
	{
		if (_ComboManager != null)
		{
			_ComboManager.Reset();
			_ComboManager.ResetFever();
		}

		if (_currentStageController != null && _currentStageController.gameObject != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_currentStageController.gameObject);
		}
	}

	public void SetSpawnSeed(int seed)
	{
		_spawnCheckSeed = seed;
	}

	/// <summary>
	/// Returns the current seed and advances it. The global Random is seeded with the current
	/// value, the next seed is drawn from 10000 to 59999 (the int Range maximum is exclusive), and
	/// the global seed read beforehand is put back. Because each next seed depends only on the
	/// current one, the same value passed to SetSpawnSeed always yields the same sequence. For
	/// example, after SetSpawnSeed(12345) the first call returns 12345 and stores a value derived
	/// from it.
	/// </summary>
	public int GetSyncedSeed()
	{
		int spawnSeed = _spawnCheckSeed;

		int beforeSeed = UnityEngine.Random.seed;

		UnityEngine.Random.seed = spawnSeed;

		_spawnCheckSeed = UnityEngine.Random.Range(10000, 60000);

		UnityEngine.Random.seed = beforeSeed;

		return spawnSeed;
	}

	public string GetCurrentZoneCompleteQualificationInfos()
	{
		// Returns an empty string when there is no stage controller or current zone.
		if (_currentStageController != null && _currentStageController._curZoneController != null)
		{
			return _currentStageController._curZoneController.GetCompleteQualificationInfo();
		}

		return string.Empty;
	}

	public void SetStartTypes(Constants.StagePlayingInfo.StartRemoteType remoteType, Constants.StagePlayingInfo.StartMatchingType matchingType)
	{
		_StagePlayingInfo.SetStartMatchingType(matchingType);
		_StagePlayingInfo.SetStartRemoteType(remoteType);
	}

	public void Enter()
	{
		_isStepEnd = true;
	}

	/// <summary>
	/// Once Enter has run, an app pause event clicks the pause button. Nothing happens when the
	/// revive popup is active, or when the pause button is missing or inactive.
	/// </summary>
	public void OnAppPause(bool pauseStatus)
	{
		if (!_isStepEnd)
			return;

		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRevivePopup.GetDefaultName()))
		{
			UIRevivePopup uiRevivePopup =
				SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIRevivePopup.GetDefaultName()) as
					UIRevivePopup;

			if (uiRevivePopup.gameObject.activeInHierarchy)
				return;
		}

		string uiPauseClassName = UIBtnPause.GetDefaultName();
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiPauseClassName))
		{
			UIBtnPause uiPause =
				SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiPauseClassName) as UIBtnPause;

			if (uiPause.gameObject.activeInHierarchy)
				uiPause.OnClickPause();
		}
	}
}
