/*
 * Completes when one spawned monster or NPC is in a chosen object state or, with _IsEqual off, in
 * any other state. A root that is gone or not an Actor is treated as ActorDie. Escort NPCs get
 * extra handling. Reaching the action-complete state runs the success state's follow-up action
 * before completing, and a death counts only once ObjectManager lists the NPC among dead objects.
 */
using UnityEngine;

public class Qualification_SpawnActorState : QualificationBase
{
    public Qualification_SpawnActorState()
    {
    }

    [HideInInspector]
    public bool _IsEqual = true;

    public SpawnObject _TargetObject;
    public Constants.ObjectState _ActorState;

    

    protected override void UpdateChildInEditor()
    {
    }

    protected override void CheckQualification()
    {
        if (_TargetObject == null)
            return;

        Constants.CodeTableCategory category = Constants.Constans.GetCategory(_TargetObject._ObejctCode);

        switch (category)
        {
            case Constants.CodeTableCategory.Monster:
            case Constants.CodeTableCategory.NPC:
                break;
            default: return;
        }

        if (_TargetObject._IsSpawnComplete == false)
            return;

        Actor target = _TargetObject._ObjectRoot as Actor;
        Constants.ObjectState currentState = Constants.ObjectState.None;

        // Destroyed or non-Actor roots read as ActorDie, so a target set to ActorDie completes
        // once its root is gone.
        if (target == null)
        {
            currentState = Constants.ObjectState.ActorDie;
        }
        else
        {
            currentState = target._StateMachine._CurrentKey;
        }

        if (_IsEqual)
        {
            CheckEqualQualification(currentState);
        }
        else
        {
            CheckDifferentQualification(currentState);
        }
    }

    protected void CheckEqualQualification(Constants.ObjectState stateID)
    {
        if (stateID == _ActorState)
        {
            // This block applies only while the root still exists; a destroyed escort NPC skips it
            // and completes straight away.
            if (_TargetObject._ObjectRoot is EscortNpc)
            {
                EscortNpc escortNpc = _TargetObject._ObjectRoot as EscortNpc;

                if (escortNpc != null)
                {
                    if(_ActorState == Constants.ObjectState.ActorActionComplete)
                    {
                        // The follow-up runs only if the current state object is an
                        // EscortActionSuccessState. Complete follows either way, so the follow-up
                        // runs at most once.
                        EscortActionSuccessState escortNpcActionState = escortNpc._StateMachine._CurrentState as EscortActionSuccessState;

                        if (escortNpcActionState != null)
                        {
                            escortNpcActionState.ExcuteAfterAction();
                        }
                    }
                    else if (_ActorState == Constants.ObjectState.ActorDie)
                    {
                        // Returning here leaves the condition open, so the state is checked again
                        // next frame until the die list contains the NPC's unique code.
                        if (SingletonGameObjectBase<ObjectManager>.Instance.IsExistDieObject(escortNpc._UniqueCode) == false)
                            return;
                    }
                }
            }

            Complete();
        }
    }

    protected void CheckDifferentQualification(Constants.ObjectState stateID)
    {
        // Example: _ActorState ActorDie with _IsEqual off completes while the target is spawned
        // and not dead.
        if (stateID != _ActorState)
        {
            Complete();
        }
    }
}
