/*
 * Movement controller for actors that sends each move delta through the actor's NavMesh agent and
 * builds actor-specific outside forces.
 */
using UnityEngine;

public class ActorMoveController : ObjectMoveController
{
    protected Actor _actor;

    public override void Init(ObjectBase owner)
    {
        _owner = owner;
        // Init expects an Actor: otherwise this cast yields null and MoveOwner throws on first
        // use.
        _actor = _owner as Actor;

        _selfMove = new ActorSelfMove(_actor);
        _IsStiff = false;
    }

    public override void MoveOwner( Vector3 moveDelta )
    {
        // With no agent, or a disabled one, the delta is dropped and the actor does not move.
        if (_actor._NavAgentController != null && _actor._NavAgentController.enabled )
        {
            _actor._NavAgentController.Move(moveDelta);
        }
    }

    protected override OutsideForce MakeForce(ObjectBase owner, bool isAbsoluteValue, Vector3 forceDirection, float moveLength, float totalTime, int senderID, OutsideForce.MoveType moveType = OutsideForce.MoveType.None, int id = 0)
    {
        return new ActorOutsideForce(_actor, isAbsoluteValue, forceDirection, moveLength, totalTime, senderID, moveType, id);
    }

    protected override void ExecuteMoveDelta()
    {
    }
}
