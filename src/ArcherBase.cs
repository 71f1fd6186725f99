using UnityEngine;

/// <summary>
/// The archer hero class: carries an arrow model on its right hand besides the bow.
/// </summary>
public class ArcherBase : Player
{
	/// <summary>
	/// A class actor is the user's hero unless the character that loads it marks it otherwise.
	/// </summary>
	protected override void SetTypes()
	{
		base.SetTypes();
		_ExistType = Constants.ActorExistType.Player;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();
		UserClassAttackState.InitStateMachine(this);
	}


	/// <summary>
	/// Path key of the arrow model the parts controller attaches: the bow arrow bundle its PrepareAssets queues.
	/// </summary>
	public static int _ArrowPathKey = 200963;

	public GameObject _AttachedArrow;
}
