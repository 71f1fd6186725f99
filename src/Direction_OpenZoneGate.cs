using UnityEngine;


/// <summary>
/// Switches the spawned stage object to StageObjectOpen once it has finished creating, then
/// completes on the next call. A missing spawn object, or a root that is not a StageObjectBase,
/// completes immediately.
/// </summary>
public class Direction_OpenZoneGate : ObjectDirectionBase {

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
        switch(_step) {
        case 0 : {
            stageObject.ChangeState(Constants.ObjectState.StageObjectOpen, true);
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
