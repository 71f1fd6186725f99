using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pet shop of the village. While it is active, the hero's equipped pets stand beside it
/// (their models under a PetPreviewModel), one beside the other.
/// </summary>
public class PetShop : BuildingBase
{
	/// <summary>
	/// Where the first pet stands from the shop, and the gap to the next one.
	/// </summary>
	private static readonly Vector3 _firstPetOffset = new Vector3(0.02f, 0f, -0.02f);

	private static readonly Vector3 _petGap = new Vector3(0.015f, 0f, 0f);

	private GameObject _petPreviewRoot;

	/// <summary>
	/// The pet shop has no resident NPC.
	/// </summary>
	protected override void InitNpcController()
	{
	}

	public override void InitStateMachine()
	{
		_StateMachine.AddState(Constants.ObjectState.BuildingActive, new PetShopActiveState(this));
		ChangeState(Constants.ObjectState.BuildingActive);
	}

	/// <summary>
	/// Shows the pets the hero has equipped now, replacing those shown before.
	/// </summary>
	public void RefreshPetPreviewModel()
	{
		DestroyPetPreviewModel();
		_petPreviewRoot = new GameObject("PetPreviewModel");
		_petPreviewRoot.transform.parent = transform;
		_petPreviewRoot.transform.localPosition = _firstPetOffset;
		_petPreviewRoot.AddComponent<PetPreviewModel>();
		// The pets' models come from their bundles, loaded as a stage loads the equipped pets.
		GameObject root = _petPreviewRoot;
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPetAssets(() => PlacePetModels(root));
	}

	/// <summary>
	/// Puts the equipped pets' models under root, unless a later refresh has replaced it.
	/// </summary>
	private void PlacePetModels(GameObject root)
	{
		if (root == null || root != _petPreviewRoot)
		{
			return;
		}
		List<PetInfo> pets = SingletonGameObjectBase<PetManager>.Instance.GetEquipedPets();
		int index = 0;
		for (int i = 0; i < pets.Count; i++)
		{
			if (pets[i] == null)
			{
				continue;
			}
			int prefabKey = Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(pets[i]._petCode, "prefab_key"));
			GameObject model = (prefabKey > 0) ? SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(prefabKey) as GameObject : null;
			if (model == null)
			{
				continue;
			}
			model.transform.parent = root.transform;
			model.transform.localPosition = _petGap * index;
			index++;
		}
	}

	public void DestroyPetPreviewModel()
	{
		if (_petPreviewRoot != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_petPreviewRoot);
			_petPreviewRoot = null;
		}
	}
}
