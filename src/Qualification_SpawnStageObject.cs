/*
 * Completes on one of four events of a single spawned stage object, chosen by _ObjectState: its
 * spawn, its destroy state, its removal as recorded by ObjectManager, or its opening. Nothing is
 * checked until the target reports spawn complete.
 */
using UnityEngine;

public class Qualification_SpawnStageObject : QualificationBase
{
    public Qualification_SpawnStageObject()
    {
    }

    public SpawnObject _TargetObject;
    /// <summary>
    /// Defaults to Destroy.
    /// </summary>
    public eQUALIFICATION_STATE _ObjectState = eQUALIFICATION_STATE.Destroy;

    protected override void UpdateChildInEditor()
    {
    }

    protected override void CheckQualification()
    {
        if (_TargetObject == null)
            return;

        if (_TargetObject._IsSpawnComplete == false)
        {
            return;
        }

        switch (_ObjectState)
        {
            // Spawn needs nothing beyond the spawn-complete check above.
            case eQUALIFICATION_STATE.Spawn:
                Complete();
                break;
            case eQUALIFICATION_STATE.Destroy:
                CheckDestroy(false);
                break;
            case eQUALIFICATION_STATE.Destroy_delay:
                CheckDestroy(true);
                break;
            case eQUALIFICATION_STATE.Open:
                CheckOpen();
                break;
        }
    }

    private void CheckOpen()
    {
        // Open also accepts the destroy state, so breaking the object counts as opening it. If the
        // root is already gone, Open never completes.
        if ((_TargetObject != null) && (_TargetObject._ObjectRoot != null))
        {
            if (_TargetObject._ObjectRoot._StateMachine._CurrentKey == Constants.ObjectState.StageObjectDestroy ||_TargetObject._ObjectRoot._StateMachine._CurrentKey ==  Constants.ObjectState.StageObjectOpen)
            {
                Complete();
            }
        }
    }

    private void CheckDestroy( bool bDelay )
    {
        if (_TargetObject != null)
        {
            if (_TargetObject._ObjectRoot != null)
            {
                // Delayed mode asks ObjectManager whether the root's unique code is in its die
                // list instead of reading the state machine.
                if( bDelay )
                {
                    // 생성 완료후 객체매니저에서 지워진 상태인가 체크
                    if( SingletonGameObjectBase<ObjectManager>.Instance.IsExistDieObject(_TargetObject._ObjectRoot._UniqueCode ) == true )
                    {
                        Complete();
                    }
                }
                else
                {
                    if( _TargetObject._ObjectRoot._StateMachine._CurrentKey == Constants.ObjectState.StageObjectDestroy )
                    {
                        Complete();
                    }
                }
            }
            else
            {
                // In both destroy modes, a root that is already null counts as destroyed.
                Complete();
            }
        }
    }
}
