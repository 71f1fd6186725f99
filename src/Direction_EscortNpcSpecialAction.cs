/*
 * Makes an escort NPC perform a special action. Enter resolves the target root as an EscortNpc and
 * completes early if it or its _SpecialInfo is missing. DirectionProccess then waits for creation
 * and, in a single call, sets up the action, changes state and completes.
 */
using UnityEngine;


public class Direction_EscortNpcSpecialAction : Direction_NpcActionBase {

    public SpawnObject _TargetNpc;
    public WayPoint _ActionPlayPoint;
    public float _ActionTime;
    public Constants.ObjectState _ChangeState = Constants.ObjectState.ActorSpecialAction;
    public Constants.AfterActionState _AfterAction = Constants.AfterActionState.Hold;

    private EscortNpc _EscortNpc;

    /// <summary>
    /// Stays at Vector3.zero when no _ActionPlayPoint is assigned.
    /// </summary>
    private Vector3 _movePosition = Vector3.zero;

    protected override void Enter() {
        if(null == _TargetNpc || null == _TargetNpc._ObjectRoot ) {
            DirectionComplete();
            return;
        }

        _EscortNpc = _TargetNpc._ObjectRoot as EscortNpc;
        if(null == _EscortNpc || null == _EscortNpc._SpecialInfo ) {
            DirectionComplete();
            return;
        }

        if( null != _ActionPlayPoint ) {
            _movePosition = _ActionPlayPoint.transform.position;
        }
    }

    protected override void DirectionProccess() {
        // A null here means Enter has already completed the direction.
        if(null == _EscortNpc ) {
            return;
        }
        if( false == _EscortNpc._IsCompleteCreate ) {
            return;
        }

            _EscortNpc._SpecialInfo.Setup(_AfterAction, _movePosition, _ActionTime);
            _EscortNpc.ChangeState(_ChangeState, true);
            DirectionComplete();
        }

    private void DirectionComplete() {
        _IsDirectionComplete = true;
    }
}
