/*
 * Runs a hero-class actor, covering the local hero, remote puppets and AI heroes. Setup builds it
 * in a fixed order: class code and status, base stats from the data table, equipment, default
 * combo buffs, passive probability lists, class passives, skills, then full HP/MP. After that,
 * Update drives per-frame timers for combos, stiffness, MP regeneration, fever duration, the
 * auto-skill chance and reserved potion use. Damage flows through TakeDamage and
 * TakeDamageProcess, and outgoing buffs flow through DistributionBuffEvent. Both run the shared
 * _MyPassives list before and after the base handling. Fever mode is a paired StartFever/EndFever
 * that swaps materials, spawns effects and records the buffs it grants per _UniqueCode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Constants;
using OBTARIX;

public class Player : Actor
{
	/// <summary>
	/// Pairs each of the four hero classes with a passive table code.
	/// </summary>
	public enum ClassPassive
	{
		Knight_Shield = 321401001,
		Archer_FreezeArrow = 322401001,
		Wizard_ManaShield = 323401001,
		Hammerlin_CentrifugalForce = 324401001,
	}

	/// <summary>
	/// Holds one reserved skill as a code and a count. The slot is free only while both are zero,
	/// and Arrange clears it for the hero by passing (0, 0).
	/// </summary>
	public class ReserveSkillPack
	{
		public int _ReserveSkillCode = 0;
		public int _ReserveSkillCount = 0;

		public ReserveSkillPack()
		{
		}

		public void SetReserveSkill(int reserveSkillCode, int reserveSkillCount)
		{
			_ReserveSkillCode = reserveSkillCode;
			_ReserveSkillCount = reserveSkillCount;
		}

		/// <summary>
		/// True only when nothing is reserved. For example, code 0 with count 1 is not reservable,
		/// because both values must be zero.
		/// </summary>
		public bool IsReserveAble()
		{
			return _ReserveSkillCode == 0 && _ReserveSkillCount == 0;
		}
	}

	/// <summary>
	/// Base row codes for the level tables. A level is added to them, so level 12 reads row
	/// NormalLevelTableCode + 12 and paragon level 5 reads row ParagonLevelTableCode + 5.
	/// </summary>
	private const int NormalLevelTableCode = 310110000;
	private const int ParagonLevelTableCode = 310210000;
	/// <summary>
	/// Buff table code used twice: by the fury-explosion passive added in SetClassPassive, and by
	/// the second buff set that FuryStart distributes.
	/// </summary>
	private const int FeverExplotionTableCode = 320999202;

	#region AttackData
	/// <summary>
	/// Start code and per-step damage codes of the default combo. Setup turns _AttackDamageCodes
	/// into _DefaultAttacks (one list per step), and SetClassPassive adds one MP-gain passive per
	/// code, so the array must be filled before Setup runs.
	/// </summary>
	public int _AttackStartCode;			// 공격시작 code
	public int[] _AttackDamageCodes;		// 공격 code 
	/// <summary>
	/// Combo step counters. AddAttackCount raises _CurAttackCount and falls back to _MinAttackCount
	/// once it passes _MaxAttackCount. With min 1 and max 3, the steps run 1, 2, 3, and the next
	/// call resets to 1.
	/// </summary>
	public int _MaxAttackCount = 1;
	public int _MinAttackCount = 1;
	public int _CurAttackCount = 1;
	public int _AttackEvtCount = 1;

	public float _CommonSkillDelayTime = 0.0f;

	public UICtnPartyStateBar _uiCtnPartyStateBar = null;

	public bool isAttackInputUpdate = false;
	public bool _IsWaitNpc = false;
	/// <summary>
	/// Cleared by ResetAttackCount together with the combo counter and the next-combo timer.
	/// </summary>
	public bool _isNextAttack = false;

	public float _beforeComboAllowTime = 0.1f;					// 콤보 허용 시간 - 입력을 받아들이기 전.
	public float _afterComboAllowTime = 0.3f;					// 콤보 허용 시간 - 입력을 받아들인 후.
	#endregion

	#region Players_Variables
	/// <summary>
	/// Class correction factors read from the common data rows in InitClassParameter.
	/// _NormalAtkCriticalCorrect scales the critical chance that SetDamageEvent writes into each
	/// default attack.
	/// </summary>
	public float _AttackCorrect { get; protected set; }                     // 공격력 보정치
	public float _DefenseCorrect { get; protected set; }                        // 방어력 보정치
	public float _NormalAtkCriticalCorrect { get; protected set; }              // 일반공격 치명타 보정치
	public float _SkillAtkCriticalCorrect { get; protected set; }               // 스킬 치명타 보정치
	public float _MoveSpeedCorrect { get; protected set; }                      // 이동속도 보정치
	public float _AttackSpeedCorrect { get; protected set; }                    // 공격속도 보정치
	/// <summary>
	/// Counts down in Update. ResetNextComboTime sets it to -1, and IsEnabledNextCombo is true only
	/// while it is above zero.
	/// </summary>
	public float _NextComboTime { get; protected set; }							// 일반공격 next-combo 시간

	/// <summary>
	/// Charges of absolute attacks. SetAbsoluteAttack sets them, IsAbsoluteAttack spends one per
	/// successful check, and Arrange zeroes them.
	/// </summary>
	public int _AbsoluteAttackCount { get; protected set; }						// 절대공격 횟수

	/// <summary>
	/// Counts down in Update. While it is above zero, the manual hero's input check is not resumed.
	/// </summary>
	public float _SpasticityTime = 0.0f;
	/// <summary>
	/// MP regeneration accumulator. Only the hero adds deltaTime while MP is below max, and each
	/// full _mpRecoveryTick (1 second) grants 1 MP and restarts the count.
	/// </summary>
	protected float _mpRecoveryElapsedTime = 0.0f;
	protected static readonly float _mpRecoveryTick = 1.0f;

	public UIPlayerStateBar _uiPlayerStateBar;
	public UIDebuff _uiDebuff;

	public static float _TestValue = 1f;

	/// <summary>
	/// Created with the actor, so a reservation slot exists even before Setup.
	/// </summary>
	public ReserveSkillPack _ReserveSkillPack = new ReserveSkillPack();

	/// <summary>
	/// One buff-event list per combo step, where index = step - 1. GetAttackDamage clones from here
	/// so the stored templates are never stamped with live stats.
	/// </summary>
	public List<List<BuffEvent>> _DefaultAttacks { get; protected set; }
	public List<BuffEvent> _RunAttackBuffs { get; protected set; }
	public List<BuffEvent> _KnockBackAttackBuffs { get; protected set; }


	/// <summary>
	/// The actor this one follows. ReturnToUser measures from it, so it must be assigned before
	/// that call.
	/// </summary>
	public Player _UserRoot { get; protected set; }
	public Vector3 _Offset { get; set; }//팔로우 오프셋
	public bool _isAbleSkillAction { get; protected set; }

	/// <summary>
	/// Combo acceptance window in seconds. SetAllowComboTime sets it (0.5 by default), and Update
	/// counts it down to zero or below.
	/// </summary>
	public float _AllowComboTime { get; protected set; }

	public int _ParagonLevel { get; protected set; }

	/// <summary>
	/// The stat properties below read the final value from _StatusRenewal on every access rather
	/// than caching it. _StatusRenewal is created in Setup, so they reflect equipment, blesses and
	/// passives as soon as the renewal is refreshed.
	/// </summary>
	public override float _MaxHp
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.MaxHp ); }
	}

	public override float _MaxMp
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.MaxMp ); }
	}
	
	public float _ExpRewardBonus
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.DungeonExpReward ); }
	}

	public float _FeverModeHoldingtime
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.FeverTime );}
	}
	public float _FeverCharge
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.FeverCharge );}
	}
	public float _CriAtkAddRatio
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.CriAtk );}
	}
	public float _SkillAttackAddPercent
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.SkillAtk ); }
	}
	public float _SkillCriProbability
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.SkillCriProbability ); }
	}
	public float _SkillCriAtk
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.SkillCriAtk ); }
	}

	public float _TrueDamage
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.TrueDamage ); }
	}
	public float _DamageReduction
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.DamageReduction ); }
	}

	public override float _AtkSpeed
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.AtkSpeed ); }
	}
	public override float _CriProbability
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.CriProbability ); }
	}
	public override float _MinNormalAtk
	{
		get { return  _StatusRenewal.GetResultStatus( ObjectResultStatus.NormalAtkMin ); }
	}
	public override float _MaxNormalAtk
	{
		get { return  _StatusRenewal.GetResultStatus( ObjectResultStatus.NormalAtkMax ); }
	}
	public override float _NormalDef
	{
		get {  return _StatusRenewal.GetResultStatus( ObjectResultStatus.NormalDef ); }
	}
	public override float _WalkSpeed
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.RunSpeed ); }
	}
	public override float _RunSpeed
	{
		get { return _StatusRenewal.GetResultStatus( ObjectResultStatus.RunSpeed ); }
	}
	/// <summary>
	/// Reads the older _Status container with all stat kinds, not _StatusRenewal. It gives the
	/// follow distance that ReturnToUser compares against.
	/// </summary>
	public override float _ReturnDistance
	{
		get { return _Status.GetResultStatus( Constants.ObjectStatType.ReturnDistance, ObjectStatus.OtherStatType.All ); }
	}
	/// <summary>
	/// Raw added-percent values via GetStatus rather than the combined result that the properties
	/// above use.
	/// </summary>
	public float _AddAtkSpeed
	{
		get { return _StatusRenewal.GetStatus( ObjectStatusType.AddPerAtkSpeed ); }
	}
	public float _AddMoveSpeed
	{
		get { return _StatusRenewal.GetStatus( ObjectStatusType.AddPerRunSpeed ); }
	}

	/// <summary>
	/// Table values captured in InitActorParameter before any modifier. Run speed is scaled by
	/// 0.01, so a move_spd of 300 is stored as 3.0.
	/// </summary>
	public float _OriginalAtkSpeed { get; protected set; }
	public float _OriginalWalkSpeed { get; protected set; }
	public float _OriginalRunSpeed { get; protected set; }

	/// <summary>
	/// Seconds of fever left. StartFever sets it from _FeverModeHoldingtime, Update subtracts
	/// deltaTime, and once it drops below zero Update calls EndFever.
	/// </summary>
	protected float _feverHoldingTime = 0;
	//==================================================================
	// 캐릭터 변경 스킬 code. clear, fail 시 정상코드를 되돌리기 위함.
	public int _RollSkillCode { get; protected set; }
	//==================================================================

	//==================================================================
	// 피버모드 여부
	public bool _Isfever { get; protected set; }

	// 퍼블릭샷인가
	public bool _IsUdpSend { get; protected set; }

	/// <summary>
	/// Stopped and set to null by EndFever. StopSoundByEndField stops it but leaves the reference
	/// in place.
	/// </summary>
	public OBTARIX.Audio _feverSound = null;

	/// <summary>
	/// Fever body, screen and eye effects are created in StartFever and deleted by hash code in
	/// EndFever. The zone-clear effect is created once by ZoneClear and then reused.
	/// </summary>
	protected SimpleEffect _feverEffect = null;
	protected SimpleEffect _feverScreenEffect = null;
	protected SimpleEffect _feverEyesEffect = null;
	protected SimpleEffect _zoneClearEffect = null;
	//==================================================================
	#endregion

	private string _defaultBeatenEffect = "normal_001";
	private string _feverHitEffect = "fever_hit";

	//==================================================================
	// Passives
	//==================================================================
	protected bool _isMeshObjectOff = false;
	/// <summary>
	/// Renderer instance ID mapped to that renderer's material, recorded in
	/// InitMeshObjectComponent. Switch(true) builds fever materials from these textures, and
	/// Switch(false) puts these materials back. Renderers absent from this map are left untouched.
	/// </summary>
	protected Dictionary<int, Material> _oriMats = new Dictionary<int, Material>();

	/// <summary>
	/// The shared passive list. Update ticks the active ones, damage and buff distribution select
	/// invoke passives from it, and RemovePassiveById removes whole groups by ID: -100010 for pets,
	/// -100011 for cash blesses and -100012 for stage blesses.
	/// </summary>
	public List<Passive> _MyPassives { get; protected set; }

	/// <summary>
	/// Opaque white tint applied to every fever material so the texture shows unaltered.
	/// </summary>
	private static readonly Color _mainColor = new Color( 1f,1f,1f,1f );

	/// <summary>
	/// Abnormal-status chance lists for normal and critical hits, built by PreSetPassive and read
	/// by GetAbnormalPassive. Each stays null until a pass finds a chance above zero.
	/// </summary>
	protected List<Passive.AbnormalProbInfo> _probInfoList = null;
	protected List<Passive.AbnormalProbInfo> _criProbInfoList = null;

	/// <summary>
	/// Buffs granted by StartFever, keyed by _UniqueCode, so EndFever can finish exactly those.
	/// EndFever sets the dictionary back to null once it is empty.
	/// </summary>
	protected Dictionary<int, List<Buff>> _feverBuffs = null;
	//==================================================================


	public bool _IsCorrectAngle { get; protected set; }
	/// <summary>
	/// Auto-target correction. _AngleCorrect is the search angle when standing,
	/// _AngleCorrectControl is the angle while the hero is moving, and _AngleCorrectMaxLength is
	/// the search range (the table value times 0.01). CorrectPlayerAngle reads all three.
	/// </summary>
	public float _AngleCorrect { get; protected set; }
	public float _AngleCorrectMaxLength { get; protected set; }
	public float _AngleCorrectControl { get; protected set; }
	public HeroCostumeEquipController _costumeEquipController { get; protected set; }

	// 궁수 무지개 화살의 오브젝트 잔상 색상 변조를 위해 등록 
	public ColorFader _FeverColorFader { get; protected set; }

	/// <summary>
	/// The last three positions, oldest at index 0 and newest at the end. Setup seeds them with the
	/// spawn position and LateUpdate shifts them each frame.
	/// </summary>
	protected Vector3[] _prevPositions = new Vector3[3];

	/// <summary>
	/// Set only through SetLastZoneBlockTriggerHashCode from the trigger's hash code.
	/// </summary>
	public int _LastZoneBlockTriggerHashCode { get; protected set; }

	/// <summary>
	/// Lower-case class name used as a table column prefix: an Archer gives "archer", so
	/// ClassLevelHp reads column "archer_hp". An unknown class logs an error and returns an empty
	/// string, which leaves the column as "_hp".
	/// </summary>
	public string ClassName
	{
		get
		{
			switch( (HeroClassCode)_ObjectCode )
			{
			case Constants.HeroClassCode.Knight:
				return "knight";
			case Constants.HeroClassCode.Archer:
				return "archer";
			case Constants.HeroClassCode.Wizard:
				return "wizard";
			case Constants.HeroClassCode.Hammerlin:
				return "hammerlin";
			default:
				Debug.LogError( "unknown class type" );
				return string.Empty;
			}
		}
	}

	public int ClassLevelHp
	{
		// Row = level table base + current level, column = class prefix + suffix. For a wizard at
		// level 20, this reads row NormalLevelTableCode + 20, column "wizard_hp".
		get { return (int)SingletonGameObjectBase<DataTable>.Instance.GetData( NormalLevelTableCode + _Level, ClassName + "_hp" ); }
	}

	public int ClassParagonLevelHp
	{
		// Same lookup on the paragon table using _ParagonLevel instead of _Level.
		get { return (int)SingletonGameObjectBase<DataTable>.Instance.GetData( ParagonLevelTableCode + _ParagonLevel, ClassName + "_hp" ); }
	}

	public int ClassLevelMp
	{
		get { return (int)SingletonGameObjectBase<DataTable>.Instance.GetData( NormalLevelTableCode + _Level, ClassName + "_mp" ); }
	}

	public int ClassParagonLevelMp
	{
		get { return (int)SingletonGameObjectBase<DataTable>.Instance.GetData( ParagonLevelTableCode + _ParagonLevel, ClassName + "_mp" ); }
	}

	public int ClassParagonAtk
	{
		get { return (int)SingletonGameObjectBase<DataTable>.Instance.GetData( ParagonLevelTableCode + _ParagonLevel, ClassName + "_atk" ); }
	}

	public int ClassParagonDef
	{
		get { return (int)SingletonGameObjectBase<DataTable>.Instance.GetData( ParagonLevelTableCode + _ParagonLevel, ClassName + "_def" ); }
	}

	public int ClassCritical
	{
		// These per-class values come from the row keyed by the class object code itself, not from
		// a level row.
		get { return (int)SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "critical" ); }
	}

	public float ClassAtkSpeed
	{
		get { return (float)SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "atk_spd" ); }
	}

	public float ClassMoveSpeed
	{
		get { return (float)SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "move_spd" ); }
	}

	public float ClassFeverTime
	{
		get { return (float)SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "fever_time" ); }
	}

	public float ClassFeverCharge
	{
		get { return (float)SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "fever_charge" ); }
	}

	/// <summary>
	/// Maps a sound path key to the Magnify flag when it is in the fixed list below, and to None
	/// otherwise. It is static, so it depends on nothing but the key.
	/// </summary>
	public static OBTARIX.Audio.MagnifyType SetMagnifyType( int pathkey )
	{
		OBTARIX.Audio.MagnifyType magnifyType = OBTARIX.Audio.MagnifyType.None;

		switch( pathkey )
		{
		case 454015:
		case 454016:
		case 454017:
		case 454018:
		case 454021:
		case 454022:
		case 454023:
		case 454024:
		case 454025:
		case 454029:
		case 454030:
		case 454031:
		case 454032:
		case 454033:
		case 454034:
		case 454035:
		case 454037:
		case 454038:
		case 454039:
		case 453814:
		case 453816:
		case 453817:
		case 453818:
		case 453820:
		case 453821:
		case 453822:
		case 453823:
		case 453824:
		case 453826:
		case 453831:
		case 453832:
		case 453833:
		case 453834:
		case 453835:
		case 453836:
		case 453915:
		case 453917:
		case 453918:
		case 453919:
		case 453920:
		case 453921:
		case 453922:
		case 453923:
		case 453929:
		case 453930:
		case 453931:
		case 453932:
		case 453933:
		case 453934:
		case 453935:
			magnifyType |= OBTARIX.Audio.MagnifyType.Magnify;
			break;
		}

		return magnifyType;
	}

	protected override void Awake()
	{
		// Base Awake runs first, and the lists and controllers created here must exist before
		// Setup and InitMeshObjectComponent use them.
		base.Awake();

		_DefaultAttacks = new List<List<BuffEvent>>();
		_RunAttackBuffs = new List<BuffEvent>();
		_KnockBackAttackBuffs = new List<BuffEvent>();

		_PartsController = new HeroActorPartsController( this, CompletePartsControllerProcess, RemovePartsControllerComponent );
		_ObjectMentController = new ObjectMentController( this ); 
		_ObjectAudioController = new ObjectAudioController( this );
		_DirectionController = new ObjectDirectionController( this );

		_IsUdpSend = false;
		_MyPassives = new List<Passive>();

		_AllowComboTime = 0f;

		// Only the user's own hero gets the "Player" tag. Puppets and AI heroes keep their prefab
		// tag.
		if( IsHero() )
		{
			this.tag = "Player";
		}

		_EquipmentController = new HeroEquipmentController( this );

		_costumeEquipController = new HeroCostumeEquipController( this );

		_IsCorrectAngle = true;

		// A single slot. BeatenEffect reuses index 0 for every hit instead of spawning a new
		// effect each time.
		_beatenEffects = new GameObject[1];

		_AbsoluteAttackCount = 0;

		_Isfever = false;
	}

	/// <summary>
	/// Players side with defense objects and attack monsters and bosses. In PVP play or the async
	/// PVP scene, the hostile group is replaced by Puppet alone, so monsters stop being targets
	/// there.
	/// </summary>
	protected override void SetForceGroup()
	{
		_ForceGroup = ForceGroupType.Player;

		AddForceGroup( ForceGroupType.DefenseObject );

		_HostileForceGroup = ForceGroupType.Monster | ForceGroupType.Boss;

		if( SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP || SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp )
		{
			_HostileForceGroup = ForceGroupType.Puppet;
		}
	}

	protected override void SetTypes()
	{
		_SizeType = ActorSizeType.Medium;
	}

	/// <summary>
	/// Records the original materials, prepares field-only effects for the local hero, then
	/// attaches the animation controller. It also clears any pending potion action, because a
	/// rebuilt mesh starts without reservations.
	/// </summary>
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// 오브젝트의 Mesh(texture, shader using) renderer를 저장하여, 
		// 스페셜 캐릭터 상태(투명, 분노) 효과시 원상태로 접근하기 위함.
		if( _oriMats.Count > 0 )
			_oriMats.Clear();

		if( _PartsController._MeshObject != null )
		{
			Renderer[] arrPartsRenderer = _PartsController._MeshObject.GetComponentsInChildren<Renderer>();

			if( arrPartsRenderer != null )
			{
				for( int i = 0; i < arrPartsRenderer.Length; ++i )
				{
					Renderer renderer = arrPartsRenderer[ i ];

					// Shadow renderers are skipped so fever never retextures the shadow. The
					// ContainsKey check keeps the first material when an instance ID repeats.
					if( renderer.material != null && renderer.name != "Shadow" && !_oriMats.ContainsKey( renderer.GetInstanceID() ) )
					{
						// teture & shader 당 하나의 material.
						_oriMats.Add( renderer.GetInstanceID(), renderer.material );
					}
				}
			}
		}

		if( SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() )
		{
			if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot == this )
			{
				// The key is added with a null value first so that the creation callback can index
				// _SelfEffects without a missing-key error. The callback hides the effect as soon
				// as it exists.
				string selfEffectKey = "movement_clear";
				if( !_SelfEffects.ContainsKey( selfEffectKey ) ) _SelfEffects.Add( selfEffectKey, null );
				CreateSelfEffect( selfEffectKey, 550137, () => {
					_SelfEffects[selfEffectKey]._RootObject.SetActive(false);
				} );
			

				// Runs ZoneClear once so its effect is created and attached, then hides it. Later
				// ZoneClear calls only reactivate and replay it.
				ZoneClear();
				_zoneClearEffect._RootObject.SetActive( false );
			}
		}

		// Needs _PartsController._MeshObject. If the mesh is missing, the method returns before
		// adding a controller or a shadow.
		InitClassAnimationController();

		_ActionAutoUseHpPosion = null;
		_ActionAutoUseMpPosion = null;

		_reserveTimeAutoUseHpPosion = 0.0f;
		_reserveTimeAutoUseMpPosion = 0.0f;
	}

	/// <summary>
	/// A controller already on the mesh is reused, as after a costume change. Otherwise a
	/// class-specific one is added, and unknown classes get the base controller. An unknown class
	/// then returns before Initialize, so neither the animation paths nor the shadow are set.
	/// Example path for a Hammerlin: "SP6/Characters/Player/Hammerlin/Animation/" with prefix
	/// "pc_hammerlin_"; a Knight gets "Characters/Player/Knight/Animation/".
	/// </summary>
	private void InitClassAnimationController()
	{
		if( _PartsController._MeshObject == null ) return;

		// 이미 add 되어있는지 확인. (코스튬 바꿀 때 받아오기 위함.)
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();

		if( _AnimationController == null )
		{
			switch( (HeroClassCode)_ObjectCode )
			{
			case Constants.HeroClassCode.Knight:
				_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
				break;

			case Constants.HeroClassCode.Archer:
				_AnimationController = _PartsController._MeshObject.AddComponent<ArcherAnimationController>();
				break;

			case Constants.HeroClassCode.Wizard:
				_AnimationController = _PartsController._MeshObject.AddComponent<WizardAnimationController>();
				break;

			case Constants.HeroClassCode.Hammerlin:
				_AnimationController = _PartsController._MeshObject.AddComponent<HammerlinAnimationController>();
				break;

			default:
				_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
				break;
			}
		}

		string animationPrefix = string.Empty;
		string animationPath = string.Empty;
		string modelPath = string.Empty;

		switch( (HeroClassCode)_ObjectCode )
		{
		case Constants.HeroClassCode.Knight:
			animationPrefix = "pc_knight_";
			animationPath = "Player/Knight/Animation/";
			modelPath = string.Empty;

			_damageSoundPathKey = 453910;

			break;

		case Constants.HeroClassCode.Archer:
			animationPrefix = "pc_archer_";
			animationPath = "Player/Archer/Animation/";
			modelPath = string.Empty;

			_damageSoundPathKey = 453808;

			break;

		case Constants.HeroClassCode.Wizard:
			animationPrefix = "pc_wizard_";
			animationPath = "Player/Wizard/Animation/";
			modelPath = string.Empty;

			_damageSoundPathKey = 454008;

			break;

		case Constants.HeroClassCode.Hammerlin:
			animationPrefix = "pc_hammerlin_";
			animationPath = "Player/Hammerlin/Animation/";
			modelPath = "SP6/";

			_damageSoundPathKey = 457536;
			break;

		default:
			return;
		}

		_AnimationController.Initialize( this, animationPrefix, modelPath + "Characters/" + animationPath );
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow( base.gameObject, 1.3f, 0.01f, 4001 );
	}

	/// <summary>
	/// Adds one MP-on-hit passive per combo damage code, each triggered after this player gives a
	/// buff. It then adds the fever explosion passive: the P2P variant for puppets, and for
	/// everyone else the local one that triggers before the buff is given. It reads
	/// _AttackDamageCodes, so the subclass must fill that array first.
	/// </summary>
	protected virtual void SetClassPassive()
	{
		// 데미지 공격 성공 시, MP 획득.
		for( int i = 0; i < _AttackDamageCodes.Length; ++i )
		{
			_MyPassives.Add( new AutoInvoke.PlayerAddMp( this, _AttackDamageCodes[i], -10, AutoInvoke.ProcessType.GiveBuff_After ) );
		}

		if( IsPuppet() )
		{
			_MyPassives.Add( new P2PAutoInvoke.P2PFuryExplosion( this, FeverExplotionTableCode, -10 ) );
		}
		else
		{
			// 피버 모드 진입 시, 버프와 폭발 적용
			_MyPassives.Add( new AutoInvoke.FuryExplosion( this, FeverExplotionTableCode, -10, AutoInvoke.ProcessType.GiveBuff_Before ) );
		}
	}

	/// <summary>
	/// Tunes the agent for instant, player-driven movement. It uses a very high acceleration and a
	/// full 360° turn rate, with auto braking, auto repath and automatic off-mesh link traversal
	/// switched off. Speed starts at the current run speed. The walkable mask is set several times,
	/// and the value from the final SetMarkedShift line is the one that stays. The resulting
	/// avoidance priority is kept in _OriAvoidancePriority so it can be restored later.
	/// </summary>
	protected override void InitNavMeshAgent()
	{
		_NavAgentController.baseOffset = 0.00001f;
		_NavAgentController.speed = _RunSpeed;
		_NavAgentController.acceleration = 10000f;
		_NavAgentController.angularSpeed = 360f;
		_NavAgentController.walkableMask = 1 << NavMesh.GetNavMeshLayerFromName( "Default" );
		_NavAgentController.autoBraking = false;
		_NavAgentController.avoidancePriority = GetNavMeshAgentAvoidancePriority();
		_NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		_NavAgentController.autoRepath = false;
		_NavAgentController.autoBraking = false;
		_NavAgentController.autoTraverseOffMeshLink = false;
		_NavAgentController.walkableMask = 7;
		_NavAgentController.walkableMask = GameUtil.SetMarkedShift(_NavAgentController.walkableMask, 3, true);

		_OriAvoidancePriority = _NavAgentController.avoidancePriority;
	}

	/// <summary>
	/// Puppets return at once and keep whatever skills they already hold. For others the dictionary
	/// is rebuilt. Codes for which SkillMaker returns null are dropped, and when a code appears
	/// twice the later skill replaces the earlier one. Each created skill is initialised with this
	/// game object and its code.
	/// </summary>
	public void SetSkills( List<CharacterSkill> skillList )
	{
		if( IsPuppet() ) return;				//유저는 스킬을 따로 세팅한다.

		_MySkills.Clear();

		for( int i = 0, count = skillList.Count ; i < count ; ++i )
		{
			Skill condSkill = SkillMaker.MakeSkillByScript( skillList[i]._Code );
			if( condSkill != null )
			{
				if( _MySkills.ContainsKey( skillList[i]._Code ) )
					_MySkills[skillList[i]._Code] = condSkill;
				else
					_MySkills.Add( skillList[i]._Code, condSkill );

				condSkill.Init( gameObject, skillList[i]._Code );
			}
		}
	}

	/// <summary>
	/// Stamps the current attack range and critical values into a damage event. The chance is
	/// scaled by the class correction, so a 20 critical chance with a correction of 1.5 becomes 30.
	/// </summary>
	protected void SetDamageEvent( DamageEvent d )
	{
		d._NormalAtkMin = _MinNormalAtk;
		d._NormalAtkMax = _MaxNormalAtk;

		d._CriProbability = _CriProbability * _NormalAtkCriticalCorrect;
		d._CriAtkAddRatio = _CriAtkAddRatio;
	}

	/// <summary>
	/// count is the 1-based combo step, so count 2 reads _DefaultAttacks[1]. Out-of-range steps and
	/// null entries give a new empty list rather than null. The list is cloned before stats are
	/// stamped, so each call starts from the unmodified template.
	/// </summary>
	public override List<BuffEvent> GetAttackDamage( int count )
	{
		if( count > _DefaultAttacks.Count )
			return new List<BuffEvent>();

		if( count - 1 < 0 )
			return new List<BuffEvent>();

		if( _DefaultAttacks[count - 1] == null )
			return new List<BuffEvent>();

		List<BuffEvent> result = GameUtil.CloneBuffList( _DefaultAttacks[count - 1] );

		for( int i = 0, count2 = result.Count ; i < count2 ; ++i )
		{
			DamageEvent d = result[i] as DamageEvent;
			if( d != null )
				SetDamageEvent( d );
		}

		return result;
	}

	/// <summary>
	/// A buff event counts as a default attack when its _MakeBaseCode matches that of the first
	/// event in any combo step.
	/// </summary>
	public bool IsDefaultAttack( BuffEvent evt )
	{
		for( int i = 0 ; i < _DefaultAttacks.Count ; ++i )
		{
			if( evt._MakeBaseCode == _DefaultAttacks[i][0]._MakeBaseCode )
				return true;
		}

		return false;
	}

	/// <summary>
	/// Only damage events receive the live attack and critical stats. Other buff events pass
	/// through unchanged.
	/// </summary>
	public override void SetSendBuffEvent( BuffEvent evt )
	{
		DamageEvent d = evt as DamageEvent;

		if( d != null )
			SetDamageEvent( d );
	}

	public virtual void SetDefaultAttack()
	{
	}

	#region proj code

	/// <summary>
	/// Places a hit effect and flashes the body. For damage events, the effect sits on the body
	/// edge facing the attacker, or facing _TargetPos when one is set, since that is checked second
	/// and overwrites the first. The direction is flattened to XZ, scaled to 0.7 × _Radius and
	/// lifted by 0.01. Example: an attacker due east with radius 1 puts the effect 0.7 east of the
	/// centre. While this actor type is being cached, the effect goes to (0, -100, 0).
	/// </summary>
	public override void BeatenEffect( BuffEvent buffEvent, bool isCritical )
	{
		//이미 있으면 재생
		switch( buffEvent._BuffEventType )
		{
			case BuffEventType.Damage:
			case BuffEventType.ProjectileDamage:
			{

				DamageEvent evt = buffEvent as DamageEvent;
				if( evt == null )
					return;

				bool hasPos = false;
				Vector3 pos = transform.position;

				if( evt._Owner != null )
				{
					pos = new Vector3( evt._Owner.transform.position.x, 0, evt._Owner.transform.position.z ) - new Vector3( transform.position.x, 0, transform.position.z );
					hasPos = true;
				}

				if( evt._TargetPos != null )
				{
					pos = new Vector3( evt._TargetPos.Value.x, 0, evt._TargetPos.Value.z ) - new Vector3( transform.position.x, 0, transform.position.z );
					hasPos = true;
				}


				if( hasPos )
				{
					pos.Normalize();
					pos *= _Radius * 0.7f;
					pos = pos + transform.position;
					pos.y += 0.01f;
				}
				
				if( SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType == this.GetType() )
				{
					pos = new Vector3( 0, -100, 0 );
				}

				// Slot 0 holds the single reusable effect. When it exists, it is moved and
				// replayed; otherwise one is created asynchronously, and the cache manager fills
				// the slot.
				if( _beatenEffects[0] != null )
				{
					SingletonGameObjectBase<AsyncCreateManager>.Instance.ResetBeatenEffect( _beatenEffects[0], pos );
				}
				else
				{
					SingletonGameObjectBase<AsyncCreateManager>.Instance.AddBeatenEffect( this, 0, GetBeatenEffectPathKey( _defaultBeatenEffect, evt ), "AssetBundleCacheAutoDelete", pos );
				}

			}
			break;
			
		default:
			{
				if( SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != this.GetType() )
				{
					if( _beatenEffects[0] != null )
					{
						SingletonGameObjectBase<AsyncCreateManager>.Instance.ResetBeatenEffect( _beatenEffects[0] );
					}
					else
					{
						SingletonGameObjectBase<AsyncCreateManager>.Instance.AddBeatenEffect( this, 0, GetBeatenEffectPathKey( _defaultBeatenEffect ), "AssetBundleCacheAutoDelete", transform.position + ( Vector3.up * 0.01f) );
					}
				}
			}
			break;
		}

		if( SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != this.GetType() )
		{
			BuffEventType d = buffEvent._BuffEventType;

			// The white flash is skipped while petrified or asleep, because those states colour
			// the model themselves.
			if( !GameUtil.IsMarked((int)_CurrentAbnormal, (int)Constants.AbnormalType.Stone) && !GameUtil.IsMarked((int)_CurrentAbnormal, (int)Constants.AbnormalType.Sleep))
			{
				_ColorFader.Fade( 0.2f, new Color( 1f, 1f, 1f ), 1, ColorFader.FadeColor.R | ColorFader.FadeColor.G | ColorFader.FadeColor.B,
					ColorFader.FadeState.FadeOut, true );
			}
		}
	}
	#endregion

	/// <summary>
	/// Freezes the current clip for a hit-stop. The coroutine is started by its string name, so
	/// renaming ResumeAnimation silently breaks the resume. After 0.05 s the clip resumes at double
	/// speed.
	/// </summary>
	public override void SpasticityAnimation()
	{
		_AnimationController.SetCureentClipSpeed( 0f );
		StartCoroutine( "ResumeAnimation" );
	}

	IEnumerator ResumeAnimation()
	{
		yield return new WaitForSeconds( 0.05f );
		_AnimationController.SetCureentClipSpeed( 2f );
	}

	public override void SetObjectCode( int code )
	{ 
		_ObjectCode = code; 
	}

	/// <summary>
	/// Compares squared lengths to avoid a square root. With a return distance of 5, this returns
	/// true once the actor is more than 5 units away (squared distance above 25).
	/// </summary>
	public bool ReturnToUser()
	{
		return (gameObject.transform.position - _UserRoot.transform.position).sqrMagnitude > _ReturnDistance * _ReturnDistance;
	}

	/// <summary>
	/// Nothing ticks until creation has completed and the actor is active. Passives tick first,
	/// then the combo, stiffness and allow-combo timers. The rest of the frame handles MP
	/// regeneration, fever, the auto-skill chance, the death check and reserved potions.
	/// </summary>
	protected override void Update()
	{
		if( _IsCompleteCreate == false || _IsActive == false ) return;

		base.Update();

		for( int i = 0, count = _MyPassives.Count ; i < count ; ++i )
		{
			if( _MyPassives[i]._IsActive )
				_MyPassives[i].ManualUpdate();
		}

		if( _NextComboTime > 0.0f )
		{
			_NextComboTime -= Time.deltaTime;
		}

		foreach( var skill in _MySkills )
			skill.Value.CoolTimeIconUpdate();

		if( _SpasticityTime > 0.0f )
			_SpasticityTime -= Time.deltaTime;

		if( _AllowComboTime > 0 )
			_AllowComboTime -= Time.deltaTime;

		#region MP Recover
		// Regeneration runs only while MP is below max, and only the hero accumulates time. Once
		// MP is full, the accumulator is cleared so the next drop waits a full tick.
		if( _CurrentMp < _MaxMp )
		{
			// 자동 회복기간 틱 계산.
			if( IsHero() )
			{
				_mpRecoveryElapsedTime += Time.deltaTime;
				if( _mpRecoveryElapsedTime >= _mpRecoveryTick )
				{
					_mpRecoveryElapsedTime = 0.0f;

					AddMp( 1 );
				}
			}
		}
		else if( _mpRecoveryElapsedTime > 0.0f )
		{
			// 초기화.
			_mpRecoveryElapsedTime = 0.0f;
		}
		#endregion

		#region Fever Update
		// When the current field stage is complete, the fever countdown pauses. The same flag also
		// holds back reserved potion use.
		bool isFeverUpdate = true;

		// 스테이지 클리어시, 피버 멈추기.
		if( SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() &&
			SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null &&
			SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._StageState == StageState.Complete )
		{
			isFeverUpdate = false;
		}

		// The countdown ends fever the frame it drops below zero. The hero's UI gets 0 at that
		// point, or otherwise the remaining share as a percentage. With a 10 s fever and 4 s left,
		// the UI gets 4 / 10 × 100 = 40.
		if( isFeverUpdate && _Isfever && _feverHoldingTime > 0.0f )
		{
			_feverHoldingTime -= Time.deltaTime;
			if( _feverHoldingTime < 0f )
			{
				EndFever();
			}

			if( IsHero() )
			{
				if( _feverHoldingTime < 0f )
				{
					SingletonGameObjectBase<FieldPlayManager>.Instance.UpdateFever( 0f );
				}
				else
				{
					SingletonGameObjectBase<FieldPlayManager>.Instance.UpdateFever( _feverHoldingTime / _FeverModeHoldingtime * 100 );
				}
			}
							
		}
		#endregion

		#region Skill Auto Use Update
		// For a hero not in auto play, input checking resumes once stiffness is over and the
		// animation runs at normal speed or faster. Everyone else instead builds up the auto-skill
		// chance.
		if( IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType != AutoPlayType.Auto )
		{
			if( _AnimationController != null &&
				_SpasticityTime <= 0.0f &&
				_AnimationController.GetAnimaionSpeed() >= 1.0f &&
				SingletonGameObjectBase<InputController>.Instance._IsInputAllowCheckOn == true )
			{
				SingletonGameObjectBase<InputController>.Instance.ResumeInputCheck();
			}
		}
		else
		{
			// Once more than a second has passed, the chance rises by _addUseSkillRate and is
			// capped at 100. With a step of 15, it goes 15, 30 … 90, then 105 clamped to 100.
			_updateTimeUseSkillRate += Time.deltaTime;
			if( _updateTimeUseSkillRate > 1f && _autoUseSkillRate < 100f )
			{
				_autoUseSkillRate += _addUseSkillRate;
				if( _autoUseSkillRate > 100f )
				{
					_autoUseSkillRate = 100f;
				}
				_updateTimeUseSkillRate = 0f;
			}
			

			// With auto-skill on or for an AI puppet, a roll against the chance happens every
			// _CheckTimeUsableSkill seconds. After one roll succeeds, _isAbleSkillAction stays
			// true until ResetAutoUseSkillRate clears it.
			if( SingletonBase<GameInfo>.Instance._autoUseSkill || IsAIPuppet() )
			{
				if( !_isAbleSkillAction )
				{
					_calcTimeUsableSkill += Time.deltaTime;

					if( _calcTimeUsableSkill > _CheckTimeUsableSkill )
					{
						if( UsableSkillAction() )
						{
							_isAbleSkillAction = true;
						}

						_calcTimeUsableSkill = 0f;
					}
				}
			}
		}
		#endregion

		CheckDie();

		#region Action Position
		// Each reserved potion action counts down its own delay, runs once when the delay reaches
		// zero, and is then dropped.
		if( isFeverUpdate && _ActionAutoUseHpPosion != null )
		{
			_reserveTimeAutoUseHpPosion -= Time.deltaTime;
			if( _reserveTimeAutoUseHpPosion <= 0f )
			{
				_reserveTimeAutoUseHpPosion = 0f;
				_ActionAutoUseHpPosion();
				_ActionAutoUseHpPosion = null;
			}
		}
		
		if( isFeverUpdate && _ActionAutoUseMpPosion != null )
		{
			_reserveTimeAutoUseMpPosion -= Time.deltaTime;
			if( _reserveTimeAutoUseMpPosion <= 0f )
			{
				_reserveTimeAutoUseMpPosion = 0f;
				_ActionAutoUseMpPosion();
				_ActionAutoUseMpPosion = null;
			}
		}
		#endregion
	}

	/// <summary>
	/// Applies only in field, mode, PVP and boss-raid scenes. In party play, only the local hero
	/// switches itself to ActorDie. Otherwise any dead player switches, and a hero in auto play
	/// uses AutoPlayerDie instead. The state guards stop a death state from being re-entered every
	/// frame.
	/// </summary>
	protected void CheckDie()
	{
		// 파티플레이시, 좀비큐브 Die에 대한 예외처리
		if( SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() ||
			SingletonGameObjectBase<SceneManager>.Instance.IsModeScene() ||
			SingletonGameObjectBase<SceneManager>.Instance.IsPVPScene() ||
			SingletonGameObjectBase<SceneManager>.Instance.IsBossRaid())
		{
			if( !SingletonGameObjectBase<StageManager>.IsRelease() && SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay )
			{
				if( IsHero() == false ) return;
				if( _IsDie != true ) return;
				if( _CurrentStateKey == ObjectState.ActorDie ) return;

				ChangeState( ObjectState.ActorDie );
			}
			else
			{
				if( _IsDie != true ) return;
				if( _CurrentStateKey == ObjectState.ActorDie ) return;
				if( _CurrentStateKey == ObjectState.AutoPlayerDie ) return;

				ObjectState state = ObjectState.ActorDie;

				if( IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto )
				{
					state = ObjectState.AutoPlayerDie;
				}

				ChangeState( state );
			}
		}
	}

	/// <summary>
	/// When the actor moved at least 0.0015 since the newest stored position, a collider sweep is
	/// created from each of the three past positions to the current one. The history then shifts,
	/// so [a, b, c] becomes [b, c, now].
	/// </summary>
	protected override void LateUpdate()
	{
		base.LateUpdate();

		if( _IsCompleteCreate == false ) return;

		if( SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() || SingletonGameObjectBase<SceneManager>.Instance.IsModeScene() || SingletonGameObjectBase<SceneManager>.Instance.IsPVPScene())
		{
			if( Vector3.Distance( transform.position, _prevPositions[_prevPositions.Length - 1] ) >= 0.0015f )
			{
				for( int i = _prevPositions.Length - 1; i >= 0; i-- )
				{
					ColliderSizeController.Create( this.gameObject, _prevPositions[i], transform.position, 3 );
				}
			}

			for( int i = 0; i < _prevPositions.Length; i++ )
			{
				if( i == _prevPositions.Length - 1 )
					_prevPositions[i] = transform.position;
				else
					_prevPositions[i] = _prevPositions[i + 1];
			}
		}
	}

	/// <summary>
	/// Rolls between 0 and 100 against the current auto-skill chance. A chance of 30 succeeds on
	/// roughly 30% of calls.
	/// </summary>
	public bool UsableSkillAction()
	{
		bool action = false;

		float rate = UnityEngine.Random.Range( 0f, 100f );
		if( rate <= _autoUseSkillRate )
		{
			action = true;
		}

		return action;
	}

	/// <summary>
	/// Clears the chance, its timers and the ready flag, then loads the class tuning rows. Types
	/// are checked in order from Knight to Hammerlin, and any other type uses the Knight rows.
	/// </summary>
	public void ResetAutoUseSkillRate()
	{
		_autoUseSkillRate = 0f;
		_updateTimeUseSkillRate = 0f;
		_isAbleSkillAction = false;
		_calcTimeUsableSkill = 0f;

		if( this is KnightBase )
		{
			_CheckTimeUsableSkill = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightCheckTimeUsableSkill, "value" );
			_addUseSkillRate = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightAddUseSkillRate, "value" );
			_addUseSkillRateDamaged = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightAddUseSkillRateDamaged, "value" );
		}
		else if( this is ArcherBase )
		{
			_CheckTimeUsableSkill = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.ArcherCheckTimeUsableSkill, "value" );
			_addUseSkillRate = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.ArcherAddUseSkillRate, "value" );
			_addUseSkillRateDamaged = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.ArcherAddUseSkillRateDamaged, "value" );
		}
		else if( this is WizardBase )
		{
			_CheckTimeUsableSkill = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.WizardCheckTimeUsableSkill, "value" );
			_addUseSkillRate = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.WizardAddUseSkillRate, "value" );
			_addUseSkillRateDamaged = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.WizardAddUseSkillRateDamaged, "value" );
		}
		else if( this is HammerlinBase )
		{
			_CheckTimeUsableSkill = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HammerlinCheckTimeUsableSkill, "value" );
			_addUseSkillRate = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HammerlinAddUseSkillRate, "value" );
			_addUseSkillRateDamaged = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HammerlinAddUseSkillRateDamaged, "value" );
		}
		else
		{
			_CheckTimeUsableSkill = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightCheckTimeUsableSkill, "value" );
			_addUseSkillRate = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightAddUseSkillRate, "value" );
			_addUseSkillRateDamaged = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightAddUseSkillRateDamaged, "value" );
		}
	}

	/// <summary>
	/// The order matters. The object code and levels come first because the table lookups use them.
	/// _StatusRenewal must exist before InitActorParameter. Equipment and blesses must be in place
	/// before the passive lists are built. _AttackDamageCodes must already be set for the default
	/// attacks and the class passives.
	/// </summary>
	public virtual void Setup( CharacterBase character )
	{
		SetObjectCode( character._Info._CharacterClassCode );
		// _Levels[0] is the normal level and _Levels[1] the paragon level.
		_Level = character._Info._Levels[0]._Value;
		_ParagonLevel = character._Info._Levels[1]._Value;
		name = character._Info._Name;

		_StatusRenewal = new PlayerStatusRenewal( character._Info._Sequence, this );
		_StatusRenewal.Setup();

		InitActorParameter();
		_IsSetParameter = true;

		// Refreshes the local hero's status even when this actor is a puppet or AI hero being set
		// up.
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh();
		if( IsHero())
		{
			if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field )
			{
				// Stage blesses apply only to the hero and only in the Field scene. Cash blesses
				// apply to the hero in any scene.
				SetStageBless();
			}
			SetCashBless();
		}

		// 장비 버프 적용.
		_EquipmentController.Clear();
		_EquipmentController.SetEquipedItems( SingletonBase<ItemManager>.Instance.GetCharacterEquipItems( character._Info._Sequence ) );

		SetPetAura( character._Info._Sequence );

		// The default attack combo's hits, a step a damage code of the class (_AttackDamageCodes).
		_DefaultAttacks.Clear();
		for( int i = 0; i < _AttackDamageCodes.Length; ++i )
		{
			_DefaultAttacks.Add( GameUtil.GetBuffs( _AttackDamageCodes[i], this ) );
		}

		// PreSetPassive reads the passives present at this point, from pets and blesses. The class
		// passives added next are therefore not part of the abnormal chance lists.
		PreSetPassive();
		SetClassPassive();

		// 코스튬 버프 적용
		if( IsHero() )
		{
			_PartsController.SetCostumeList( SingletonBase<CostumeItemManager>.Instance.GetAllEquipItem() );
			_PartsController.SetCostumeVisibleList( SingletonBase<CostumeItemManager>.Instance.GetEquipVisible() );

			_costumeEquipController.SetOptionCostume( SingletonBase<CostumeItemManager>.Instance.GetAllEquipItem() );
		}
		else if( IsPuppet() || IsStatue() || IsAIPuppet() )
		{
			// Remote actors read another character's costumes by sequence number instead of the
			// local costume inventory.
			int[] costumes;
			int[] costumeVisibleTypes;

			SingletonBase<CostumeItemManager>.Instance.GetRemoteCostume( character._Info._Sequence, out costumes, out costumeVisibleTypes );
			SetEquipedCostumes( costumes );
			SetVisibleCostumes( costumeVisibleTypes );

			_costumeEquipController.SetOptionCostume( CostumeItemBase.MakeCostumeItems( costumes ) );
		}

		List<CharacterSkill> skillList = character._SkillController.GetApplySkillList();
		SetSkills( skillList );
		// Virtual hook for class-specific default attack setup, run after skills are assigned.
		SetDefaultAttack();

		// HP and MP are filled only after every stat source is applied, so they start at the final
		// maxima.
		SetHp( (int)_MaxHp );
		SetMp( (int)_MaxMp ); 

		RefreshHpBar();
		RefreshMpBar();

		// Seeds the position history with the spawn point so the first LateUpdate does not sweep
		// from the origin.
		for( int i = 0; i < _prevPositions.Length; i++ )
		{
			_prevPositions[i] = transform.position;
		}
	}

	/// <summary>
	/// Removes earlier pet passives (ID -100010) before adding fresh ones, so repeated calls do not
	/// stack. Each pet's key is its passive1_code plus level − 1: a base code X at pet level 3
	/// gives X + 2. Keys of zero or below, and keys without a table row, are skipped.
	/// </summary>
	public void SetPetAura( int charSeq )
	{
		RemovePassiveById( -100010 );

		List<PetInfo> petList = SingletonGameObjectBase<PetManager>.Instance.GetPetList( charSeq );
		for( int i = 0, count = petList.Count ; i < count ; ++i )
		{
			int passiveKey = ( int )SingletonGameObjectBase<DataTable>.Instance.GetData( petList[i]._petCode , "passive1_code") + ( petList[i]._petLevel - 1 );
			if( passiveKey > 0 )
			{
				if( !SingletonGameObjectBase<DataTable>.Instance.HasCode( passiveKey ) ) continue;

				Passive passive = Passive.MakePassive( this, passiveKey, (float)SingletonGameObjectBase<DataTable>.Instance.GetData( passiveKey, "buff_value" ), -100010 );
				if( passive != null )
				{
					_MyPassives.Add( passive );
				}
			}
		}
	}

	/// <summary>
	/// First fires the village or field entry passives for the current scene. It then builds two
	/// sorted lists of abnormal-status chances across the action types from PoisonProb through
	/// TransferHpProb. Pass 0 uses after-normal-attack values, and pass 1 adds the after-critical
	/// values to them. For example, poison 5 on normal plus 3 on critical gives 5 in the normal
	/// list and 8 in the critical list. Only totals above zero are kept.
	/// </summary>
	public void PreSetPassive()
	{
		switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
		{
		case SceneType.MyVillage:
		case SceneType.Square:
		case SceneType.OtherVillage:
			PassiveExecution( Passive.ConditionType.PlayVillage, this);
			break;
		case SceneType.Field:
			PassiveExecution( Passive.ConditionType.PlayField, this );
			break;
		}

		List<Passive.AbnormalProbInfo> probInfoList = new List<Passive.AbnormalProbInfo>();

		for( int i = 0; i < 2; ++i )
		{
			for( int j = (int)Passive.ActionType.PoisonProb; j <= (int)Passive.ActionType.TransferHpProb; ++j )
			{
				float totalAbnormalProb = 0.0f;

				switch( i )
				{
					// Basic
					case 0:
						totalAbnormalProb = Passive.GetPassiveValue( this, (Passive.ActionType)j, Passive.ConditionType.AfterNormalAtk );
						break;

					// Critical
					case 1:
						totalAbnormalProb = Passive.GetPassiveValue( this, (Passive.ActionType)j, Passive.ConditionType.AfterNormalAtk ) + Passive.GetPassiveValue( this, (Passive.ActionType)j, Passive.ConditionType.AfterCriticalAtk );
						break;
				}


				if( totalAbnormalProb > 0.0f )
				{
					Passive.AbnormalProbInfo probInfo = new Passive.AbnormalProbInfo();

					probInfo._AbnormalProb = totalAbnormalProb;
					probInfo._AbnormalProbType = (Passive.ActionType)j;

					probInfoList.Add( probInfo );
				}
			}

			if( probInfoList.Count > 0 )
			{
				// GetAbnormalPassive walks the lists in the order they end up in after these
				// sorts, and the first successful roll wins.
				probInfoList.Sort( new Passive.SortDescendingProb() );
				probInfoList.Sort( new Passive.SortAscendingType() );

				switch( i )
				{
				case 0:
					// Each field receives a new list only when its pass found something. A pass
					// with no chances leaves that field as it was.
					_probInfoList = new List<Passive.AbnormalProbInfo>();
					for( int j = 0, count = probInfoList.Count ; j < count ; ++j )
					{
						_probInfoList.Insert( _probInfoList.Count, probInfoList[j]);
					}
					break;
				case 1:
					_criProbInfoList = new List<Passive.AbnormalProbInfo>();
					for( int j = 0, count = probInfoList.Count ; j < count ; ++j )
					{
						_criProbInfoList.Insert( _criProbInfoList.Count, probInfoList[j]);
					}
					break;
				}
			}

			// The scratch list is cleared so pass 1 does not inherit pass 0's entries.
			probInfoList.Clear();
		}
	}

	/// <summary>
	/// The class's effects (its script's Effect class, e.g. KnightBaseEffect) join the assets kept
	/// across scenes, loaded before the actor spawns.
	/// </summary>
	public virtual void PrepareAssets()
	{
		SingletonGameObjectBase<Assets>.Instance.PrepareEffectAssets(GetType().Name, SingletonGameObjectBase<Assets>.Instance.AddDontDestroyAsset);
	}

	/// <summary>
	/// Base stats come from the class row. Integer columns are read as int first, then stored as
	/// float. Run speed is the table value × 0.01, and AI heroes add 1 before scaling, so 300
	/// becomes 3.0 for players and 3.01 for AI heroes. Oust distance is also scaled by 0.01. The
	/// hero-only stats below exist only on the user's hero. Knockback resistance falls back to 20
	/// when the class row has no column for it.
	/// </summary>
	public override void InitActorParameter()
	{
		_Status.AddStatusInfo( Constants.ObjectStatType.MinNormalAtk,       new ObjectStatusInfo( ( float )( int )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "min_attack" ) ) );
		_Status.AddStatusInfo( Constants.ObjectStatType.MaxNormalAtk,       new ObjectStatusInfo( ( float )( int )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "max_attack" ) ) );
		_Status.AddStatusInfo( Constants.ObjectStatType.NormalDefense,      new ObjectStatusInfo( ( float )( int )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "def" ) ) );
		_Status.AddStatusInfo( Constants.ObjectStatType.CriProbability,     new ObjectStatusInfo( ( float )( int )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "critical" ) ) );
		_Status.AddStatusInfo( Constants.ObjectStatType.AttackSpeed,        new ObjectStatusInfo( ( float )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "atk_spd" ) ) );
		_OriginalAtkSpeed = ( ( float )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "atk_spd" ) );
		
		if( this.IsAIHero() )
		{
			_Status.AddStatusInfo( Constants.ObjectStatType.RunSpeed,           new ObjectStatusInfo( ( ( ( float )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "move_spd" ) + 1f ) * 0.01f ) ) );
		}
		else
		{
			_Status.AddStatusInfo( Constants.ObjectStatType.RunSpeed,           new ObjectStatusInfo( ( ( float )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "move_spd" ) ) * 0.01f ) );	
		}
		_OriginalRunSpeed     = ( ( float )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "move_spd" ) ) * 0.01f;

		_DefaultOustDistance    = ( ( float )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "oust_dis" ) ) * 0.01f;
		_DefaultOustTime        = ( float )SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "oust_time" );

		// 캐릭터 공통 파라메터
		_Status.AddStatusInfo( Constants.ObjectStatType.SkillCoolTime,       new ObjectStatusInfo( 0f ) );
		_Status.AddStatusInfo( Constants.ObjectStatType.SkillMpCost,         new ObjectStatusInfo( 0f ) );
		_Status.AddStatusInfo( Constants.ObjectStatType.CriticalAttack,      new ObjectStatusInfo( 0f ) );
		_Status.AddStatusInfo( Constants.ObjectStatType.SkillAttack,         new ObjectStatusInfo( 0f ) );

		_Status.AddStatusInfo( Constants.ObjectStatType.AddConstAttack,      new ObjectStatusInfo( 0f ) );
		_Status.AddStatusInfo( Constants.ObjectStatType.AddPerDamDecrease,   new ObjectStatusInfo( 0f ) );
		
		if( IsHero() )
		{
			_Status.AddStatusInfo( Constants.ObjectStatType.NotifySight,         new ObjectStatusInfo( 0f ) );
			_Status.AddStatusInfo( Constants.ObjectStatType.FeverModeHoldingtime, new ObjectStatusInfo( (float)SingletonGameObjectBase<DataTable>.Instance.GetData((int)CharacterCommonData.FeverTime, "value")));
			_Status.AddStatusInfo( Constants.ObjectStatType.FindItemProbability, new ObjectStatusInfo( 0f ) );
			_Status.AddStatusInfo( Constants.ObjectStatType.RootingItemRange,    new ObjectStatusInfo( 0.01f ) );

			_Status.AddStatusInfo( Constants.ObjectStatType.ExpRewardBonus,      new ObjectStatusInfo( 0f ) ); // 경험치 추가획득 
			_Status.AddStatusInfo( Constants.ObjectStatType.GoldRewardBonus,     new ObjectStatusInfo( 0f ) ); // 골드 추가획득

			_Status.AddStatusInfo( Constants.ObjectStatType.ExpRewardBonus_Fishing,  new ObjectStatusInfo( 0f ) );
		}
		if( SingletonGameObjectBase<DataTable>.Instance.HasData( _ObjectCode,"knockback_res" ))
			_KnockBackResistance = _KnockBackResistanceOrig = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( _ObjectCode, "knockback_res" );
		else
			_KnockBackResistance = _KnockBackResistanceOrig = 20f;

		InitClassParameter();
	}

	/// <summary>
	/// Caches the table rows it will read, then loads the class corrections, auto-target angles and
	/// range. Max HP and MP come from the row of the current normal level, and MP recovery from the
	/// class row, or from the common row when the class row is absent. Current HP and MP end at
	/// max. _DetectAttackRange is fixed for Knight (0.02) and Hammerlin (0.03), while Archer and
	/// Wizard use their auto-target range.
	/// </summary>
	private void InitClassParameter()
	{
		SingletonGameObjectBase<DataTable>.Instance.SetCacheRow( (int)CharacterItemCalcLimitMax.Knight );
		SingletonGameObjectBase<DataTable>.Instance.SetCacheRow( (int)CharacterItemCalcLimitMax.Wizard );

		int levelCode = CharacterInfo.GetLevelCode( _Level, LevelType.Normal );

		string hp = string.Empty;
		string mp = string.Empty;
		int mpRegen = 0;

		switch( (HeroClassCode)_ObjectCode )
		{
		case Constants.HeroClassCode.Knight:
			_AttackCorrect            = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightAttack, "value" );
			_NormalAtkCriticalCorrect = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightNormalCritical, "value" );
			_SkillAtkCriticalCorrect  = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightSkillCritical, "value" );
			_DefenseCorrect           = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightDefense, "value" );
			_MoveSpeedCorrect         = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightMoveSpeed, "value" );
			_AttackSpeedCorrect       = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightAttackSpeed, "value" );

			_AngleCorrect = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightAutoTargetAngle, "value" );
			_AngleCorrectMaxLength = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightAutoTargetMaxLength, "value" ) * 0.01f;
			_AngleCorrectControl = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.KnightAutoTargetAngleControl, "value" );

			//한대씩치고 이팩트 나오는거 시점강제로줌...
			_AttackDelayTime = 0.0f;

			_DetectAttackRange = 0.02f;

			hp = "knight_hp";
			mp = "knight_mp";
			mpRegen = (int)CharacterCommonData.KnightMpRecoveryAmount;

			_Height = 0.0175f;

			SingletonGameObjectBase<DataTable>.Instance.SetCacheRow( (int)CharacterCommonData.KnightBasicAdd );
			break;

		case Constants.HeroClassCode.Archer:
			_AttackCorrect            = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.ArcherAttack, "value" );
			_NormalAtkCriticalCorrect = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.ArcherNormalCritical, "value" );
			_SkillAtkCriticalCorrect  = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.ArcherSkillCritical, "value" );
			_DefenseCorrect           = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.ArcherDefense, "value" );
			_MoveSpeedCorrect         = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.ArcherMoveSpeed, "value" );
			_AttackSpeedCorrect       = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.ArcherAttackSpeed, "value" );

			_AngleCorrect = ( float )SingletonGameObjectBase<DataTable>.Instance.GetData( ( int )CharacterCommonData.ArcherAutoTargetAngle, "value" );
			_AngleCorrectMaxLength = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.ArcherAutoTargetMaxLength, "value" ) * 0.01f;
			_AngleCorrectControl = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.ArcherAutoTargetAngleControl, "value" );

			//한대씩치고 이팩트 나오는거 시점강제로줌...
			_AttackDelayTime = 0.0f;

			_DetectAttackRange = _AngleCorrectMaxLength;

			hp = "archer_hp";
			mp = "archer_mp";
			mpRegen = (int)CharacterCommonData.ArcherMpRecoveryAmount;

			_Height = 0.0175f;

			SingletonGameObjectBase<DataTable>.Instance.SetCacheRow( (int)CharacterCommonData.ArcherBasicAdd );
			break;

		case Constants.HeroClassCode.Wizard:
			_AttackCorrect            = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.WizardAttack, "value" );
			_NormalAtkCriticalCorrect = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.WizardNormalCritical, "value" );
			_SkillAtkCriticalCorrect  = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.WizardSkillCritical, "value" );
			_DefenseCorrect           = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.WizardDefense, "value" );
			_MoveSpeedCorrect         = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.WizardMoveSpeed, "value" );
			_AttackSpeedCorrect       = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.WizardAttackSpeed, "value" );
			
			_AngleCorrect = ( float )SingletonGameObjectBase<DataTable>.Instance.GetData( ( int )CharacterCommonData.WizardAutoTargetAngle, "value" );
			_AngleCorrectMaxLength = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( ( int )CharacterCommonData.WizardAutoTargetMaxLength, "value" ) * 0.01f;
			_AngleCorrectControl = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.WizardAutoTargetAngleControl, "value" );

			//한대씩치고 이팩트 나오는거 시점강제로줌...
			_AttackDelayTime = 0.0f;

			_DetectAttackRange = _AngleCorrectMaxLength;

			hp = "wizard_hp";
			mp = "wizard_mp";
			mpRegen = (int)CharacterCommonData.WizardMpRecoveryAmount;

			_Height = 0.0175f;

			SingletonGameObjectBase<DataTable>.Instance.SetCacheRow( (int)CharacterCommonData.WizardBasicAdd );
			break;

		case Constants.HeroClassCode.Hammerlin:
			_AttackCorrect            = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HammerlinAttack, "value" );
			_NormalAtkCriticalCorrect = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HammerlinNormalCritical, "value" );
			_SkillAtkCriticalCorrect  = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HammerlinSkillCritical, "value" );
			_DefenseCorrect           = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HammerlinDefense, "value" );
			_MoveSpeedCorrect         = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HammerlinMoveSpeed, "value" );
			_AttackSpeedCorrect       = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HammerlinAttackSpeed, "value" );

			_AngleCorrect = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HammerlinAutoTargetAngle, "value" );
			_AngleCorrectMaxLength = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HammerlinAutoTargetMaxLength, "value" ) * 0.01f;
			_AngleCorrectControl = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HammerlinAutoTargetAngleControl, "value" );

			//한대씩치고 이팩트 나오는거 시점강제로줌...
			_AttackDelayTime = 0.0f;

			_DetectAttackRange = 0.03f;

			hp = "hammerlin_hp";
			mp = "hammerlin_mp";

			mpRegen = (int)CharacterCommonData.HammerlinMpRecoveryAmount;

			_Height = 0.0175f;

			SingletonGameObjectBase<DataTable>.Instance.SetCacheRow( (int)CharacterCommonData.HammerlinBasicAdd );
			break;
		}

		// MaxHp replaces the original value with SetStatus, while MaxMp is added as new status
		// info.
		_Status.SetStatus( Constants.ObjectStatType.MaxHp, ( int )SingletonGameObjectBase<DataTable>.Instance.GetData( levelCode, hp ), ObjectStatValueType.Original );
		_Status.AddStatusInfo( Constants.ObjectStatType.MaxMp, new ObjectStatusInfo( ( float )( int )SingletonGameObjectBase<DataTable>.Instance.GetData( levelCode, mp ) ) );
		if( SingletonGameObjectBase<DataTable>.Instance.HasCode( mpRegen ))
		{
			_Status.AddStatusInfo( Constants.ObjectStatType.MpRecoveryAmount, new ObjectStatusInfo( (float)SingletonGameObjectBase<DataTable>.Instance.GetData( mpRegen , "value" )));
		}
		else
		{
			_Status.AddStatusInfo( Constants.ObjectStatType.MpRecoveryAmount, new ObjectStatusInfo( (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.MpRecoveryAmount , "value" )));
		}

		if( _Level >= 30 )
		{
			string normalAtk = string.Empty;
			string normalDef = string.Empty;

			switch( (HeroClassCode)_ObjectCode )
			{
			case Constants.HeroClassCode.Knight:
				normalAtk = "knight_atk";
				normalDef = "knight_def";
				break;
			
			case Constants.HeroClassCode.Archer:
				normalAtk = "archer_atk";
				normalDef = "archer_def";
				break;
			
			case Constants.HeroClassCode.Wizard:
				normalAtk = "wizard_atk";
				normalDef = "wizard_def";
				break;
			
			case Constants.HeroClassCode.Hammerlin:
				normalAtk = "hammerlin_atk";
				normalDef = "hammerlin_def";
				break;
			}
		}

		_CurrentHp = _MaxHp;
		_CurrentMp = _MaxMp;
	}

	#region Movement

	// 스페셜 캐릭터 상태(투명, 분노) 제어.
	public void Switch( bool onoff )
	{
		// Any running flash is stopped before the fader is replaced. Switch(true) gives each
		// recorded renderer a new fever-shader material carrying its original main texture.
		// Switch(false) puts the recorded materials back and returns to _OriColorFader.
		if( _ColorFader != null )
			_ColorFader.Stop();

		if( onoff )
		{
			List<Material> mats = new List<Material>();

			// The shader is looked up by name at run time, so the name must match a shader
			// available in the build.
			Shader feverShader = Shader.Find( "BRARANO/Toon/Basic Anger" );

			Renderer[] arrPartsRenderer = gameObject.GetComponentsInChildren<Renderer>( true );

			for( int i = 0; i < arrPartsRenderer.Length; ++i )
			{
				if( _oriMats.ContainsKey( arrPartsRenderer[i].GetInstanceID() ) )
				{
					Material tempMat = new Material( feverShader );
					tempMat.SetTexture( "_MainTex", _oriMats[arrPartsRenderer[i].GetInstanceID()].mainTexture );
					tempMat.SetColor( "_Color", _mainColor );
					mats.Add( tempMat );

					arrPartsRenderer[i].material = tempMat;
				}
			}

			// A new fader over the fever materials only, so hit flashes during fever tint the
			// swapped materials.
			_ColorFader = new ColorFader( mats );
		}
		else
		{
			Renderer[] arrPartsRenderer = gameObject.GetComponentsInChildren<Renderer>( true );

			for( int i = 0; i < arrPartsRenderer.Length; ++i )
			{
				if( _oriMats.ContainsKey( arrPartsRenderer[i].GetInstanceID() ) )
				{
					arrPartsRenderer[i].material = _oriMats[arrPartsRenderer[i].GetInstanceID()];
				}
			}

			_ColorFader = _OriColorFader;
		}
	}

	/// <summary>
	/// Only the hero and puppets can enter fever, and calls during fever are ignored. The hero also
	/// reports to the server and bumps mode log counters. After the visuals, the attack and
	/// move-speed buffs are granted for exactly the fever duration and stored for EndFever. Last
	/// come the timer, the flag, the class attack effect, the start sound and the stage counter.
	/// </summary>
	public void StartFever()
	{
		if( IsHero() == false && IsPuppet() == false ) 
			return;

		// 상태중복 방지처리.
		if( _Isfever == true )
			return;

		// Hero 경우, Send Proxy.
		if( IsHero() == true )
		{
			NetProxy.PlayerProxy.Fever( this );

			// 로그용.
			switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
			{
			case SceneType.ModeInfinity:
				SingletonGameObjectBase<ModeInfinityManager>.Instance._FuryCount++;
				break;
			case SceneType.ModeBossRelay:
				SingletonGameObjectBase<ModeBossRelayManager>.Instance._ServerLog._UsedFury++;
				break;
			}
		}

		Switch( true );

		Transform root = GameUtil.FindTransformByName( _PartsController._MeshObject.transform, "Bip001 Spine" );
		Transform head = GameUtil.FindTransformByName( _PartsController._MeshObject.transform, "Bip001 Head" );

		// The body effect is parented to the effect manager, not the player. TraceObject then
		// follows the spine bone with the offset measured at spawn.
		_feverEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( CommonActorEffectPath.EffectPath(CommonActorEffectPrefab.Fever), "AssetBundleCacheAutoDelete", transform );
		_feverEffect.SetParent( SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform );
		TraceObject trace_effect = _feverEffect._RootObject.GetComponent<TraceObject>();
		if( trace_effect == null )
			trace_effect = _feverEffect._RootObject.AddComponent<TraceObject>();
		if( trace_effect != null )
		{
			trace_effect.SetOffset( root, (_feverEffect.transform.position - root.position) );
		}

		if( IsHero() == true )
		{
			// The screen overlay is created only for the hero and is attached to the main camera.
			_feverScreenEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( CommonActorEffectPath.EffectPath(CommonActorEffectPrefab.FeverScreen), "AssetBundleCacheAutoDelete", Camera.main.transform );
			_feverScreenEffect.SetParent( Camera.main.transform );
		}

		_feverEyesEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( GetEffectPathKey( "fever" ), "AssetBundleCacheAutoDelete", head );
		_feverEyesEffect.transform.localPosition = Vector3.zero;
		_feverEyesEffect.transform.localRotation = Quaternion.identity;
		_feverEyesEffect.transform.localScale = Vector3.one;

		if( _feverBuffs == null )
			_feverBuffs = new Dictionary<int, List<Buff>>();

		if( _feverBuffs.ContainsKey( _UniqueCode ) == false )
			_feverBuffs.Add( _UniqueCode, new List<Buff>() );

		List<BuffEvent> feverBuffEvents = null;

		// 공격력 증가
		feverBuffEvents = GameUtil.GetBuffs( 320999002, this, null );
		// The table duration is overwritten so the buffs last exactly as long as the fever.
		for( int i = 0, count = feverBuffEvents.Count ; i < count ; ++i )
		{
			feverBuffEvents[i]._BuffTotalTime = _FeverModeHoldingtime;
		}

		for( int i = 0, count = feverBuffEvents.Count ; i < count ; ++i )
		{
			// TakeBuff can return null, for example when a network-play buff is refused. EndFever
			// skips null entries.
			_feverBuffs[_UniqueCode].Add( TakeBuff( feverBuffEvents[i] ) );
		}

		// 이속 증가
		feverBuffEvents = GameUtil.GetBuffs( 320999102, this, null );
		for( int i = 0, count = feverBuffEvents.Count ; i < count ; ++i )
		{
			feverBuffEvents[i]._BuffTotalTime = _FeverModeHoldingtime;
		}

		for( int i = 0, count = feverBuffEvents.Count ; i < count ; ++i )
		{
			_feverBuffs[_UniqueCode].Add( TakeBuff( feverBuffEvents[i] ) );
		}

		// The duration is read once here. Stat changes during fever do not extend the running
		// timer.
		_feverHoldingTime = _FeverModeHoldingtime;

		_Isfever = true;

		CheckUserFeverAttackEffect();

		UIContainerRoot.PlayUISound( UIConstants.UISound.effect_feverstart, 1.0f );

		if( IsHero() )
		{
			SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._useFeverCount += 1;
		}
	}

	public void StopSoundByEndField()
	{
		if( _feverSound != null )
		{
			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop( _feverSound );
		}
	}

	/// <summary>
	/// Callable when not in fever (Reset and Arrange do so), because every step checks for null
	/// first. It finishes this actor's fever buffs and removes its entry, dropping the dictionary
	/// once empty. It then restores materials, deletes the three effects by hash code and stops the
	/// sound. remainCheck is passed on to the hero's fever UI reset.
	/// </summary>
	public void EndFever( bool remainCheck = false )
	{
		if( IsHero() == false && IsPuppet() == false)
			return;


		if( _feverBuffs != null )
		{
			if( _feverBuffs.ContainsKey( _UniqueCode ) )
			{
				for( int i = 0, count = _feverBuffs[_UniqueCode].Count ; i < count ; ++i )
				{
					if( _feverBuffs[_UniqueCode][i] != null )
						_feverBuffs[_UniqueCode][i]._IsFinished = true;
				}
			}

			_feverBuffs.Remove( _UniqueCode );

			if( _feverBuffs.Count == 0 )
				_feverBuffs = null;
		}

		Switch( false );

		if( _feverEffect != null )
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _feverEffect.GetHashCode() );
			_feverEffect = null;
		}

		if( _feverScreenEffect != null )
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _feverScreenEffect.GetHashCode() );
			_feverScreenEffect = null;
		}

		if( _feverEyesEffect != null )
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _feverEyesEffect.GetHashCode() );
			_feverEyesEffect = null;
		}

		if( _feverSound != null )
		{
			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop( _feverSound );
			_feverSound = null;
		}

		if( IsHero() )
		{
			SingletonGameObjectBase<FieldPlayManager>.Instance.ResetFever( remainCheck );
		}

		_Isfever = false;
		CheckUserFeverAttackEffect();
	}

	/// <summary>
	/// Only Hammerlin and Knight refresh a fever-dependent attack effect. Other classes do nothing
	/// here.
	/// </summary>
	protected void CheckUserFeverAttackEffect()
	{
		if( this is HammerlinBase )
		{
			HammerlinBase userCharacter = this as HammerlinBase;
			if( userCharacter != null )
				userCharacter.CheckFeverAttackEffect();
		}
		else if( this is KnightBase )
		{
			KnightBase userCharacter = ( KnightBase )this;
			if( userCharacter != null )
				userCharacter.CheckFeverAttackEffect();
		}
	}

	/// <summary>
	/// AI heroes get a kinematic, gravity-free rigidbody with X/Z rotation frozen, but only when
	/// one is not already present, plus a solid capsule collider. The hero and puppets get the same
	/// capsule. A newly added collider also gets a zero-friction, zero-bounce material so players
	/// slide past each other and walls. An existing collider keeps its material.
	/// </summary>
	protected override void _Spawn()
	{
		base._Spawn();

		if( IsAIHero() )
		{
			var comRig = gameObject.GetComponent<Rigidbody>();
			if( comRig == null )
			{
				comRig = gameObject.AddComponent<Rigidbody>();
				comRig.isKinematic = true;
				comRig.useGravity = false;
				comRig.drag = 9999999f;
				comRig.angularDrag = Mathf.Infinity;
				comRig.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
			}

			var coll = gameObject.GetComponent<CapsuleCollider>();
			if( coll == null )
				coll = gameObject.AddComponent<CapsuleCollider>();

			coll.isTrigger = false;
			coll.radius = 0.005f;
			coll.height = 0.015f;
			coll.direction = 1;	// Y
			coll.center = new Vector3( 0f, 0.0076f, 0f );
		}

		if( IsHero() || IsPuppet() )
		{
			var coll = gameObject.GetComponent<CapsuleCollider>();
			if( coll == null )
			{
				coll = gameObject.AddComponent<CapsuleCollider>();

				PhysicMaterial disabledMovement = new PhysicMaterial("Player");
				disabledMovement.dynamicFriction = 0.0f;
				disabledMovement.staticFriction = 0.0f;
				disabledMovement.bounciness = 0.0f;
				disabledMovement.frictionCombine = PhysicMaterialCombine.Minimum;
				disabledMovement.bounceCombine = PhysicMaterialCombine.Minimum;
				disabledMovement.frictionDirection2 = new Vector3( 0, 0, 0 );
				disabledMovement.dynamicFriction2 = 0;
				disabledMovement.staticFriction2 = 0;

				coll.material = disabledMovement;
			}

			coll.isTrigger = false;
			coll.radius = 0.005f;
			coll.height = 0.015f;
			coll.direction = 1;	// Y
			coll.center = new Vector3( 0f, 0.0076f, 0f );
		}
	}

	/// <summary>
	/// Two hit names map to fixed effect path keys, and every other name is resolved by the base
	/// class.
	/// </summary>
	public override int GetBeatenEffectPathKey( string hitTypeName, DamageEvent damageEvent = null )
	{
		switch( hitTypeName )
		{
		case "normal_001":
			return 550120;
		case "normal_pvp":
			return 550139;
		}
		return base.GetBeatenEffectPathKey( hitTypeName, damageEvent );
	}

	public override int GetEffectPathKey( string effectName )
	{
		switch( effectName )
		{
		case "dash":
			return 550127;

		case "moving_dust":
			return 550114;

		case "hit_flare":
			return 550120;
		}
		return base.GetEffectPathKey( effectName );
	}

	/// <summary>
	/// Only AI heroes may switch to following, and not while attacking, using a skill or starting
	/// fury.
	/// </summary>
	public virtual bool IsChangeFollowMove()
	{
		if( !IsAIHero() )
			return false;

		if( _CurrentStateKey == ObjectState.ActorAttack ||
			_CurrentStateKey == ObjectState.ActorSkillAction ||
			_CurrentStateKey == ObjectState.ActorFuryStart )
			return false;

		return true;
	}
	/// <summary>
	/// Party and PVP play route incoming buffs through the network-aware path. Other play types use
	/// the base handling.
	/// </summary>
	public override Buff TakeBuff( BuffEvent buffEvent )
	{
		if( SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party || SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP )
		{
			return NetWorkPlayTakeBuff( buffEvent );
		}
		else
		{
			return base.TakeBuff( buffEvent );
		}
	}

	/// <summary>
	/// Buffs failing CheckAbleTakeBuff and all oust buffs return null. Damage, stun, silence and
	/// basic-attack-stop events are cloned into _TempEvent before the buff is built. In PVP, a
	/// puppet with UDP sending on relays buffs that came from another owner, except self-targeted
	/// buffs and plain HP up/down.
	/// </summary>
	protected virtual Buff NetWorkPlayTakeBuff( BuffEvent buffEvent )
	{
		if( !CheckAbleTakeBuff( buffEvent ) )
			return null;

		BuffCodes code = ( BuffCodes )buffEvent._BuffCode;
		if( Buff.IsOustBuff( buffEvent._BuffCode ) )
		{
			return null;
		}

		if( buffEvent._BuffCode == (int)BuffCodes.Damage || buffEvent._BuffCode == (int)BuffCodes.Stun || buffEvent._BuffCode == (int)BuffCodes.Silent2 || buffEvent._BuffCode == (int)BuffCodes.BasicAtk_Stop )
		{
			_TempEvent = buffEvent.Clone();
		}

		Buff buff = BuffMaker.MakeBuff( buffEvent, this );

		if( buff != null )
		{
			if( SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP && IsPuppet() && buffEvent._TargetType != BuffTargrtType.MySelf && code != BuffCodes.Hp_Up && code != BuffCodes.Hp_Down && buffEvent._Owner != null && buffEvent._Owner != this && _IsUdpSend )
			{
				SingletonGameObjectBase<PVPNetManager>.Instance.SendRemoteSetBuff( buffEvent );
			}
			TakeBuffProcess( buff );
		}

		return buff;
	}

	/// <summary>
	/// A new cooldown-reduction buff that is still running makes every owned skill recompute its
	/// cooldown at once.
	/// </summary>
	public override void TakeBuffProcess( Buff newBuff )
	{
		base.TakeBuffProcess( newBuff );

		if( newBuff._IsFinished == false )
		{
			BuffCodes buffCode = ( BuffCodes )newBuff._BuffCode;

			switch( buffCode )
			{
			case BuffCodes.CoolTime_Down:
				{
					foreach( var item in this._MySkills )
						item.Value.RefreshCoolTime();
				}
				break;
			}
		}
	}
	#endregion

	#region ( ActorObject Client 내부 상태변화 Override ) Additionaly Target : Owner Client

	/// <summary>
	/// While the current state cannot be interrupted, the requested state is stored in
	/// _AbsoluteStatKey instead of being entered. Otherwise the change happens now as a proxy
	/// state.
	/// </summary>
	public void OperationChangeAuto( ObjectState stateKey, params object[] args )
	{
		if( _CurrentStateKey == ObjectState.ActorDirection ||
			_CurrentStateKey == ObjectState.ActorResurrection ||
			_CurrentStateKey == ObjectState.ActorEndGame ||
			_CurrentStateKey == ObjectState.ActorSkillAction ||
			_CurrentStateKey == ObjectState.ActorFuryStart ||
			_CurrentStateKey == ObjectState.ActorDamaged ||
			_CurrentStateKey == ObjectState.ActorKnockBack ||
			_CurrentStateKey == ObjectState.ActorStun ||
			_CurrentStateKey == ObjectState.ActorFrozen ||
			_CurrentStateKey == ObjectState.ActorStone ||
			_CurrentStateKey == ObjectState.ActorSleep ||
			_CurrentStateKey == ObjectState.ActorFear )
		{
			_AbsoluteStatKey = stateKey;
		}
		else if( _CurrentStateKey == ObjectState.AutoPlayerDirection ||
			_CurrentStateKey == ObjectState.AutoPlayerResurrection ||
			_CurrentStateKey == ObjectState.AutoPlayerEndGame ||
			_CurrentStateKey == ObjectState.AutoPlayerSkillAction ||
			_CurrentStateKey == ObjectState.AutoPlayerKnockback ||
			_CurrentStateKey == ObjectState.AutoPlayerStun ||
			_CurrentStateKey == ObjectState.AutoPlayerFrozen ||
			_CurrentStateKey == ObjectState.AutoPlayerStone ||
			_CurrentStateKey == ObjectState.AutoPlayerSleep ||
			_CurrentStateKey == ObjectState.AutoPlayerFear  )
		{
			_AbsoluteStatKey = stateKey;
		}
		else
		{
			ChangeState( stateKey, true, args );
		}
	}

	// (참고) 주인이 아닌 유저들에게서 state change가 불릴 수 있기때문에 Send Proxy는 파생 클래스에서 정의한다.
	public override void ChangeState( ObjectState stateType, bool isProxyState = true, params object[] args )
	{
		// A dead player leaves death only for resurrection (manual or auto) or the win pose. Every
		// other request is ignored.
		if( _CurrentStateKey == ObjectState.ActorDie || _CurrentStateKey == ObjectState.AutoPlayerDie )
		{
			if( stateType != ObjectState.ActorResurrection && stateType != ObjectState.AutoPlayerResurrection && stateType != ObjectState.ActorWinpose )
			{
				return;
			}
		}

		base.ChangeState( stateType, isProxyState, args );
	}

	/// <summary>
	/// While invincible, only oust or beneficial buffs get through. Frame invincibility is checked
	/// last and blocks everything, overriding the invincible result.
	/// </summary>
	public override bool CheckTakeBuff( BuffEvent buffEvt )
	{
		bool isTakeBuff = true;

		if( _isInvincible || _isSkillInvincible )
			isTakeBuff = CheckInvincibleTakeBuff( buffEvt._BuffCode );

		if( _isFrameInvincible )
			isTakeBuff = false;

		return isTakeBuff;
	}

	public bool CheckInvincibleTakeBuff( int buffCode )
	{
		if( Buff.IsOustBuff( buffCode ) || Buff.IsBeneficialBuff( buffCode ) )
			return true;

		return false;
	}

	/// <summary>
	/// Non-heroes can always overlap. On the PVP field, only death and end of game block.
	/// Elsewhere, direction, death, end of game, auto knockback and fury start block, and during a
	/// skill the answer comes from the current skill's IsOverLap.
	/// </summary>
	public override bool CheckAbleOverlapState()
	{
		if( IsHero() == false ) return true;
		if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField )
		{
			return CheckAbleOverlapStatePVP();
		}

		if( _CurrentStateKey == ObjectState.ActorDirection ||
			_CurrentStateKey == ObjectState.ActorDie ||
			_CurrentStateKey == ObjectState.ActorEndGame )
		{
			return false;
		}

		if( _CurrentStateKey == ObjectState.AutoPlayerDirection ||
			_CurrentStateKey == ObjectState.AutoPlayerDie ||
			_CurrentStateKey == ObjectState.AutoPlayerEndGame ||
			_CurrentStateKey == ObjectState.AutoPlayerKnockback ||
			_CurrentStateKey == ObjectState.ActorFuryStart )
		{
			return false;
		}

		if( ( _CurrentStateKey == ObjectState.ActorSkillAction ||
			_CurrentStateKey == ObjectState.AutoPlayerSkillAction ) )
		{
			if( _CurUsingSkill.IsOverLap() == false )
			{
				return false;
			}
		}

		return true;
	}

	bool CheckAbleOverlapStatePVP()
	{
		if( 
			_CurrentStateKey == ObjectState.ActorDie ||
			_CurrentStateKey == ObjectState.ActorEndGame )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// For the hero, a damage motion may not interrupt skills, fury start or crowd-control states,
	/// in either the manual or the auto-play variants.
	/// </summary>
	public override bool CheckChangeDamageMotionState()
	{
		if( IsHero() == false ) return true;

		if( _CurrentStateKey == ObjectState.ActorSkillAction ||
			_CurrentStateKey == ObjectState.ActorFuryStart ||
			_CurrentStateKey == ObjectState.ActorKnockBack ||
			_CurrentStateKey == ObjectState.ActorMagnet ||
			_CurrentStateKey == ObjectState.ActorFear ||
			_CurrentStateKey == ObjectState.ActorFrozen ||
			_CurrentStateKey == ObjectState.ActorStone ||
			_CurrentStateKey == ObjectState.ActorStun
			)
		{
			return false;
		}

		if( _CurrentStateKey == ObjectState.AutoPlayerSkillAction ||
			_CurrentStateKey == ObjectState.AutoPlayerKnockback ||
			_CurrentStateKey == ObjectState.AutoPlayerMagnet ||
			_CurrentStateKey == ObjectState.AutoPlayerFear ||
			_CurrentStateKey == ObjectState.AutoPlayerFrozen ||
			_CurrentStateKey == ObjectState.AutoPlayerStone ||
			_CurrentStateKey == ObjectState.AutoPlayerStun
			)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// A position move takes a Vector3 value and falls back to the origin when the value has
	/// another type. A target move keeps the value as an Actor, or null when it is not one.
	/// </summary>
	public override void TakeTouchMove( TouchMoveEvent touchMoveEvent )
	{
		if( IsHero() == false ) return;

		if( touchMoveEvent._TouchMoveType == TouchMoveType.Position )
		{
			if( touchMoveEvent._TouchMoveValue.GetType() == typeof( Vector3 ) )
			{
				Vector3 position = ( Vector3 )touchMoveEvent._TouchMoveValue;

				_TargetPosition = position;
			}
			else
			{
				_TargetPosition = new Vector3( 0f, 0f, 0f );
			}
		}
		else if( touchMoveEvent._TouchMoveType == TouchMoveType.Target )
		{
			Actor target = touchMoveEvent._TouchMoveValue as Actor;

			_TargetObject = target;
		}
	}

	#endregion

	#region ( User State Designer를 잡아서 그들이 해야 할 행위 Override ) Additionaly Target: Other Client

	/// <summary>
	/// True for the hero in combat scenes when HP is under 30% and the stage is not complete. For
	/// example, 250 / 1000 = 0.25 gives true.
	/// </summary>
	protected bool CheckWarningHp()
	{
		if(	SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() ||
			SingletonGameObjectBase<SceneManager>.Instance.IsModeScene() ||
			SingletonGameObjectBase<SceneManager>.Instance.IsPVPScene() ||
			SingletonGameObjectBase<SceneManager>.Instance.IsBossRaid() )
		{
			if( IsHero() == false ) return false; 

			float curRate = (float)_CurrentHp / (float)_MaxHp;

			bool isComplete = false;

			if( SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null &&
				SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._StageState == StageState.Complete )
			{
				isComplete = true;
			}

			if( curRate < 0.3f && !isComplete )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The warning screen and its caution sound start only when the screen is not already shown. In
	/// auto play with auto-potion on and a usable HP potion, a potion use is scheduled after the
	/// table delay. The action checks death again when it fires, so a dead hero drinks nothing.
	/// </summary>
	protected void ShowWarningHp()
	{
		if( IsHero() == false ) return;

		if( !SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIWarningScreen.GetDefaultName() ) )
		{
			UIContainerRoot.PlayUISound( UIConstants.UISound.effect_caution, 1.0f, false );
			
			UIWarningScreen.Create();
		}

		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIPotionSlot.GetDefaultName() ) )
		{
			UIPotionSlot uiPotionSlot = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIPotionSlot.GetDefaultName() ) as UIPotionSlot;
			if( uiPotionSlot != null )
			{
				uiPotionSlot.ShowHpPotionAlarm();

				bool usableHpPotion = uiPotionSlot.UsableHpPotion();
				if( SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto && SingletonBase<GameInfo>.Instance._autoUsePotion && usableHpPotion )
				{
					_reserveTimeAutoUseHpPosion = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HpPotionlReserveTime, "value" );
					_ActionAutoUseHpPosion = delegate(){
						if( !_IsDie )
						{
							uiPotionSlot.UseHpPosion();
						}
					};
				}
			}
		}
	}

	/// <summary>
	/// Removes the warning screen and the HP potion alarm. Does nothing for non-heroes.
	/// </summary>
	public void HideWarningHp()
	{
		if( IsHero() == false ) return;

		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIWarningScreen.GetDefaultName() ) )
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( UIWarningScreen.GetDefaultName() );
		}

		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIPotionSlot.GetDefaultName() ) )
		{
			var uiPotionSlot = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIPotionSlot.GetDefaultName() ) as UIPotionSlot;
			if( uiPotionSlot != null )
			{
				uiPotionSlot.HideHpPotionAlarm();
			}
		}
	}

	/// <summary>
	/// Same 30% rule as CheckWarningHp, applied to MP.
	/// </summary>
	protected bool CheckWarningMp()
	{
		if(	SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() ||
			SingletonGameObjectBase<SceneManager>.Instance.IsModeScene() ||
			SingletonGameObjectBase<SceneManager>.Instance.IsPVPScene() ||
			SingletonGameObjectBase<SceneManager>.Instance.IsBossRaid() )
		{
			if( IsHero() == false ) return false; 

			float curRate = (float)_CurrentMp / (float)_MaxMp;

			bool isComplete = false;

			if( SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null &&
				SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._StageState == StageState.Complete )
			{
				isComplete = true;
			}

			if( curRate < 0.3f && !isComplete )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shows the MP potion alarm and, under the same auto-play conditions as HP, schedules one MP
	/// potion use that is skipped if the hero has died by then.
	/// </summary>
	protected void ShowWarningMp()
	{
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIPotionSlot.GetDefaultName() ) )
		{
			UIPotionSlot uiPotionSlot = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIPotionSlot.GetDefaultName() ) as UIPotionSlot;
			if( uiPotionSlot != null )
			{
				uiPotionSlot.ShowMpPotionAlarm();

				bool usableMpPotion = uiPotionSlot.UsableMpPotion();
				if( SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto && SingletonBase<GameInfo>.Instance._autoUsePotion && usableMpPotion )
				{
					_reserveTimeAutoUseMpPosion = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( (int)CharacterCommonData.HpPotionlReserveTime, "value" );
					_ActionAutoUseMpPosion = delegate(){
						if( !_IsDie )
						{
							uiPotionSlot.UseMpPosion();
						}
					};
				}
			}
		}
	}

	protected void HideWarningMp()
	{
		if( IsHero() == false ) return;

		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIPotionSlot.GetDefaultName() ) )
		{
			UIPotionSlot uiPotionSlot = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIPotionSlot.GetDefaultName() ) as UIPotionSlot;
			if( uiPotionSlot != null )
			{
				uiPotionSlot.HideMpPotionAlarm();
			}
		}
	}

	#endregion

	/// <summary>
	/// Pending potion uses. Update counts each delay down while the stage is not complete, then
	/// runs the action once and clears it.
	/// </summary>
	private float _reserveTimeAutoUseHpPosion = 0;
	private float _reserveTimeAutoUseMpPosion = 0;
	private Action _ActionAutoUseHpPosion = null;
	private Action _ActionAutoUseMpPosion = null;

	/// <summary>
	/// Auto-skill state. The chance is a 0–100 percentage that rises each second by
	/// _addUseSkillRate, and on damage by the lost HP percentage times _addUseSkillRateDamaged. It
	/// is rolled every _CheckTimeUsableSkill seconds. ResetAutoUseSkillRate replaces these defaults
	/// with the class values.
	/// </summary>
	private float _autoUseSkillRate = 0;
	private float _updateTimeUseSkillRate = 0;
	private float _addUseSkillRate = 1;
	private float _addUseSkillRateDamaged = 1;
	private float _CheckTimeUsableSkill = 2;
	private float _calcTimeUsableSkill = 0;

	/// <summary>
	/// Unless this actor type is being cached or the event itself came from an invoked passive
	/// (which keeps passives from chaining), each selected TakeBuff_Before passive runs. If any of
	/// them reports Defend, the damage is dropped entirely.
	/// </summary>
	public override void TakeDamage( BuffEvent buffEvent, bool effect = true )
	{
		if( SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != this.GetType() && buffEvent._SourceType != BuffSourceType.Invoke )
		{
			List<AutoInvoke.InvokePassive> invokePassives = SelectInvokePassive( AutoInvoke.ProcessType.TakeBuff_Before );
			if( invokePassives != null )
			{
				bool isDefend = false;

				for( int i = 0 ; i < invokePassives.Count ; ++i )
				{
					if( invokePassives[i] != null )
					{
						ActiveInvokePassive( invokePassives[i], this, buffEvent );

						if( invokePassives[i]._ResultType == AutoInvoke.ResultType.Defend )
							isDefend = true;
					}
				}

				if( isDefend )
					return;
			}
		}

		base.TakeDamage( buffEvent, true );
	}

	/// <summary>
	/// In the Field scene, damage above zero counts as a trap hit or a monster hit for stage stats.
	/// After the base processing, TakeBuff_After passives run under the same caching and invoke
	/// rules as TakeDamage.
	/// </summary>
	public override void TakeDamageProcess( float resultDamage, bool critical, BuffEvent buffEvt, Vector3? effectPosition = null )
	{
		if( buffEvt == null )
			return;

		if( resultDamage > 0.0f && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field )
		{
			if( buffEvt._Owner && buffEvt._Owner._ObjectType == ObjectType.Trap )
			{
				SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._TrapHitCount += 1;
			}

			if( buffEvt._Owner && buffEvt._Owner._ForceGroup == ForceGroupType.Monster )
			{
				SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._MonsterHitCount += 1;
			}
		}

		base.TakeDamageProcess( resultDamage, critical, buffEvt, effectPosition );

		if( SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != this.GetType() && buffEvt._SourceType != BuffSourceType.Invoke )
		{
			List<AutoInvoke.InvokePassive> invokePassives = SelectInvokePassive( AutoInvoke.ProcessType.TakeBuff_After );
			if( invokePassives != null )
			{
				for( int i = 0 ; i < invokePassives.Count ; ++i )
				{
					if( invokePassives[i] != null )
						ActiveInvokePassive( invokePassives[i], this );
				}
			}
		}

		ObjectBase attacker = buffEvt._Owner;

		// 보스레이드에서는 Hero의 피해만 표시
		if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.BossRaid || IsHero() )
		{
			ShowCombatValue( resultDamage, critical, buffEvt, effectPosition );
		}

		if( IsHero() == true )
		{
			// The hero's camera shakes only when it is not already shaking, and a critical hit
			// also shakes the hero's state bar.
			if( SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != this.GetType() && !SingletonBase<CameraManager>.Instance._mainCamera._isShake )
			{
				SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption( 0.0005f, 0.04f );
				SingletonBase<CameraManager>.Instance._mainCamera.StartShake( 0.05f, ShakeOption.Randomize, ShakeAmpOption.Decrease );
			}

			if( critical )
			{
				_uiPlayerStateBar.Shake( 0.3f, 4.0f, 0.02f, ShakeSupporter.ShakeType.Descend );
			}
		}

		if( attacker == null )
			return;

		//피해자 캐릭터 hitting logic.
		// 슈퍼아머가 아니고 DownValue 가 양수면 데미지 피격액션을 취함.
		bool isHitting = false;

		// A hit reaction needs no super armor and a damage event with a positive down value. The
		// hero then enters the damaged state only from idle or movement states, using the
		// auto-play variant when auto play is on.
		if( _bSuperArmor == false )
		{
			switch( buffEvt._BuffEventType )
			{
			case BuffEventType.Damage:
			case BuffEventType.ProjectileDamage:
				{
					DamageEvent evt = buffEvt as DamageEvent;
					if( evt != null )
					{
						float downValue = evt._DownValue;
						if( downValue > 0 )
						{
							isHitting = true;
						}
					}
				}
				break;
			}
		}

		if( isHitting && IsHero() )
		{
			Constants.ObjectState currentState = _StateMachine._CurrentKey;

			if( SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto )
			{
				if( currentState == Constants.ObjectState.AutoPlayerIdle || currentState == Constants.ObjectState.AutoPlayerMoveToAttack ||
					currentState == ObjectState.AutoPlayerMoveToTarget || currentState == ObjectState.AutoPlayerMoveToWayPoint  )
				{
					ChangeState( Constants.ObjectState.AutoPlayerDamaged );
				}
			}
			else
			{
				if( currentState == Constants.ObjectState.ActorIdle || currentState == Constants.ObjectState.ActorRun )
					ChangeState( Constants.ObjectState.ActorDamaged );
			}
		}
	}

	public override void AddHp( int deltaHp, bool dontSendToNetwork = false )
	{
		base.AddHp( deltaHp, dontSendToNetwork );

		// 캐릭터 피격 시 스킬 사용 확률 증가
		if( deltaHp < 0 && IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto )
		{
			// deltaHp × -1 is an int, and dividing by the float max gives a fraction. Losing 200
			// of 1000 HP gives 20, which times a damaged factor of 0.5 adds 10 to the chance.
			float rate = ( deltaHp * -1 / _MaxHp ) * 100f;
			_autoUseSkillRate += rate * _addUseSkillRateDamaged;
		}

		if( IsHero() )
		{
			if( CheckWarningHp() )
			{
				ShowWarningHp();
			}
			else
			{
				HideWarningHp();
			}
		}
	}
	
	/// <summary>
	/// The hero reports any non-zero change to the server before applying it locally. The result is
	/// clamped to [0, max], so 95 + 10 with a max of 100 gives 100. Warnings and the bar are then
	/// updated.
	/// </summary>
	public override void AddMp( int deltaMp )
	{
		if( IsHero() && deltaMp != 0 )
		{
			NetProxy.PlayerProxy.AddMp( this, deltaMp );
		}

		float cacheMp = _CurrentMp + deltaMp;
		cacheMp = Mathf.Clamp( cacheMp, 0.0f, _MaxMp );

		_CurrentMp = cacheMp;

		if( IsHero() )
		{
			if( CheckWarningMp() )
			{
				ShowWarningMp();
			}
			else
			{
				HideWarningMp();
			}
		}

		RefreshMpBar();
	}
	
	/// <summary>
	/// Refills HP and MP and clears the fever gauge. It also reports zero fury for the main hero
	/// actor, whichever actor this is. Fever then ends, and the remainCheck passed to the UI reset
	/// is true only for the hero. Any deferred state is dropped.
	/// </summary>
	public override void Reset()
	{
		SetHp( ( int )_MaxHp );
		SetMp( ( int )_MaxMp );

		RefreshHpBar();
		RefreshMpBar();
		
		if( _uiPlayerStateBar != null )
			_uiPlayerStateBar.UpdateFever( 0f );

		NetProxy.PlayerProxy.Fury( SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, 0f );

		if( IsHero() )
			HideWarningHp();

		EndFever( IsHero() );

		_AbsoluteStatKey = ObjectState.None;
	}

	/// <summary>
	/// The hero's bar also drops the HP warning once HP is back at 30% or more. In async PVP, the
	/// hero HUD is refreshed as well.
	/// </summary>
	public override void RefreshHpBar()
	{
		if( IsHero() && _uiPlayerStateBar != null )
		{
			_uiPlayerStateBar.RefreshHealth( _CurrentHp, _MaxHp );

			if( !CheckWarningHp() )
			{
				HideWarningHp();
			}
		}

		if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp )
		{
			SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud( UIAsyncPvpHud.InfoConatinerIdx.Hero );
		}
	}

	public override void RefreshMpBar()
	{
		if( IsHero() && _uiPlayerStateBar != null )
		{
			_uiPlayerStateBar.RefreshMana( _CurrentMp, _MaxMp );

			if( !CheckWarningMp() )
			{
				HideWarningMp();
			}
		}

		if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp )
		{
			SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud( UIAsyncPvpHud.InfoConatinerIdx.Hero );
		}
	}

	/// <summary>
	/// Only a living hero levels up. It reports to the server, then stamps and distributes the
	/// level-up buff set.
	/// </summary>
	public override void Levelup( LevelType type )
	{
		if( IsHero() == false )
			return;

		if( _IsDie )
			return;

		NetProxy.PlayerProxy.LevelUp( this, type );

		List<BuffEvent> buffEvents = GameUtil.GetBuffs( 320999001, this, null );
		SetSendBuffEvents( buffEvents );
		SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( buffEvents );
	}

	/// <summary>
	/// Only a living hero starts fury. Two buff sets are stamped and distributed in order: the
	/// fury-start set, then the fever explosion set.
	/// </summary>
	public override void FuryStart()
	{
		if( IsHero() == false )
			return;

		if( _IsDie )
			return;

		List<BuffEvent> buffEvents = GameUtil.GetBuffs( 320999302, this, null );
		SetSendBuffEvents( buffEvents );
		SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( buffEvents );

		buffEvents = GameUtil.GetBuffs( FeverExplotionTableCode, this, null );
		SetSendBuffEvents( buffEvents );
		SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( buffEvents );
	}

	/// <summary>
	/// If the current state cannot change now, the new idle state is deferred via _AbsoluteStatKey.
	/// Otherwise it is entered immediately: ActorIdle for the move controller, AutoPlayerIdle for
	/// screen touch.
	/// </summary>
	public override void ChangePlayerControlType( )
	{
		if( IsHero() == false ) return;

		if( CheckChangeDirectionState() )
		{
			if( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.MoveController )
			{
				_AbsoluteStatKey = ObjectState.ActorIdle;
			}
			else if( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch )
			{
				_AbsoluteStatKey = ObjectState.AutoPlayerIdle;
			}
		}
		else
		{
			// 유저 움직임 방식 교체
			if( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.MoveController )
			{
				ChangeState( ObjectState.ActorIdle );
			}
			else if( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch )
			{
				ChangeState( ObjectState.AutoPlayerIdle );
			}
		}
	}

	/// <summary>
	/// Non-heroes can always change. For the hero, direction, death, end of game, resurrection,
	/// skills, fury start, damage and crowd-control states block, in both the manual and the auto
	/// variants.
	/// </summary>
	public override bool CheckChangeDirectionState()
	{
		if( IsHero() == false ) return true;

		if( _CurrentStateKey == ObjectState.ActorDirection ||
			_CurrentStateKey == ObjectState.ActorResurrection ||
			_CurrentStateKey == ObjectState.ActorDie ||
			_CurrentStateKey == ObjectState.ActorEndGame ||
			_CurrentStateKey == ObjectState.ActorSkillAction ||
			_CurrentStateKey == ObjectState.ActorFuryStart ||
			_CurrentStateKey == ObjectState.ActorDamaged ||
			_CurrentStateKey == ObjectState.ActorKnockBack ||
			_CurrentStateKey == ObjectState.ActorStun ||
			_CurrentStateKey == ObjectState.ActorFrozen ||
			_CurrentStateKey == ObjectState.ActorStone ||
			_CurrentStateKey == ObjectState.ActorSleep ||
			_CurrentStateKey == ObjectState.ActorFear
			)
		{
			return false;
		}

		if( _CurrentStateKey == ObjectState.AutoPlayerDirection ||
			_CurrentStateKey == ObjectState.AutoPlayerResurrection ||
			_CurrentStateKey == ObjectState.AutoPlayerDie ||
			_CurrentStateKey == ObjectState.AutoPlayerEndGame ||
			_CurrentStateKey == ObjectState.AutoPlayerSkillAction ||
			_CurrentStateKey == ObjectState.AutoPlayerKnockback ||
			_CurrentStateKey == ObjectState.AutoPlayerStun ||
			_CurrentStateKey == ObjectState.AutoPlayerFrozen ||
			_CurrentStateKey == ObjectState.AutoPlayerStone ||
			_CurrentStateKey == ObjectState.AutoPlayerSleep ||
			_CurrentStateKey == ObjectState.AutoPlayerFear
			)
		{
			return false;
		}

		return true;
	}

	protected override float GetConstDamage()
	{
		return _TrueDamage;
	}
	protected override float GetAddReduce()
	{
		// Damage reduction is stored as a percentage, so 15 becomes 0.15.
		return _DamageReduction * 0.01f;
	}

	public override void DieProcess()
	{
		base.DieProcess();

		// The achievement update counts deaths only of the user's own character in the Field
		// scene.
		if( !IsPuppet() && !IsAIHero() && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field )
		{
			SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo( AchieveType.StageClear_Area2, 1, false );
		}
	}

	public void AddAttackCount( int addCount = 1 )
	{
		_CurAttackCount += addCount;

		if( _CurAttackCount > _MaxAttackCount )
			ResetAttackCount();
	}

	/// <summary>
	/// Returns the combo to its first step, closes the next-combo window and clears the next-attack
	/// request.
	/// </summary>
	public void ResetAttackCount()
	{
		ResetNextComboTime();
		_CurAttackCount = _MinAttackCount;
		_isNextAttack = false;
	}

	public void SetUdpSend( bool isUdpSend )
	{
		_IsUdpSend = isUdpSend;
	}

	public void ResetRuneSKills( int characterSeq )
	{
	}

	/// <summary>
	/// Removes earlier stage blesses (ID -100012), then applies each bless whose table row has a
	/// buff_code column. Each applied bless increases the stage's buff-use count.
	/// </summary>
	public void SetStageBless()
	{
		RemovePassiveById( -100012 );

		List<BlessInfo> stageBlessList = SingletonGameObjectBase<BlessManager>.Instance.GetStageBless();
		int buffCode = 0;

		for( int i = 0, count = stageBlessList.Count ; i < count ; ++i )
		{
			if( !SingletonGameObjectBase<DataTable>.Instance.HasData( stageBlessList[i]._BuffCode, "buff_code" ) )
				continue;

			buffCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData( stageBlessList[i]._BuffCode, "buff_code" );
			SetBless( buffCode, stageBlessList[i]._BuffValue, -100012 );

			SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._useBuffCount += 1;
		}
	}

	/// <summary>
	/// Cash blesses use their buff code directly, under ID -100011, and replace any earlier ones.
	/// </summary>
	public void SetCashBless()
	{
		RemovePassiveById( -100011 );

		List<BlessInfo> cashBlessList = SingletonGameObjectBase<BlessManager>.Instance.GetCashBlessList();
		for( int i = 0, count = cashBlessList.Count ; i < count ; ++i )
		{
			SetBless( cashBlessList[i]._BuffCode, cashBlessList[i]._BuffValue, -100011 );
		}
	}

	/// <summary>
	/// Reports the bless to the server, then adds a stat passive under the given ID. Values are
	/// percentages, except fishing EXP, which is added as a constant.
	/// </summary>
	public void SetBless( int buffCode, float buffValue, int id )
	{
		NetProxy.PlayerProxy.Bless( this, buffCode, buffValue, id );

		BuffValueType valueType = BuffValueType.Percent;
		if( (BuffCodes)buffCode == BuffCodes.ExpReward_Up_Fishing )
			valueType = BuffValueType.Constant;

		_MyPassives.Add( Passive.MakeStatPassive( this, (BuffCodes)buffCode, valueType, buffValue, id ) );
	}

	/// <summary>
	/// Marks a loaded class actor as an AI hero or a puppet instead of the user's hero (AI | Player,
	/// Puppet | Player ...). The characters that load other players' actors call it before Setup.
	/// </summary>
	public void SetExistType( ActorExistType existType )
	{
		_ExistType = existType;
	}

	public virtual PuppetStateHandler GetStateHandler()
	{
		// Returns null here, and classes with a puppet state handler override it.
		return null;
	}

	#region Passive
	public Passive GetPassive( int code )
	{
		// Returns the first passive with the code, or null when there is none.
		for( int i = 0 ; i < _MyPassives.Count ; ++i )
		{
			if( _MyPassives[i]._Code == code )
				return _MyPassives[i];
		}
		return null;
	}

	public bool IsPassive()
	{
		if( _MyPassives.Count > 0 )
			return true;

		return false;
	}

	/// <summary>
	/// Every active passive is offered the condition, with no early exit. The result is true when
	/// at least one of them fired.
	/// </summary>
	public bool PassiveExecution( Passive.ConditionType conditionType, ObjectBase target, params object[] args)
	{
		bool executionPassive = false;

		for( int i = 0, count = _MyPassives.Count ; i < count ; ++i )
		{
			if( _MyPassives[i]._IsActive )
			{
				if( _MyPassives[i].ConditionExecution( conditionType, target, args ) == true )
					executionPassive = true;
			}
		}

		return executionPassive;
	}

	/// <summary>
	/// Skipped while this actor type is being cached. Otherwise GiveBuff_Before passives run, then
	/// the base distribution, then GiveBuff_After passives, all over the same target list and
	/// event.
	/// </summary>
	public override void DistributionBuffEvent( List<ObjectBase> objList, BuffEvent evt )
	{
		List<ObjectBase> deathObjects = new List<ObjectBase>();

		for( int i = 0 ; i < objList.Count ; ++i )
		{
			if( objList[i] != null )
			{
				if( objList[i]._IsDie )
				{
					deathObjects.Add( objList[i] );
				}
			}
		}

		if( SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != this.GetType() )
		{
			TryInvokePassive( AutoInvoke.ProcessType.GiveBuff_Before, objList, evt );
		}

		base.DistributionBuffEvent( objList, evt );

		if( SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != this.GetType() )
		{
			TryInvokePassive( AutoInvoke.ProcessType.GiveBuff_After, objList, evt );
		}
	}

	public override void DistributionBuffEvent( ObjectBase obj, BuffEvent evt )
	{
		// use dummyEvt for each evt
		BuffEvent dummyEvt = evt.Clone();

		DamageEvent d = dummyEvt as DamageEvent;
		Actor actor = obj as Actor;
		if( d != null && actor != null )
		{
			if( actor.IsPlayer() )
				SetPassiveData( d, Passive.ConditionType.EnemyPlayer );

			// Elite and boss monsters get the elite-monster bonus, and player targets get the
			// enemy-player bonus. Category- and target-code passives then add their own damage.
			if( GameUtil.IsMarked((int)actor._ExistType, (int)ActorExistType.Monster ) )
			{
				if( GameUtil.IsMarked((int)actor._ExistType, (int)ActorExistType.Elite ) || GameUtil.IsMarked((int)actor._ExistType, (int)ActorExistType.Boss ) )
					SetPassiveData( d, Passive.ConditionType.EnemyEliteMonster );
			}

			SetPassiveHitForEnemy( d, obj );
		}
		obj.OnMessage( dummyEvt._Owner, dummyEvt );
	}

	public void SetDefaultBeatenEffect( string effectName )
	{
		_defaultBeatenEffect = effectName;
	}

	/// <summary>
	/// Adds the passive percentage of the original attack. With a minimum attack of 100 and a 20
	/// passive, the minimum grows by 20. Basic-attack status is then added at 1%, and critical
	/// chance and critical attack bonuses are added as they are. The skill bonus is added as a
	/// fraction (10 → 0.1).
	/// </summary>
	protected void SetPassiveData( DamageEvent d, Passive.ConditionType conditionType )
	{
		d._NormalAtkMin       = d._NormalAtkMin + ( _Status.GetStatus( Constants.ObjectStatType.MinNormalAtk, ObjectStatValueType.Original, ObjectStatus.OtherStatType.None ) * ( Passive.GetPassiveValue( this, Passive.ActionType.NormalAtk, conditionType ) * 0.01f ) );
		d._NormalAtkMax       = d._NormalAtkMax + ( _Status.GetStatus( Constants.ObjectStatType.MaxNormalAtk, ObjectStatValueType.Original, ObjectStatus.OtherStatType.None ) * ( Passive.GetPassiveValue( this, Passive.ActionType.NormalAtk, conditionType ) * 0.01f ) );

		d._NormalAtkMin       = d._NormalAtkMin + ( _StatusRenewal.GetStatus( ObjectStatusType.BasicAtkMin ) * 0.01f );
		d._NormalAtkMax       = d._NormalAtkMax + ( _StatusRenewal.GetStatus( ObjectStatusType.BasicAtkMax ) * 0.01f );
		d._CriProbability     = d._CriProbability + Passive.GetPassiveValue( this, Passive.ActionType.CriProb, conditionType );
		d._CriAtkAddRatio     = d._CriAtkAddRatio + Passive.GetPassiveValue( this, Passive.ActionType.CriAtk, conditionType );
		d._SkillAtkAddRatio   = d._SkillAtkAddRatio + ( Passive.GetPassiveValue( this, Passive.ActionType.SkillAtk, conditionType ) * 0.01f );
	}

	/// <summary>
	/// Only passives whose condition is a category or target code, and which hold for this target,
	/// apply. Their action must be an AddDamageAction; any other action is logged and skipped.
	/// </summary>
	protected void SetPassiveHitForEnemy( DamageEvent d, ObjectBase obj )
	{
		for( int i = 0 ; i < _MyPassives.Count ; ++i )
		{
			if( _MyPassives[i] == null || _MyPassives[i]._Condition == null )
				continue;

			if(	_MyPassives[i]._Condition._Type != Passive.ConditionType.CategoryCode &&
				_MyPassives[i]._Condition._Type != Passive.ConditionType.TargetCode )
				continue;
			
			if( !_MyPassives[i]._Condition.IsValidCondition( obj, null ) )
				continue;

			if( _MyPassives[i]._Action == null )
			{
				Debug.LogError( "Action is null" );
				continue;
			}
			
			Passive.AddDamageAction damageAction = _MyPassives[i]._Action as Passive.AddDamageAction;
			if( damageAction == null )
			{
				Debug.LogError( "damageAction is null" );
				continue;
			}

			damageAction.Active( this, d );
		}
	}
	#endregion

	/// <summary>
	/// Against an actor attacker, defense starts from _NormalDef plus a passive bonus when the
	/// attacker is a player or an elite or boss monster. Ignore-defense then scales it by 1 −
	/// ignore, clamped to [0, 1]: 200 defense with 0.25 ignored gives 150. Non-actor owners use the
	/// base rule.
	/// </summary>
	protected override float GetDefValue( DamageEvent damageEvent )
	{
		Actor attacker = damageEvent.GetRealOwner() as Actor;
		if( attacker )
		{
			Passive.ConditionType addConditionType = Passive.ConditionType.None;
			if( attacker.IsPlayer() )
				addConditionType = Passive.ConditionType.EnemyPlayer;

			if( GameUtil.IsMarked((int)attacker._ExistType, (int)ActorExistType.Monster ) )
			{
				if( GameUtil.IsMarked((int)attacker._ExistType, (int)ActorExistType.Elite ) || GameUtil.IsMarked((int)attacker._ExistType, (int)ActorExistType.Boss )  )
					addConditionType = Passive.ConditionType.EnemyEliteMonster;
			}

			float resultDefense = _NormalDef;

			if( addConditionType != Passive.ConditionType.None )
			{
				float addDef = _Status.GetStatus( Constants.ObjectStatType.NormalDefense, ObjectStatValueType.Original, ObjectStatus.OtherStatType.None ) * Passive.GetPassiveValue( this, Passive.ActionType.NormalDef, addConditionType ) * 0.01f;
				addDef = _StatusRenewal.GetStatus( ObjectStatusType.BasicDef ) * Passive.GetPassiveValue( this, Passive.ActionType.NormalDef, addConditionType ) * 0.01f;
				resultDefense += addDef;
			}

			resultDefense *= Mathf.Clamp( 1.0f - damageEvent._IgnoreDefenseValue, 0.0f, 1.0f );

			return resultDefense;
		}

		return base.GetDefValue( damageEvent );
	}

	/// <summary>
	/// Destroys only the mesh object built by the parts controller.
	/// </summary>
	public override void Destroy()
	{
		if( _PartsController != null )
		{
			_PartsController.DestroyMeshObject();
		}
	}

	/// <summary>
	/// Walks backwards so RemoveAt does not skip the entry after each removal. Each removed passive
	/// is deactivated first, and buffs are rearranged afterwards so stat changes from the removal
	/// apply.
	/// </summary>
	public void RemovePassiveById( int id )
	{
		for( int i = _MyPassives.Count - 1; i >= 0; i-- )
		{
			if( _MyPassives[i]._ID == id )
			{
				_MyPassives[i].DeActive();
				_MyPassives[i] = null;
				_MyPassives.RemoveAt( i );
			}
		}

		ArrangeBuff();
	}

	/// <summary>
	/// Walks the normal or critical list in order, rolling 0–100 in 0.01 steps against each chance;
	/// a chance of 12.5 succeeds about 12.5% of the time. The first success stops the walk. Poison,
	/// bleeding, slow and stun build fixed events, and any other type ends the walk with null.
	/// </summary>
	public BuffEvent GetAbnormalPassive( bool critical )
	{
		List<Passive.AbnormalProbInfo> probInfoList = null;
		BuffEvent buffEvent = null;

		if( critical )
			probInfoList = _criProbInfoList;
		else
			probInfoList = _probInfoList;

		if( probInfoList != null && probInfoList.Count > 0 )
		{
			for( int i = 0, count = probInfoList.Count ; i < count ; ++i )
			{
				if( UnityEngine.Random.Range( 0.0f, 10000.0f ) * 0.01f < probInfoList[i]._AbnormalProb )
				{
					switch( probInfoList[i]._AbnormalProbType )
					{
					case Passive.ActionType.PoisonProb:
						{
							buffEvent = new BuffEvent( new BuffEventInfo( 0 ) { _Owner = this, _BuffCode = (int)BuffCodes.Poison, _BuffTickTime = 0.2f, _BuffTotalTime = 2f, _BuffValue = 2f, _BuffValueType = BuffValueType.MaxHpPercent } );
						}
						break;
					case Passive.ActionType.BleedingProb:
						{
							buffEvent = new BuffEvent( new BuffEventInfo( 0 ) { _Owner = this, _BuffCode = (int)BuffCodes.Bleeding, _BuffTickTime = 0.2f, _BuffTotalTime = 2f, _BuffValue = 2f, _BuffValueType = BuffValueType.MaxHpPercent } );
						}
						break;
					case Passive.ActionType.SlowProb:
						{
							buffEvent = new BuffEvent( new BuffEventInfo( 0 ) { _Owner = this, _BuffCode = (int)BuffCodes.MovementSpeed_Down, _BuffTotalTime = 5f, _BuffValue = 50f, _BuffValueType = BuffValueType.Percent } );
						}
						break;
					case  Passive.ActionType.StunProb:
						{
							buffEvent = new BuffEvent( new BuffEventInfo( 0 ) { _Owner = this, _BuffCode = (int)BuffCodes.Stun, _BuffTotalTime = 2f, _BuffValue = 50f } );
						}
						break;
					}

					break;
				}
			}
		}

		return buffEvent;
	}

	/// <summary>
	/// Only direct Damage events that did not come from an invoked passive trigger these passives.
	/// Their targets are filtered to living actors: other players on the PVP field, and monsters
	/// everywhere else.
	/// </summary>
	public void TryInvokePassive( AutoInvoke.ProcessType processType, List<ObjectBase> objList, BuffEvent evt )
	{
		if ( evt._BuffCode == (int)BuffCodes.Damage && evt._SourceType != BuffSourceType.Invoke )
		{
			List<AutoInvoke.InvokePassive> invokePassives = SelectInvokePassive( processType );
			if( invokePassives != null )
			{
				List<ObjectBase> aggroObjects = new List<ObjectBase>();

				for( int i = 0, count = objList.Count ; i < count ; ++i )
				{
					if( objList[i] == null || objList[i] == null || objList[i]._IsDie == true )
						continue;

					Actor actor = objList[i] as Actor;
					if( actor != null )
					{
						switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
						{
						case SceneType.PvpField:
							if( actor._UniqueCode != this._UniqueCode && GameUtil.IsMarked((int)actor._ExistType, (int)ActorExistType.Player ) )
								aggroObjects.Add( objList[i] );
							break;

						default:
							if( GameUtil.IsMarked((int)actor._ExistType, (int)ActorExistType.Monster ) )
								aggroObjects.Add( objList[i] );
							break;
						}
					}
				}

				for( int i = 0 ; i < invokePassives.Count ; ++i )
				{
					if( invokePassives[i] != null )
					{
						ActiveInvokePassive( invokePassives[i], aggroObjects, evt );
					}
				}
			}
		}
	}

	/// <summary>
	/// A passive is chosen when its process type matches, its cooldown is over and its probability
	/// roll succeeds; each passive is rolled on its own. The result is null, not empty, when none
	/// qualify, so callers must check for null.
	/// </summary>
	public List<AutoInvoke.InvokePassive> SelectInvokePassive( AutoInvoke.ProcessType processType )
	{
		List<AutoInvoke.InvokePassive> list = null;

		for( int i = 0, count = _MyPassives.Count ; i < count ; ++i )
		{
			var invokePassive = _MyPassives[i] as AutoInvoke.InvokePassive;
			if( invokePassive != null )
			{
				if( invokePassive._ProcessType == processType && invokePassive._CurCoolTime <= 0 && UnityEngine.Random.Range( 0.0f, 10000.0f ) * 0.01f <= invokePassive._ActiveProbability )
				{
					if( list == null )
					{
						list = new List<AutoInvoke.InvokePassive>();
					}
	
					list.Add( invokePassive );
				}
			}
		}

		return list;
	}

	/// <summary>
	/// Only the first ready passive with the code is tried. If its roll fails, the search still
	/// stops there.
	/// </summary>
	public void TryInvokePassive( int passiveCode, params object[] objs )
	{
		for( int i = 0, count = _MyPassives.Count ; i < count ; ++i )
		{
			if( _MyPassives[i]._Code == passiveCode )
			{
				var invokePassive = _MyPassives[i] as AutoInvoke.InvokePassive;
				if( invokePassive != null && invokePassive._CurCoolTime <= 0 )
				{
					if( UnityEngine.Random.Range( 0.0f, 10000.0f ) * 0.01f <= invokePassive._ActiveProbability )
					{
						ActiveInvokePassive( invokePassive, objs );
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Like TryInvokePassive by code but without the probability roll.
	/// </summary>
	public void ActiveInvokePassive( int passiveCode, params object[] objs )
	{
		for( int i = 0, count = _MyPassives.Count ; i < count ; ++i )
		{
			if( _MyPassives[i]._Code == passiveCode )
			{
				var invokePassive = _MyPassives[i] as AutoInvoke.InvokePassive;
				if( invokePassive != null && invokePassive._CurCoolTime <= 0 )
				{
					ActiveInvokePassive( invokePassive, objs );
					break;
				}
			}
		}
	}

	public void ActiveInvokePassive( AutoInvoke.InvokePassive invokePassive, params object[] objs )
	{
		if( invokePassive != null && invokePassive._CurCoolTime <= 0 )
		{
			invokePassive.Active( objs );
		}
	}

	protected override float DamageProcess( DamageEvent damageEvt, float damage )
	{
		if( damageEvt == null || damageEvt.GetRealOwner() == null )
			return damage;

		// Trap damage is reduced by the TrapDamage passive percentage, so 30 gives damage × 0.7.
		if( damageEvt.GetRealOwner().IsTrap() )
			return damage * (1f - Passive.GetPassiveValue( this, Passive.ActionType.TrapDamage, Passive.ConditionType.None ) * 0.01f);

		return damage;
	}

	/// <summary>
	/// A moving hero uses the narrower control angle. The nearest enemy found within range and
	/// angle fills the result, and with no enemy, _Hit stays at its default.
	/// </summary>
	public GameUtil.PositionInfo CorrectPlayerAngle( )
	{
		ObjectBase evtObj = null;

		float angle = _AngleCorrect;

		if( IsHero() )
		{
			// 이동도중에는 오토타겟 보정 각도를 완화한다.
			if( SingletonGameObjectBase<InputController>.Instance.GetMovementDirection().sqrMagnitude > 0.0001f )
			{
				angle = _AngleCorrectControl;
			}
		}

		evtObj = GameUtil.SearchEnemy( this, _AngleCorrectMaxLength, angle, true );

		GameUtil.PositionInfo info = new GameUtil.PositionInfo();

		if( evtObj != null )
		{
			info._Hit = true;
			info._Position = evtObj.transform.position;
			info._selectObj = evtObj;
		}

		return info;
	}

	public void OnOffCorrectAngle( bool onoff )
	{
		_IsCorrectAngle = onoff;
	}

	/// <summary>
	/// Turns on the Y axis only. Angles from 180 to 360 become negative, so 270 turns −90, the
	/// shorter way.
	/// </summary>
	public void RotateTarget( ObjectBase obj )
	{
		if( obj == null )
			return;
		if( obj._IsDie == true )
			return;

		Vector3 dir = obj.transform.position - transform.position;
		dir.y = 0;
		dir.Normalize();
		
		float angle = GameUtil.ContAngle( transform.forward, dir );
		
		if( angle >= 180d && angle < 360f )
			angle = -(360f - angle);
		
		transform.Rotate( 0, angle, 0 );
	}

	/// <summary>
	/// The agent's object is switched off during the move and back on afterwards, so the new
	/// position and facing are applied while the agent is inactive.
	/// </summary>
	public void SetTransform( Vector3 position, Vector3 direction )
	{
		if( _NavAgentController != null && _NavAgentController._Agent != null )
		{
			_NavAgentController._Agent.gameObject.SetActive(false);
		}

		this.transform.localPosition = position;
		this.transform.forward = direction;

		if( _NavAgentController != null && _NavAgentController._Agent != null )
		{
			_NavAgentController._Agent.gameObject.SetActive(true);
		}
	}
	
	public void PreTaskUseSkill()
	{
		// 토스트 메시지에 의해 충돌을 받을 경우, 빨간색으로 스킬 버튼 표시.
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UINotice.GetDefaultName() ) )
		{
			UINotice noticeMessage = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UINotice.GetDefaultName() ) as UINotice;
			if( noticeMessage._CurMent == UINotice.NoticeMent.ManaLack || noticeMessage._CurMent == UINotice.NoticeMent.NotAvailable )
			{
				noticeMessage.HideNotice();
			}
		}
	}

	public void ShowDebuffUI( BuffEvent buffEvt )
	{
		if( _uiDebuff == null )
		{
			_uiDebuff = UIDebuff.Create( this );
		}
	}

	/// <summary>
	/// Only the hero reads input. An input longer than 0.01 is flattened, normalised and used to
	/// face that way, and afterAction then runs. The return value says whether there was input.
	/// </summary>
	public bool MoveInputProcess( System.Action afterAction = null)
	{
		if( IsHero() == false ) return false;

		Vector3 InputMovVec = SingletonGameObjectBase<InputController>.Instance.GetMovementDirection();

		if( InputMovVec.magnitude > 0.01f )
		{
			InputMovVec.y = 0.0f;
			InputMovVec = InputMovVec.normalized;
			transform.LookAt( transform.position + InputMovVec * 1f * 0.01f );

			if( afterAction != null )
				afterAction();

			return true;
		}

		return false;
	}

	/// <summary>
	/// With checkLevel, an unchanged level returns early. Max HP and MP are then reset from the
	/// normal level row, even when the paragon level changed. From level 30 the status is
	/// refreshed. A living player is refilled.
	/// </summary>
	public override void SetLevel( int level, LevelType type, bool checkLevel = false )
	{
		switch( type )
		{
		case LevelType.Normal:
			if( checkLevel && _Level == level )
				return;
			_Level = level;
			break;
		case LevelType.Paragon:
			if( checkLevel && _ParagonLevel == level )
				return;
			_ParagonLevel = level;
			break;
		}

		string hp = string.Empty;
		string mp = string.Empty;

		if( this is KnightBase )
		{
			hp = "knight_hp";
			mp = "knight_mp";
		}
		else if( this is ArcherBase )
		{
			hp = "archer_hp";
			mp = "archer_mp";
		}
		else if( this is WizardBase )
		{
			hp = "wizard_hp";
			mp = "wizard_mp";
		}
		else if( this is HammerlinBase )
		{
			hp = "hammerlin_hp";
			mp = "hammerlin_mp";
		}

		int levelCode = CharacterInfo.GetLevelCode( _Level, LevelType.Normal );

		_Status.SetStatus( Constants.ObjectStatType.MaxHp, ( int )SingletonGameObjectBase<DataTable>.Instance.GetData( levelCode, hp ), ObjectStatValueType.Original );
		_Status.SetStatus( Constants.ObjectStatType.MaxMp, ( int )SingletonGameObjectBase<DataTable>.Instance.GetData( levelCode, mp ), ObjectStatValueType.Original );

		if( _Level >= 30 )
		{
			string normalAtk = string.Empty;
			string normalDef = string.Empty;

			if( this is KnightBase )
			{
				normalAtk = "knight_atk";
				normalDef = "knight_def";
			}
			else if( this is ArcherBase )
			{
				normalAtk = "archer_atk";
				normalDef = "archer_def";
			}
			else if( this is WizardBase )
			{
				normalAtk = "wizard_atk";
				normalDef = "wizard_def";
			}
			else if( this is HammerlinBase )
			{
				normalAtk = "hammerlin_atk";
				normalDef = "hammerlin_def";
			}

			_StatusRenewal.Refresh();
		}

		if( !_IsDie )
		{
			_CurrentHp = _MaxHp;
			_CurrentMp = _MaxMp;
		}
	}

	/// <summary>
	/// Creates the effect once and turns automatic deletion off so it can be reused. It is parented
	/// to the player to zero its local transform, then moved under the effect manager. TraceObject
	/// keeps it following the player at the offset measured here.
	/// </summary>
	public void ZoneClear()
	{
		if( _zoneClearEffect == null )
		{
			_zoneClearEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( 550138, "AssetBundleCacheAutoDelete", transform );

			// 풀에서 꺼낼 때는 강제로 true (OnOffDelete에서 false으로 만드는 것도 있음...)
			_zoneClearEffect.OnOffDelete( false );
		}

		_zoneClearEffect._RootObject.SetActive( true );
		_zoneClearEffect.SetParent( transform );

		_zoneClearEffect._RootObject.transform.localPosition = Vector3.zero;
		_zoneClearEffect._RootObject.transform.localRotation = Quaternion.identity;
		_zoneClearEffect._RootObject.transform.localScale = Vector3.one;

		_zoneClearEffect.SetParent( SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform );
		_zoneClearEffect.Play();
		

		TraceObject trace_zonClear = _zoneClearEffect._RootObject.GetComponent<TraceObject>();
		if( trace_zonClear == null )
			trace_zonClear = _zoneClearEffect._RootObject.AddComponent<TraceObject>();
		if( trace_zonClear != null )
		{
			trace_zonClear.SetOffset( transform, (_zoneClearEffect.transform.position - transform.position) );
		}
	}

	// 케릭터 회피나 범위 이탈기 등 Absoulte 타입 스킬의 횟수 세팅
	public void SetAbsoluteAttack( int count )
	{
		_AbsoluteAttackCount = count;
	}

	// 유효성을 확인 하고, 유효하다면 AbsoluteCount를 차감한다
	public bool IsAbsoluteAttack()
	{
		// Each successful check spends one charge: with 2 charges, the results are true, true,
		// false.
		if( _AbsoluteAttackCount > 0 )
		{
			_AbsoluteAttackCount -= 1;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Clears absolute attack charges and skill stiffness, the hero's skill reservation, and any
	/// fever, ending fever with remainCheck true.
	/// </summary>
	public override void Arrange()
	{
		base.Arrange();
		_AbsoluteAttackCount = 0;
		foreach( var skill in _MySkills )
		{
			skill.Value.UnapplyStiff();
		}

		if( IsHero() == true )
		{
			_ReserveSkillPack.SetReserveSkill( 0, 0 );
		}

		EndFever( true );
	}

	public virtual void SetEquipedCostumes( int[] equipedCostumes )
	{
		_PartsController.SetCostumeList( CostumeItemBase.MakeCostumeItems( equipedCostumes ) );
	}

	public virtual void SetVisibleCostumes( int[] visibleCostumes )
	{
		// A null array is ignored, and any length other than 3 is logged and ignored.
		if( visibleCostumes == null )
			return;
		if( visibleCostumes.Length != 3 )
		{
			Debug.LogError( "visibleCostumes.Length != (int)HeroCostumePartsType.Count" );
			return;
		}
		_PartsController.SetCostumeVisibleList( visibleCostumes );
	}

	public void SetNextComboTime( float time )
	{
		_NextComboTime = time;
	}

	public void ResetNextComboTime()
	{
		// −1 closes the window, since IsEnabledNextCombo needs a value above zero.
		_NextComboTime = -1;
	}

	public bool IsEnabledNextCombo()
	{
		return 0.0f < _NextComboTime;
	}

	public void SetAllowComboTime( float time = 0.5f )
	{
		_AllowComboTime = time;
	}

	public void SetLastZoneBlockTriggerHashCode( ZoneBlockTrigger trigger )
	{
		_LastZoneBlockTriggerHashCode = trigger.GetHashCode();
	}

	public void LookTarget( Transform target )
	{
		// After facing the target, the new direction is sent through the object proxy. A null
		// target does nothing.
		if( target != null )
		{
			transform.LookAt( target );
			NetProxy.ObjectProxy.Direction( this );
		}
	}
}
