using UnityEngine;

/// <summary>
/// A group of spawn points of a zone that appear together: when the zone wakes up, the group
/// waits for its own qualification (if it has one) and then spawns every point.
/// </summary>
public class SpawnGroupController : MonoBehaviour
{
	public ZoneController _Zone { get; protected set; }

	public SpawnObject[] _SpawnObjectList { get; protected set; }

	public bool _IsWakeUp { get; protected set; }

	public void Init(ZoneController zone)
	{
		_Zone = zone;
		_SpawnObjectList = GetComponentsInChildren<SpawnObject>(true);
		_IsWakeUp = false;
	}

	/// <summary>
	/// Starts waiting for the group's qualification; a group without one spawns at once.
	/// </summary>
	public void InitWakeUpQualification()
	{
		QualificationController controller = GetComponent<QualificationController>();
		if (controller != null)
		{
			controller.Init(WakeUp);
		}
		else
		{
			WakeUp();
		}
	}

	private void WakeUp()
	{
		if (_IsWakeUp)
		{
			return;
		}
		_IsWakeUp = true;
		if (_SpawnObjectList == null)
		{
			_SpawnObjectList = GetComponentsInChildren<SpawnObject>(true);
		}
		for (int i = 0; i < _SpawnObjectList.Length; i++)
		{
			_SpawnObjectList[i].Spawn();
		}
	}
}
