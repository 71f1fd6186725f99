/*
 * Puts the spawned stage object into the configured ChangeState once it has finished creating,
 * then completes on the following call. A missing spawn object, or a root that is not a
 * StageObjectBase, completes at once.
 */
using UnityEngine;


public class Direction_ChangeStageObjectState : ObjectDirectionBase {

    public Constants.ObjectState ChangeState = Constants.ObjectState.None;

    protected override void DirectionProccess() {
        if(null == _spawnObject ) {
            _IsDirectionComplete = true;
            return;
        }
        StageObjectBase stageObject = _spawnObject._ObjectRoot as StageObjectBase;
        if(null == stageObject ) {
            _IsDirectionComplete = true;
            return;
        }

        if( false == stageObject._IsCompleteCreate ) {
            return;
        }
        switch (_step) {
        case 0 : {
            stageObject.ChangeState(ChangeState, true);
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
