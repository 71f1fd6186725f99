/*
 * Automatic idle state that stops movement and plays idle_001 on entry, then searches for an enemy
 * on every update.
 */
using UnityEngine;

public class AutoPlayerIdleState : UserPlayerStateBase
{	
	public AutoPlayerIdleState(Player owner)
	: base(owner)
	{
	}

	public override void Enter()
	{		
		_owner._MoveController.Stop();

		_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), false);

	}

	public override void Update()
	{		
		// The assignment replaces the previous target each update, so a search that returns null
		// clears it.
		_owner._TargetObject = GameUtil.SearchEnemy(_owner, _owner._NotifySight, 360f, true);

		if (_owner._TargetObject != null)
		{
			// Switches to AutoPlayerMoveToTarget only once a target has been found.
			_owner.ChangeState(Constants.ObjectState.AutoPlayerMoveToTarget);			
		}	
	}
}
