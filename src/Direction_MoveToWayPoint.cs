/*
 * Sends the spawned actor to TargetWayPoint, setting both its target and spawn position there, and
 * completes on the next call. A missing spawn object, a root that is not an Actor, or an unset
 * waypoint completes immediately.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Direction_MoveToWayPoint : ObjectDirectionBase {

    public WayPoint TargetWayPoint;

    protected override void DirectionProccess() {
        if(null == _spawnObject ) {
            _IsDirectionComplete = true;
            return;
        }
        Actor actor = _spawnObject._ObjectRoot as Actor;
        if(null == actor ) {
            _IsDirectionComplete = true;
            return;
        }

        if(null == TargetWayPoint ) {
            _IsDirectionComplete = true;
            return;
        }
        switch (_step) {
        case 0 : {
                actor._TargetPosition = TargetWayPoint.transform.position;
                actor._SpawnPosition = TargetWayPoint.transform.position;
                actor.ChangeState(Constants.ObjectState.ActorMoveToPosition, true);
            ++_step;
            }
            break;
        default: {
            _IsDirectionComplete = true;
            }
            break;
            }
    }
}
