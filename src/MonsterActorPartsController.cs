using System;
using UnityEngine;

/// <summary>
/// Builds a monster's (or field NPC's) body: the model its table row names (prefab_key), put
/// under the actor with the model's own local placement.
/// </summary>
public class MonsterActorPartsController : ObjectPartsControllerBase
{
	protected NpcRootBase _npc;

	public MonsterActorPartsController(NpcRootBase npc, Action CreatePartsAfterEvent, Action DestroyPartsPrecedEvent)
		: base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
	{
		_npc = npc;
	}

	protected override void CreateMeshObject()
	{
		int prefabKey = Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_npc._ObjectCode, "prefab_key"));
		if (prefabKey <= 0)
		{
			return;
		}
		_MeshObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(prefabKey) as GameObject;
		if (_MeshObject == null)
		{
			return;
		}
		Vector3 localPosition = _MeshObject.transform.localPosition;
		Quaternion localRotation = _MeshObject.transform.localRotation;
		Vector3 localScale = _MeshObject.transform.localScale;
		_MeshObject.transform.parent = _npc.transform;
		_MeshObject.transform.localPosition = localPosition;
		_MeshObject.transform.localRotation = localRotation;
		_MeshObject.transform.localScale = localScale;
		CompleteCreateMesh();
	}
}
