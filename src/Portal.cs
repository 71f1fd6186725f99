using UnityEngine;

/// <summary>
/// The village's portal to the stages: the hero stands before it on coming back from a stage
/// (VillageManager.SetPotalPosition). It has no resident NPC and no actions of its own; while
/// active it plays its idle motions (PortalActiveState).
/// </summary>
public class Portal : BuildingBase
{
	protected override void InitNpcController()
	{
	}

	public override void InitStateMachine()
	{
		_StateMachine.AddState(Constants.ObjectState.BuildingActive, new PortalActiveState(this));
		ChangeState(Constants.ObjectState.BuildingActive);
	}
}
