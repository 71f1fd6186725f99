/*
 * Holds the actor that animation events act on, either passed to Init or found later by matching
 * the stored sequence against each managed actor's unique code.
 */
using System.Collections.Generic;
using UnityEngine;


public class ActorAniEventPlayerBase : MonoBehaviour
{
    protected Actor _owner = null;

    protected int _ownerSeq = 0;

    protected float _runTraceEffectHeight = 0;


    public virtual void Init(Actor owner, int ownerSeq = 0, float traceEffectHeight = 0)
    {
        // A null owner keeps any earlier owner, but the sequence and trace height are still
        // overwritten.
        if(owner != null)
            _owner = owner;
        _ownerSeq = ownerSeq;
        _runTraceEffectHeight = traceEffectHeight;
    }


    protected void SetOwnerByManager()
    {
        List<Actor> actorList = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();

        foreach (Actor actor in actorList)
        {
            // The first matching actor wins; if none matches, the current owner is left unchanged.
            if (actor._UniqueCode == _ownerSeq)
            {
                _owner = actor;
                break;
            }
        }
    }


    public void PlaySound(string evt)
    {
    }

    public void DeleteEffect(string evt)
    {
    }

}
