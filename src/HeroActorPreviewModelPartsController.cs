/*
 * Builds and maintains the equipment meshes of a hero preview model. CreateMeshObject chooses an
 * asset-loading path from the scene type and from whether the model is the local hero, then queues
 * the body, head, weapon and subweapon prefab keys. When loading finishes,
 * CreateMeshObjectExistence instantiates the parts into _partsModelList, applies shadow, layer and
 * color, and signals completion. A costume replaces the matching equipped item when it is flagged
 * visible or is in preview. HandleUpdate then polls until the body and a weapon exist, and
 * attaches the weapon forge effect once; that effect loads its own bundle before
 * CreateWeaponEffect adds it to the parts list.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroActorPreviewModelPartsController : ObjectPartsControllerBase
{
	protected HeroActorPreviewModel _heroModel = null;
	/// <summary>
	/// Slot use as written in this class: 0 body, 1 head, 2 right weapon, 3 left weapon or
	/// subweapon, 4 right forge effect, 5 left forge effect, 6 VIP effect; slot 7 is never assigned
	/// here but is still copied and destroyed with the rest.
	/// </summary>
	protected GameObject[] _partsModelList = new GameObject[8];
	/// <summary>
	/// Costume slots indexed 0 weapon, 1 helmet, 2 armor, matching the mapping in
	/// SetCostumeVisibleList; a null slot means that part shows the equipped item.
	/// </summary>
	protected CostumeItemBase[] _comstumeList = new CostumeItemBase[3];
	/// <summary>
	/// Per-slot flags in the same weapon, helmet, armor order; only the value 1 lets a costume
	/// replace the equipped item, unless the costume's _preview is set.
	/// </summary>
	protected int[] _costumeVisibleList = new int[3];
	/// <summary>
	/// Cleared on every mesh build so that InitEffectObject attaches the forge effect again for the
	/// newly created parts.
	/// </summary>
	private bool _isInitEffectObject = false;
	private GameObject _shadow = null;

	public HeroActorPreviewModelPartsController(HeroActorPreviewModel heroModel, System.Action CreatePartsAfterEvent, System.Action DestroyPartsPrecedEvent) : base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
	{
		_heroModel = heroModel;
	}

	/// <summary>
	/// The entries are copied into the existing 3-slot array rather than keeping the caller's
	/// array; a list of any other length is ignored entirely and the previous costumes stay in
	/// place.
	/// </summary>
	public override void SetCostumeList(CostumeItemBase[] list)
	{
		if(list.Length != _comstumeList.Length)
			return;

		for(int i = 0; i < list.Length; ++i)
			_comstumeList[i] = list[i];
	}

	public override void SetCostumeVisibleList(Constants.EquipmentParts part, int visible)
	{
		if(part == Constants.EquipmentParts.Armor)
			_costumeVisibleList[2] = visible;
		else if(part == Constants.EquipmentParts.Helmet)
			_costumeVisibleList[1] = visible;
		else if(part == Constants.EquipmentParts.Weapon)
			_costumeVisibleList[0] = visible;
	}

	/// <summary>
	/// Copies by position, so the caller must use the weapon, helmet, armor order and pass no more
	/// than three entries; a shorter list leaves the remaining slots unchanged.
	/// </summary>
	public override void SetCostumeVisibleList(int[] list)
	{
		for(int i = 0; i < list.Length; ++i)
			_costumeVisibleList[i] = list[i];
	}

	/// <summary>
	/// Runs as the asset-load callback from CreateMeshObject; the tag is handed to EquipItem for
	/// every part. If there is no Armor entry, nothing is built and CompleteCreateMesh is not
	/// called, although the loading indicator has already been hidden.
	/// </summary>
	private void CreateMeshObjectExistence(Dictionary<Constants.EquipmentParts, int> equipItemList, string tag)
	{
		if(_heroModel == null)
			return;

		UILoadingIndicator.Hide();

		if(equipItemList.ContainsKey(Constants.EquipmentParts.Armor) == false)
			return;

		// Cleared before any part is attached so that the next HandleUpdate runs the forge effect
		// again for this build.
		_isInitEffectObject = false;

		// Body
		int prefabKey = -1;
		// The costume wins when it exists and is either flagged visible (1) or in preview;
		// otherwise the armor's prefab_key from the data table is used. A key of 0 or less
		// attaches no body.
		if(_comstumeList[2] != null && (_costumeVisibleList[2] == 1 || _comstumeList[2]._preview == true))
			prefabKey = _comstumeList[2].PrefabName;
		else if(equipItemList.ContainsKey(Constants.EquipmentParts.Armor) == true)
			prefabKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.Armor], "prefab_key");

		if(0 < prefabKey)
		{
			// Only the body is parented to the model's own transform and becomes _MeshObject,
			// which SetColor and CreateVipEffect later read.
			_MeshObject = EquipItem(_heroModel.transform, prefabKey, tag);

			_partsModelList[0] = _MeshObject;
		}

		// Head
		GameObject headObject = null;
		if(_comstumeList[1] != null && (_costumeVisibleList[1] == 1 || _comstumeList[1]._preview == true))
			prefabKey = _comstumeList[1].PrefabName;
		else if(equipItemList.ContainsKey(Constants.EquipmentParts.Helmet) == true)
			prefabKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.Helmet], "prefab_key");

		if(0 < prefabKey)
		{
			// The head and both weapons are attached by the part names held in the base class
			// rather than by a transform.
			headObject = EquipItem(_HeadPartsName, prefabKey, tag);

			_partsModelList[1] = headObject;
		}

		// weapon
		// Left, Right weapon.
		// 활일 경우 화살통 생성.
		int weaponCode = 0;
		bool attachLeft = false;
		// A bow costume is detected by its code-table category, while an equipped bow is detected
		// by the leading digit of its second-level category.
		if(_comstumeList[0] != null && (_costumeVisibleList[0] == 1 || _comstumeList[0]._preview == true))
		{
			weaponCode = _comstumeList[0]._ItemCode;
			prefabKey = _comstumeList[0].PrefabName;

			// 코스튬이 활일 경우
			if(Constants.Constans.GetCategory(weaponCode) == Constants.CodeTableCategory.EquipCostume_Bow)
				attachLeft = true;
		}
		else if(equipItemList.ContainsKey(Constants.EquipmentParts.Weapon) == true)
		{
			weaponCode = equipItemList[Constants.EquipmentParts.Weapon];
			prefabKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(weaponCode, "prefab_key");

			int cat2 = Constants.Constans.GetCategory2(weaponCode);
			// Takes the leading decimal digit of the category2 value, so 312 yields 3; this digit
			// is compared with the Bow, Clothing and HeavyArmor values.
			int topCat = System.Convert.ToInt32(cat2.ToString().Substring(0, 1));

			if(topCat == (int)Constants.Constans.EqupCategory2_01.Bow)
				attachLeft = true;
		}

		if(0 < prefabKey)
		{
			// For a bow, the weapon prefab goes to the left-hand slot 3 and the fixed prefab
			// 200963 goes to the right-hand slot 2.
			if(attachLeft == true)
			{
				// 화살통.
				headObject = EquipItem(_LeftWeaponPartsName, prefabKey, tag);

				_partsModelList[3] = headObject;

				prefabKey = 200963;

				headObject = EquipItem(_RitghtWeaponPartsName, prefabKey, tag);

				// The right-hand object is re-centred and its first child turned 270 degrees about
				// Y only when that object has children.
				if(0 < headObject.transform.childCount)
				{
					// 중앙점 실험.
					headObject.transform.localPosition = new Vector3(0f, 0f, 0f);
					headObject.transform.GetChild(0).transform.localRotation = Quaternion.Euler(0f, 270f, 0f);
				}

				_partsModelList[2] = headObject;
			}
			else
			{
				headObject = EquipItem(_RitghtWeaponPartsName, prefabKey, tag);
				_partsModelList[2] = headObject;
			}
		}

		//subweapon
		prefabKey = -1;
		// Reset to -1 so that a weapon costume without a positive PrefabName2, and with no
		// equipped subweapon, attaches nothing here; a subweapon is written into slot 3 after the
		// weapon step.
		if(_comstumeList[0] != null && _comstumeList[0].PrefabName2 > 0 && (_costumeVisibleList[0] == 1 || _comstumeList[0]._preview == true))
		{
			int subw = _comstumeList[0].PrefabName2;
			if(subw > 0)
				prefabKey = subw;
		}
		else if(equipItemList.ContainsKey(Constants.EquipmentParts.SubWeapon) == true)
		{
			prefabKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.SubWeapon], "prefab_key");
		}
		if(0 < prefabKey)
		{
			headObject = EquipItem(_LeftWeaponPartsName, prefabKey, tag);
			_partsModelList[3] = headObject;
		}

		// When this preview is the local hero, all eight slots, null ones included, are mirrored
		// into the hero's _HeroGameObjects, which must therefore hold at least eight entries.
		if(SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && _heroModel.IsHero())
		{
			for(int i = 0; i < _partsModelList.Length; ++i)
				SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[i] = _partsModelList[i];
		}

		// Shadow and layer are applied after every part is attached; CompleteCreateMesh runs
		// before SetColor, so the body is recolored only after completion has been signalled.
		ShowShadow(_heroModel.gameObject);
		SetLayer((LayerMask)LayerMask.NameToLayer(_layerName));

		CompleteCreateMesh(true);

		SetColor();
	}

	/// <summary>
	/// Attaches a VIP effect to the body's Spine1 bone and stores it in slot 6. The leading
	/// category digit of the armor picks a small local offset for Clothing or HeavyArmor, and other
	/// armor keeps the effect's default position; the equipment list must contain Armor.
	/// </summary>
	private void CreateVipEffect(int effectPathKey, string tag)
	{
		if(_MeshObject == null)
			return;

		Transform headPoint = GameUtil.FindTransformByName(_partsModelList[0].transform, "Bip001 Spine1");
		SimpleEffect eff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectPathKey, tag, headPoint, null);

		if(eff != null)
		{
			Dictionary<Constants.EquipmentParts, int> equipItemList = _heroModel.GetEquipItemList();
			int armorCode = equipItemList[Constants.EquipmentParts.Armor];

			int cat2 = Constants.Constans.GetCategory2(armorCode);
			int cat2Top = System.Convert.ToInt32(cat2.ToString().Substring(0, 1));

			if(cat2Top == (int)Constants.Constans.EqupCategory2_01.Clothing)
				eff.transform.localPosition = new Vector3(0.0015f, 0.001f, 0f);
			else if(cat2Top == (int)Constants.Constans.EqupCategory2_01.HeavyArmor)
				eff.transform.localPosition = new Vector3(0.000f, 0.001f, 0f);

			_partsModelList[6] = eff._RootObject;
			SetLayer(_partsModelList[6].transform, (LayerMask)LayerMask.NameToLayer(_layerName));
		}
	}

	/// <summary>
	/// Called once per mesh build from InitEffectObject. It reads the equipped weapon's forge
	/// level, caps it at the value stored under data key 800402201, and maps it to buff key
	/// 810110001 + level, so level 5 gives 810110006. That row's effect key, together with the
	/// weapon, yields a path key, and a positive path key starts an asynchronous bundle load whose
	/// callback creates the effect. Only the equipped weapon is consulted, even when a weapon
	/// costume is shown.
	/// </summary>
	private void AttachWeaponForgeEffect()
	{
		if(_partsModelList[2] != null)
		{
			Dictionary<Constants.EquipmentParts, int> equipItemList = _heroModel.GetEquipItemList();
			if(equipItemList == null)
			{
				Debug.LogError("equipItemList is null");
				return;
			}

			if(equipItemList.ContainsKey(Constants.EquipmentParts.Weapon) == false)
			{
				Debug.LogError("weapon is not contains");
				return;
			}

			Dictionary<int, int> forgeLevelList = _heroModel.GetForgeLevelList();
			if(forgeLevelList == null)
			{
				Debug.LogError("forgeLevelList is null");
				return;
			}

			if(forgeLevelList.ContainsKey(equipItemList[Constants.EquipmentParts.Weapon]) == false)
				return;

			int forgeLevel = (forgeLevelList.ContainsKey(equipItemList[Constants.EquipmentParts.Weapon])) ? forgeLevelList[equipItemList[Constants.EquipmentParts.Weapon]] : 0;
			if(forgeLevel > 0)
			{
				// Clamps the level to the configured maximum: with a maximum of 10, a level of 12
				// becomes 10 and a level of 7 stays 7.
				forgeLevel = forgeLevel > System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800402201, "value")) ? System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800402201, "value")) : forgeLevel;
			}

			if(forgeLevel > 0)
			{
				//lv81 => 810110082

				int forgeBuffKey = 810110001 + forgeLevel;
				int forgeEffectKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(forgeBuffKey, "effect");

				if(forgeEffectKey > 0)
				{
					int weaponKey = equipItemList[Constants.EquipmentParts.Weapon];
					int effectPathKey = 0;
					effectPathKey = GameUtil.GetStrengthenEffectPathKey(weaponKey, forgeEffectKey, false);

					bool bAttachRightWeapon = true;
					// The side is chosen by the item's required class: Archer weapons get the
					// effect on left slot 3 and all others on right slot 2, matching where bows
					// are placed during mesh creation.
					Constants.HeroClassCode wpClass = ItemTableInfo.GetItemInfo(equipItemList[Constants.EquipmentParts.Weapon]).NeedClass;
					if(wpClass == Constants.HeroClassCode.Archer) // 활만 왼쪽에 붙임.
						bAttachRightWeapon = false;

					if(effectPathKey > 0)
					{
						// Loading follows CreateMeshObject: the local hero in MyVillage or Square
						// uses the don't-destroy bundle path with caching, other heroes use player
						// assets without cache, CharacterSelect caches, and any other scene gets
						// no effect.
						switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
						{
						case SceneType.CharacterSelect:
						{
							SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset(effectPathKey);
							SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(delegate()
							{
								CreateWeaponEffect(effectPathKey, bAttachRightWeapon, "AssetBundleCacheNoDelete");

							});
						}
						break;
						case SceneType.MyVillage:
						case SceneType.Square:
							if(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq == _heroModel._HeroSeq)
							{
								SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(effectPathKey);
								SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(effectPathKey, delegate()
								{
									CreateWeaponEffect(effectPathKey, bAttachRightWeapon, "AssetBundleCacheNoDelete");
								});
							}
							else
							{
								SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset(effectPathKey);
								SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(delegate()
								{
									CreateWeaponEffect(effectPathKey, bAttachRightWeapon, "AssetBundleNoCache");
								});
							}
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Parents the effect to the chosen weapon object and records it in slot 4 (right) or 5 (left),
	/// so DetachParts destroys it together with the parts; if that weapon slot is empty, nothing is
	/// created.
	/// </summary>
	private void CreateWeaponEffect(int forgeEffectPathKey, bool bAttachRightWeapon, string tag)
	{
		if(bAttachRightWeapon)
		{
			if(_partsModelList[2] != null)
			{
				SimpleEffect eff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(forgeEffectPathKey, tag, _partsModelList[2].transform, null);
				if(eff != null)
				{
					_partsModelList[4] = eff._RootObject;
					SetLayer(_partsModelList[4].transform, (LayerMask)LayerMask.NameToLayer(_layerName));

					eff.transform.localScale = Vector3.one;
				}
			}
		}
		else
		{
			if(_partsModelList[3] != null)
			{
				SimpleEffect eff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(forgeEffectPathKey, tag, _partsModelList[3].transform, null);
				if(eff != null)
				{
					_partsModelList[5] = eff._RootObject;
					SetLayer(_partsModelList[5].transform, (LayerMask)LayerMask.NameToLayer(_layerName));

					eff.transform.localScale = Vector3.one;
				}
			}
		}
	}

	/// <summary>
	/// Queues, through addFunc, the prefab keys that CreateMeshObjectExistence may instantiate,
	/// using the same costume-versus-equipment choice so the load callback finds the bundles
	/// present. Armor and Weapon are read without a ContainsKey check, so both must be in the list.
	/// Equipped keys are passed even when 0 or less, while costume keys are added only when
	/// positive.
	/// </summary>
	private void PrepareAssets(Dictionary<Constants.EquipmentParts, int> equipItemList, System.Action<int> addFunc)
	{
		int prefabKey = -1;

		// Body
		if(_comstumeList[2] != null && (_costumeVisibleList[2] == 1 || _comstumeList[2]._preview == true))
		{
			prefabKey = _comstumeList[2].PrefabName;
			if(prefabKey > 0)
				addFunc(prefabKey);
		}
		else
			addFunc((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.Armor], "prefab_key"));

		// Head
		if(_comstumeList[1] != null && (_costumeVisibleList[1] == 1 || _comstumeList[1]._preview == true))
		{
			prefabKey = _comstumeList[1].PrefabName;
			if(prefabKey > 0)
				addFunc(prefabKey);
		}
		else if(equipItemList.ContainsKey(Constants.EquipmentParts.Helmet) == true)
			addFunc((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.Helmet], "prefab_key"));

		// weapon.
		if(_comstumeList[0] != null && (_costumeVisibleList[0] == 1 || _comstumeList[0]._preview == true))
		{
			prefabKey = _comstumeList[0].PrefabName;
			if(prefabKey > 0)
				addFunc(prefabKey);

			prefabKey = _comstumeList[0].PrefabName2;
			if(prefabKey > 0)
				addFunc(prefabKey);

			// For a costume, prefab 200963 is queued when the item's required class is Archer,
			// whereas mesh creation attaches it when the costume's category is a bow.
			Constants.HeroClassCode heroClass = ItemTableInfo.GetItemInfo(_comstumeList[0]._ItemCode).NeedClass;
			if(heroClass == Constants.HeroClassCode.Archer)
				addFunc(200963); // 화살통
		}
		else
		{
			int weaponCode = equipItemList[Constants.EquipmentParts.Weapon];

			int cat2 = Constants.Constans.GetCategory2(weaponCode);
			int topCat = System.Convert.ToInt32(cat2.ToString().Substring(0, 1));

			if(topCat == (int)Constants.Constans.EqupCategory2_01.Bow)
				addFunc(200963);


			addFunc((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(weaponCode, "prefab_key"));

			//subweapon
			if(equipItemList.ContainsKey(Constants.EquipmentParts.SubWeapon) == true)
			{
				prefabKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.SubWeapon], "prefab_key");
				if(0 < prefabKey)
					addFunc(prefabKey);
			}
		}
	}

	/// <summary>
	/// Builds the five wanted keys (body, head, weapon, subweapon slot, archer costume extra), unloads any
	/// bundles no longer needed, then queues the ones that are still wanted.
	/// </summary>
	private void ResetAssets(Dictionary<Constants.EquipmentParts, int> equipItemList, System.Action<int> addFunc, System.Action completeAction = null)
	{
		// Slots start at -1 so that a part with no source is never queued; for example, with no
		// helmet entry and no helmet costume, slot 1 stays -1.
		int[] newAssets = new int[5];
		for(int i = 0; i < newAssets.Length; ++i)
			newAssets[i] = -1;

		// Body
		if(_comstumeList[2] != null && (_costumeVisibleList[2] == 1 || _comstumeList[2]._preview == true))
			newAssets[0] = _comstumeList[2].PrefabName;
		else
			newAssets[0] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.Armor], "prefab_key");

		// Head
		if(_comstumeList[1] != null && (_costumeVisibleList[1] == 1 || _comstumeList[1]._preview == true))
			newAssets[1] = _comstumeList[1].PrefabName;
		else if(equipItemList.ContainsKey(Constants.EquipmentParts.Helmet) == true)
			newAssets[1] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.Helmet], "prefab_key");

		// weapon.
		if(_comstumeList[0] != null && (_costumeVisibleList[0] == 1 || _comstumeList[0]._preview == true))
		{
			newAssets[2] = _comstumeList[0].PrefabName;
			newAssets[3] = _comstumeList[0].PrefabName2;

			Constants.HeroClassCode heroClass = ItemTableInfo.GetItemInfo(_comstumeList[0]._ItemCode).NeedClass;
			if(heroClass == Constants.HeroClassCode.Archer)
				newAssets[4] = 200963;
		}
		else
		{
			int weaponCode = equipItemList[Constants.EquipmentParts.Weapon];
			int cat2 = Constants.Constans.GetCategory2(weaponCode);
			int topCat = System.Convert.ToInt32(cat2.ToString().Substring(0, 1));

			newAssets[2] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(weaponCode, "prefab_key");
			if(topCat == (int)Constants.Constans.EqupCategory2_01.Bow)
				newAssets[3] = 200963;

			//subweapon
			if(equipItemList.ContainsKey(Constants.EquipmentParts.SubWeapon) == true && 0 < (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.SubWeapon], "prefab_key"))
				newAssets[3] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.SubWeapon], "prefab_key");
		}

		// Keys are queued only inside the unload callback, after bundles not listed in newAssets
		// are released; entries of 0 or less are skipped, and completeAction runs after all adds.
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadDiffHeroEquipAssets(newAssets, delegate()
		{
			for(int i = 0; i < newAssets.Length; ++i)
			{
				if(newAssets[i] > 0)
					addFunc(newAssets[i]);
			}

			if(completeAction != null)
				completeAction();
		});
	}

	/// <summary>
	/// Shows the loading indicator, queues the part bundles and builds the meshes in the load
	/// callback, with the tag deciding caching. Only the local hero in MyVillage goes through
	/// ResetAssets to release stale don't-destroy bundles first, and the local hero in Square
	/// queues don't-destroy assets directly. Other heroes and other scenes load player assets
	/// without cache, except CharacterSelect, which caches.
	/// </summary>
	protected override void CreateMeshObject()
	{
		UILoadingIndicator.Show(0f);

		Dictionary<Constants.EquipmentParts, int> equipItemList = _heroModel.GetEquipItemList();

		switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
		case SceneType.CharacterSelect:
			PrepareAssets(equipItemList, new System.Action<int>(SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset));
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(delegate()
			{
				CreateMeshObjectExistence(equipItemList, "AssetBundleCacheNoDelete");
			});
			break;
		case SceneType.MyVillage:
			if(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq == _heroModel._HeroSeq)
			{
				ResetAssets(
					equipItemList, 
					new System.Action<int>(SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset),
					delegate()
					{
						SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDontDestroyAssets(delegate()
						{
							CreateMeshObjectExistence(equipItemList, "AssetBundleCacheNoDelete");
						});
					});
			}
			else
			{
				PrepareAssets(equipItemList, new System.Action<int>(SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset));
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(delegate()
				{
					CreateMeshObjectExistence(equipItemList, "AssetBundleNoCache");
				});
			}
			break;
		case SceneType.Square:
			if(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq == _heroModel._HeroSeq)
			{
				PrepareAssets(equipItemList, new System.Action<int>(SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset));
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDontDestroyAssets(delegate()
				{
					CreateMeshObjectExistence(equipItemList, "AssetBundleCacheNoDelete");
				});
			}
			else
			{
				PrepareAssets(equipItemList, new System.Action<int>(SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset));
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(delegate()
				{
					CreateMeshObjectExistence(equipItemList, "AssetBundleNoCache");
				});
			}
			break;
		default:
			{
				PrepareAssets(equipItemList, new System.Action<int>(SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset));
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(delegate()
				{
					CreateMeshObjectExistence(equipItemList, "AssetBundleNoCache");
				});
				break;
			}
		}
	}

	/// <summary>
	/// Sets every renderer material under the body to black; the head and weapon parts are not
	/// touched. Reading Renderer.material gives each renderer its own material instance in Unity,
	/// so shared materials stay unchanged.
	/// </summary>
	protected void SetColor()
	{
		if(_MeshObject == null)
		{
			Debug.LogError("Meshobject is null");
			return;
		}

		Renderer[] comps = _MeshObject.GetComponentsInChildren<Renderer>();
		for(int i = 0; i < comps.Length; ++i)
		{
			if(comps[i].material != null)
				comps[i].material.color = new Color(0f, 0f, 0f);
		}
	}

	/// <summary>
	/// Destroys all eight slots, effects included, from last to first, and then the blob shadow, if
	/// one exists.
	/// </summary>
	protected override void DetachParts()
	{
		for(int i = _partsModelList.Length - 1; i >= 0; --i)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_partsModelList[i], 0f);
		}

		if(_shadow != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_shadow, 0f);
			_shadow = null;
		}
	}

	/// <summary>
	/// A dynamic-shadow model has its toon shader swapped for the shadow variant; otherwise a blob
	/// shadow is created once and kept in _shadow until DetachParts removes it.
	/// </summary>
	protected void ShowShadow(GameObject obj)
	{
		if(obj == null)
			return;

		if(_heroModel._IsDynamicShadow == true)
			SetShader(obj, "CONCOM/Toon/Basic", "CONCOM/Toon/Basic Shadow");
		else
		{
			if(_shadow == null)
				_shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(obj, 1.3f, 0f, 4001);
		}
	}

	/// <summary>
	/// Only renderers whose current shader is named oldShaderName are switched, and only when
	/// newShaderName is found; castShadows is enabled on every renderer when the model uses dynamic
	/// shadow.
	/// </summary>
	protected void SetShader(GameObject obj, string oldShaderName, string newShaderName)
	{
		Shader shader = Shader.Find(newShaderName);

		Renderer[] comps = obj.GetComponentsInChildren<Renderer>();
		for(int i = 0; i < comps.Length; ++i)
		{
			if(comps[i].material.shader.name == oldShaderName && shader != null)
				comps[i].material.shader = shader;

			if(_heroModel._IsDynamicShadow == true)
				comps[i].castShadows = true;
		}
	}

	/// <summary>
	/// Walks the hierarchy recursively. On each transform that has a particle system, it divides
	/// the local scale by scale and multiplies startSize by it; scale 2 turns a local scale of 1
	/// into 0.5 and a start size of 0.3 into 0.6. scale must not be zero.
	/// </summary>
	public void SetParticleResize(Transform parent, float scale)
	{
		ParticleSystem particle = parent.GetComponent<ParticleSystem>();
		if(particle != null)
		{
			parent.transform.localScale = parent.transform.localScale / scale;
			particle.startSize = particle.startSize * scale;
		}

		for(int i = 0; i < parent.childCount; ++i)
		{
			SetParticleResize(parent.GetChild(i).transform, scale);
		}
	}

	#region Unity Events
	public override void HandleUpdate()
	{
		// 이펙트 오브젝트.
		InitEffectObject();
	}
	#endregion

	#region     Method
	/// <summary>
	/// Polled on every HandleUpdate because the parts appear only after the asynchronous load. It
	/// fires once the body and at least one weapon slot exist, and the flag prevents repeats until
	/// the next build clears it.
	/// </summary>
	private void InitEffectObject()
	{
		// 파츠 모델 생성 됨. 아직 이펙트 오브젝트가 생성 안됨.
		if(_isInitEffectObject == false && _partsModelList[0] != null)
		{
			// 붙여야 할 오브젝트가 생성 됨.
			if(_partsModelList[2] != null || _partsModelList[3] != null)
			{
				_isInitEffectObject = true;

				// Weapon Forge.
				AttachWeaponForgeEffect();
			}
		}
	}
	#endregion
}
