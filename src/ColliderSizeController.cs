/*
 * Attaches thin trigger boxes to a GameObject, each box as long as the segment between two points,
 * and removes them after a set number of frames. Create reuses or adds the owner's single
 * controller and passes the points to AddInfo, which builds a child box and records its world pose
 * and lifetime. Update drops entries whose owner or box is gone. LateUpdate re-applies each stored
 * pose, counts lifetimes down and destroys expired boxes, and the controller removes itself once
 * its list is empty.
 */
using UnityEngine;
using System.Collections.Generic;


public class ColliderSizeController : MonoBehaviour
{
	protected List<ColliderObjectInfo> _colliderObjectInfos = new List<ColliderObjectInfo>();

	/// <summary>
	/// Repeated calls on the same owner add more boxes to the existing controller's list instead of
	/// adding another component.
	/// </summary>
	public static void Create(GameObject owner, Vector3 from, Vector3 to, int lifeCount)
	{
		ColliderSizeController component = owner.GetComponent<ColliderSizeController>();
		if (component == null)
			component = owner.AddComponent<ColliderSizeController>();
		if (component != null)
			component.AddInfo(owner, from, to, lifeCount);
	}

	public void AddInfo(GameObject owner, Vector3 from, Vector3 to, int lifeCount)
	{
		// When from and to coincide, normalized yields Vector3.zero and the call returns without
		// creating a box.
		Vector3 dir = (to - from).normalized;
		if (dir == Vector3.zero)
			return;

		ColliderObjectInfo info = new ColliderObjectInfo();
		info._Owner = owner;
		info._LifeCount = lifeCount;

		float distance = Vector3.Distance(from, to);

		GameObject boxObject = new GameObject("CheckCollider");
		boxObject.transform.parent = owner.transform;
		boxObject.transform.localPosition = Vector3.zero;
		boxObject.transform.localScale = Vector3.one;
		boxObject.transform.localRotation = Quaternion.identity;
		info._Dir = dir;
		boxObject.transform.forward = info._Dir;
		// The box is centred half the distance behind the owner, so its far end sits at the owner.
		// Example: from (0,0,0), to (0,0,4) gives dir (0,0,1) and distance 4, so the centre is
		// owner minus (0,0,2) and the box covers z from owner−4 to owner.
		info._Pos = owner.transform.position + -dir * distance * 0.5f;
		boxObject.transform.position = info._Pos;

		BoxCollider boxCollider = boxObject.AddComponent<BoxCollider>();
		if (boxCollider != null)
		{
			boxCollider.isTrigger = true;
			boxCollider.center = new Vector3(0.0f, 0.01f, 0.0f);
			// The box is 0.01 wide, at least 0.02 tall (more if the points differ in height), and
			// distance deep along its forward axis.
			boxCollider.size = new Vector3(0.01f, Mathf.Max(0.02f, Mathf.Abs(from.y - to.y)), distance);
		}

		info._ColliderObject = boxObject;
		_colliderObjectInfos.Add(info);
	}

	protected void Update()
	{
		// The loop runs backwards so RemoveAt does not shift entries that have not been visited
		// yet.
		for (int i = _colliderObjectInfos.Count - 1; i >= 0; --i)
		{
			bool isDelete = false;
			// A destroyed owner also destroys its box, so no box is left behind.
			if (_colliderObjectInfos[i]._Owner == null)
			{
				isDelete = true;
				Destroy(_colliderObjectInfos[i]._ColliderObject);
			}

			if (_colliderObjectInfos[i]._ColliderObject == null)
			{
				isDelete = true;
			}

			if (isDelete == true)
				_colliderObjectInfos.RemoveAt(i);
		}
	}

	protected void LateUpdate()
	{
		for (int i = _colliderObjectInfos.Count - 1; i >= 0; --i)
		{
			// The box is a child of the owner, so it would follow the owner's movement; the saved
			// world position and direction are re-applied to hold it in place.
			_colliderObjectInfos[i]._ColliderObject.transform.position = _colliderObjectInfos[i]._Pos;
			_colliderObjectInfos[i]._ColliderObject.transform.forward = _colliderObjectInfos[i]._Dir;

			// A lifeCount of N keeps the box for N+1 LateUpdates. For example, 2 counts down to 1,
			// then to 0, and the box is destroyed on the third. A count of 0 or less is destroyed
			// on the first.
			if (_colliderObjectInfos[i]._LifeCount <= 0)
			{
				Destroy(_colliderObjectInfos[i]._ColliderObject);
				_colliderObjectInfos.RemoveAt(i);
			}
			else
			{
				--_colliderObjectInfos[i]._LifeCount;
			}
		}

		// Only this component is destroyed; a later Create adds a fresh one.
		if (_colliderObjectInfos.Count == 0)
			Destroy(this);
	}

	/// <summary>
	/// Holds one box's data: frames left to live, fixed world pose, owning object and the box
	/// object itself.
	/// </summary>
	protected class ColliderObjectInfo
	{
		public int _LifeCount;
		public Vector3 _Dir;
		public Vector3 _Pos;

		public GameObject _Owner;
		public GameObject _ColliderObject;
	}
}
