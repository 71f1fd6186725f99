using System;
using UnityEngine;

/// <summary>
/// Builds a village NPC's body: the model its placement row names (prefab_key, kept as text in
/// the village tables), put under the NPC. An NPC without one has no body.
/// </summary>
public class VillageNpcPartsController : ObjectPartsControllerBase
{
	protected VillageNpcBase _npc;

	public VillageNpcPartsController(VillageNpcBase npc, Action CreatePartsAfterEvent, Action DestroyPartsPrecedEvent)
		: base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
	{
		_npc = npc;
	}

	protected override void CreateMeshObject()
	{
		int prefabKey;
		string prefabText = Convert.ToString(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_npc._ObjectCode, "prefab_key"));
		if (!int.TryParse(prefabText, out prefabKey) || prefabKey <= 0)
		{
			return;
		}
		_MeshObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(prefabKey) as GameObject;
		if (_MeshObject == null)
		{
			return;
		}
		_MeshObject.transform.parent = _npc.transform;
		_MeshObject.transform.localPosition = Vector3.zero;
		_MeshObject.transform.localRotation = Quaternion.identity;
		CompleteCreateMesh();
	}
}
