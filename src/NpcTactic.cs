using System;
using UnityEngine;

/// <summary>
/// One entry of a monster's tactic list (set up on a TacticSet prefab): the state to go to, its
/// weight in the random pick, and the condition under which it may be picked. A negative weight
/// makes the tactic win at once whenever its condition holds.
/// </summary>
[Serializable]
public class NpcTactic
{
	public enum ConditionType
	{
		/// <summary>Always possible.</summary>
		Always,
		/// <summary>The current target is within the condition value.</summary>
		TargetInRange,
		/// <summary>The current target is farther than the condition value.</summary>
		TargetOutOfRange,
		/// <summary>The monster's HP is at or below the condition value as a share of its max HP.</summary>
		HpBelow,
	}

	public Constants.ObjectState _Action = Constants.ObjectState.ActorChase;

	public int _Weight = 1;

	public ConditionType _Condition = ConditionType.Always;

	public float _ConditionValue;

	/// <summary>
	/// Seconds before the tactic may be picked again.
	/// </summary>
	public float _CoolTime;

	[NonSerialized]
	public object[] _ActionValue = new object[0];

	[NonSerialized]
	private NpcRootBase _owner;

	[NonSerialized]
	private float _lastConfirmTime = float.MinValue;

	public ObjectBase _SelectedTarget { get; private set; }

	public void Init(NpcRootBase owner)
	{
		_owner = owner;
		_SelectedTarget = null;
		_lastConfirmTime = float.MinValue;
	}

	/// <summary>
	/// Whether the tactic may be picked now; the target it would act on is kept in _SelectedTarget.
	/// </summary>
	public bool IsConfirmAction()
	{
		if (_owner == null)
		{
			return false;
		}
		if (_CoolTime > 0f && Time.time - _lastConfirmTime < _CoolTime)
		{
			return false;
		}
		// The current target, else the enemy with the most threat (whom the monster then targets).
		ObjectBase target = _owner._TargetObject;
		if (target == null)
		{
			target = _owner._ThreatLevelList.GetTopThreat();
		}
		_SelectedTarget = target;
		bool isConfirmed = false;
		switch (_Condition)
		{
		case ConditionType.Always:
			isConfirmed = true;
			break;
		case ConditionType.TargetInRange:
			isConfirmed = target != null && !target._IsDie && GetDistance(target) <= _ConditionValue;
			break;
		case ConditionType.TargetOutOfRange:
			isConfirmed = target != null && !target._IsDie && GetDistance(target) > _ConditionValue;
			break;
		case ConditionType.HpBelow:
			isConfirmed = _owner._MaxHp > 0f && _owner._CurrentHp / _owner._MaxHp <= _ConditionValue;
			break;
		}
		if (isConfirmed)
		{
			_lastConfirmTime = Time.time;
		}
		return isConfirmed;
	}

	private float GetDistance(ObjectBase target)
	{
		Vector3 offset = target.transform.position - _owner.transform.position;
		offset.y = 0f;
		return offset.magnitude;
	}
}
