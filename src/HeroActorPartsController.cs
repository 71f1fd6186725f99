/*
 * Builds and removes the equipment models of an Actor (body, head, weapons, arrow, forge effects
 * and a fishing rod), keeping each in a fixed slot of _partsModelList. CreateMeshObject picks an
 * asset pool based on whether the actor is the hero and queues prefab keys through PrepareAssets.
 * Once loading finishes, CreateMeshObjectExistence creates each part, preferring a visible costume
 * over the equipped item, then moves renderers to a toon shader. HandleUpdate runs each frame: it
 * attaches the weapon forge effect once per build after a body and weapon exist, and retries the
 * level-up particle until the mesh is ready. Costume data should be set with SetCostumeList and
 * SetCostumeVisibleList before a build, since both building and preloading read those arrays.
 */
using OBTARIX;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroActorPartsController : ObjectPartsControllerBase
{
	/// <summary>
	/// Stores the actor whose equipment is built; the two actions are handed to the base
	/// controller.
	/// </summary>
	public HeroActorPartsController(Actor hero, Action CreatePartsAfterEvent, Action DestroyPartsPrecedEvent)
		: base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
	{
		_hero = hero;
	}

	public int _Vipcode
	{
		get;
		set;
	}

	/// <summary>
	/// Attaches a fishing rod as slot 7 on the right-hand mount, using the data table's prefab_key
	/// for fishCode. If slot 7 already holds an object the call does nothing, so a second rod is
	/// not stacked. When unloadAssetBundle is set, the bundle for that key is unloaded right after
	/// the rod is equipped, passing false as the second argument.
	/// </summary>
	public void CreateFishRodObjectExistence(int fishCode, string tag, bool unloadAssetBundle = false)
	{
		if (_partsModelList[7] != null)
		{
			return;
		}
		GameObject rodObject = null;
		int prefabKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(fishCode, "prefab_key");
		rodObject = EquipItem(_RitghtWeaponPartsName, prefabKey, tag);
		if (unloadAssetBundle)
		{
			SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(prefabKey, false);
		}
		_partsModelList[7] = rodObject;
	}

	/// <summary>
	/// Destroys the rod in slot 7 through ResourceManager with no delay.
	/// </summary>
	public void DetachFishRodParts()
	{
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_partsModelList[7], 0f);
	}

	protected Actor _hero;

	protected bool _isShowLevelupEffect;

	/// <summary>
	/// Part slots: 0 body mesh, 1 head, 2 right-hand weapon or the archer's arrow, 3 left-hand bow
	/// or sub weapon, 4 and 5 the right and left forge effects, 7 the fishing rod. The hero's
	/// _HeroGameObjects copy uses the same indexes.
	/// </summary>
	protected GameObject[] _partsModelList = new GameObject[8];

	/// <summary>
	/// Costume per index: 0 weapon, 1 helmet, 2 armor, matching the mapping in
	/// SetCostumeVisibleList.
	/// </summary>
	protected CostumeItemBase[] _comstumeList = new CostumeItemBase[3];

	/// <summary>
	/// Visibility flags by the same indexes; only the value 1 lets a costume replace the equipped
	/// item's model when building.
	/// </summary>
	protected int[] _costumeVisibleList = new int[3];

	/// <summary>
	/// Set once the forge effect has been requested for the current build and cleared at the start
	/// of every build, so a rebuilt mesh gets its effect again.
	/// </summary>
	private bool _isInitEffectObject;

	/// <summary>
	/// Copies entries into the three costume slots by position. A list longer than three throws,
	/// and a shorter one leaves the later slots as they were. A null list is only logged.
	/// </summary>
	public override void SetCostumeList(CostumeItemBase[] list)
	{
		if (list == null)
		{
			Debug.LogError("list is null");
		}
		else
		{
			for (int i = 0; i < list.Length; i++)
			{
				_comstumeList[i] = list[i];
			}
		}
	}

	/// <summary>
	/// Maps an equipment part to its costume index; parts other than Armor, Helmet and Weapon are
	/// ignored.
	/// </summary>
	public override void SetCostumeVisibleList(Constants.EquipmentParts part, int visible)
	{
		if (part == Constants.EquipmentParts.Armor)
		{
			_costumeVisibleList[2] = visible;
		}
		else if (part == Constants.EquipmentParts.Helmet)
		{
			_costumeVisibleList[1] = visible;
		}
		else if (part == Constants.EquipmentParts.Weapon)
		{
			_costumeVisibleList[0] = visible;
		}
	}

	/// <summary>
	/// Replaces all three flags at once; a null list or one whose length is not three is logged and
	/// leaves the flags unchanged.
	/// </summary>
	public override void SetCostumeVisibleList(int[] list)
	{
		if (list == null)
		{
			Debug.LogError("list is null");
		}
		else if (_costumeVisibleList.Length != list.Length)
		{
			Debug.LogError("_costumeVisibleList.Length != list.Length");
		}
		else
		{
			for (int i = 0; i < list.Length; i++)
			{
				_costumeVisibleList[i] = list[i];
			}
		}
	}

	/// <summary>
	/// Creates every part, either directly or as the load callback from CreateMeshObject, which is
	/// why it rechecks that the actor still exists and is active. Without an Armor entry nothing is
	/// built.
	/// </summary>
	private void CreateMeshObjectExistence(Dictionary<Constants.EquipmentParts, EquipmentItem> equipItemList, string tag, bool unloadAssetBundle = false)
	{
		if (_hero == null)
		{
			return;
		}
		if (!_hero._IsActive)
		{
			return;
		}
		if (!equipItemList.ContainsKey(Constants.EquipmentParts.Armor))
		{
			return;
		}
		_isInitEffectObject = false;
		int prefabKey = -1;
		// Each part takes the costume when one is set and flagged visible, otherwise the equipped
		// item's prefab_key from the data table; keys of zero or less build nothing for that part.
		if (_comstumeList[2] != null && _costumeVisibleList[2] == 1)
		{
			prefabKey = _comstumeList[2].PrefabName;
		}
		else if (equipItemList.ContainsKey(Constants.EquipmentParts.Armor))
		{
			prefabKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.Armor]._ItemCode, "prefab_key");
		}
		if (0 < prefabKey)
		{
			// The body is attached to the actor's own transform and kept in _MeshObject, which the
			// level-up effect later searches for its Bip001 bone.
			_MeshObject = EquipItem(_hero.transform, prefabKey, tag);
			if (unloadAssetBundle)
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(prefabKey, false);
			}
			_partsModelList[0] = _MeshObject;
		}
		GameObject partObject = null;
		if (_comstumeList[1] != null && _costumeVisibleList[1] == 1)
		{
			prefabKey = _comstumeList[1].PrefabName;
		}
		else if (equipItemList.ContainsKey(Constants.EquipmentParts.Helmet))
		{
			prefabKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.Helmet]._ItemCode, "prefab_key");
		}
		if (0 < prefabKey)
		{
			partObject = EquipItem(_HeadPartsName, prefabKey, tag);
			if (unloadAssetBundle)
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(prefabKey, false);
			}
			_partsModelList[1] = partObject;
		}
		int weaponCode = 0;
		bool isBow = false;
		GameObject weaponObject = null;
		if (_comstumeList[0] != null && _costumeVisibleList[0] == 1)
		{
			int itemCode = _comstumeList[0]._ItemCode;
			weaponCode = _comstumeList[0]._ItemCode;
			prefabKey = _comstumeList[0].PrefabName;
			Constants.CodeTableCategory category = Constants.Constans.GetCategory(itemCode);
			if (category == Constants.CodeTableCategory.EquipCostume_Bow)
			{
				isBow = true;
			}
		}
		else if (equipItemList.ContainsKey(Constants.EquipmentParts.Weapon))
		{
			weaponCode = equipItemList[Constants.EquipmentParts.Weapon]._ItemCode;
			prefabKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(weaponCode, "prefab_key");
			int category2 = Constants.Constans.GetCategory2(weaponCode);
			// The first decimal digit of the category number gives the weapon type: a category2 of
			// 21 becomes "21", then "2", so the weapon counts as a bow.
			int weaponType = Convert.ToInt32(category2.ToString().Substring(0, 1));
			if (weaponType == 2)
			{
				isBow = true;
			}
		}
		if (0 < prefabKey)
		{
			// A bow goes on the left-hand mount in slot 3, and an ArcherBase actor also gets an
			// arrow in the right hand as slot 2.
			if (isBow)
			{
				weaponObject = EquipItem(_LeftWeaponPartsName, prefabKey, tag);
				if (unloadAssetBundle)
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(prefabKey, false);
				}
				_partsModelList[3] = weaponObject;
				ArcherBase archerBase = _hero as ArcherBase;
				if (archerBase != null)
				{
					prefabKey = ArcherBase._ArrowPathKey;
					archerBase._AttachedArrow = EquipItem(_RitghtWeaponPartsName, prefabKey, tag);
					// When the arrow has a child, its local position is zeroed and its first child
					// is turned 270 degrees about Y.
					if (1 <= archerBase._AttachedArrow.transform.childCount)
					{
						archerBase._AttachedArrow.transform.localPosition = new Vector3(0f, 0f, 0f);
						archerBase._AttachedArrow.transform.GetChild(0).transform.localRotation = Quaternion.Euler(0f, 270f, 0f);
					}
					_partsModelList[2] = archerBase._AttachedArrow;
				}
			}
			else
			{
				weaponObject = EquipItem(_RitghtWeaponPartsName, prefabKey, tag);
				if (unloadAssetBundle)
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(prefabKey, false);
				}
				_partsModelList[2] = weaponObject;
			}
		}
		// Reset so the left-hand slot is filled only by the costume's second prefab or a SubWeapon
		// entry; when one exists it replaces a bow already stored in slot 3.
		prefabKey = -1;
		if (_comstumeList[0] != null && _costumeVisibleList[0] == 1 && _comstumeList[0].PrefabName2 > 0)
		{
			prefabKey = _comstumeList[0].PrefabName2;
		}
		else if (equipItemList.ContainsKey(Constants.EquipmentParts.SubWeapon))
		{
			prefabKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.SubWeapon]._ItemCode, "prefab_key");
		}
		if (0 < prefabKey)
		{
			partObject = EquipItem(_LeftWeaponPartsName, prefabKey, tag);
			if (unloadAssetBundle)
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(prefabKey, false);
			}
			_partsModelList[3] = partObject;
		}

		// Every renderer, inactive ones included, whose material uses another shader is moved to
		// this toon shader, except shaders with TwoSide in their name. Texture, offset and scale
		// are read first and written back afterwards so the material keeps its texture mapping.
		// Reading Renderer.material gives each renderer its own material instance.
		Shader shader = Shader.Find("CONCOM/Toon/Basic");
		for (int k = 0; k < _partsModelList.Length; k++)
		{
			if (_partsModelList[k] == null)
			{
				continue;
			}
			var renderers = _partsModelList[k].GetComponentsInChildren<Renderer>(true);

			for (int j = 0; j < renderers.Length; j++)
			{
				if (renderers[j].material != null && renderers[j].material.shader.name != shader.name)
				{
					var texture = renderers[j].material.mainTexture;
					Vector2 texOff = renderers[j].material.mainTextureOffset;
					Vector2 texScale = renderers[j].material.mainTextureScale;
					if (!renderers[j].material.shader.name.Contains("TwoSide"))
					{
						renderers[j].material.shader = shader;
					}
					renderers[j].material.mainTexture = texture;
					renderers[j].material.mainTextureOffset = texOff;
					renderers[j].material.mainTextureScale = texScale;
				}
			}
		}

		// After the base completion step, the hero's slots are copied into CharacterManager's
		// _HeroGameObjects by index, all eight, empty ones included.
		CompleteCreateMesh(true);
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && _hero.IsHero())
		{
			for (int l = 0; l < _partsModelList.Length; l++)
			{
				SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[l] = _partsModelList[l];
			}
		}
	}

	/// <summary>
	/// Passes each prefab key the coming build may need to func, in body, head, weapon order, so
	/// the chosen pool can load them before CreateMeshObjectExistence runs. Unlike the build, a
	/// costume marked _preview is also queued even when not flagged visible.
	/// </summary>
	private void PrepareAssets(Dictionary<Constants.EquipmentParts, EquipmentItem> equipItemList, Action<int> func)
	{
		if (_comstumeList[2] != null && (_costumeVisibleList[2] == 1 || _comstumeList[2]._preview))
		{
			int prefabName = _comstumeList[2].PrefabName;
			if (0 < prefabName)
			{
				func(prefabName);
			}
		}
		else
		{
			// This indexes Armor directly. The equipment list is expected to hold Armor and
			// Weapon here, or the lookup throws.
			func((int)SingletonGameObjectBase<DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.Armor]._ItemCode, "prefab_key"));
		}
		if (_comstumeList[1] != null && (_costumeVisibleList[1] == 1 || _comstumeList[1]._preview))
		{
			int prefabName2 = _comstumeList[1].PrefabName;
			if (0 < prefabName2)
			{
				func(prefabName2);
			}
		}
		else if (equipItemList.ContainsKey(Constants.EquipmentParts.Helmet))
		{
			func((int)SingletonGameObjectBase<DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.Helmet]._ItemCode, "prefab_key"));
		}
		if (_comstumeList[0] != null && (_costumeVisibleList[0] == 1 || _comstumeList[0]._preview))
		{
			int prefabName3 = _comstumeList[0].PrefabName;
			if (0 < prefabName3)
			{
				func(prefabName3);
			}
			prefabName3 = _comstumeList[0].PrefabName2;
			if (0 < prefabName3)
			{
				func(prefabName3);
			}
			// For a weapon costume whose item needs the Archer class, key 200963 is queued too; on
			// the equipment path the same key is queued when the weapon type digit is 2.
			Constants.HeroClassCode needClass = ItemTableInfo.GetItemInfo(_comstumeList[0]._ItemCode).NeedClass;
			if (needClass == Constants.HeroClassCode.Archer)
			{
				func(200963);
			}
		}
		else
		{
			// Weapon is indexed directly here, so the equipment list must contain it on this path.
			int itemCode = equipItemList[Constants.EquipmentParts.Weapon]._ItemCode;
			int category = Constants.Constans.GetCategory2(itemCode);
			int weaponType = Convert.ToInt32(category.ToString().Substring(0, 1));
			if (weaponType == 2)
			{
				func(200963);
			}
			func((int)SingletonGameObjectBase<DataTable>.Instance.GetData(itemCode, "prefab_key"));
			if (equipItemList.ContainsKey(Constants.EquipmentParts.SubWeapon))
			{
				int subPrefabKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(equipItemList[Constants.EquipmentParts.SubWeapon]._ItemCode, "prefab_key");
				if (0 < subPrefabKey)
				{
					func(subPrefabKey);
				}
			}
		}
	}
	/// <summary>
	/// The hero loads into the don't-destroy pool and builds with tag AssetBundleCacheNoDelete; any
	/// other actor loads player assets and builds with AssetBundleNoCache. When IsPrepareHeroAssets
	/// is false the hero skips the preload and builds at once.
	/// </summary>
	protected override void CreateMeshObject()
	{
		Dictionary<Constants.EquipmentParts, EquipmentItem> equipItemList = _hero._EquipmentController.GetEquipItemList();
		if (_hero.IsHero())
		{
			if (IsPrepareHeroAssets())
			{
				PrepareAssets(equipItemList, SingletonGameObjectBase<Assets>.Instance.AddDontDestroyAsset);
				SingletonGameObjectBase<Assets>.Instance.LoadDontDestroyAssets(delegate()
				{
					CreateMeshObjectExistence(equipItemList, "AssetBundleCacheNoDelete", false);
				});
			}
			else
			{
				CreateMeshObjectExistence(equipItemList, "AssetBundleCacheNoDelete", false);
			}
		}
		else
		{
			PrepareAssets(equipItemList, SingletonGameObjectBase<Assets>.Instance.AddPlayerAsset);
			SingletonGameObjectBase<Assets>.Instance.LoadPlayerAssets(delegate()
			{
				CreateMeshObjectExistence(equipItemList, "AssetBundleNoCache", false);
			});
		}
	}

	/// <summary>
	/// In MyVillage and Square scenes a preload is needed when the previous village mode was Active
	/// or FullScreenUI, else _isLoadAssetbundle decides; every other scene always preloads.
	/// </summary>
	private bool IsPrepareHeroAssets()
	{
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage || SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Square)
		{
			if (SingletonGameObjectBase<VillageManager>.Instance._prevVillageMode == Constants.VillageModeState.Active || SingletonGameObjectBase<VillageManager>.Instance._prevVillageMode == Constants.VillageModeState.FullScreenUI)
			{
				return true;
			}
			return _isLoadAssetbundle;
		}
		return true;
	}

	/// <summary>
	/// Polled from HandleUpdate: fires once the body and at least one hand slot exist, and not
	/// again until the next build clears the flag.
	/// </summary>
	private void InitEffectObject()
	{
		if (!_isInitEffectObject && _partsModelList[0] != null && (_partsModelList[2] != null || _partsModelList[3] != null))
		{
			_isInitEffectObject = true;
			AttachWeaponForgeEffect();
		}
	}

	/// <summary>
	/// Returns the item equipped in that part, or null when the part is empty.
	/// </summary>
	public EquipmentItem GetEquipItemParts(Constants.EquipmentParts parts)
	{
		Dictionary<Constants.EquipmentParts, EquipmentItem> equipItemList = _hero._EquipmentController.GetEquipItemList();
		if (equipItemList.ContainsKey(parts))
		{
			return equipItemList[parts];
		}
		return null;
	}

	/// <summary>
	/// Does nothing without an object in slot 2, and then reads the Weapon entry directly. The
	/// enchant level is capped at the item's EnchantWeaponMaxLevel, so level 12 with a maximum of
	/// 10 gives 10. A positive level and a positive effect value for the enchant code lead to a
	/// path key; archer weapons take the effect on the left hand, others on the right.
	/// </summary>
	private void AttachWeaponForgeEffect()
	{
		if (_partsModelList[2] != null)
		{
			Dictionary<Constants.EquipmentParts, EquipmentItem> equipItemList = _hero._EquipmentController.GetEquipItemList();
			int enchantLevel = (equipItemList[Constants.EquipmentParts.Weapon]._EnchantLevel <= equipItemList[Constants.EquipmentParts.Weapon]._ItemTableInfo.EnchantWeaponMaxLevel) ? equipItemList[Constants.EquipmentParts.Weapon]._EnchantLevel : equipItemList[Constants.EquipmentParts.Weapon]._ItemTableInfo.EnchantWeaponMaxLevel;
			if (0 < enchantLevel)
			{
				int enchantCode = equipItemList[Constants.EquipmentParts.Weapon]._EnchantCode;
				int effectCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(enchantCode, "effect");
				if (0 < effectCode)
				{
					int strengthenEffectPathKey = GameUtil.GetStrengthenEffectPathKey(equipItemList[Constants.EquipmentParts.Weapon]._ItemCode, effectCode, false);
					bool bAttachRight = true;
					if (equipItemList[Constants.EquipmentParts.Weapon]._ItemTableInfo.NeedClass == Constants.HeroClassCode.Archer)
					{
						bAttachRight = false;
					}
					if (0 < strengthenEffectPathKey)
					{
						// The effect bundle is loaded into the same pool the meshes use, and the
						// effect is created in the load callback.
						if (_hero.IsHero())
						{
							SingletonGameObjectBase<Assets>.Instance.AddDontDestroyAsset(strengthenEffectPathKey);
							SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(strengthenEffectPathKey, delegate()
							{
								CreateWeaponEffect(strengthenEffectPathKey, bAttachRight, "AssetBundleCacheNoDelete");
							});
						}
						else
						{
							SingletonGameObjectBase<Assets>.Instance.AddPlayerAsset(strengthenEffectPathKey);
							SingletonGameObjectBase<Assets>.Instance.LoadPlayerAssets(delegate()
							{
								CreateWeaponEffect(strengthenEffectPathKey, bAttachRight, "AssetBundleNoCache");
							});
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs after an asynchronous load, so it returns if the actor is gone or not fully created.
	/// The effect is parented to the weapon in slot 2 or 3, its children are put on layer 0, it is
	/// scaled to one and stored in slot 4 or 5.
	/// </summary>
	private void CreateWeaponEffect(int forgeEffectPathKey, bool bAttachRightWeapon, string tag)
	{
		if (_hero == null)
		{
			return;
		}
		if (!_hero._IsCompleteCreate)
		{
			return;
		}
		if (bAttachRightWeapon)
		{
			if (_partsModelList[2] != null)
			{
				SimpleEffect simpleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(forgeEffectPathKey, tag, _partsModelList[2].transform, null);
				if (simpleEffect != null)
				{
					GameUtil.SetTransformChildrenLayer(simpleEffect._RootObject.transform, 0);
					_partsModelList[4] = simpleEffect._RootObject;
					simpleEffect.transform.localScale = Vector3.one;
				}
			}
		}
		else if (_partsModelList[3] != null)
		{
			SimpleEffect simpleEffect2 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(forgeEffectPathKey, tag, _partsModelList[3].transform, null);
			if (simpleEffect2 != null)
			{
				GameUtil.SetTransformChildrenLayer(simpleEffect2._RootObject.transform, 0);
				_partsModelList[5] = simpleEffect2._RootObject;
				simpleEffect2.transform.localScale = Vector3.one;
			}
		}
	}

	/// <summary>
	/// Destroys all eight slots, from the rod down to the body, through ResourceManager with no
	/// delay.
	/// </summary>
	protected override void DetachParts()
	{
		for (int i = 7; 0 <= i; i--)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_partsModelList[i], 0f);
		}
	}

	/// <summary>
	/// Starts the level-up effect; later calls are ignored while a request is still pending.
	/// </summary>
	public void TryShowLevelupEffect()
	{
		if (_isShowLevelupEffect)
		{
			return;
		}
		_isShowLevelupEffect = true;
		ShowLevelupEffect();
	}

	/// <summary>
	/// Queues particle asset 550109 and, once loaded, spawns it just below the Bip001 bone of the
	/// body mesh. If the mesh is missing the flag stays set, so HandleUpdate calls this again next
	/// frame; the flag is cleared only once the mesh exists.
	/// </summary>
	private void ShowLevelupEffect()
	{
		SingletonGameObjectBase<Assets>.Instance.AddPlayerAsset(550109);
		SingletonGameObjectBase<Assets>.Instance.LoadPlayerAssets(delegate()
		{
			if (this == null)
			{
				return;
			}
			if (_MeshObject == null)
			{
				return;
			}
			if (_isShowLevelupEffect)
			{
				_isShowLevelupEffect = false;
				Transform transform = GameUtil.FindTransformByName(_MeshObject.transform, "Bip001");
				if (transform == null)
				{
					return;
				}
				// The particle is created 0.005 units below the bone and parented to
				// ParticleManager; the TraceObject keeps that offset so the particle follows the
				// bone.
				SimpleParticle simpleParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(550109, "AssetBundleCacheAutoDelete", new Vector3?(transform.transform.position + new Vector3(0f, -0.005f, 0f)), new Quaternion?(Quaternion.identity), null, null);
				if (simpleParticle == null)
				{
					return;
				}
				simpleParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
				if (simpleParticle._RootObject == null)
				{
					return;
				}
				TraceObject traceObject = simpleParticle._RootObject.GetComponent<TraceObject>();
				if (traceObject == null)
				{
					traceObject = simpleParticle._RootObject.AddComponent<TraceObject>();
				}
				if (traceObject != null)
				{
					traceObject.SetOffset(transform, simpleParticle.transform.position - transform.position, null);
				}
			}
		});
	}

	/// <summary>
	/// Per-frame order: retry the level-up effect, show the buff effect if flagged, then check
	/// whether the forge effect can be attached.
	/// </summary>
	public override void HandleUpdate()
	{
		if (_isShowLevelupEffect)
		{
			ShowLevelupEffect();
		}
		if (_isShowBuffEcffect)
		{
			ShowBuffEffect();
		}
		InitEffectObject();
	}

	/// <summary>
	/// Indexes at or past the slot count and empty slots are ignored.
	/// </summary>
	public void SetActiveParts(int index, bool isActive)
	{
		if (index < _partsModelList.Length && _partsModelList[index] != null)
		{
			_partsModelList[index].SetActive(isActive);
		}
	}
}
