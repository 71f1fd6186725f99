using System;
using System.Collections.Generic;

/// <summary>
/// A passive effect of a hero (from equipment options, costumes, pets, blessings and the class
/// itself). It is made of a condition (when it applies) and an action (what it gives). Value
/// passives are summed by GetPassiveValue where the hero computes its damage and defence; stat
/// passives add to the hero's status while active; passives with an on-hit condition run when
/// ConditionExecution is called with a matching condition.
/// </summary>
public class Passive
{
	public enum ActionType
	{
		None = 0,
		/// <summary>Percent more normal attack.</summary>
		NormalAtk,
		/// <summary>Percent more defence.</summary>
		NormalDef,
		/// <summary>Added critical chance.</summary>
		CriProb,
		/// <summary>Added critical damage ratio.</summary>
		CriAtk,
		/// <summary>Percent more skill attack.</summary>
		SkillAtk,
		/// <summary>Percent less damage from traps.</summary>
		TrapDamage,
		/// <summary>Chances to put an ailment on the target of a hit (PoisonProb to TransferHpProb stay together).</summary>
		PoisonProb,
		BleedingProb,
		SlowProb,
		StunProb,
		TransferHpProb,
		/// <summary>Damage added to hits on certain targets.</summary>
		AddDamage,
		/// <summary>A status bonus while active.</summary>
		Stat,
	}

	public enum ConditionType
	{
		None = 0,
		Always,
		PlayVillage,
		PlayField,
		AfterNormalAtk,
		AfterCriticalAtk,
		EnemyPlayer,
		EnemyEliteMonster,
		/// <summary>Targets of a table category (monster kinds ...).</summary>
		CategoryCode,
		/// <summary>One target object code.</summary>
		TargetCode,
	}

	public class AbnormalProbInfo
	{
		public float _AbnormalProb;

		public ActionType _AbnormalProbType;
	}

	public class SortDescendingProb : IComparer<AbnormalProbInfo>
	{
		public int Compare(AbnormalProbInfo x, AbnormalProbInfo y)
		{
			return y._AbnormalProb.CompareTo(x._AbnormalProb);
		}
	}

	public class SortAscendingType : IComparer<AbnormalProbInfo>
	{
		public int Compare(AbnormalProbInfo x, AbnormalProbInfo y)
		{
			return ((int)x._AbnormalProbType).CompareTo((int)y._AbnormalProbType);
		}
	}

	/// <summary>
	/// When a passive applies: its type and, for the target conditions, the code to match.
	/// </summary>
	public class Condition
	{
		public ConditionType _Type { get; private set; }

		public int _Value { get; private set; }

		public Condition(ConditionType type, int value)
		{
			_Type = type;
			_Value = value;
		}

		public bool IsValidCondition(ObjectBase target, object arg)
		{
			switch (_Type)
			{
			case ConditionType.TargetCode:
				return target != null && target._ObjectCode == _Value;
			case ConditionType.CategoryCode:
				return target != null && (int)Constants.Constans.GetCategory(target._ObjectCode) == _Value;
			case ConditionType.EnemyPlayer:
				return target != null && target.IsPlayer();
			case ConditionType.EnemyEliteMonster:
				Actor actor = target as Actor;
				return actor != null && actor.IsMonster() && (GameUtil.IsMarked((int)actor._ExistType, (int)Constants.ActorExistType.Elite) || GameUtil.IsMarked((int)actor._ExistType, (int)Constants.ActorExistType.Boss));
			}
			return true;
		}
	}

	/// <summary>
	/// What a passive gives: its type and value.
	/// </summary>
	public class PassiveAction
	{
		public ActionType _Type { get; private set; }

		public float _Value { get; private set; }

		public PassiveAction(ActionType type, float value)
		{
			_Type = type;
			_Value = value;
		}
	}

	/// <summary>
	/// Adds the value, as a percent of the hit's attack, to a hit on a matching target.
	/// </summary>
	public class AddDamageAction : PassiveAction
	{
		public AddDamageAction(float value) : base(ActionType.AddDamage, value)
		{
		}

		public void Active(Player owner, DamageEvent damageEvent)
		{
			if (damageEvent == null)
			{
				return;
			}
			float ratio = 1f + _Value * 0.01f;
			damageEvent._NormalAtkMin *= ratio;
			damageEvent._NormalAtkMax *= ratio;
			damageEvent._BuffValue *= ratio;
		}
	}

	protected Player _owner;

	/// <summary>
	/// The status a stat passive adds to, and how much of it is in place.
	/// </summary>
	private ObjectStatusType _statusType = ObjectStatusType.None;

	private Constants.ObjectStatType _statType = Constants.ObjectStatType.None;

	private float _appliedValue;

	public int _Code { get; protected set; }

	public int _ID { get; protected set; }

	public bool _IsActive { get; protected set; }

	public Condition _Condition { get; protected set; }

	public PassiveAction _Action { get; protected set; }

	protected Passive(Player owner, int code, int id)
	{
		_owner = owner;
		_Code = code;
		_ID = id;
		_IsActive = true;
	}

	/// <summary>
	/// A passive from its table row: action type and condition (with its value) from the row,
	/// the amount as given. Null for a code the table does not have.
	/// </summary>
	public static Passive MakePassive(Player owner, int code, float value, int id)
	{
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		if (owner == null || !table.HasCode(code))
		{
			return null;
		}
		ActionType actionType = (ActionType)Convert.ToInt32(table.GetData(code, "action_type"));
		ConditionType conditionType = (ConditionType)Convert.ToInt32(table.GetData(code, "condition_type"));
		int conditionValue = Convert.ToInt32(table.GetData(code, "condition_value"));
		Passive passive = new Passive(owner, code, id);
		passive._Condition = new Condition(conditionType, conditionValue);
		passive._Action = (actionType == ActionType.AddDamage) ? new AddDamageAction(value) : new PassiveAction(actionType, value);
		return passive;
	}

