/*
 * Briefly raises a monster's notify sight so it can enter combat preparation, then restores the
 * saved value within the same call. Init registers the object, stores the monster and the sight
 * value, and starts qualification.
 */
using UnityEngine;

public class Direction_IncreaseSight : DirectionBase {

    protected MonsterRootBase _monster;
    protected float _increaseSight;
    protected float _oriSight;

    public void Init(MonsterRootBase monster, float sight) {
        AddStageCommandController();
        _monster = monster;
        _increaseSight = sight;
        InitQualification();
    }

    protected override void DirectionProccess() {
        if( null == _monster ) {
            _IsDirectionComplete = true;
            return;
        }
        if( false == _monster._IsCompleteCreate ) {
            return;
        }

        switch ( _step ) {
        case 0 : {
            _oriSight = _monster._Status.GetStatus(Constants.ObjectStatType.NotifySight, Constants.ObjectStatValueType.Original);
                // This read overwrites the previous one, so the value restored later is the one
                // from _StatusRenewal.
                _oriSight = _monster._StatusRenewal.GetStatus(ObjectStatusType.NotifySight);

            _monster._Status.SetStatus(Constants.ObjectStatType.NotifySight, _increaseSight, Constants.ObjectStatValueType.Original);
                _monster._StatusRenewal.SetStatus(ObjectStatusType.NotifySight, _increaseSight);

            // The state change is issued while the raised sight is in place; both stat stores are
            // then reset to the saved value.
            if( _monster._IsAbleCombat ) {
                _monster.ChangeState(Constants.ObjectState.ActorPrepareCombat, true);
            }

            _monster._Status.SetStatus(Constants.ObjectStatType.NotifySight, _oriSight, Constants.ObjectStatValueType.Original);
                _monster._StatusRenewal.SetStatus(ObjectStatusType.NotifySight, _oriSight);

            ++_step;
            }
            break;
        default : {
            _IsDirectionComplete = true;
            }
            break;
        }
    }
}
