/*
 * Builds a parts mesh by loading one prefab by numeric key and placing it under the actor while
 * keeping the prefab's own local position, facing and scale. The creation and destruction
 * callbacks go to the base controller.
 */
using UnityEngine;


public class DummyPartsController : ObjectPartsControllerBase
{
	protected Actor _actor;
	protected int _prefabPathKey;

	public DummyPartsController(Actor actor, int prefabPathKey, System.Action CreatePartsAfterEvent, System.Action DestoryPartsPrecedEvent)
		: base(CreatePartsAfterEvent, DestoryPartsPrecedEvent)
	{
		_actor = actor;
		_prefabPathKey = prefabPathKey;
	}

	protected override void CreateMeshObject()
	{
		// With a non-positive key, no mesh is loaded and CompleteCreateMesh is never called, so
		// the creation callback does not fire.
		if(_prefabPathKey <= 0)
		{
			Debug.LogError("_prefabPathKey <= 0");
			return;
		}

		_MeshObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_prefabPathKey) as GameObject;
		// These values are read before reparenting because assigning parent keeps the world pose
		// and would change the local values.
		Vector3 localPos = _MeshObject.transform.localPosition;
		Vector3 forward = _MeshObject.transform.forward;
		Vector3 scale = _MeshObject.transform.localScale;
		_MeshObject.transform.parent = _actor.transform;
		_MeshObject.transform.localPosition = localPos;
		_MeshObject.transform.forward = forward;
		_MeshObject.transform.localScale = scale;

		CompleteCreateMesh();
	}
}
