/*
 * Sets up a monster actor: registers its states, takes the animation controller from its model,
 * and works out its exist type and level from the scene and the data tables. Where the mode calls
 * for it, it also applies a default buff and shows an elite marker before running a mode-specific
 * init routine. The monster hunts hostile groups, plus its own group when it is a defense object.
 * Sighted living targets are fed into threat, and its navigation is limited to certain areas.
 * Start moves the object and its children to the Monster layer before the shared start routine
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Monster root base.
/// </summary>
public class MonsterRootBase : NpcRootBase
{
	public SimpleEffect _eliteEffect;
	
	public static readonly string _atk01 = "atk01";
	
	public static readonly string _atk02 = "atk02";
	
	public static readonly string _atk03 = "atk03";
	
	public static readonly string _atk04 = "atk04";
	
	public static readonly string _atk05 = "atk05";
	
	public float _PatrolScope;
	
	/// <summary>
	/// The key is added only in hard mode; Dictionary.Add throws if "eye" is already present.
	/// </summary>
	public static void AddEyeEffectPathkey(Dictionary<string, int> targetDic, int pathkey)
	{
		if(StageManager.Instance._IsHardMode)
		{
			targetDic.Add("eye", pathkey);
		}
	}
	
	/// <summary>
	/// A monster appears (start, once its model is there), idles or patrols until it has a target,
	/// then prepares, thinks and acts on its tactics; the global state handles hits and sends it
	/// to its death.
	/// </summary>
	public override void InitStateMachine()
	{
		// Every state gets this monster as owner, and the base state casts the owner back to
		// MonsterRootBase.
		_StateMachine.SetGlobalState(new MonsterGlobalState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorStart, new MonsterStartState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new MonsterIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, new MonsterPatrolState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, new MonsterPrepareCombatState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, new MonsterNextActionThinkState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorChase, new MonsterChaseState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, new MonsterMoveToPositionState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorDie, new MonsterDieState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, new MonsterSkillActionState(this, 0));
		// In a party a member that does not order the monsters has them wait here for the order master's states.
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, new State<object>());
		// The start state plays the spawn animation, so it waits for the model.
		SetPartsControllerCompletedAction(() => ChangeState(Constants.ObjectState.ActorStart));
	}

	/// <summary>
	/// The model's animation plays the monster's motions (clips by their own names) and tells it
	/// their events.
	/// </summary>
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		if (_PartsController._MeshObject != null)
		{
			// An existing controller on the model is reused and one is added only when missing.
			// Without a model object, the previous controller is kept.
			_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
			if (_AnimationController == null)
			{
				_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
			}
			_AnimationController.Initialize(this, string.Empty, string.Empty);
		}
	}

	public override void DieProcess()
	{
		base.DieProcess();
		if(_eliteEffect != null)
		{
			// The marker is removed through the effect manager by its hash code and then cleared,
			// so a later call skips this step.
			EffectManager.Instance.DeleteEffect(_eliteEffect.GetHashCode());
			_eliteEffect = null;
		}
	}
	
	public override void AddHp(int deltaHp, bool dontSendToNetwork)
	{
		// In boss raid scenes HP changes are dropped here entirely, including any network send.
		if(SceneManager.Instance._CurrentSceneType != SceneType.BossRaid)
			base.AddHp(deltaHp, dontSendToNetwork);
	}
	
	public override void SightObservation()
	{
		// Observation is skipped while a delay is pending.
		if (_observationDelay > 0.0f)
			return;

		Constants.ForceGroupType targetGroup = Constants.ForceGroupType.None;
		// For example, a defense-object monster searches its own Monster group plus Player and
		// DefenseObject; other monsters search only their hostile groups.
		if (IsDefenseObject())
			targetGroup |= _ForceGroup;
		targetGroup |= _HostileForceGroup;
		List<ObjectBase> targetObjs = ObjectManager.Instance.FindObjectList
		(
			this,
			_NotifySight,
			targetGroup,
			360.0f, 
			0.099999994f,
			Constants.ObjectType.All,
			true
		);

		for (int i = 0, max = targetObjs.Count; i < max; ++i)
		{
			// Inactive objects and dead actors are skipped; objects that are not actors still
			// receive threat.
			if (!targetObjs[i].isActiveAndEnabled)
				continue;
			
			Actor actor = targetObjs[i] as Actor;
			if (actor != null && actor._IsDie)
				continue;
			
			SetThreat(targetObjs[i], 0, true);
		}
	}
	
	public override void InitActorParameter()
	{
		System.Action initFunc = null;
		
		// A monster's exist type: Monster and its grade, the row's sort_type (MonsterSortType:
		// normal 1, elite 2, sub boss 3, boss 4), as ActorExistType's first four marks in that order.
		int grade = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "sort_type");
		// For example, sort_type 2 adds 1 << 1 = 2 to the Monster mark; a sort_type of 0 or less
		// adds nothing.
		_ExistType = Constants.ActorExistType.Monster | (Constants.ActorExistType)(grade > 0 ? 1 << (grade - 1) : 0);
		
		// Test play without a stage picks level and init by scene name.
		if (GameInfo.Instance._GamePlayType == GamePlayType.Test && StageManager.Instance._CurrentStageCode <= 0)
		{
			if(Application.loadedLevelName == "BossRaidTest")
			{
				_Level = BossRaidManager.Instance._MonsterLevel;
				initFunc = InitBossRaid;
			}
			else
			{
				_Level = 1;
				initFunc = InitFieldNpc;
			}
		}
		else
		{
			switch (SceneManager.Instance._CurrentSceneType)
			{
			case SceneType.ModeInfinity:
				// The object code is compared with the main, sub and elite codes in that order.
				// Only the elite gets a random buff and a marker, and an unmatched code gets level
				// 1.
				if(_ObjectCode == ModeInfinityManager.Instance._TableInfo._MonsterCode)
				{
					_Level = ModeInfinityManager.Instance._TableInfo._MonsterLevel;
				}
				else if(_ObjectCode == ModeInfinityManager.Instance._TableInfo._SubMonsterCode)
				{
					_Level = ModeInfinityManager.Instance._TableInfo._SubMonsterLevel;
				}
				else if(_ObjectCode == ModeInfinityManager.Instance._TableInfo._EliteMonsterCode)
				{
					_Level = ModeInfinityManager.Instance._TableInfo._EliteMonsterLevel;
					_DefaultBuffCode = EliteMonsterSpawnManager.GetRandomBuff();
					ApplyDefaultBuff();
					
					SetEliteEffect();
				}
				else
				{
					_Level = 1;
				}
				initFunc = InitModeInfinity;
				break;
			case SceneType.ModeBossRelay:
				_Level = ModeBossRelayManager.Instance.GetMonsterLevel(_ObjectCode);
				_DefaultBuffCode = ModeBossRelayManager.Instance.GetRandomBuff();
				ApplyDefaultBuff();
				SetEliteEffect();
				initFunc = InitModeBossRelay;
				break;
			case SceneType.BossRaid:
				_Level = BossRaidManager.Instance._MonsterLevel;
				initFunc = InitBossRaid;
				break;
			default:
				int sortType = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "sort_type");
				// An elite takes its level and buff from the spawn manager's selected info when
				// there is one. Without that info its level is left as it was, but the marker is
				// still shown. Other grades take the stage's monster_level.
				if (sortType == 2)
				{
					EliteMonsterSpawnManager.SpawnMonsterInfo _selectMonsterInfo = FieldPlayManager.Instance._eliteSpawnManager._selectMonsterInfo;
					if (_selectMonsterInfo != null)
					{
						_Level = _selectMonsterInfo._level;
						_DefaultBuffCode = _selectMonsterInfo._buffCode;
						ApplyDefaultBuff();
					}
					SetEliteEffect();
				}
				else
				{
					int validStageCode = StageManager.Instance._CurrentStageCode;
					int stageNpcLevel = (int)OBTARIX.DataTable.Instance.GetData(validStageCode, "monster_level");
					_Level = stageNpcLevel;
				}
				initFunc = InitFieldNpc;
				break;
			}
		}
		
		// Runs after the level is set and before InitNpcParameter.
		if(initFunc != null)
		{
			initFunc();
		}
		
		InitNpcParameter();
	}
	
	protected void InitNpcParameter()
	{
		base.InitNpcParameter();
		
		if (OBTARIX.DataTable.Instance.HasData(_statDataTableCode, "patrol_scope"))
		{
			// Scaled by 0.01, so 300 becomes 3.0, which the patrol state uses as the radius of its
			// random point around the spawn position. Without the entry the previous value stays.
			_PatrolScope = (float)OBTARIX.DataTable.Instance.GetData(_statDataTableCode, "patrol_scope") * 0.01f;
		}
	}
	
	protected override void SetForceGroup()
	{
		_ForceGroup = Constants.ForceGroupType.Monster;
		// The |= keeps any hostile groups that are already set.
		_HostileForceGroup |= Constants.ForceGroupType.Player;
		_HostileForceGroup |= Constants.ForceGroupType.DefenseObject;
	}
	
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		if (IsDefenseObject())
		{
			// Defense objects may walk every area and stop 0.06 short of their goal; other
			// monsters use only areas 0, 1 and 2 (mask 7).
			_NavAgentController.walkableMask = int.MaxValue;
			_NavAgentController.stoppingDistance = 0.06f;
		}
		else
			_NavAgentController.walkableMask = (1 << 0) | (1 << 1) | (1 << 2);
	}
	
	protected virtual void InitCommonState()
	{
	}
	
	private void Start()
	{
		GameUtil.SetTransformChildrenLayer(transform, LayerMask.NameToLayer("Monster"));
		_Start();
	}
	
	private void SetEliteEffect()
	{
		// The large marker is the default: small and medium pick their own, and any other size
		// keeps large.
		int pathkey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.EliteMonsterMarkerLarge);
		switch(_SizeType)
		{
		case Constants.ActorSizeType.Small:
			pathkey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.EliteMonsterMarkerSmall);
			break;
		case Constants.ActorSizeType.Medium:
			pathkey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.EliteMonsterMarkerMedium);
			break;
		case Constants.ActorSizeType.Large:
		case Constants.ActorSizeType.SuperLarge:
			pathkey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.EliteMonsterMarkerLarge);
			break;
		}
		
		_eliteEffect = EffectManager.Instance.CreateEffect(pathkey, "AssetBundleCacheAutoDelete", transform);
		// The marker is tinted according to the default buff code.
		EliteMonsterSpawnManager.SetEffectColor(_eliteEffect.transform, _DefaultBuffCode);
	}
}
