/*
 * Base for boss cutscenes: Enter and Leave raise and clear the FieldPlayManager boss-direction
 * flag, and processing either ends at once on a null _bossObject or runs the subclass's
 * StepProccess.
 */
using UnityEngine;

public class Direction_StageBossBase : Direction_ZoneBase
{
    public SpawnObject[] _bossObject;

    protected override void Enter()
    {
        base.Enter();

        SingletonGameObjectBase<FieldPlayManager>.Instance.SetBossDirection(true);
    }

    protected override void Leave()
    {
        base.Leave();

        SingletonGameObjectBase<FieldPlayManager>.Instance.SetBossDirection(false);
    }

    protected override void DirectionProccess()
    {
        if (_bossObject == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        StepProccess();
    }

    protected virtual void StepProccess()
    {
    }
}
