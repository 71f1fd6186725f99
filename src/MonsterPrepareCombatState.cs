using UnityEngine;

/// <summary>
/// Monster prepare combat state.
/// </summary>
public class MonsterPrepareCombatState : BaseMonsterState
{
	/// <summary>
	/// Initializes a new instance of the <see cref="MonsterPrepareCombatState"/> class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public MonsterPrepareCombatState(MonsterRootBase owner) : base(owner)
	{
	}
	
	/// <summary>
	/// Enter this instance.
	/// </summary>
	public override void Enter()
	{
		// Combat is started before thinking so tactics see the monster in combat.
		_owner.StartCombat(true);
		_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
	}
}
