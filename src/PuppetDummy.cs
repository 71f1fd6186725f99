/*
 * A player variant driven by a puppet state handler, with only idle and run states registered
 * here. Its navigation agent ignores obstacle avoidance and may walk on a wide set of areas, and
 * its capsule collider is switched off. A fixed prefab is loaded and attached as its mesh. Update
 * ticks the state machine only after creation has finished and while the object is active.
 */
using UnityEngine;
using MsgPack.Serialization;

public class PuppetDummy : Player
{
	PuppetStateHandler _stateHandler = new PuppetStateHandler();
	public PuppetStateHandler _StateHandler { get { return _stateHandler; } }

	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Player;
		_ExistType |= Constants.ActorExistType.Puppet;

		base.SetTypes();
	}

	public override void InitStateMachine()
	{
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new PuppetPlayerIdleState(_stateHandler));
		_StateMachine.AddState(Constants.ObjectState.ActorRun, new PuppetPlayerRunState(_stateHandler));

		ChangeState(Constants.ObjectState.ActorIdle);
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		_NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		// int.MaxValue sets bits 0 through 30, so the agent may cross every one of those
		// navigation areas.
		_NavAgentController.walkableMask = int.MaxValue;
		// Disabling the capsule keeps this puppet from colliding physically.
		GetComponent<CapsuleCollider>().enabled = false;
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();
	}

	public override void InitMeshObjectComponent()
	{
		GameObject meshObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250000) as GameObject;
		// Assigning parent keeps the prefab's world position rather than its local offset.
		meshObject.transform.parent = this.transform;
	}

	protected override void Update()
	{
		// Nothing runs until creation has completed and the object is active.
		if (_IsCompleteCreate == false || _IsActive == false)
			return;

		if (_StateMachine != null)
			_StateMachine.Update();
	}
	public override PuppetStateHandler GetStateHandler()
	{
		return _stateHandler;
	}


}
