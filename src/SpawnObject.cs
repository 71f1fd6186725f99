using UnityEngine;

/// <summary>
/// One spawn point of a stage: the object (monster, NPC or stage object) with this code appears
/// here, facing the same way, when its spawn group wakes up. _ObjectRoot is the spawned object.
/// </summary>
public class SpawnObject : MonoBehaviour
{
	public int _ObejctCode;

	public ObjectBase _ObjectRoot { get; protected set; }

	public bool _IsSpawnComplete { get; protected set; }

	private bool _isCanceled;

	public void Spawn()
	{
		if (_IsSpawnComplete || _isCanceled)
		{
			return;
		}
		_ObjectRoot = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, _ObejctCode, transform.position, transform.rotation);
		_IsSpawnComplete = _ObjectRoot != null;
	}

	/// <summary>
	/// Cancels a spawn that has not happened yet (the zone ended first).
	/// </summary>
	public void DirectDestroySpawn()
	{
		_isCanceled = true;
	}
}
