/*
 * Completes once a spawned monster or NPC enters combat or dies, or once its root is no longer an
 * Actor. Targets of any other category never complete.
 */
using UnityEngine;

public class Qualification_ActorCombat : QualificationBase
{
    public Qualification_ActorCombat()
    {
    }

    public SpawnObject _TargetObject;

    [HideInInspector]
    protected override void CheckQualification()
    {
        if (_TargetObject == null)
            return;

        Constants.CodeTableCategory category = Constants.Constans.GetCategory(_TargetObject._ObejctCode);
        
        switch(category)
        {
            case Constants.CodeTableCategory.Monster:
            case Constants.CodeTableCategory.NPC:
                break;
            default: return;
        }
        

        if (_TargetObject._IsSpawnComplete == false)
            return;

        // A missing root, or one that is not an Actor, is read as the actor being gone, which also
        // counts as done.
        Actor target = _TargetObject._ObjectRoot as Actor;
        if (target == null)
        {
            Complete();
            return;
        }
        else
        {
            if (target._IsCombat || target._IsDie)
            {
                Complete();
                return;
            }
        }
    }
}
