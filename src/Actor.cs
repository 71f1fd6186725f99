/*
 * Defines the common base for combat units that move and fight: stat properties read through the
 * status objects, targets resolved lazily from unique codes, owned skills and projectiles, and a
 * buff list whose overlap and exclusivity rules decide what may be applied. Damage flows
 * TakeDamage → CalcResultDamage → ReduceDamage → AddHp → TakeDamageProcess, and buff arrival flows
 * TakeBuff → CheckAbleTakeBuff → TakeBuffProcess → AttachBuffEffect, with RemoveBuffProcess and
 * DetachBuffEffect undoing both. Awake must run before anything else because it creates every
 * collection the other methods index. Update drives buffs, skills, movement, threat and the state
 * machine each frame, but only once creation is complete and the actor is active. A static
 * "caching" mode, keyed by AsyncCreateManager._CurCachingType, runs the same paths with zero
 * damage and no network, sound or on-screen numbers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Subclasses supply nav-mesh setup, MP bar refresh and type flags through the virtual hooks; the
/// base versions of InitNavMeshAgent and RefreshMpBar only log an error.
/// </summary>
public class Actor : ObjectBase
{
	/// <summary>
	/// Chooses which speed _MoveSpeed reports: Walk gives the walk speed and every other value
	/// gives the run speed.
	/// </summary>
	public enum MoveType
	{
		Run,
		Walk
	}

	public bool __ChangeState;

	public Constants.ObjectState __TargetState = Constants.ObjectState.None;

	public float __ActionValue = 1f;

	public Actor.MoveType _MoveType;

	public bool _IsMinion;

	/// <summary>
	/// Counts down by Time.deltaTime in each active Update while positive, so it can end slightly
	/// below zero rather than exactly at zero.
	/// </summary>
	public float _AttackDelayTime;

	/// <summary>
	/// Cached target reference; when it is null the _TargetObject getter looks the target up again
	/// by _targetObjectUniqueCode.
	/// </summary>
	protected ObjectBase _targetObject;

	protected int _targetObjectUniqueCode;

	protected ObjectBase _previousTargetObject;

	protected int _previousTargetObjectUniqueCode;

	/// <summary>
	/// When set, _IsAbleCombat reports false whatever the threat list holds.
	/// </summary>
	protected bool _isLockCombat;

	public Vector3 _TargetPosition;

	public BuffEvent _TempEvent;

	public float _DefaultOustDistance;

	public float _DefaultOustTime;

	public float _DetectAttackRange;

	protected float _StunResistanceOrig;

	protected float _KnockBackResistanceOrig;

	protected float _MaxDownValueOrig;

	public float _CurDownValue;

	/// <summary>
	/// Three separate invincibility sources are combined by IsInvincible: this timed flag, the
	/// per-frame flag and the skill flag.
	/// </summary>
	protected bool _isInvincible;

	/// <summary>
	/// Cleared at the start of every Update, so a caller must set it again each frame after that
	/// point for it to stay on.
	/// </summary>
	protected bool _isFrameInvincible;

	protected float _currentInvincibleTime;

	/// <summary>
	/// Duration for the timed invincibility; Update only counts it down when it is zero or more, so
	/// a negative time keeps the actor invincible until OffInvincible is called.
	/// </summary>
	protected float _invincivleTime;

	protected bool _isSkillInvincible;

	/// <summary>
	/// Created lazily by _SelfEffects; keyed by effect names such as "slow" or "firedot", and a key
	/// may map to null once its effect has been deleted.
	/// </summary>
	protected Dictionary<string, SimpleEffect> _selfEffects;

	protected bool _bSuperArmor;

	public bool _bSlowAnimation;

	public bool _reserveSkillCritical;

	/// <summary>
	/// Shared by all actors; -1 marks it as not yet read, and CalcResultDamage fills it from the
	/// data table the first time any actor takes computed damage.
	/// </summary>
	protected static float _CriticalDamageRatio = -1f;

	/// <summary>
	/// Holds at most one pending callback; a second registration before the mesh is ready replaces
	/// the first.
	/// </summary>
	protected Action _partsControllerCompletedAction;

	/// <summary>
	/// Backing store for _StateAbnormalLevels, built on first access and shared by every actor.
	/// </summary>
	protected static Dictionary<Constants.AbnormalType, int> _stateAbnormalLevels;

	public Actor.Armor armor = new Actor.Armor();

	public Transform transform;

	protected Dictionary<int, Color> _oriColors = new Dictionary<int, Color>();

	/// <summary>
	/// Two rows of four yaw offsets in degrees, one row per side preference; row 0 tries 80 first
	/// and row 1 tries -70 first, and GetDetourDir and GetDetourAngle pick a row at random.
	/// </summary>
	public static float[][] _angles = new float[][]
	{
		new float[] { 80f, 40f, -40f, -80f },
		new float[] { -70f, -35f, 35f, 70f }
	};

	/// <summary>
	/// Gates most of Update and the combat-number and position work in LateUpdate; change it
	/// through SetActivity so the mesh and nav agent follow.
	/// </summary>
	public bool _IsActive = true;

	public ThreatLevel _ThreatLevelList { get; protected set; }

	public Dictionary<int, Skill> _MySkills { get; protected set; }

	/// <summary>
	/// These stat properties all read the final value computed by _StatusRenewal, so buffs and
	/// equipment are already folded in; subclasses may override them.
	/// </summary>
	public virtual float _AtkSpeed
	{
		get
		{
			return base._StatusRenewal.GetResultStatus(ObjectResultStatus.AtkSpeed);
		}
	}

	public virtual float _CriProbability
	{
		get
		{
			return base._StatusRenewal.GetResultStatus(ObjectResultStatus.CriProbability);
		}
	}

	public virtual float _MinNormalAtk
	{
		get
		{
			return base._StatusRenewal.GetResultStatus(ObjectResultStatus.NormalAtkMin);
		}
	}

	public virtual float _MaxNormalAtk
	{
		get
		{
			return base._StatusRenewal.GetResultStatus(ObjectResultStatus.NormalAtkMax);
		}
	}

	public virtual float _NormalDef
	{
		get
		{
			return base._StatusRenewal.GetResultStatus(ObjectResultStatus.NormalDef);
		}
	}

	public virtual float _WalkSpeed
	{
		get
		{
			return base._StatusRenewal.GetResultStatus(ObjectResultStatus.WalkSpeed);
		}
	}

	public virtual float _RunSpeed
	{
		get
		{
			return base._StatusRenewal.GetResultStatus(ObjectResultStatus.RunSpeed);
		}
	}

	/// <summary>
	/// Unlike the stats above, this one reads _Status with OtherStatType.All rather than
	/// _StatusRenewal.
	/// </summary>
	public virtual float _ReturnDistance
	{
		get
		{
			return this._Status.GetResultStatus(Constants.ObjectStatType.ReturnDistance, ObjectStatus.OtherStatType.All);
		}
	}

	public override float _MoveSpeed
	{
		get
		{
			Actor.MoveType moveType = this._MoveType;
			if (moveType != Actor.MoveType.Walk)
			{
				return this._RunSpeed;
			}
			return this._WalkSpeed;
		}
	}

	/// <summary>
	/// Nav agent radius scaled by the actor's scale, e.g. radius 0.5 at scale 2 gives 1; it is 0
	/// until InitObjectRootComponent has created the controller during Spawn.
	/// </summary>
	public override float _Radius
	{
		get
		{
			if (this._NavAgentController != null)
			{
				return this._NavAgentController.radius * this._Scale;
			}
			return 0f;
		}
	}

	public Constants.ActorExistType _ExistType { get; protected set; }

	public Constants.ActorSizeType _SizeType { get; protected set; }

	public bool _IsCombat { get; protected set; }

	public bool _ExtendSight { get; protected set; }

	/// <summary>
	/// Combat is possible only when not locked and at least one entry sits in the threat list; an
	/// empty or missing list gives false.
	/// </summary>
	public virtual bool _IsAbleCombat
	{
		get
		{
			bool result;
			if (this._isLockCombat)
			{
				result = false;
			}
			else if (this._ThreatLevelList != null && this._ThreatLevelList.Count > 0)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
	}

	public int _OriAvoidancePriority { get; protected set; }

	public NavAgentController _NavAgentController { get; protected set; }

	public AnimationMoving _AnimationMoving { get; protected set; }

	public Skill _CurUsingSkill { get; protected set; }

	public ActorEquipmentControllerBase _EquipmentController { get; protected set; }

	/// <summary>
	/// The getter returns the cached object, or resolves the stored unique code through
	/// ObjectManager, first among live objects and then among dead ones; if neither finds it, the
	/// code is cleared so later calls return null at once. The setter always stores the code with
	/// the reference, so a cleared reference can be found again.
	/// </summary>
	public ObjectBase _TargetObject
	{
		get
		{
			ObjectBase result;
			if (this._targetObject != null)
			{
				result = this._targetObject;
			}
			else
			{
				if (this._targetObjectUniqueCode != 0)
				{
					// Dead objects are still found here, so a target that has just died keeps
					// resolving until the manager drops it.
					this._targetObject = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(this._targetObjectUniqueCode);
					if (this._targetObject == null)
					{
						this._targetObject = SingletonGameObjectBase<ObjectManager>.Instance.GetDieObject(this._targetObjectUniqueCode);
					}
					if (this._targetObject != null)
					{
						return this._targetObject;
					}
					this._targetObjectUniqueCode = 0;
				}
				result = null;
			}
			return result;
		}
		set
		{
			this._targetObjectUniqueCode = 0;
			this._targetObject = value;
			if (value != null)
			{
				this._targetObjectUniqueCode = value._UniqueCode;
			}
		}
	}

	/// <summary>
	/// Same lazy lookup as _TargetObject, kept separately so ChangeTarget can remember the target
	/// it replaced.
	/// </summary>
	public ObjectBase _PreviousTargetObject
	{
		get
		{
			ObjectBase result;
			if (this._previousTargetObject != null)
			{
				result = this._previousTargetObject;
			}
			else
			{
				if (this._previousTargetObjectUniqueCode != 0)
				{
					this._previousTargetObject = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(this._previousTargetObjectUniqueCode);
					if (this._previousTargetObject == null)
					{
						this._previousTargetObject = SingletonGameObjectBase<ObjectManager>.Instance.GetDieObject(this._previousTargetObjectUniqueCode);
					}
					if (this._previousTargetObject != null)
					{
						return this._previousTargetObject;
					}
					this._previousTargetObjectUniqueCode = 0;
				}
				result = null;
			}
			return result;
		}
		set
		{
			this._previousTargetObjectUniqueCode = 0;
			this._previousTargetObject = value;
			if (value != null)
			{
				this._previousTargetObjectUniqueCode = value._UniqueCode;
			}
		}
	}

	/// <summary>
	/// Every active buff; entries can become null and are removed by ArrangeBuff, GetOwnBuffs and
	/// GetOwnBuff.
	/// </summary>
	public List<Buff> _MyBuffs { get; protected set; }

	/// <summary>
	/// Count per buff code, raised in TakeBuffProcess when a buff is added (not when merged) and
	/// lowered in RemoveBuffProcess; a count of zero is what detaches the code's visual effect and
	/// clears its abnormal or damage-over-time flag.
	/// </summary>
	public Dictionary<int, int> _MyBuffCount { get; protected set; }

	/// <summary>
	/// Skill code → projectile unique code → projectile; RemoveProjectile drops a skill's inner
	/// dictionary once it is empty.
	/// </summary>
	public Dictionary<int, Dictionary<int, Projectile>> _MyProjectiles { get; protected set; }

	public List<Renderer> _DefaultRenderers { get; protected set; }

	public int _DefenseFomulaCode { get; protected set; }

	public float _OustResistance { get; protected set; }

	public float _StunResistance { get; protected set; }

	public ColorFader _ColorFader { get; protected set; }

	public ColorFader _OriColorFader { get; protected set; }

	public float _KnockBackResistance { get; protected set; }

	public float _MaxDownValue { get; protected set; }

	public bool IsInvincible
	{
		get
		{
			return this._isInvincible || this._isSkillInvincible || this._isFrameInvincible;
		}
	}

	/// <summary>
	/// Updated through GameUtil.SetMarked by SetCurAbnormal, so it can hold more than one abnormal
	/// type at once; CheckAbleTakeBuff rejects new abnormals when the combined value is not a key
	/// of _StateAbnormalLevels.
	/// </summary>
	public Constants.AbnormalType _CurrentAbnormal { get; protected set; }

	public float _CurAbnormalTime { get; protected set; }

	public Constants.DotDamagelType _CurrentDotDamage { get; protected set; }

	public float _CurDotDamageTime { get; protected set; }

	/// <summary>
	/// Lower numbers outrank higher ones in CheckAbleTakeBuff: with Slow (6) active an incoming
	/// Stun (2) is accepted and the slows are removed, while an incoming Slow during Stun is
	/// rejected; Magnet shares level 2 with Stun.
	/// </summary>
	public static Dictionary<Constants.AbnormalType, int> _StateAbnormalLevels
	{
		get
		{
			if (Actor._stateAbnormalLevels == null)
			{
				Actor._stateAbnormalLevels = new Dictionary<Constants.AbnormalType, int>();
				Actor._stateAbnormalLevels.Add(Constants.AbnormalType.Stone, 1);
				Actor._stateAbnormalLevels.Add(Constants.AbnormalType.Stun, 2);
				Actor._stateAbnormalLevels.Add(Constants.AbnormalType.Frozen, 3);
				Actor._stateAbnormalLevels.Add(Constants.AbnormalType.Fear, 4);
				Actor._stateAbnormalLevels.Add(Constants.AbnormalType.Sleep, 5);
				Actor._stateAbnormalLevels.Add(Constants.AbnormalType.Slow, 6);
				Actor._stateAbnormalLevels.Add(Constants.AbnormalType.Slow_Ice, 6);
				Actor._stateAbnormalLevels.Add(Constants.AbnormalType.Slow_Tree, 6);
				Actor._stateAbnormalLevels.Add(Constants.AbnormalType.Magnet, 2);
			}
			return Actor._stateAbnormalLevels;
		}
	}

	public Dictionary<string, SimpleEffect> _SelfEffects
	{
		get
		{
			if (this._selfEffects == null)
			{
				this._selfEffects = new Dictionary<string, SimpleEffect>();
			}
			return this._selfEffects;
		}
	}

	public PositionChecker _PositionChecker { get; protected set; }

	public bool _IsSetParameter { get; protected set; }

	/// <summary>
	/// Creation counts as complete once the actor is spawned and its parameters are set and, when a
	/// parts controller exists, its mesh is also built; Update and LateUpdate do nothing until
	/// then.
	/// </summary>
	public override bool _IsCompleteCreate
	{
		get
		{
			bool result;
			if (this._PartsController == null)
			{
				result = (base._IsSpawned && this._IsSetParameter);
			}
			else
			{
				result = (base._IsSpawned && this._IsSetParameter && this._PartsController._IsCompleteCreateMesh);
			}
			return result;
		}
	}

	/// <summary>
	/// Probes points just outside the actor's radius at each yaw of one randomly chosen row, turned
	/// into the actor's local frame, and returns the unit direction to the first point
	/// NavMesh.CalculatePath accepts on the agent's walkable mask. If no probe succeeds, the
	/// actor's right vector is returned.
	/// </summary>
	public static Vector3 GetDetourDir(Actor owner)
	{
		Vector3 right = owner.transform.right;
		// The extra 0.01 puts the probe just beyond the agent's own radius, so a radius of 0.5
		// probes at 0.51.
		float num = owner._Radius + 0.01f;
		int num2 = UnityEngine.Random.Range(0, 2);
		for (int i = 0; i < Actor._angles[num2].Length; i++)
		{
			Vector3 b = Quaternion.Euler(new Vector3(0f, Actor._angles[num2][i], 0f)) * Vector3.forward * num;
			Vector3 vector = owner.transform.position + owner.transform.rotation * b;
			NavMeshPath navMeshPath = new NavMeshPath();
			if (NavMesh.CalculatePath(owner.transform.position, vector, owner._NavAgentController.walkableMask, navMeshPath))
			{
				right = (vector - owner.transform.position).normalized;
				break;
			}
		}
		return right;
	}

	/// <summary>
	/// Returns one yaw from a random row without any nav-mesh check, e.g. row 1 and index 2 give
	/// 35.
	/// </summary>
	public static float GetDetourAngle(Actor owner)
	{
		float[] angles = Actor._angles[UnityEngine.Random.Range(0, 2)];
		return angles[UnityEngine.Random.Range(0, angles.Length)];
	}

	/// <summary>
	/// Creates every collection and resets combat, abnormal and spawn state before SetForceGroup
	/// and SetTypes run, so whatever those calls set replaces the defaults assigned here.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.transform = base.transform;
		// Traps get no PositionChecker; LateUpdate skips the checker when it is null.
		if (!(this is TrapBase))
		{
			this._PositionChecker = new PositionChecker();
		}
		this._MySkills = new Dictionary<int, Skill>();
		this._MyProjectiles = new Dictionary<int, Dictionary<int, Projectile>>();
		base._ObjectType = Constants.ObjectType.Actor;
		this._ThreatLevelList = new ThreatLevel(this);
		this._MyBuffs = new List<Buff>();
		this._MyBuffCount = new Dictionary<int, int>();
		this._ExistType = Constants.ActorExistType.Undefined;
		this._SizeType = Constants.ActorSizeType.Undefined;
		// Small non-zero height until something sets the real one; ShowCombatValue and the effect
		// placement code read _Height.
		this._Height = 0.01f;
		base._ForceGroup = Constants.ForceGroupType.None;
		base._HostileForceGroup = Constants.ForceGroupType.None;
		base._StateMachine = new StateMachine<Constants.ObjectState, object>();
		base._IsSpawned = false;
		this._IsSetParameter = false;
		this._IsCombat = false;
		this._ExtendSight = true;
		this._KnockBackResistanceOrig = (this._KnockBackResistance = 0f);
		this._CurrentAbnormal = Constants.AbnormalType.None;
		this._CurAbnormalTime = 0f;
		this._CurrentDotDamage = Constants.DotDamagelType.None;
		this._CurDotDamageTime = 0f;
		this.SetForceGroup();
		this.SetTypes();
		this._combatValueShowOrderController = new CombatValueOrderController();
	}

	protected virtual void _Start()
	{
	}

	protected virtual void _Spawn()
	{
	}

	/// <summary>
	/// Runs once the mesh exists: attaches an AnimationMoving pointed at this actor, collects every
	/// non-particle renderer whose material has a _Color property and sets that colour, then builds
	/// one ColorFader for the mesh.
	/// </summary>
	public override void InitMeshObjectComponent()
	{
		if (this._PartsController._MeshObject == null)
		{
			return;
		}
		this._AnimationMoving = this._PartsController._MeshObject.GetComponent<AnimationMoving>();
		if (this._AnimationMoving == null)
		{
			this._AnimationMoving = this._PartsController._MeshObject.AddComponent<AnimationMoving>();
		}
		this._AnimationMoving._owner = this;
		this._DefaultRenderers = new List<Renderer>();
		Renderer[] componentsInChildren = this._PartsController._MeshObject.GetComponentsInChildren<Renderer>(true);
		if (componentsInChildren != null)
		{
			// Despite the variable name the colour starts as black (0,0,0 with alpha 1); it
			// becomes white only for monsters in a field scene in hard mode.
			Color white = new Color(0f, 0f, 0f);
			if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() && this.IsMonster() && SingletonGameObjectBase<StageManager>.Instance._IsHardMode)
			{
				white = new Color(1f, 1f, 1f, 1f);
			}
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				// Renderers carrying a ParticleSystem are skipped so effect particles keep their
				// own colours and are not handed to the fader list.
				if (!(componentsInChildren[i].GetComponent<ParticleSystem>() != null))
				{
					if (componentsInChildren[i].material.HasProperty("_Color"))
					{
						this._DefaultRenderers.Add(componentsInChildren[i]);
						componentsInChildren[i].material.color = white;
					}
				}
			}
		}
		// Both properties refer to the same fader here, so a later change of _ColorFader can be
		// undone by assigning _OriColorFader back.
		this._OriColorFader = (this._ColorFader = new ColorFader(this._PartsController._MeshObject));
	}

	/// <summary>
	/// A null projectile is ignored; a projectile already stored under the same skill and unique
	/// code is replaced rather than raising a duplicate-key error.
	/// </summary>
	public void AddProjectile(int skillCode, int uniqueCode, Projectile projectile)
	{
		if (projectile == null)
		{
			return;
		}
		if (!this._MyProjectiles.ContainsKey(skillCode))
		{
			this._MyProjectiles.Add(skillCode, new Dictionary<int, Projectile>());
		}
		if (this._MyProjectiles[skillCode].ContainsKey(uniqueCode))
		{
			this._MyProjectiles[skillCode].Remove(uniqueCode);
		}
		this._MyProjectiles[skillCode].Add(uniqueCode, projectile);
	}

	public void RemoveProjectile(int skillCode, int uniqueCode)
	{
		if (!this._MyProjectiles.ContainsKey(skillCode))
		{
			return;
		}
		if (!this._MyProjectiles[skillCode].ContainsKey(uniqueCode))
		{
			return;
		}
		this._MyProjectiles[skillCode].Remove(uniqueCode);
		// Dropping the empty inner dictionary keeps ContainsKey(skillCode) true only while that
		// skill still has a live projectile.
		if (this._MyProjectiles[skillCode].Count == 0)
		{
			this._MyProjectiles.Remove(skillCode);
		}
	}

	/// <summary>
	/// Null entries found here are removed from _MySkills, so GetSkill and GetSkillCoolTime also
	/// treat a null skill as missing.
	/// </summary>
	public bool IsExistSkill(int skillCode)
	{
		bool result;
		if (this._MySkills.ContainsKey(skillCode))
		{
			if (this._MySkills[skillCode] == null)
			{
				this._MySkills.Remove(skillCode);
				result = false;
			}
			else
			{
				result = true;
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Only a known, usable skill is reset and becomes _CurUsingSkill; the method returns whether
	/// that happened.
	/// </summary>
	public virtual bool SetUsingSkill(int skillCode)
	{
		bool flag = true;
		if (!this.IsExistSkill(skillCode))
		{
			flag = false;
		}
		else if (!this._MySkills[skillCode].IsUseAble())
		{
			flag = false;
		}
		if (flag)
		{
			this._MySkills[skillCode].Reset();
			this._CurUsingSkill = this._MySkills[skillCode];
		}
		// The hero's rolling and skill counters are updated for any positive code whatever the
		// flag, and the roll/skill choice reads _CurUsingSkill as it stands after the step above.
		if (skillCode > 0 && this.IsHero())
		{
			if (this._CurUsingSkill is IRollSkill)
			{
				SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._useRollingCount++;
			}
			else
			{
				SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._useSkillCount++;
			}
		}
		return flag;
	}

	/// <summary>
	/// A missing skill reports 0 remaining cooldown.
	/// </summary>
	public float GetSkillCoolTime(int skillCode)
	{
		float result;
		if (!this.IsExistSkill(skillCode))
		{
			result = 0f;
		}
		else
		{
			result = this._MySkills[skillCode]._RemainCoolTime;
		}
		return result;
	}

	public Skill GetSkill(int skillCode)
	{
		Skill result;
		if (!this.IsExistSkill(skillCode))
		{
			result = null;
		}
		else
		{
			result = this._MySkills[skillCode];
		}
		return result;
	}

	public void DiactivePassiveSkillAll()
	{
	}

	public void DiactivePassiveSkill(int skillCode)
	{
	}

	public void ActivePassiveSkillAll()
	{
	}

	public void ActivePassiveSkill(int skillCode)
	{
	}

	/// <summary>
	/// Base hooks that allow every damage motion, direction change and overlapping state;
	/// subclasses override them to refuse.
	/// </summary>
	public virtual bool CheckChangeDamageMotionState()
	{
		return true;
	}

	public virtual bool CheckChangeDirectionState()
	{
		return true;
	}

	public virtual bool CheckAbleOverlapState()
	{
		return true;
	}

	public virtual void InitActorParameter()
	{
	}

	/// <summary>
	/// Runs once per spawn; the order matters because the state machine must exist before
	/// components, and the NavMeshAgent created in InitObjectRootComponent backs _Radius and
	/// GetDetourDir before the mesh and the _Spawn hook run.
	/// </summary>
	public override void Spawn()
	{
		if (this._IsSpawned)
		{
			return;
		}
		this._IsSpawned = true;
		if (base.collider != null)
		{
			base.collider.enabled = true;
		}
		this.InitStateMachine();
		this.InitObjectRootComponent();
		this._PartsController.SetMeshObject();
		this._Spawn();
	}

	/// <summary>
	/// Reuses an existing ActorMoveController and NavMeshAgent on the GameObject or adds them,
	/// wraps the agent in a NavAgentController, and leaves agent settings to the InitNavMeshAgent
	/// override.
	/// </summary>
	protected override void InitObjectRootComponent()
	{
		this._MoveController = base.gameObject.GetComponent<ActorMoveController>();
		if (this._MoveController == null)
		{
			this._MoveController = base.gameObject.AddComponent<ActorMoveController>();
		}
		this._MoveController.Init(this);
		this.InitAudioComponent();
		NavMeshAgent navMeshAgent = base.gameObject.GetComponent<NavMeshAgent>();
		if (navMeshAgent == null)
		{
			navMeshAgent = base.gameObject.AddComponent<NavMeshAgent>();
		}
		this._NavAgentController = new NavAgentController(navMeshAgent);
		this.InitNavMeshAgent();
	}

	protected virtual void InitAudioComponent()
	{
	}

	protected virtual void InitNavMeshAgent()
	{
		Debug.LogError("this method must overrid");
	}

	protected virtual void SetTypes()
	{
	}

	/// <summary>
	/// Sets the combat flag and, when _ExtendSight is on (it is from Awake), writes a NotifySight
	/// value of 1 into both status objects.
	/// </summary>
	public virtual void StartCombat(bool extendSight = true)
	{
		this._IsCombat = true;
		if (this._ExtendSight)
		{
			this._Status.SetStatus(Constants.ObjectStatType.NotifySight, 1f, Constants.ObjectStatValueType.Constant, false);
			this._StatusRenewal.SetStatus(ObjectStatusType.AddConstNotifySight, 1f);
		}
	}

	public virtual void EndCombat()
	{
		this._IsCombat = false;
	}

	public virtual void TakeTouchMove(TouchMoveEvent touchMoveEvent)
	{
	}

	/// <summary>
	/// Direct events apply their value unchanged; every other event is treated as a DamageEvent and
	/// goes through CalcResultDamage. The result is taken off HP, reported to the network and sound
	/// only for Damage and ProjectileDamage events outside the caching pass, and then handed to
	/// BeatenEffect and TakeDamageProcess.
	/// </summary>
	public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
	{
		if (buffEvent == null)
		{
			return;
		}
		float num = 0f;
		float num2 = 0f;
		bool flag = false;
		if (buffEvent._BuffEventType == BuffEventType.Direct)
		{
			num = buffEvent._BuffValue;
		}
		else
		{
			num = this.CalcResultDamage((DamageEvent)buffEvent, out flag, out num2);
		}
		// The damage is cut to an int before negation, so 12.7 becomes -12 HP; whether the event
		// is a NetDamageEvent is passed through to AddHp.
		this.AddHp((int)(-(int)num), buffEvent is NetDamageEvent);
		if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != base.GetType())
		{
			if (buffEvent._BuffEventType == BuffEventType.Damage || buffEvent._BuffEventType == BuffEventType.ProjectileDamage)
			{
				buffEvent._Target = this;
				NetProxy.ObjectProxy.TakeDamage(num, flag, (DamageEvent)buffEvent, false);
				// Monsters and players play their own damage sound when they have one; anything
				// else plays the hit sound carried by the event.
				if (this.IsMonster() || this.IsPlayer())
				{
					if (0 < this._damageSoundPathKey)
					{
						this.PlayDamageSound(this._damageSoundPathKey, 1f);
					}
				}
				else if (0 < ((DamageEvent)buffEvent)._HitSoundPathKey)
				{
					this.PlayHitSound(((DamageEvent)buffEvent)._HitSoundPathKey, 1f);
				}
			}
		}
		if (effect)
		{
			this.BeatenEffect(buffEvent, flag);
		}
		this.TakeDamageProcess(num, flag, buffEvent, null);
	}

	/// <summary>
	/// Builds one hit's damage: rolls a critical, computes raw damage by value type, applies the
	/// critical ratio and the DamageProcess hook, subtracts defence, adds true and constant damage,
	/// clamps to at least 1 (0 in the caching pass), then lets shields absorb it. beforeReduce
	/// receives the value before the shield step.
	/// </summary>
	protected float CalcResultDamage(DamageEvent damageEvent, out bool critical, out float beforeReduce)
	{
		// The data-table value minus 1 is stored once for every actor; the -1 sentinel makes later
		// calls skip the lookup.
		if (Actor._CriticalDamageRatio == -1f)
		{
			Actor._CriticalDamageRatio = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800100001, "value") - 1f;
		}
		StringBuilder stringBuilder = null;
		bool flag = false;
		// The log builder exists only while damage logging is on, and every Append below is
		// guarded by flag.
		if (SingletonGameObjectBase<FieldPlayManager>.Instance._IsDamageInfoLog)
		{
			stringBuilder = new StringBuilder();
			flag = true;
			stringBuilder.Append("My UniqueCode :  " + this._UniqueCode.ToString() + ", ");
		}
		float num = damageEvent._CriProbability;
		if (flag)
		{
			stringBuilder.Append(", Cri Prob : " + damageEvent._CriProbability.ToString() + " ");
		}
		// A burning target multiplies the incoming critical chance by the GameInfo factor.
		if (this._CurrentDotDamage == Constants.DotDamagelType.FireDot)
		{
			if (flag)
			{
				stringBuilder.Append("FireDot! , ");
			}
			num *= SingletonBase<GameInfo>.Instance._IncreaseCriProbByFireDot;
		}
		ObjectBase realOwner = damageEvent.GetRealOwner();
		// && binds tighter than ||, so a critical is ruled out when the owner is a trap, or
		// whenever the source is a skill whether or not an owner exists.
		if (realOwner != null && realOwner.IsTrap() || damageEvent._SourceType == BuffSourceType.Skill)
		{
			critical = false;
		}
		else
		{
			// The roll spans 0 to 100, so num works as a percentage: with num 25 a roll of 18.3 is
			// a critical and 40.2 is not.
			critical = ((UnityEngine.Random.Range(0f, 10000f) * 0.01f >= num) ? false : true);
		}
		if (!critical)
		{
			// A non-critical hit is still forced critical when the owner is an Actor with
			// _reserveSkillCritical set and either that owner is a player or the source is a
			// skill.
			if (realOwner != null && realOwner.IsPlayer() || damageEvent._SourceType == BuffSourceType.Skill)
			{
				Actor actor = realOwner as Actor;
				if (actor != null && actor._reserveSkillCritical)
				{
					critical = true;
					Actor._CriticalDamageRatio = 0f;
				}
			}
		}
		float num2 = 0f;
		// Percent-of-max-HP damage: MaxHp 1000, BuffValue 0.1 and FomulaValue 1 give 100; this
		// type also skips defence and shields below.
		if (damageEvent._BuffValueType == BuffValueType.MaxHpPercent)
		{
			num2 = this._MaxHp * damageEvent._BuffValue * damageEvent._FomulaValue;
			if (flag)
			{
				if (realOwner != null)
				{
					stringBuilder.Append(string.Concat(new object[]
					{
						"Sender : ",
						realOwner.name,
						" , BuffValue : ",
						damageEvent._BuffValue,
						" , FomulaValue : ",
						damageEvent._FomulaValue,
						" , Input Damage : ",
						num2
					}));
				}
				else
				{
					stringBuilder.Append(string.Concat(new object[]
					{
						"Sender : die ",
						" , BuffValue : ",
						damageEvent._BuffValue,
						" , FomulaValue : ",
						damageEvent._FomulaValue,
						" , Input Damage : ",
						num2
					}));
				}
			}
		}
		else if (damageEvent._BuffValueType == BuffValueType.CurHpPercent)
		{
			// Same as above but based on current HP, so 400 current HP with the same values gives
			// 40.
			num2 = this._CurrentHp * damageEvent._BuffValue * damageEvent._FomulaValue;
			if (flag)
			{
				if (realOwner != null)
				{
					stringBuilder.Append(string.Concat(new object[]
					{
						"Sender : ",
						realOwner.name,
						" , BuffValue : ",
						damageEvent._BuffValue,
						" , FomulaValue : ",
						damageEvent._FomulaValue,
						" , Input Damage : ",
						num2
					}));
				}
				else
				{
					stringBuilder.Append(string.Concat(new object[]
					{
						"Sender : die ",
						" , BuffValue : ",
						damageEvent._BuffValue,
						" , FomulaValue : ",
						damageEvent._FomulaValue,
						" , Input Damage : ",
						num2
					}));
				}
			}
		}
		else
		{
			// Other value types draw an attack value between the sender's minimum and maximum
			// carried on the event.
			float num3 = UnityEngine.Random.Range(damageEvent._NormalAtkMin, damageEvent._NormalAtkMax);
			if (flag)
			{
				if (realOwner != null)
				{
					stringBuilder.Append(string.Concat(new object[]
					{
						"Sender : ",
						realOwner.name,
						" , AtkMin : ",
						damageEvent._NormalAtkMin,
						" , AtkMax : ",
						damageEvent._NormalAtkMax,
						" , Select Atk : ",
						num3,
						" , FomulaValue : ",
						damageEvent._FomulaValue
					}));
				}
				else
				{
					stringBuilder.Append(string.Concat(new object[]
					{
						"Sender : die ",
						" , AtkMin : ",
						damageEvent._NormalAtkMin,
						" , AtkMax : ",
						damageEvent._NormalAtkMax,
						" , Select Atk : ",
						num3,
						" , FomulaValue : ",
						damageEvent._FomulaValue
					}));
				}
			}
			BuffSourceType sourceType = damageEvent._SourceType;
			// Non-skill hits add the flat value to the scaled attack, e.g. 10 + 50 × 1.5 = 85;
			// Invoke hits are then scaled by Skill._TestDamageRatio.
			if (sourceType != BuffSourceType.Skill)
			{
				num2 = damageEvent._BuffValue + num3 * damageEvent._FomulaValue;
				if (damageEvent._SourceType == BuffSourceType.Invoke)
				{
					num2 *= Skill._TestDamageRatio;
				}
				if (flag)
				{
					stringBuilder.Append(", BuffValue : " + damageEvent._BuffValue);
				}
			}
			else
			{
				// Skill hits first raise the skill value by its add ratio, e.g. 100 × 1.2 + 50 ×
				// 1.5 = 195, and are always scaled by Skill._TestDamageRatio.
				num2 = damageEvent._BuffValue * (1f + damageEvent._SkillAtkAddRatio) + num3 * damageEvent._FomulaValue;
				num2 *= Skill._TestDamageRatio;
				if (flag)
				{
					stringBuilder.Append(", SkillAtk : " + damageEvent._BuffValue + ", AddSkillAtkRatio : " + damageEvent._SkillAtkAddRatio);
				}
			}
			if (flag)
			{
				stringBuilder.Append(", Input Damage : " + num2);
			}
		}
		// The critical multiplier applies only to positive damage, so 195 with a ratio of 1.5
		// becomes 292.5.
		if (num2 > 0f)
		{
			if (critical)
			{
				num2 *= damageEvent._CriAtkAddRatio;
			}
		}
		num2 = this.DamageProcess(damageEvent, num2);
		float num4 = 0f;
		// Defence is subtracted only for value types that are not HP-percent based.
		if (damageEvent._BuffValueType != BuffValueType.MaxHpPercent && damageEvent._BuffValueType != BuffValueType.CurHpPercent)
		{
			num4 = this.GetDefValue(damageEvent);
		}
		if (flag)
		{
			stringBuilder.Append(" , defValue : " + num4);
		}
		// Example: 200 × (1 − 0.1) − 30 + 5 = 155, and an attacker's GetConstDamage is added on
		// top.
		float num5 = num2 * (1f - this._DamageReduction) - num4 + this._TrueDamage;
		Actor actor2 = realOwner as Actor;
		if (actor2 != null)
		{
			num5 += actor2.GetConstDamage();
		}
		// Outside the caching pass any hit of 1 or less becomes exactly 1, so defence can never
		// cancel a hit; during the caching pass every hit is 0.
		if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != base.GetType())
		{
			if (num5 <= 1f)
			{
				num5 = 1f;
			}
		}
		else
		{
			num5 = 0f;
		}
		if (flag)
		{
			if (critical)
			{
				stringBuilder.Append(" , Critical! - CriRatio : " + damageEvent._CriAtkAddRatio);
			}
			stringBuilder.Append(" , No Reduce Damage : " + num2);
			if (actor2 != null)
			{
				stringBuilder.Append(" , Const Dmg : " + actor2.GetConstDamage());
			}
			stringBuilder.Append(" , Result Damage: " + num5);
		}
		beforeReduce = num5;
		// Shields only absorb the non-percent damage types; HP-percent damage always lands in
		// full.
		if (damageEvent._BuffValueType != BuffValueType.MaxHpPercent && damageEvent._BuffValueType != BuffValueType.CurHpPercent)
		{
			num5 = this.ReduceDamage(num5);
		}
		return num5;
	}

	/// <summary>
	/// Passes the damage through every WaterShield, ManaShield or UnholyShield buff in list order,
	/// each one working on what the previous left, and plays a single sound if at least one shield
	/// took part.
	/// </summary>
	public float ReduceDamage(float damage)
	{
		float num = damage;
		bool flag = false;
		for (int i = 0; i < this._MyBuffs.Count; i++)
		{
			ShieldBuff shieldBuff = this._MyBuffs[i] as ShieldBuff;
			if (shieldBuff != null)
			{
				switch ((BuffCodes)shieldBuff._BuffCode)
				{
				case BuffCodes.WaterShield:
				case BuffCodes.ManaShield:
				case BuffCodes.UnholyShield:
					flag = true;
					num = shieldBuff.CalcReduceDamage(num);
					break;
				}
			}
		}
		if (flag)
		{
			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(453701, 1f, false, OBTARIX.Audio.MagnifyType.None);
		}
		return num;
	}

	/// <summary>
	/// Hook for extra damage an attacker adds to every hit; the base adds nothing.
	/// </summary>
	protected virtual float GetConstDamage()
	{
		return 0f;
	}

	protected virtual float GetAddReduce()
	{
		return 0f;
	}

	/// <summary>
	/// After damage, may apply the attacker's abnormal passive: only when the target's exist type
	/// lacks mark 10, the real owner is another player, the source is a normal or power attack, the
	/// target has no abnormal and no damage-over-time flag, and the caching pass is not running.
	/// </summary>
	public virtual void TakeDamageProcess(float resultDamage, bool critical, BuffEvent buffEvt, Vector3? effectPosition = null)
	{
		if (buffEvt == null)
		{
			return;
		}
		if (!GameUtil.IsMarked((int)this._ExistType, 10))
		{
			ObjectBase realOwner = buffEvt.GetRealOwner();
			if (realOwner != null && realOwner != this)
			{
				if (realOwner.IsPlayer())
				{
					BuffSourceType sourceType = buffEvt._SourceType;
					if (sourceType != BuffSourceType.NormalAttack)
					{
						if (sourceType != BuffSourceType.PowerAttack)
						{
							return;
						}
					}
					if (this._CurrentAbnormal != Constants.AbnormalType.None || this._CurrentDotDamage != Constants.DotDamagelType.None)
					{
						return;
					}
					Player player = buffEvt.GetRealOwner() as Player;
					if (player != null)
					{
						BuffEvent abnormalPassive = player.GetAbnormalPassive(critical);
						if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != base.GetType() && abnormalPassive != null)
						{
							this.TakeBuff(abnormalPassive);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Chooses the on-screen number style: side 1 is the locally controlled side for the current
	/// play type, side 2 is everything else, and any other play type leaves num at 0 so nothing is
	/// shown. Side 1 numbers follow the actor at its height; side 2 numbers start at a world
	/// position.
	/// </summary>
	public void ShowCombatValue(float resultDamage, bool critical, BuffEvent buffEvt, Vector3? effectPosition = null)
	{
		int num = 0;
		if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Local)
		{
			if (this.IsHero() || this.IsAIHero() || this.IsAIPuppet())
			{
				num = 1;
			}
			else
			{
				num = 2;
			}
		}
		else if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party)
		{
			if (this.IsHero() || this.IsPuppet())
			{
				num = 1;
			}
			else
			{
				num = 2;
			}
		}
		else if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
		{
			if (this.IsHero())
			{
				num = 1;
			}
			else
			{
				num = 2;
			}
		}
		// The CameraManager camera takes priority over Camera.main; with neither available no
		// number is created.
		Camera camera = Camera.main;
		if (SingletonBase<CameraManager>.Instance._mainCamera != null)
		{
			camera = SingletonBase<CameraManager>.Instance._mainCamera._camera;
		}
		if (camera != null)
		{
			if (num == 1)
			{
				if (critical)
				{
					if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != base.GetType())
					{
						this._CombatValueShowOrderController.Create(UICtnCombatValueBase.UIType.Damage, 1f, this, new Vector3(0f, this._Height, 0f), (int)resultDamage, UICtnCombatValueBase.MoveType.Linear, 0f, true, false);
					}
				}
				else if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != base.GetType())
				{
					this._CombatValueShowOrderController.Create(UICtnCombatValueBase.UIType.Damage, 1f, this, new Vector3(0f, this._Height, 0f), (int)resultDamage, UICtnCombatValueBase.MoveType.Linear, 0f, false, false);
				}
			}
			else if (num == 2)
			{
				float d = 0.03f;
				// Side 2 numbers start at most 0.03 above the actor's position, or at
				// effectPosition when one is given.
				Vector3 vector = base.transform.position + new Vector3(0f, Mathf.Min(d, this._Height), 0f);
				if (effectPosition != null)
				{
					vector = effectPosition.Value;
				}
				BuffSourceType sourceType = buffEvt._SourceType;
				// Hits from pets are always shown in the skill style.
				if (buffEvt.GetRealOwner() != null && buffEvt.GetRealOwner().IsPet())
				{
					sourceType = BuffSourceType.Skill;
				}
				switch (sourceType)
				{
				case BuffSourceType.Skill:
				case BuffSourceType.Invoke:
					if (critical)
					{
						if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != base.GetType())
						{
							this._CombatValueShowOrderController.Create(UICtnCombatValueBase.UIType.CriticalSkill, 1f, vector, (int)resultDamage, UICtnCombatValueBase.MoveType.Animation, 0f, false, false);
						}
					}
					else if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != base.GetType())
					{
						this._CombatValueShowOrderController.Create(UICtnCombatValueBase.UIType.SkillAtk, 1f, vector, (int)resultDamage, UICtnCombatValueBase.MoveType.Animation, 0f, false, false);
					}
					break;
				default:
					if (critical)
					{
						if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != base.GetType())
						{
							this._CombatValueShowOrderController.Create(UICtnCombatValueBase.UIType.CriticalAtk, 1f, vector, (int)resultDamage, UICtnCombatValueBase.MoveType.Animation, 0f, false, false);
						}
					}
					else if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != base.GetType())
					{
						this._CombatValueShowOrderController.Create(UICtnCombatValueBase.UIType.NormalAtk, 0f, vector, (int)resultDamage, UICtnCombatValueBase.MoveType.Animation, 0f, false, false);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns null when CheckAbleTakeBuff rejects the event or BuffMaker builds nothing; otherwise
	/// the new buff is processed and returned. A clone of the event is kept in _TempEvent for four
	/// specific buff codes.
	/// </summary>
	public override Buff TakeBuff(BuffEvent buffEvent)
	{
		Buff result;
		if (!this.CheckAbleTakeBuff(buffEvent))
		{
			result = null;
		}
		else
		{
			if (buffEvent._BuffCode == 330120001 || buffEvent._BuffCode == 330130001 || buffEvent._BuffCode == 330130005 || buffEvent._BuffCode == 330130009)
			{
				this._TempEvent = buffEvent.Clone();
			}
			Buff buff = BuffMaker.MakeBuff(buffEvent, this);
			if (buff != null)
			{
				this.TakeBuffProcess(buff);
			}
			result = buff;
		}
		return result;
	}

	/// <summary>
	/// Applies a newly made buff and handles its overlap rule. Ignore always adds the buff. Replace
	/// removes the matching old entry and then adds the new one. Merge folds the new buff
	/// into the existing one, unapplying and reapplying it so its stat changes are recalculated.
	/// When nothing matches, the buff is applied, counted and added.
	/// </summary>
	public override void TakeBuffProcess(Buff newBuff)
	{
		// A buff that is already finished is ignored entirely: it is not applied, counted or given
		// an effect.
		if (!newBuff._IsFinished)
		{
			// For four specific codes the max HP or MP is recorded before the buff applies, so
			// current HP or MP can be rescaled in proportion afterwards.
			bool flag = false;
			float num = 0f;
			if (newBuff._BuffCode == 330110002 || newBuff._BuffCode == 330120002)
			{
				flag = true;
				num = this._MaxHp;
			}
			if (newBuff._BuffCode == 330110004 || newBuff._BuffCode == 330120004)
			{
				flag = true;
				num = this._MaxMp;
			}
			bool flag2 = false;
			if (newBuff._BuffOverlap != null)
			{
				BuffOverlapType type = newBuff._BuffOverlap._Type;
				if (type != BuffOverlapType.Ignore)
				{
					if (type != BuffOverlapType.Replace)
					{
						if (type == BuffOverlapType.Merge)
						{
							// Merge folds into the first buff with the same overlap key only; when
							// none matches, flag2 stays false and the new buff is added normally
							// below.
							for (int i = 0; i < this._MyBuffs.Count; i++)
							{
								if (this._MyBuffs[i]._BuffOverlap != null && this._MyBuffs[i]._BuffOverlap._Key == newBuff._BuffOverlap._Key)
								{
									this._MyBuffs[i].UnApply();
									this._MyBuffs[i].Merge(newBuff);
									this._MyBuffs[i].Apply();
									flag2 = true;
									break;
								}
							}
						}
					}
					else
					{
						for (int j = 0; j < this._MyBuffs.Count; j++)
						{
							if (this._MyBuffs[j]._BuffOverlap != null && this._MyBuffs[j]._BuffOverlap._Key == newBuff._BuffOverlap._Key)
							{
								// The matching buff is fully removed through RemoveBuffProcess,
								// and the new buff is then applied and added below.
								this.RemoveBuffProcess(this._MyBuffs[j]);
								break;
							}
						}
					}
				}
			}
			// A merged buff is neither counted nor added, so _MyBuffCount keeps one entry for the
			// stack.
			if (!flag2)
			{
				newBuff.Apply();
				if (this._MyBuffCount.ContainsKey(newBuff._BuffCode))
				{
					this._MyBuffCount[newBuff._BuffCode]++;
				}
				else
				{
					this._MyBuffCount.Add(newBuff._BuffCode, 1);
				}
				this._MyBuffs.Add(newBuff);
			}
			// The visual effect and the abnormal and damage-over-time flags below are set even
			// when the buff was merged into an existing one.
			this.AttachBuffEffect(newBuff._BuffCode);
			Constants.AbnormalType type2 = Constants.AbnormalType.None;
			Constants.DotDamagelType type3 = Constants.DotDamagelType.None;
			// Maps slow codes to an abnormal flag and damage-over-time codes to a dot flag; the
			// shield and MovementSpeed_Clear cases leave both at None, so nothing is marked for
			// them.
			switch ((BuffCodes)newBuff._BuffCode)
			{
			case BuffCodes.Slow:
				type2 = Constants.AbnormalType.Slow;
				type3 = Constants.DotDamagelType.None;
				break;
			case BuffCodes.Slow_Ice:
				type2 = Constants.AbnormalType.Slow_Ice;
				type3 = Constants.DotDamagelType.None;
				break;
			case BuffCodes.Slow_Tree:
				type2 = Constants.AbnormalType.Slow_Tree;
				type3 = Constants.DotDamagelType.None;
				break;
			case BuffCodes.Poison:
			case BuffCodes.Poison2:
				type2 = Constants.AbnormalType.None;
				type3 = Constants.DotDamagelType.Poison;
				break;
			case BuffCodes.FireDot:
				type2 = Constants.AbnormalType.None;
				type3 = Constants.DotDamagelType.FireDot;
				break;
			case BuffCodes.Bleeding:
				type2 = Constants.AbnormalType.None;
				type3 = Constants.DotDamagelType.Bleeding;
				break;
			case BuffCodes.WaterShield:
				type2 = Constants.AbnormalType.None;
				type3 = Constants.DotDamagelType.None;
				break;
			case BuffCodes.ManaShield:
				type2 = Constants.AbnormalType.None;
				type3 = Constants.DotDamagelType.None;
				break;
			case BuffCodes.InvokeShield:
				type2 = Constants.AbnormalType.None;
				type3 = Constants.DotDamagelType.None;
				break;
			case BuffCodes.MovementSpeed_Clear:
				type2 = Constants.AbnormalType.None;
				type3 = Constants.DotDamagelType.None;
				break;
			}
			if (type2 != Constants.AbnormalType.None)
			{
				this.SetCurAbnormal(type2, true);
			}
			if (type3 != Constants.DotDamagelType.None)
			{
				this.SetCurDotDamage(type3, true);
			}
			// Keeps the same fraction of the pool: max HP rising from 1000 to 1200 with 500
			// current gives 500 × 1.2 = 600.
			if (flag)
			{
				if (newBuff._BuffCode == 330110002 || newBuff._BuffCode == 330120002)
				{
					this.SetHp((int)((float)this._CurrentHp * (this._MaxHp / num)));
				}
				if (newBuff._BuffCode == 330110004 || newBuff._BuffCode == 330120004)
				{
					this.SetMp((int)((float)this._CurrentMp * (this._MaxMp / num)));
				}
			}
		}
	}

	/// <summary>
	/// Picks an effect key, an asset path key and a placement callback for the buff code, then
	/// creates the effect if none is showing; codes not listed leave the key empty and nothing
	/// happens.
	/// </summary>
	public void AttachBuffEffect(int buffCode)
	{
		string text = string.Empty;
		int pathKey = 0;
		Action afterAction = null;
		switch ((BuffCodes)buffCode)
		{
		case BuffCodes.Slow:
			text = "slow";
			pathKey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.SlowEffect);
			// The slow and tree-slow effects sit at the feet, while the ice, fire and bleeding
			// effects are raised by half the actor's height.
			afterAction = delegate()
			{
				if (this._SelfEffects.ContainsKey(text))
				{
					if (this._SelfEffects[text] != null)
					{
						this._SelfEffects[text]._RootObject.transform.position = this.GetBottomPosition();
					}
				}
			};
			break;
		case BuffCodes.Slow_Ice:
			text = "slow_ice";
			pathKey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.SlowIceEffect);
			afterAction = delegate()
			{
				if (this._SelfEffects.ContainsKey(text))
				{
					if (this._SelfEffects[text] != null)
					{
						Vector3 bottomPosition = this.GetBottomPosition();
						this._SelfEffects[text]._RootObject.transform.position = new Vector3(bottomPosition.x, bottomPosition.y + this._Height * 0.5f, bottomPosition.z);
					}
				}
			};
			break;
		case BuffCodes.Slow_Tree:
			text = "slow_tree";
			pathKey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.SlowTreeEffect);
			afterAction = delegate()
			{
				if (this._SelfEffects.ContainsKey(text))
				{
					if (this._SelfEffects[text] != null)
					{
						this._SelfEffects[text]._RootObject.transform.position = this.GetBottomPosition();
					}
				}
			};
			break;
		case BuffCodes.Poison:
		case BuffCodes.Poison2:
			// Poison and Poison2 use separate keys, so both effects can show at once.
			text = ((buffCode != (int)BuffCodes.Poison) ? "poison2" : "poison");
			pathKey = ((buffCode != (int)BuffCodes.Poison) ? Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.Poison2Effect) : Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.PoisonEffect));
			afterAction = delegate()
			{
				if (this._SelfEffects.ContainsKey(text))
				{
					if (this._SelfEffects[text] != null)
					{
						this._SelfEffects[text]._RootObject.transform.position = this.GetBottomPosition();
						if (this._SelfEffects[text]._ParticleController != null)
						{
							int i = 0;
							int count = this._SelfEffects[text]._ParticleController._ParticleSystems.Count;
							while (i < count)
							{
								// Looping keeps the particles running for as long as the buff
								// lasts; DetachBuffEffect turns looping off again so the effect
								// can fade.
								this._SelfEffects[text]._ParticleController._ParticleSystems[i].loop = true;
								i++;
							}
						}
					}
				}
			};
			break;
		case BuffCodes.FireDot:
			text = "firedot";
			pathKey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FireDotEffect);
			afterAction = delegate()
			{
				if (this._SelfEffects.ContainsKey(text))
				{
					if (this._SelfEffects[text] != null)
					{
						Vector3 bottomPosition = this.GetBottomPosition();
						this._SelfEffects[text]._RootObject.transform.position = new Vector3(bottomPosition.x, bottomPosition.y + this._Height * 0.5f, bottomPosition.z);
					}
				}
			};
			break;
		case BuffCodes.Bleeding:
			text = "bleeding";
			pathKey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.BleedingEffect);
			afterAction = delegate()
			{
				if (this._SelfEffects.ContainsKey(text))
				{
					if (this._SelfEffects[text] != null)
					{
						Vector3 bottomPosition = this.GetBottomPosition();
						this._SelfEffects[text]._RootObject.transform.position = new Vector3(bottomPosition.x, bottomPosition.y + this._Height * 0.5f, bottomPosition.z);
					}
				}
			};
			break;
		case BuffCodes.WaterShield:
			text = "watershield";
			pathKey = PetUndineEffect.GetEffectPathKey("shield");
			afterAction = delegate()
			{
				if (this._SelfEffects.ContainsKey(text))
				{
					if (this._SelfEffects[text] != null)
					{
						this._SelfEffects[text]._RootObject.transform.position = this.GetBottomPosition();
					}
				}
			};
			break;
		case BuffCodes.InvokeShield:
			text = "invokeshield";
			pathKey = 567884;
			afterAction = delegate()
			{
				if (this._SelfEffects.ContainsKey(text))
				{
					if (this._SelfEffects[text] != null)
					{
						this._SelfEffects[text]._RootObject.transform.position = this.GetBottomPosition();
					}
				}
			};
			break;
		case BuffCodes.MovementSpeed_Clear:
		case BuffCodes.MovementSpeed_Clear_Npc:
			text = "movement_clear";
			pathKey = 550137;
			// The effect is placed at the actor's zero local position, rotation and unit scale
			// while parented to the actor, and then moved under the EffectManager object.
			afterAction = delegate()
			{
				if (this._SelfEffects.ContainsKey(text))
				{
					if (this._SelfEffects[text] != null)
					{
						this._SelfEffects[text].SetParent(this.transform);
						this._SelfEffects[text]._RootObject.transform.localPosition = Vector3.zero;
						this._SelfEffects[text]._RootObject.transform.localRotation = Quaternion.identity;
						this._SelfEffects[text]._RootObject.transform.localScale = Vector3.one;
						this._SelfEffects[text].SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
						if (this._SelfEffects[text]._ParticleController != null)
						{
							int i = 0;
							int count = this._SelfEffects[text]._ParticleController._ParticleSystems.Count;
							while (i < count)
							{
								this._SelfEffects[text]._ParticleController._ParticleSystems[i].loop = true;
								i++;
							}
						}
					}
				}
			};
			break;
		}
		// A null placeholder is stored first so the lookups below never miss the key.
		if (!string.IsNullOrEmpty(text))
		{
			if (!this._SelfEffects.ContainsKey(text))
			{
				this._SelfEffects.Add(text, null);
			}
			bool flag = false;
			// Effects are made when none exists or the existing one is inactive; for the hero this
			// also requires the buff code to be counted at least once in _MyBuffCount.
			if (this.IsHero())
			{
				if (this._SelfEffects[text] == null || !this._SelfEffects[text]._RootObject.activeInHierarchy)
				{
					if (this._MyBuffCount[buffCode] >= 1)
					{
						flag = true;
					}
				}
			}
			else if (this._SelfEffects[text] == null || !this._SelfEffects[text]._RootObject.activeInHierarchy)
			{
				flag = true;
			}
			if (flag)
			{
				this.CreateSelfEffect(text, pathKey, afterAction);
			}
		}
	}

	/// <summary>
	/// Creates the effect on first use or reuses the stored one, activates it, moves it under the
	/// EffectManager object, runs the placement callback, then adds a TraceObject that follows the
	/// "Bip001" bone, or the actor root when the bone is missing.
	/// </summary>
	protected void CreateSelfEffect(string key, int pathKey, Action afterAction)
	{
		if (this._SelfEffects[key] == null)
		{
			this._SelfEffects[key] = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(pathKey, "AssetBundleCacheAutoDelete", this.transform, null);
		}
		// Guards against CreateEffect returning null; the slot then stays null and the next attach
		// tries again.
		if (!this._SelfEffects.ContainsKey(key) || this._SelfEffects[key] == null)
		{
			return;
		}
		this._SelfEffects[key]._RootObject.SetActive(true);
		this._SelfEffects[key].SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
		if (afterAction != null)
		{
			afterAction();
		}
		TraceObject traceObject = this._SelfEffects[key]._RootObject.GetComponent<TraceObject>();
		if (traceObject == null)
		{
			traceObject = this._SelfEffects[key]._RootObject.AddComponent<TraceObject>();
		}
		Transform transform = GameUtil.FindTransformByName(this.transform, "Bip001");
		if (traceObject != null)
		{
			// The offset is the effect's position minus the anchor's, so an effect placed 0.5
			// below the bone keeps that gap as the bone moves.
			traceObject.SetOffset((!(transform != null)) ? this.transform : transform, this._SelfEffects[key].transform.position - ((!(transform != null)) ? this.transform.position : transform.position), null);
		}
	}

	/// <summary>
	/// Runs the callback before anything is removed; delete=true asks EffectManager to delete the
	/// effect after deleteTime and empties the slot, while delete=false only deactivates it so
	/// CreateSelfEffect can show the same instance again.
	/// </summary>
	protected void RemoveSelfEffect(string key, Action afterAction, float deleteTime = 0f, bool delete = true)
	{
		if (!this._SelfEffects.ContainsKey(key) || this._SelfEffects[key] == null)
		{
			return;
		}
		if (afterAction != null)
		{
			afterAction();
		}
		if (delete)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._SelfEffects[key].GetHashCode(), deleteTime);
			this._SelfEffects[key] = null;
		}
		else
		{
			this._SelfEffects[key]._RootObject.SetActive(false);
		}
	}

	/// <summary>
	/// Undoes a buff only when its code is counted: lowers the count, and when it reaches zero
	/// detaches the effect and clears the matching abnormal or damage-over-time flag. It then runs
	/// the overlap destroy action, unapplies the buff and removes it from the list. For the max-HP
	/// or max-MP codes, current values above the new maximum are clamped down.
	/// </summary>
	public override void RemoveBuffProcess(Buff removeBuff)
	{
		bool flag = false;
		if (removeBuff._BuffCode == 330110002 || removeBuff._BuffCode == 330120002)
		{
			flag = true;
		}
		if (removeBuff._BuffCode == 330110004 || removeBuff._BuffCode == 330120004)
		{
			flag = true;
		}
		if (this._MyBuffCount.ContainsKey(removeBuff._BuffCode))
		{
			this._MyBuffCount[removeBuff._BuffCode]--;
			if (this._MyBuffCount[removeBuff._BuffCode] == 0)
			{
				this.DetachBuffEffect(removeBuff._BuffCode);
				switch ((BuffCodes)removeBuff._BuffCode)
				{
				case BuffCodes.Slow:
					this.SetCurAbnormal(Constants.AbnormalType.Slow, false);
					break;
				case BuffCodes.Slow_Ice:
					this.SetCurAbnormal(Constants.AbnormalType.Slow_Ice, false);
					break;
				case BuffCodes.Slow_Tree:
					this.SetCurAbnormal(Constants.AbnormalType.Slow_Tree, false);
					break;
				case BuffCodes.Poison:
				case BuffCodes.Poison2:
				{
					// The poison flag stays set while either of two other poison-related codes is
					// still counted.
					bool flag2 = true;
					if (this._MyBuffCount.ContainsKey(330130002) && this._MyBuffCount[330130002] >= 1)
					{
						flag2 = false;
					}
					if (this._MyBuffCount.ContainsKey(330130020) && this._MyBuffCount[330130020] >= 1)
					{
						flag2 = false;
					}
					if (flag2)
					{
						this.SetCurDotDamage(Constants.DotDamagelType.Poison, false);
					}
					break;
				}
				case BuffCodes.FireDot:
					this.SetCurDotDamage(Constants.DotDamagelType.FireDot, false);
					break;
				case BuffCodes.Bleeding:
					this.SetCurDotDamage(Constants.DotDamagelType.Bleeding, false);
					break;
				}
			}
			if (removeBuff._BuffOverlap != null)
			{
				if (removeBuff._BuffOverlap._DestroyAction != null)
				{
					removeBuff._BuffOverlap._DestroyAction();
				}
			}
			removeBuff.UnApply();
			this._MyBuffs.Remove(removeBuff);
		}
		// Example: once the bonus is gone and max HP is back to 1000, a current 1150 is set to
		// 1000.
		if (flag)
		{
			int buffCode = removeBuff._BuffCode;
			if (buffCode != (int)BuffCodes.Maxhp_Up)
			{
				if (buffCode == (int)BuffCodes.MaxMp_Up)
				{
					if (this._CurrentMp > this._MaxMp)
					{
						this.SetMp(Convert.ToInt32(this._MaxMp));
					}
				}
			}
			else if (this._CurrentHp > this._MaxHp)
			{
				this.SetHp(Convert.ToInt32(this._MaxHp));
			}
		}
	}

	/// <summary>
	/// Does nothing while the code's count is still positive, so the effect stays until the last
	/// stacked buff of that code goes.
	/// </summary>
	public void DetachBuffEffect(int buffCode)
	{
		if (this._MyBuffCount.ContainsKey(buffCode))
		{
			if (this._MyBuffCount[buffCode] > 0)
			{
				return;
			}
		}
		switch ((BuffCodes)buffCode)
		{
		case BuffCodes.Slow:
			this.RemoveSelfEffect("slow", null, 0f, true);
			break;
		case BuffCodes.Slow_Ice:
			this.RemoveSelfEffect("slow_ice", null, 0f, true);
			break;
		case BuffCodes.Slow_Tree:
			this.RemoveSelfEffect("slow_tree", null, 0f, true);
			break;
		case BuffCodes.Poison:
		case BuffCodes.Poison2:
		{
			string key = string.Empty;
			if (buffCode != (int)BuffCodes.Poison)
			{
				if (buffCode == (int)BuffCodes.Poison2)
				{
					key = "poison2";
				}
			}
			else
			{
				key = "poison";
			}
			// Poison effects stop looping and are deleted after 1 second, so the last particles
			// can play out.
			this.RemoveSelfEffect(key, delegate()
			{
				if (this._SelfEffects[key]._ParticleController != null)
				{
					int i = 0;
					int count = this._SelfEffects[key]._ParticleController._ParticleSystems.Count;
					while (i < count)
					{
						this._SelfEffects[key]._ParticleController._ParticleSystems[i].loop = false;
						i++;
					}
				}
			}, 1f, true);
			break;
		}
		case BuffCodes.FireDot:
		{
			string key2 = "firedot";
			float time = 0f;
			this.RemoveSelfEffect(key2, delegate()
			{
				if (this._SelfEffects[key2]._ParticleController != null)
				{
					int i = 0;
					int count = this._SelfEffects[key2]._ParticleController._ParticleSystems.Count;
					while (i < count)
					{
						if (time < this._SelfEffects[key2]._ParticleController._ParticleSystems[i].startLifetime)
						{
							time = this._SelfEffects[key2]._ParticleController._ParticleSystems[i].startLifetime;
						}
						i++;
					}
				}
			}, time, true);
			break;
		}
		case BuffCodes.Bleeding:
		{
			string key3 = "bleeding";
			float time2 = 0f;
			this.RemoveSelfEffect(key3, delegate()
			{
				if (this._SelfEffects[key3]._ParticleController != null)
				{
					int i = 0;
					int count = this._SelfEffects[key3]._ParticleController._ParticleSystems.Count;
					while (i < count)
					{
						if (time2 < this._SelfEffects[key3]._ParticleController._ParticleSystems[i].startLifetime)
						{
							time2 = this._SelfEffects[key3]._ParticleController._ParticleSystems[i].startLifetime;
						}
						i++;
					}
				}
			}, time2, true);
			break;
		}
		case BuffCodes.WaterShield:
			this.RemoveSelfEffect("watershield", null, 0f, true);
			break;
		case BuffCodes.InvokeShield:
			this.RemoveSelfEffect("invokeshield", null, 0f, true);
			break;
		case BuffCodes.UnholyShield:
			this.RemoveSelfEffect("unholyshield", null, 0f, true);
			break;
		case BuffCodes.MovementSpeed_Clear:
		case BuffCodes.MovementSpeed_Clear_Npc:
		{
			string key4 = "movement_clear";
			// The movement effect stops looping and is only deactivated, keeping the instance for
			// reuse; the 3-second delay applies only to the delete path.
			this.RemoveSelfEffect(key4, delegate()
			{
				if (this._SelfEffects[key4]._ParticleController != null)
				{
					int i = 0;
					int count = this._SelfEffects[key4]._ParticleController._ParticleSystems.Count;
					while (i < count)
					{
						this._SelfEffects[key4]._ParticleController._ParticleSystems[i].loop = false;
						i++;
					}
				}
			}, 3f, false);
			break;
		}
		}
	}

	/// <summary>
	/// Decides whether a new buff event may become a buff. Rules run in order: a stage-direction
	/// block for one code, super armor against oust, knockback and damage-motion buffs,
	/// crowd-control immunity from a shield buff, abnormal priority, damage-over-time exclusivity,
	/// then shield refresh.
	/// </summary>
	protected bool CheckAbleTakeBuff(BuffEvent buffEvent)
	{
		bool result;
		if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() && SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null && SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._StageState == Constants.StageState.Direction && buffEvent._BuffCode == 330120001)
		{
			result = false;
		}
		else
		{
			// Super armor refuses only the oust, knockback and damage-motion kinds; other buffs
			// continue to the checks below.
			if (this._bSuperArmor)
			{
				if (Buff.IsOustBuff(buffEvent._BuffCode) || Buff.IsKnockBackBuff(buffEvent._BuffCode) || Buff.IsDamageMotionBuff(buffEvent._BuffCode))
				{
					return false;
				}
			}
			// A state-changing or motionless debuff is refused while a specific shield buff
			// reports crowd-control immunity.
			if (Buff.IsChangeStateDeBuff(buffEvent._BuffCode) || Buff.IsNonMotionDeBuff(buffEvent._BuffCode))
			{
				ShieldBuff shieldBuff = this.GetBuff(330130022) as ShieldBuff;
				if (shieldBuff != null && shieldBuff.IsCCImmune())
				{
					return false;
				}
			}
			Constants.AbnormalType abnormalType = Constants.AbnormalType.None;
			switch ((BuffCodes)buffEvent._BuffCode)
			{
			case BuffCodes.Stone:
				abnormalType = Constants.AbnormalType.Stone;
				break;
			case BuffCodes.Stun:
				abnormalType = Constants.AbnormalType.Stun;
				break;
			case BuffCodes.Frozen:
				abnormalType = Constants.AbnormalType.Frozen;
				break;
			case BuffCodes.Fear:
				abnormalType = Constants.AbnormalType.Fear;
				break;
			case BuffCodes.Sleep:
				abnormalType = Constants.AbnormalType.Sleep;
				break;
			case BuffCodes.Slow:
				abnormalType = Constants.AbnormalType.Slow;
				break;
			case BuffCodes.Slow_Ice:
				abnormalType = Constants.AbnormalType.Slow_Ice;
				break;
			case BuffCodes.Slow_Tree:
				abnormalType = Constants.AbnormalType.Slow_Tree;
				break;
			case BuffCodes.Magnet:
				abnormalType = Constants.AbnormalType.Magnet;
				break;
			}
			if (abnormalType != Constants.AbnormalType.None)
			{
				if (!Actor._StateAbnormalLevels.ContainsKey(abnormalType))
				{
					return false;
				}
				// With no current abnormal, any abnormal that has a level is accepted.
				if (this._CurrentAbnormal == Constants.AbnormalType.None)
				{
					return true;
				}
				if (!Actor._StateAbnormalLevels.ContainsKey(this._CurrentAbnormal))
				{
					return false;
				}
				// A stronger abnormal (lower level), or Stun arriving during Stun, is accepted and
				// all slow buffs are removed first; an equal or weaker one is refused, e.g. Frozen
				// (3) during Stun (2).
				if (Actor._StateAbnormalLevels[abnormalType] < Actor._StateAbnormalLevels[this._CurrentAbnormal] || (this._CurrentAbnormal == Constants.AbnormalType.Stun && this._CurrentAbnormal == abnormalType))
				{
					// Walking backwards keeps indices valid while RemoveBuffProcess takes entries
					// out of the list.
					for (int i = this._MyBuffs.Count - 1; i >= 0; i--)
					{
						if (this._MyBuffs[i] != null)
						{
							switch ((BuffCodes)this._MyBuffs[i]._BuffCode)
							{
							case BuffCodes.Slow:
							case BuffCodes.Slow_Ice:
							case BuffCodes.Slow_Tree:
								this._MyBuffs[i]._IsFinished = true;
								this.RemoveBuffProcess(this._MyBuffs[i]);
								break;
							}
						}
					}
					return true;
				}
				if (Actor._StateAbnormalLevels[abnormalType] == Actor._StateAbnormalLevels[this._CurrentAbnormal])
				{
					return false;
				}
				return false;
			}
			else
			{
				Constants.DotDamagelType dotDamagelType = Constants.DotDamagelType.None;
				switch ((BuffCodes)buffEvent._BuffCode)
				{
				case BuffCodes.Poison:
				case BuffCodes.Poison2:
					dotDamagelType = Constants.DotDamagelType.Poison;
					break;
				case BuffCodes.FireDot:
					dotDamagelType = Constants.DotDamagelType.FireDot;
					break;
				case BuffCodes.Bleeding:
					dotDamagelType = Constants.DotDamagelType.Bleeding;
					break;
				}
				// No current damage-over-time accepts the new one; a different type clears all
				// damage-over-time buffs and accepts; the same type refreshes the existing buff
				// with the new event data and refuses a second copy.
				if (dotDamagelType != Constants.DotDamagelType.None)
				{
					if (this._CurrentDotDamage == Constants.DotDamagelType.None)
					{
						return true;
					}
					if (this._CurrentDotDamage != dotDamagelType)
					{
						for (int j = this._MyBuffs.Count - 1; j >= 0; j--)
						{
							if (this._MyBuffs[j] != null)
							{
								switch ((BuffCodes)this._MyBuffs[j]._BuffCode)
								{
								case BuffCodes.Poison:
								case BuffCodes.Poison2:
								case BuffCodes.FireDot:
								case BuffCodes.Bleeding:
									this._MyBuffs[j]._IsFinished = true;
									this.RemoveBuffProcess(this._MyBuffs[j]);
									break;
								}
							}
						}
						return true;
					}
					Buff ownBuff = this.GetOwnBuff(buffEvent._BuffCode, null, null);
					if (ownBuff != null)
					{
						ownBuff.ChangeBuffData(buffEvent);
						return false;
					}
				}
				else
				{
					// Shield buffs behave the same way: an existing shield of that code is
					// refreshed and the new one refused.
					switch ((BuffCodes)buffEvent._BuffCode)
					{
					case BuffCodes.WaterShield:
					case BuffCodes.InvokeShield:
					case BuffCodes.ManaShield:
					case BuffCodes.UnholyShield:
					{
						Buff ownBuff = this.GetOwnBuff(buffEvent._BuffCode, null, null);
						if (ownBuff != null)
						{
							ownBuff.ChangeBuffData(buffEvent);
							return false;
						}
						break;
					}
					}
				}
				return true;
			}
		}
		return result;
	}

	public virtual bool CheckTakeBuff(BuffEvent buffEvt)
	{
		return true;
	}

	/// <summary>
	/// Adds and clamps to the range 0 to max, e.g. 80 current + 50 with max 100 gives 100, and a
	/// large negative delta stops at 0.
	/// </summary>
	public virtual void AddMp(int deltaMp)
	{
		float num = (float)this._CurrentMp + (float)deltaMp;
		num = Mathf.Clamp(num, 0f, this._MaxMp);
		this._CurrentMp = num;
		this.RefreshMpBar();
	}

	/// <summary>
	/// Clamps before storing, so SetMp(-5) stores 0; subclasses must supply RefreshMpBar because
	/// the base only logs an error.
	/// </summary>
	public virtual void SetMp(int mp)
	{
		mp = (int)Mathf.Clamp((float)mp, 0f, this._MaxMp);
		this._CurrentMp = mp;
		this.RefreshMpBar();
	}

	public virtual void RefreshMpBar()
	{
		Debug.LogError("must override");
	}

	public virtual void AddLevel(int deltaLevel)
	{
		this._Level += deltaLevel;
	}

	public virtual void SetLevel(int level, LevelType type = LevelType.Normal, bool checkLevel = false)
	{
		this._Level = level;
	}

	public virtual void Levelup(LevelType type)
	{
	}

	public virtual void FuryStart()
	{
	}

	/// <summary>
	/// Runs backwards so removals don't skip entries; finished buffs are removed through
	/// RemoveBuffProcess, null slots are dropped directly, and all others get their per-frame
	/// update.
	/// </summary>
	protected void ArrangeBuff()
	{
		for (int i = this._MyBuffs.Count - 1; i >= 0; i--)
		{
			if (this._MyBuffs[i] != null)
			{
				if (this._MyBuffs[i]._IsFinished)
				{
					this.RemoveBuffProcess(this._MyBuffs[i]);
				}
				else
				{
					this._MyBuffs[i].ManualUpdate();
				}
			}
			else
			{
				this._MyBuffs.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// The per-frame order is status, buffs, skills, attack delay, movement, animation, sight,
	/// threat, state machine, fader, timed invincibility, then the remaining controllers and the
	/// _Update hook; none of it runs until creation is complete and the actor is active.
	/// </summary>
	protected virtual void Update()
	{
		// Clearing here, before everything else, makes frame invincibility last only for the frame
		// in which it is set after this line.
		this.SetFrameInvincible(false);
		if (this._IsCompleteCreate && this._IsActive)
		{
			if (this._StatusRenewal != null)
			{
				this._StatusRenewal.Update();
			}
			this.ArrangeBuff();
			Dictionary<int, Skill>.Enumerator enumerator = this._MySkills.GetEnumerator();
			while (enumerator.MoveNext())
			{
				enumerator.Current.Value.ManualUpdate();
			}
			this.UpdateAttackDelayTime();
			if (this._MoveController != null)
			{
				this._MoveController.ManualUpdate();
			}
			if (this._AnimationMoving != null && this._AnimationMoving.enabled)
			{
				this._AnimationMoving.ManualUpdate();
			}
			this.SightObservation();
			this.UpdateThreatList();
			if (this._StateMachine != null)
			{
				this._StateMachine.Update();
			}
			if (this._ColorFader != null)
			{
				this._ColorFader.ManualUpdate();
			}
			// Example: SetInvincible(2) keeps adding deltaTime until the elapsed time reaches 2,
			// and the next active Update then calls OffInvincible.
			if (this._isInvincible && this._invincivleTime >= 0f)
			{
				if (this._currentInvincibleTime < this._invincivleTime)
				{
					this._currentInvincibleTime += Time.deltaTime;
				}
				else
				{
					this.OffInvincible();
				}
			}
			if (this._ObjectMentController != null)
			{
				this._ObjectMentController.HandleUpdate();
			}
			this._ObjectAudioController.HandleUpdate();
			this._PartsController.HandleUpdate();
			this._DirectionController.HandleUpdate();
			this._Update();
		}
	}

	protected void UpdateAttackDelayTime()
	{
		if (this._AttackDelayTime > 0f)
		{
			this._AttackDelayTime -= Time.deltaTime;
		}
	}

	/// <summary>
	/// The state machine's LateUpdate runs even while inactive; combat numbers and the position
	/// checker are updated only for active actors.
	/// </summary>
	protected virtual void LateUpdate()
	{
		if (this._IsCompleteCreate)
		{
			if (this._StateMachine != null)
			{
				this._StateMachine.LateUpdate();
			}
			if (this._IsActive)
			{
				if (this._combatValueShowOrderController != null)
				{
					this._combatValueShowOrderController.ManualUpdate();
				}
				if (this._PositionChecker != null)
				{
					this._PositionChecker.ManualUpdate(this.transform.position);
				}
			}
		}
	}

	protected virtual void _Update()
	{
	}

	protected virtual void _LateUpdate()
	{
	}

	protected virtual void OnCollisionEnter(Collision col)
	{
	}

	protected virtual void OnCollisionExit(Collision col)
	{
	}

	public virtual List<BuffEvent> GetAttackDamage(int count)
	{
		return null;
	}

	public virtual void SpasticityAnimation()
	{
	}

	/// <summary>
	/// Without a state machine this returns a one-element array holding the enum's default value.
	/// </summary>
	public virtual Constants.ObjectState[] GetStateKeys()
	{
		if (this._StateMachine != null)
		{
			return this._StateMachine.GetStateKeys().ToArray();
		}
		return new Constants.ObjectState[1];
	}

	public virtual void ChangePlayerControlType()
	{
	}

	public virtual string GetSkillAnimationName(int skillNum)
	{
		return string.Empty;
	}

	/// <summary>
	/// Scans the whole list with no early exit, skipping null entries.
	/// </summary>
	public bool IsExistBuff(int buffCode)
	{
		bool result = false;
		for (int i = this._MyBuffs.Count - 1; i >= 0; i--)
		{
			if (this._MyBuffs[i] != null)
			{
				if (this._MyBuffs[i]._BuffCode == buffCode)
				{
					result = true;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Walks from the end, so the most recently added buff with that code is returned.
	/// </summary>
	public Buff GetBuff(int buffCode)
	{
		for (int i = this._MyBuffs.Count - 1; i >= 0; i--)
		{
			if (this._MyBuffs[i] != null)
			{
				if (this._MyBuffs[i]._BuffCode == buffCode)
				{
					return this._MyBuffs[i];
				}
			}
		}
		return null;
	}

	public List<Buff> GetBuffs(int buffCode)
	{
		List<Buff> list = new List<Buff>();
		for (int i = this._MyBuffs.Count - 1; i >= 0; i--)
		{
			if (this._MyBuffs[i] != null)
			{
				if (this._MyBuffs[i]._BuffCode == buffCode)
				{
					list.Add(this._MyBuffs[i]);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Also removes null entries it passes; matches are listed newest first.
	/// </summary>
	public List<Buff> GetOwnBuffs(int buffCode, int? ownerSeq = null, float? value = null)
	{
		List<Buff> list = new List<Buff>();
		for (int i = this._MyBuffs.Count - 1; i >= 0; i--)
		{
			if (this._MyBuffs[i] == null)
			{
				this._MyBuffs.Remove(this._MyBuffs[i]);
			}
			else if (this.HasBuff(this._MyBuffs[i], buffCode, ownerSeq, value))
			{
				list.Add(this._MyBuffs[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// The reverse scan never stops early, so when several buffs match, the one earliest in the
	/// list wins, unlike GetBuff.
	/// </summary>
	public Buff GetOwnBuff(int buffCode, int? ownerSeq = null, float? value = null)
	{
		Buff result = null;
		for (int i = this._MyBuffs.Count - 1; i >= 0; i--)
		{
			if (this._MyBuffs[i] == null)
			{
				this._MyBuffs.Remove(this._MyBuffs[i]);
			}
			else if (this.HasBuff(this._MyBuffs[i], buffCode, ownerSeq, value))
			{
				result = this._MyBuffs[i];
			}
		}
		return result;
	}

	/// <summary>
	/// A buff matches on code, and, when given, on the real sender's unique code and on an exact
	/// buff value; a missing sender fails an owner check.
	/// </summary>
	protected bool HasBuff(Buff targetBuff, int buffCode, int? ownerSeq = null, float? value = null)
	{
		bool result = true;
		if (targetBuff == null)
		{
			result = false;
		}
		if (result)
		{
			if (targetBuff._BuffCode != buffCode)
			{
				result = false;
			}
		}
		if (result)
		{
			if (ownerSeq != null)
			{
				if (targetBuff._RealSender == null || (targetBuff._RealSender._UniqueCode != ownerSeq.Value || ownerSeq == null))
				{
					result = false;
				}
			}
		}
		if (result)
		{
			if (value != null)
			{
				if ((double)targetBuff._BuffValue != (double)value.Value || value == null)
				{
					result = false;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Bigger actors get lower numbers, and a NavMeshAgent treats a lower avoidance priority as
	/// more important, so small actors step aside; an undefined size gives 90.
	/// </summary>
	public virtual int GetNavMeshAgentAvoidancePriority()
	{
		switch (this._SizeType)
		{
		case Constants.ActorSizeType.Small:
			return 60;
		case Constants.ActorSizeType.Medium:
			return 50;
		case Constants.ActorSizeType.Large:
			return 40;
		case Constants.ActorSizeType.SuperLarge:
			return 30;
		}
		return 90;
	}

	public override bool IsPlayer()
	{
		return GameUtil.IsMarked((int)this._ExistType, 32);
	}

	/// <summary>
	/// The hero, AI hero and puppet checks all need object-type mark 1 and exist-type mark 32, and
	/// are told apart by exist marks 16 and 256.
	/// </summary>
	public override bool IsHero()
	{
		return GameUtil.IsMarked((int)this._ObjectType, 1) && GameUtil.IsMarked((int)this._ExistType, 32) && !GameUtil.IsMarked((int)this._ExistType, 16) && !GameUtil.IsMarked((int)this._ExistType, 256);
	}

	public override bool IsAIHero()
	{
		return GameUtil.IsMarked((int)this._ObjectType, 1) && GameUtil.IsMarked((int)this._ExistType, 32) && GameUtil.IsMarked((int)this._ExistType, 16) && !GameUtil.IsMarked((int)this._ExistType, 256);
	}

	public override bool IsPuppet()
	{
		return GameUtil.IsMarked((int)this._ObjectType, 1) && GameUtil.IsMarked((int)this._ExistType, 32) && GameUtil.IsMarked((int)this._ExistType, 256);
	}

	public override bool IsAIPuppet()
	{
		return GameUtil.IsMarked((int)this._ExistType, 16) && this.IsPuppet();
	}

	public override bool IsPet()
	{
		return GameUtil.IsMarked((int)this._ExistType, 512);
	}

	public override bool IsMonster()
	{
		return GameUtil.IsMarked((int)this._ExistType, 64);
	}

	public override bool IsStatue()
	{
		return GameUtil.IsMarked((int)this._ExistType, 32) && GameUtil.IsMarked((int)this._ObjectType, 16);
	}

	public override bool IsNpc()
	{
		return GameUtil.IsMarked((int)this._ExistType, 1024);
	}

	/// <summary>
	/// Shares mark 10 with the passive-abnormal check in TakeDamageProcess, which skips targets
	/// carrying it.
	/// </summary>
	public bool IsBossMonster()
	{
		return this.IsMonster() && GameUtil.IsMarked((int)this._ExistType, 10);
	}

	/// <summary>
	/// Stamps the sender's attack range, critical chance and critical ratio on outgoing damage
	/// events; the ratio that remains on the event is the _StatusRenewal value.
	/// </summary>
	public override void SetSendBuffEvent(BuffEvent evt)
	{
		DamageEvent damageEvent = evt as DamageEvent;
		if (damageEvent != null)
		{
			damageEvent._NormalAtkMin = this._MinNormalAtk;
			damageEvent._NormalAtkMax = this._MaxNormalAtk;
			damageEvent._CriProbability = this._CriProbability;
			damageEvent._CriAtkAddRatio = Buff.GetChangeStat(this, Constants.ObjectStatType.CriticalAttack, Constants.ObjectStatValueType.Percent) * 0.01f;
			damageEvent._CriAtkAddRatio = this._StatusRenewal.GetResultStatus(ObjectResultStatus.CriAtk);
		}
		// Enlarges attack areas for actors scaled above 1 by half the extra scale: scale 3 gives a
		// factor of 1 + 2 × 0.5 = 2.
		if (this._Scale > 1f)
		{
			switch (evt._BuffAreaType)
			{
			case BuffAreaType.Circle:
				evt._BuffScope *= 1f + (this._Scale - 1f) * 0.5f;
				break;
			case BuffAreaType.Rectangle:
				evt._BuffReach *= 1f + (this._Scale - 1f) * 0.5f;
				evt._BuffScope *= 1f + (this._Scale - 1f) * 0.5f;
				break;
			}
		}
	}

	/// <summary>
	/// A hostile new target first gets a zero-threat entry, which also starts combat; picking the
	/// current target again changes nothing, and otherwise the old target becomes the previous one.
	/// </summary>
	public virtual void ChangeTarget(ObjectBase newTarget)
	{
		if (newTarget != null)
		{
			Constants.ForceGroupType forceGroupType = this._HostileForceGroup & newTarget._ForceGroup;
			if (forceGroupType != Constants.ForceGroupType.None)
			{
				this.SetThreat(newTarget, 0, true);
			}
		}
		if (this._TargetObject != null)
		{
			if (newTarget != null)
			{
				if (this._TargetObject._UniqueCode == newTarget._UniqueCode)
				{
					return;
				}
			}
		}
		if (this._TargetObject != null)
		{
			this._PreviousTargetObject = this._TargetObject;
		}
		this._TargetObject = newTarget;
	}

	/// <summary>
	/// Projectiles are traced back to their shooting owner; -1 is returned when a projectile can't
	/// be traced to an actor, when the source is missing, or when it is a dead actor. Otherwise
	/// threat is recorded, combat starts if needed, and the source's unique code is returned.
	/// </summary>
	public virtual int SetThreat(ObjectBase creatureObj, int threatPoint, bool add = true)
	{
		Constants.ObjectType objectType = creatureObj._ObjectType & Constants.ObjectType.Projectile;
		if (objectType != Constants.ObjectType.Undefined)
		{
			Projectile projectile = creatureObj as Projectile;
			if (projectile == null)
			{
				return -1;
			}
			creatureObj = projectile._ShootingOwner;
			if (creatureObj != null)
			{
				objectType = (creatureObj._ObjectType & Constants.ObjectType.Actor);
				if (objectType == Constants.ObjectType.Undefined)
				{
					return -1;
				}
			}
		}
		if (creatureObj == null)
		{
			return -1;
		}
		Actor actor = creatureObj as Actor;
		if (actor != null && actor._IsDie)
		{
			return -1;
		}
		this._ThreatLevelList.SetThreat(creatureObj, threatPoint, add);
		if (!this._IsCombat)
		{
			this.StartCombat(true);
		}
		return creatureObj._UniqueCode;
	}

	protected virtual void UpdateThreatList()
	{
		this._ThreatLevelList.Update();
	}

	/// <summary>
	/// Restarts the timer each call, so calling it again during invincibility extends it from that
	/// moment.
	/// </summary>
	public void SetInvincible(float time)
	{
		this._isInvincible = true;
		this._invincivleTime = time;
		this._currentInvincibleTime = 0f;
	}

	public void OffInvincible()
	{
		this._isInvincible = false;
		this._currentInvincibleTime = 0f;
		this._invincivleTime = 0f;
	}

	public void SetFrameInvincible(bool enable)
	{
		this._isFrameInvincible = enable;
	}

	public void SetSkillInvincible(bool onoff)
	{
		this._isSkillInvincible = onoff;
	}

	public virtual string GetIdleAnimationName()
	{
		return Constants.ActorCommonAniName.idle_001.ToString();
	}

	/// <summary>
	/// Dying only marks slow and damage-over-time buffs finished; ArrangeBuff removes them on a
	/// later complete, active Update.
	/// </summary>
	public virtual void DieProcess()
	{
		this.Arrange();
	}

	public virtual string GetYokeEffectRootName()
	{
		return "Bip001";
	}

	public virtual void SetVisible(bool isVisible)
	{
		this._PartsController.SetVisible(isVisible);
	}

	/// <summary>
	/// Repeating the current state does nothing; otherwise the mesh is rebuilt or destroyed and the
	/// nav agent is enabled or disabled to match.
	/// </summary>
	public virtual void SetActivity(bool isActive)
	{
		if (this._IsActive == isActive)
		{
			return;
		}
		this._IsActive = isActive;
		if (isActive)
		{
			if (this._PartsController != null)
			{
				this._PartsController.SetMeshObject();
			}
		}
		else
		{
			this._PartsController.DestroyMeshObject();
		}
		if (this._NavAgentController != null)
		{
			this._NavAgentController.enabled = isActive;
		}
	}

	public virtual void LockCombat(bool isLockCombat)
	{
		this._isLockCombat = isLockCombat;
	}

	public virtual void SightObservation()
	{
	}

	/// <summary>
	/// The ignore value is clamped to 0..1, so 100 defence with 0.3 ignored gives 70, and an ignore
	/// of 1.5 gives 0.
	/// </summary>
	protected virtual float GetDefValue(DamageEvent damageEvent)
	{
		return this._NormalDef * Mathf.Clamp(1f - damageEvent._IgnoreDefenseValue, 0f, 1f);
	}

	protected virtual float DamageProcess(DamageEvent damageEvt, float damage)
	{
		return damage;
	}

	/// <summary>
	/// Builds the interaction controller once, with a small capsule and three interactions plus the
	/// on/off effect callbacks.
	/// </summary>
	protected override void InitInterectionController()
	{
		if (this._ObjectInterectionController == null)
		{
			this._ObjectInterectionController = ObjectInterectionController.Create(this, new Vector3(0f, 0f, 0f), Vector3.one * 0.06f, ColliderType.Capsule);
			InterectionInfo info = new InterectionInfo(Constants.InterectionType.TalkToQuest, new Action(this.TalkingQuest), false);
			this._ObjectInterectionController.AddInterection(info);
			InterectionInfo info2 = new InterectionInfo(Constants.InterectionType.Touch, new Action(this.Touch), false);
			this._ObjectInterectionController.AddInterection(info2);
			InterectionInfo info3 = new InterectionInfo(Constants.InterectionType.EnterBuilding, new Action(this.EnterBuilding), false);
			this._ObjectInterectionController.AddInterection(info3);
			this._ObjectInterectionController.SetInterection_OnOff_Effect(new Action(this.PlayInterectionOnEffect), new Action(this.PlayInterectionOffEffect));
		}
	}

	protected override void RemovePartsControllerComponent()
	{
		if (this._AnimationController != null)
		{
			this._AnimationController.Reset();
		}
		if (this._AnimationMoving != null)
		{
			this._AnimationMoving.Reset();
		}
		if (this._Shadow != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this._Shadow.gameObject, 0f);
			this._Shadow = null;
		}
	}

	public void SetSuperArmor(bool bSet)
	{
		this._bSuperArmor = bSet;
	}

	public void SetMoveType(Actor.MoveType moveType)
	{
		this._MoveType = moveType;
	}

	/// <summary>
	/// Adds or removes one abnormal through GameUtil.SetMarked, leaving any other abnormal recorded
	/// in the value as it was.
	/// </summary>
	public void SetCurAbnormal(Constants.AbnormalType type, bool set = true)
	{
		this._CurrentAbnormal = (Constants.AbnormalType)GameUtil.SetMarked((int)this._CurrentAbnormal, (int)type, set);
	}

	public void SetCurDotDamage(Constants.DotDamagelType type, bool set = true)
	{
		this._CurrentDotDamage = (Constants.DotDamagelType)GameUtil.SetMarked((int)this._CurrentDotDamage, (int)type, set);
	}

	public void SetCurAbnormalTime(float time)
	{
		this._CurAbnormalTime = time;
	}

	public void SetCurDotDamageTime(float time)
	{
		this._CurDotDamageTime = time;
	}

	/// <summary>
	/// For monsters in field, mode, PVP or boss-raid scenes whose type is listed for caching, runs
	/// a throwaway damage hit, a buff message with code -1 and a point check while _CurCachingType
	/// names this type. The paths above read that value to zero the damage and skip network, sound,
	/// passives and numbers; it is cleared afterwards.
	/// </summary>
	public void CachingFunction()
	{
		if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() || SingletonGameObjectBase<SceneManager>.Instance.IsModeScene() || SingletonGameObjectBase<SceneManager>.Instance.IsPVPScene() || SingletonGameObjectBase<SceneManager>.Instance.IsBossRaid())
		{
			if (this.IsMonster())
			{
				if (SingletonGameObjectBase<AsyncCreateManager>.Instance.IsCachingType(base.GetType()))
				{
					SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType = base.GetType();
					DamageEvent damageEvent = new DamageEvent();
					damageEvent._Owner = this;
					this.TakeDamage(damageEvent, true);
					BuffEvent buffEvent = null;
					buffEvent = new BuffEvent();
					buffEvent._BuffCode = -1;
					buffEvent._Owner = this;
					if (this.IsHero())
					{
						buffEvent._TargetType = BuffTargrtType.MySelf_Enemy;
						List<BuffEvent> list = new List<BuffEvent>();
						list.Add(buffEvent);
						SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(list, null, null);
					}
					else
					{
						this.OnMessage(this, buffEvent);
					}
					base.IsValidPoint(this.transform.forward, this.transform.position, 0.001f, 0.001f, Constants.ForceGroupType.All, 360f, 0.049999997f, Constants.ObjectType.All);
					SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType = null;
				}
				// Runs for every monster in these scenes, not only cached types, and reports 0 for
				// this actor's unique code.
				if (this.IsMonster())
				{
					SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.UpdateAttackDamage(this._UniqueCode, 0);
				}
			}
		}
	}

	/// <summary>
	/// Runs the action at once if the mesh is already built; otherwise it waits in the single slot
	/// for CompletePartsControllerProcess.
	/// </summary>
	public void SetPartsControllerCompletedAction(Action action)
	{
		if (this._PartsController._IsCompleteCreateMesh)
		{
			action();
		}
		else
		{
			this._partsControllerCompletedAction = action;
		}
	}

	protected override void CompletePartsControllerProcess()
	{
		base.CompletePartsControllerProcess();
		this.CachingFunction();
		if (this._partsControllerCompletedAction != null)
		{
			// The slot is cleared before the call so the action can register a new one without it
			// being lost.
			Action partsControllerCompletedAction = this._partsControllerCompletedAction;
			this._partsControllerCompletedAction = null;
			partsControllerCompletedAction();
		}
	}

	/// <summary>
	/// Entering a death state first clears the absolute state and any queued next state, so neither
	/// can replace the death state.
	/// </summary>
	public override void ChangeState(Constants.ObjectState stateKey, bool isProxyState = true, params object[] args)
	{
		if (stateKey == Constants.ObjectState.ActorDie || stateKey == Constants.ObjectState.AutoPlayerDie)
		{
			this._AbsoluteStatKey = Constants.ObjectState.None;
			this._StateMachine.SetNextState(Constants.ObjectState.None, null);
		}
		base.ChangeState(stateKey, isProxyState, args);
	}

	/// <summary>
	/// Marks every slow and damage-over-time buff finished without removing it; removal happens in
	/// ArrangeBuff.
	/// </summary>
	public virtual void Arrange()
	{
		int i = 0;
		int count = this._MyBuffs.Count;
		while (i < count)
		{
			switch ((BuffCodes)this._MyBuffs[i]._BuffCode)
			{
			case BuffCodes.Poison:
			case BuffCodes.Slow:
			case BuffCodes.Bleeding:
			case BuffCodes.Slow_Ice:
			case BuffCodes.Slow_Tree:
			case BuffCodes.Poison2:
			case BuffCodes.FireDot:
				this._MyBuffs[i]._IsFinished = true;
				break;
			}
			i++;
		}
	}

	public void DelComponents()
	{
		AnimationControllerBase[] componentsInChildren = base.GetComponentsInChildren<AnimationControllerBase>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			UnityEngine.Object.Destroy(componentsInChildren[i]);
		}
		AnimationMoving[] componentsInChildren2 = base.GetComponentsInChildren<AnimationMoving>(true);
		for (int j = 0; j < componentsInChildren2.Length; j++)
		{
			UnityEngine.Object.Destroy(componentsInChildren2[j]);
		}
		this._AnimationController = null;
		this._AnimationMoving = null;
	}

	/// <summary>
	/// Uses the root_dummy position shifted by the Bip001 bone's local x and z, keeping the root's
	/// height; if either transform is missing the actor's own position is used.
	/// </summary>
	public Vector3 GetBottomPosition()
	{
		Vector3 result = this.transform.position;
		Transform transform = GameUtil.FindTransformByName(this.transform, "root_dummy");
		Transform transform2 = GameUtil.FindTransformByName(this.transform, "Bip001");
		if (transform != null)
		{
			if (transform2 != null)
			{
				result = transform.position + new Vector3(transform2.localPosition.x, 0f, transform2.localPosition.z);
			}
		}
		return result;
	}

	public bool IsExistOverlapBuff(BuffOverlapKey key)
	{
		for (int i = 0; i < this._MyBuffs.Count; i++)
		{
			if (this._MyBuffs[i]._BuffOverlap != null && this._MyBuffs[i]._BuffOverlap._Key == key)
			{
				return true;
			}
		}
		return false;
	}

	public Buff GetOverlapBuff(BuffOverlapKey key)
	{
		Buff result;
		for (int i = 0; i < this._MyBuffs.Count; i++)
		{
			if (this._MyBuffs[i]._BuffOverlap != null && this._MyBuffs[i]._BuffOverlap._Key == key)
			{
				result = this._MyBuffs[i];
				return result;
			}
		}
		result = null;
		return result;
	}

	/// <summary>
	/// Sums the values of every buff with the key, while the neighbouring lookups stop at the first
	/// match.
	/// </summary>
	public float GetBuffValue(BuffOverlapKey key)
	{
		float num = 0f;
		for (int i = 0; i < this._MyBuffs.Count; i++)
		{
			if (this._MyBuffs[i]._BuffOverlap != null && this._MyBuffs[i]._BuffOverlap._Key == key)
			{
				num += this._MyBuffs[i]._BuffValue;
			}
		}
		return num;
	}

	public int GetBuffOverlapCount(BuffOverlapKey key)
	{
		for (int i = 0; i < this._MyBuffs.Count; i++)
		{
			if (this._MyBuffs[i]._BuffOverlap != null && this._MyBuffs[i]._BuffOverlap._Key == key)
			{
				return this._MyBuffs[i]._BuffOverlap._Count;
			}
		}
		return 0;
	}

	/// <summary>
	/// Reports the max reached when the first matching buff's value meets its overlap maximum, e.g.
	/// value 5 with max 5; with no match it returns false.
	/// </summary>
	public bool IsBuffOverlapMaxCount(BuffOverlapKey key)
	{
		for (int i = 0; i < this._MyBuffs.Count; i++)
		{
			if (this._MyBuffs[i]._BuffOverlap != null && this._MyBuffs[i]._BuffOverlap._Key == key)
			{
				return this._MyBuffs[i]._BuffOverlap._MaxValue <= this._MyBuffs[i]._BuffValue;
			}
		}
		return false;
	}

	/// <summary>
	/// Armor meter that breaks at zero and refills to full after a breaking time, reporting damage,
	/// break and recovery through the callbacks given to Init.
	/// </summary>
	public class Armor
	{
		public delegate void BreakedCallback();

		public delegate void DamagedCallback();

		public delegate void RecoveredCallback();

		private float _max;

		private float _cur;

		private float _breakingTime;

		private float _remainBreakingTime;

		private Actor.Armor.BreakedCallback OnBreakedCallback;

		private Actor.Armor.RecoveredCallback OnRecoveredCallback;

		private Actor.Armor.DamagedCallback OnDamagedCallback;

		public Armor()
		{
		}

		public float Max
		{
			get
			{
				return this._max;
			}
		}

		public float Cur
		{
			get
			{
				return this._cur;
			}
		}

		public float BreakingTime
		{
			get
			{
				return this._breakingTime;
			}
		}

		public void Init(float maxArmor, float armorBreakingTime, Actor.Armor.BreakedCallback breakedCallback, Actor.Armor.RecoveredCallback recoveredCallback, Actor.Armor.DamagedCallback damagedCallback)
		{
			// Init starts the meter full, so cur equals max.
			this._cur = (this._max = maxArmor);
			this._breakingTime = armorBreakingTime;
			this.OnBreakedCallback = breakedCallback;
			this.OnRecoveredCallback = recoveredCallback;
			this.OnDamagedCallback = damagedCallback;
		}

		/// <summary>
		/// Ignores non-positive power, actors without armor and armor already broken. Each hit
		/// calls the damaged callback; the hit that takes armor to zero or below starts the
		/// breaking timer and calls the break callback.
		/// </summary>
		public void Decrease(float armorBreakPower)
		{
			if (armorBreakPower <= 0f)
			{
				return;
			}
			if (this._max <= 0f)
			{
				return;
			}
			if (this._cur <= 0f)
			{
				return;
			}
			if (armorBreakPower == -1f)
			{
				this._cur = 0f;
			}
			else
			{
				this._cur -= armorBreakPower;
			}
			if (this.OnDamagedCallback != null)
			{
				this.OnDamagedCallback();
			}
			if (this._cur <= 0f && this.OnBreakedCallback != null)
			{
				// The timer starts only when a break callback exists; without one, Update refills
				// the armor on its next call.
				this._remainBreakingTime = this._breakingTime;
				this.OnBreakedCallback();
			}
		}

		/// <summary>
		/// Counts the timer down and refills once it has run out: max 100 hit for 130 breaks at
		/// -30, and with a 3-second breaking time it returns to 100 after about 3 seconds of
		/// updates.
		/// </summary>
		public void Update(float deltaSec)
		{
			if (this._remainBreakingTime > 0f)
			{
				this._remainBreakingTime -= deltaSec;
			}
			if (this._max > 0f && this._cur <= 0f && this._remainBreakingTime <= 0f)
			{
				this._cur = this._max;
				this._remainBreakingTime = 0f;
				if (this.OnRecoveredCallback != null)
				{
					this.OnRecoveredCallback();
				}
			}
		}
	}
}
