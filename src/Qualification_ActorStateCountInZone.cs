/*
 * Completes based on how many spawned monsters and NPCs across every spawn group of a zone are in
 * a chosen object state: when that number reaches _Count, or, with _IsHigher false, while it stays
 * at or under _Count. Spawn objects with code 400 are counted whatever their category. The latest
 * count is kept in _currentCount, so GetQualificationInfo can show progress as current/target. In
 * the editor, _IsAll sets _Count to the zone's total of eligible spawn objects.
 */
using UnityEngine;
using System.Text;

[ExecuteInEditMode]
public class Qualification_ActorStateCountInZone : QualificationBase
{
    [HideInInspector]
    public bool _IsHigher = true;
    public bool _IsAll = true;
    public ZoneController _TargetZone;
    public Constants.ObjectState _ActorState;
    public int _Count = 0;

    /// <summary>
    /// Reset at the start of every check and left at 0 when no zone is set.
    /// </summary>
    private int _currentCount;

    public Qualification_ActorStateCountInZone()
    {
    }

    /// <summary>
    /// Edit-time totals walk the child components of the zone and its groups. Runtime checks use
    /// _SpawnObjectGroupList and each group's _SpawnObjectList instead.
    /// </summary>
    protected override void UpdateChildInEditor()
    {
        if (Application.isPlaying == false)
        {
            if (_IsAll)
            {
                int fixedCount = 0;
                if (_TargetZone == null)
                    return;

                SpawnGroupController[] spawnGroup = _TargetZone.GetComponentsInChildren<SpawnGroupController>();
                for (int i = 0; i < spawnGroup.Length; i++)
                {
                    SpawnObject[] spawnList = spawnGroup[i].GetComponentsInChildren<SpawnObject>();
                    for (int k = 0; k < spawnList.Length; k++)
                    {
                        // Code 400 is counted directly, before any category lookup.
                        if (spawnList[k]._ObejctCode == 400)
                        {
                            fixedCount++;
                        }
                        else
                        {

                            Constants.CodeTableCategory category = Constants.Constans.GetCategory(spawnList[k]._ObejctCode);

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
                    }
                }

                _Count = fixedCount;
            }
        }
    }

    protected override void CheckQualification()
    {
        _currentCount = 0;
        if (_TargetZone == null)
            return;

        SpawnGroupController[] spawnGroup = _TargetZone._SpawnObjectGroupList;
        for (int i = 0; i < spawnGroup.Length; i++)
        {
            SpawnObject[] spawnList = spawnGroup[i]._SpawnObjectList;
            for (int k = 0; k < spawnList.Length; k++)
            {
                // Code 400 skips the category filter; all other codes must be monsters or NPCs to
                // be counted.
                if (spawnList[k]._ObejctCode == 400)
                {

                }
                else
                {
                    Constants.CodeTableCategory category = Constants.Constans.GetCategory(spawnList[k]._ObejctCode);

                    switch (category)
                    {
                        case Constants.CodeTableCategory.Monster:
                        case Constants.CodeTableCategory.NPC:
                            break;
                        default: continue;
                    }
                }

                // Eligible objects that have not spawned are skipped, so they add nothing to the
                // count.
                if (spawnList[k]._IsSpawnComplete == false)
                    continue;

                Actor target = spawnList[k]._ObjectRoot as Actor;
                Constants.ObjectState currentState = Constants.ObjectState.None;

                // A spawned object whose root is gone or not an Actor is read as ActorDie.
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
                    _currentCount++;
                }
            }
        }
    
        // Example: _Count 5 with _IsHigher on completes when 5 or more match. With _IsHigher off,
        // 2 matches against a target of 5 already completes.
        if (_IsHigher)
        {
            if (_currentCount >= _Count)
            {
                Complete();
            }
        }
        else
        {
            if (_currentCount <= _Count)
            {
                Complete();
            }
        }
    }

    /// <summary>
    /// Gives the component's ToString text followed by the current and target counts, for example "
    /// : 2/5" after the name. The current part reflects the last check.
    /// </summary>
    public override string GetQualificationInfo()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(this.ToString());
        builder.Append(" : ");
        builder.Append(_currentCount.ToString());        
        builder.Append("/");
        builder.Append(_Count.ToString());
        
        return builder.ToString();
    }
}
