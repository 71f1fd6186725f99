using UnityEngine;

/// <summary>
/// Base of the scenes that belong to a zone (boss entrances, props): the zone starts them with
/// Init when it wakes up; they then wait for their qualification and run.
/// </summary>
public class Direction_ZoneBase : DirectionBase
{
	public void Init()
	{
		_step = 0;
		AddStageCommandController();
		InitQualification();
	}

	protected override void Enter()
	{
		base.Enter();
		_step = 0;
	}

	protected override void Leave()
	{
		base.Leave();
	}

	protected override void DirectionProccess()
	{
		_IsDirectionComplete = true;
	}
}
