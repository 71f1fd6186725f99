/*
 * Completes when enough spawned monsters and NPCs in one spawn group are in a chosen object state,
 * or few enough when _IsHigher is false. Each check counts matching members, treating a spawned
 * member whose root is gone or not an Actor as ActorDie, and compares that count with _Count. In
 * the editor, _IsAll recomputes _Count as the number of monster and NPC spawn objects under the
 * group.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Qualification_ActorStateCountInSpawnGroup : QualificationBase
{
    [HideInInspector]
    public bool _IsHigher = true;
    public bool _IsAll = true;
    public SpawnGroupController _TargetGroup;
    public Constants.ObjectState _ActorState;
    public int _Count = 0;

    public Qualification_ActorStateCountInSpawnGroup()
    {
    }

    /// <summary>
    /// Edit-time only: with _IsAll on, _Count becomes the group's total of monster and NPC spawn
    /// objects, so a higher-or-equal check needs every one of them in the state.
    /// </summary>
    protected override void UpdateChildInEditor()
    {
        if (Application.isPlaying == false)
        {
            if (_IsAll)
            {
                int fixedCount = 0;
                if (_TargetGroup == null)
                    return;

                SpawnObject[] targetChildren = _TargetGroup.GetComponentsInChildren<SpawnObject>();

                for (int i = 0; i < targetChildren.Length; i++)
                {
                    Constants.CodeTableCategory category = Constants.Constans.GetCategory(targetChildren[i]._ObejctCode);

                    switch (category)
                    {
                        case Constants.CodeTableCategory.Monster:
                        case Constants.CodeTableCategory.NPC:
                            fixedCount++;
                            break;
                        default:
                            break;
                    }
                }

                _Count = fixedCount;
            }
        }
    }

    protected override void CheckQualification()
    {
        int count = 0;
        // Runtime counts use _SpawnObjectList, while the edit-time total uses child components.
        for (int i = 0; i < _TargetGroup._SpawnObjectList.Length; i++)
        {
            Constants.CodeTableCategory category = Constants.Constans.GetCategory(_TargetGroup._SpawnObjectList[i]._ObejctCode);

            switch (category)
            {
                case Constants.CodeTableCategory.Monster:
                case Constants.CodeTableCategory.NPC:
                    break;
                default: continue;
            }

            // Members that have not spawned yet are skipped and never count toward the state.
            if (_TargetGroup._SpawnObjectList[i]._IsSpawnComplete == false)
                continue;

            Actor target = _TargetGroup._SpawnObjectList[i]._ObjectRoot as Actor;
            Constants.ObjectState currentState = Constants.ObjectState.None;

            // With _ActorState set to ActorDie, destroyed members count as dead.
            if (target == null)
            {
                currentState = Constants.ObjectState.ActorDie;
            }
            else
            {
                currentState = target._StateMachine._CurrentKey;
            }

            if (currentState == _ActorState)
            {
                count++;
            }
        }

        // Example: _Count 3 with _IsHigher on completes once 3 members match. With _IsHigher off
        // it completes while 3 or fewer match, which includes the time before any member has
        // spawned, when the count is 0.
        if (_IsHigher)
        {
            if (count >= _Count)
            {
                Complete();
            }
        }
        else
        {
            if (count <= _Count)
            {
                Complete();
            }
        }
    }

}
