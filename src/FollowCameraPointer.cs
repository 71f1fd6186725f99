/*
 * Creates a bare GameObject that copies a target's position plus a fixed offset on every
 * LateUpdate. Create builds the object and calls Init, which also places the object at once.
 */
using UnityEngine;

public class FollowCameraPointer : MonoBehaviour 
{
	private Transform		_target		= null;
	private Vector3			_offset		= Vector3.zero;

	public static FollowCameraPointer Create( Transform target, Vector3 offset)
	{
		FollowCameraPointer pointer = null;
	
		GameObject newObject = new GameObject("followCameraPoint");
		
		pointer = newObject.AddComponent<FollowCameraPointer>();
		
		pointer.Init( target, offset );

		return pointer;
	}

	public void Init(Transform target, Vector3 offset)
	{
		_target = target;
		_offset = offset;

		// The first placement happens now rather than one frame later.
		LateUpdate ();
	}

	void LateUpdate()
	{
		// A null or destroyed target leaves the pointer at its last position.
		if(_target == null)
		{
			return;
		}

		this.transform.position = _target.position + _offset;
	}
}
