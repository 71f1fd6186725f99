/*
 * Completes when its ObjectTrigger fires, or at once when no trigger is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Qualification_Trigger : QualificationBase
{
    public Qualification_Trigger()
    {
    }

    public ObjectTrigger _ObjectTrigger;
    public SpawnObject _TargetObject;

    protected override void CheckQualification()
    {
        if (_ObjectTrigger == null)
        {
            Complete();
            return;
        }

        // _TargetObject is handed to the trigger only if it has no target yet, which limits firing
        // to that object's root.
        if (_TargetObject != null && _ObjectTrigger._targetObject == null)
        {
            _ObjectTrigger._targetObject = _TargetObject;
        }

        if (_ObjectTrigger._IsTriggerOn)
        {
            Complete();
        }
    }
}