	/// <summary>
	/// An item option that sets off an active skill now and then (an invoke passive).
	/// </summary>
	public static Passive MakeInvokeItemActiveSkill(Player owner, int code, int id)
	{
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		if (owner == null || !table.HasCode(code))
		{
			return null;
		}
		AutoInvoke.ProcessType processType = (AutoInvoke.ProcessType)Convert.ToInt32(table.GetData(code, "process_type"));
		return new AutoInvoke.InvokePassive(owner, code, id, processType);
	}

	/// <summary>
	/// A blessing: a status bonus (percent unless constant) for as long as the passive is active.
	/// </summary>
	public static Passive MakeStatPassive(Player owner, BuffCodes buffCode, BuffValueType valueType, float value, int id)
	{
		Passive passive = new Passive(owner, (int)buffCode, id);
		passive._Condition = new Condition(ConditionType.Always, 0);
		passive._Action = new PassiveAction(ActionType.Stat, value);
		bool isPercent = valueType == BuffValueType.Percent;
		switch (buffCode)
		{
		case BuffCodes.Maxhp_Up:
			passive._statusType = isPercent ? ObjectStatusType.AddPerHp : ObjectStatusType.AddConstHp;
			break;
		case BuffCodes.MaxMp_Up:
			passive._statusType = isPercent ? ObjectStatusType.AddPerMp : ObjectStatusType.AddConstMp;
			break;
		case BuffCodes.Attack_Up:
			passive._statusType = isPercent ? ObjectStatusType.AddPerAtk : ObjectStatusType.AddConstAtk;
			break;
		case BuffCodes.Defense_Up:
			passive._statusType = isPercent ? ObjectStatusType.AddPerDef : ObjectStatusType.AddConstDef;
			break;
		case BuffCodes.Critical_Up:
			passive._statusType = ObjectStatusType.AddConstCriProbability;
			break;
		case BuffCodes.CriticalAtk_Up:
			passive._statusType = ObjectStatusType.CriAtk;
			break;
		case BuffCodes.SkillAttack_Up:
			passive._statusType = isPercent ? ObjectStatusType.AddPerSkillAtk : ObjectStatusType.AddConstSkillAtk;
			break;
		case BuffCodes.AttackSpeed_Up:
			passive._statusType = ObjectStatusType.AddPerAtkSpeed;
			break;
		case BuffCodes.MovementSpeed_Up:
			passive._statusType = isPercent ? ObjectStatusType.AddPerRunSpeed : ObjectStatusType.AddConstRunSpeed;
			break;
		case BuffCodes.AngerTime_Up:
			passive._statusType = ObjectStatusType.AddFeverTime;
			break;
		case BuffCodes.GoldReward_Up:
			passive._statusType = ObjectStatusType.DungeonGoldReward;
			break;
		case BuffCodes.ExpReward_Up:
			passive._statusType = ObjectStatusType.DungeonExpReward;
			break;
		case BuffCodes.ExpReward_Up_Fishing:
			passive._statType = Constants.ObjectStatType.ExpRewardBonus_Fishing;
			break;
		}
		passive.ApplyStat();
		return passive;
	}

	private void ApplyStat()
	{
		if (_owner == null || _Action == null || _appliedValue != 0f)
		{
			return;
		}
		_appliedValue = _Action._Value;
		if (_statusType != ObjectStatusType.None && _owner._StatusRenewal != null)
		{
			_owner._StatusRenewal.AddStatus(_statusType, _appliedValue);
		}
		else if (_statType != Constants.ObjectStatType.None)
		{
			_owner._Status.SetStatus(_statType, _appliedValue, Constants.ObjectStatValueType.Constant, true);
		}
	}

	private void RemoveStat()
	{
		if (_owner == null || _appliedValue == 0f)
		{
			return;
		}
		if (_statusType != ObjectStatusType.None && _owner._StatusRenewal != null)
		{
			_owner._StatusRenewal.AddStatus(_statusType, -_appliedValue);
		}
		else if (_statType != Constants.ObjectStatType.None)
		{
			_owner._Status.SetStatus(_statType, -_appliedValue, Constants.ObjectStatValueType.Constant, true);
		}
		_appliedValue = 0f;
	}

	/// <summary>
	/// The sum of the owner's active passives of this action under this condition.
	/// </summary>
	public static float GetPassiveValue(Player owner, ActionType actionType, ConditionType conditionType)
	{
		float result = 0f;
		if (owner == null || owner._MyPassives == null)
		{
			return result;
		}
		for (int i = 0; i < owner._MyPassives.Count; i++)
		{
			Passive passive = owner._MyPassives[i];
			if (passive == null || !passive._IsActive || passive._Action == null || passive._Condition == null)
			{
				continue;
			}
			if (passive._Action._Type == actionType && passive._Condition._Type == conditionType)
			{
				result += passive._Action._Value;
			}
		}
		return result;
	}

	/// <summary>
	/// Runs the passive if the condition is its own and holds for target; true when it ran.
	/// </summary>
	public virtual bool ConditionExecution(ConditionType conditionType, ObjectBase target, params object[] args)
	{
		if (!_IsActive || _Condition == null || _Condition._Type != conditionType)
		{
			return false;
		}
		return _Condition.IsValidCondition(target, (args != null && args.Length > 0) ? args[0] : null);
	}

	public virtual void ManualUpdate()
	{
	}

	public virtual void DeActive()
	{
		RemoveStat();
		_IsActive = false;
	}
}
