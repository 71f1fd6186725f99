using UnityEngine;

/// <summary>
/// Base of the one-shot stage scenes that act on one spawned object (open or close a gate, walk
/// an NPC to a way point ...). The scene signs up with the stage command controller when it
/// starts and waits for its qualification before it runs.
/// </summary>
public class ObjectDirectionBase : DirectionBase
{
	public SpawnObject _spawnObject;

	protected virtual void Start()
	{
		AddStageCommandController();
		InitQualification();
	}
}
