using UnityEngine;

/// <summary>
/// The arrow under the hero that points to the gate of the current zone; it turns to the next
/// unused gate when a zone is cleared, and hides while there is none.
/// </summary>
public class ZoneGateNavigator : MonoBehaviour
{
	private Transform _owner;

	public ZoneBlockTrigger _Target { get; private set; }

	public static ZoneGateNavigator Create(Transform owner)
	{
		if (owner == null)
		{
			return null;
		}
		GameObject navigatorObject = new GameObject("ZoneGateNavigator");
		navigatorObject.transform.parent = owner;
		navigatorObject.transform.localPosition = Vector3.zero;
		ZoneGateNavigator navigator = navigatorObject.AddComponent<ZoneGateNavigator>();
		navigator._owner = owner;
		return navigator;
	}

	public void Setup()
	{
		SetNextTarget();
	}

	public void SetNextTarget()
	{
		ZoneController zone = SingletonGameObjectBase<FieldPlayManager>.Instance.GetCurrentZoneController();
		_Target = (zone != null) ? zone.GetNextBlockTrigger() : null;
		gameObject.SetActive(_Target != null);
	}

	private void LateUpdate()
	{
		if (_Target == null || _Target._IsUsed)
		{
			return;
		}
		Vector3 direction = _Target.transform.position - transform.position;
		direction.y = 0f;
		if (direction.sqrMagnitude > 0f)
		{
			transform.forward = direction.normalized;
		}
	}

	public void Destroy()
	{
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(gameObject);
	}
}
