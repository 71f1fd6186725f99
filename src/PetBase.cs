using System;
using UnityEngine;

/// <summary>
/// Base of the pets a hero summons into battle. A pet appears at its summoner, uses its active
/// skill once and leaves again (the pet's states: start, active, end).
/// </summary>
public abstract class PetBase : ObjectBase
{
	/// <summary>
	/// The actor that summoned the pet; damage the pet deals counts as the summoner's.
	/// </summary>
	public Actor _Summoner { get; set; }

	protected override void Awake()
	{
		base.Awake();
		_ObjectType = Constants.ObjectType.Actor;
	}

	public override bool IsPet()
	{
		return true;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
	}

	public override int GetEffectPathKey(string effectName)
	{
		return base.GetEffectPathKey(effectName);
	}

	/// <summary>
	/// The pet's active skill of the given slot, from the pet's table row (0 for none).
	/// </summary>
	public int GetPetActiveSkillCode(Constants.enumPetActiveSkillType skillType)
	{
		string column = (skillType == Constants.enumPetActiveSkillType.Active_1) ? "active1_code" : "active2_code";
		return Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, column));
	}

	public override void Spawn()
	{
		SetSpawnPosition();
		base.Spawn();
	}

	/// <summary>
	/// Places the pet where it appears.
	/// </summary>
	protected virtual void SetSpawnPosition()
	{
	}
}
