/*
 * Switches the spawned stage object to StageObjectDestroy and completes on the next call. Unlike
 * the open and close gates, it does not wait for creation, and a null spawn object keeps it
 * retrying every frame.
 */
using UnityEngine;


public class Direction_MonsterGateDestroy : ObjectDirectionBase {

    protected override void DirectionProccess() {
        if( null == _spawnObject ) {
            return;
        }
        StageObjectBase stageObject = _spawnObject._ObjectRoot as StageObjectBase;
        if(null == stageObject ) {
            _IsDirectionComplete = true;
            return;
        }

        switch(_step) {
        case 0 : {
            stageObject.ChangeState(Constants.ObjectState.StageObjectDestroy, true);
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
