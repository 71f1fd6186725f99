using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero shown outside the field (character select, the character and costume screens, stage
/// preparation): the class model with a given set of equipment, costumes and weapon forge levels,
/// drawn on the layer it is spawned on. It plays its idle and the select motions and fights
/// nothing.
/// </summary>
public class HeroActorPreviewModel : ObjectBase
{
	private Dictionary<Constants.EquipmentParts, int> _equipItemList = new Dictionary<Constants.EquipmentParts, int>();

	private Dictionary<int, int> _forgeLevelList = new Dictionary<int, int>();

	private Action _spawnCompleteEvent;

	private bool _isCompleteCreate;

	private Coroutine _selectMotion;

	public int _HeroSeq { get; private set; }

	public int _VipLevel { get; private set; }

	/// <summary>
	/// The default equipment set shown on a class in character creation; 0 when the model wears
	/// a character's own equipment.
	/// </summary>
	public int _EquipSetCode { get; private set; }

	public bool _IsDynamicShadow { get; private set; }

	public override bool _IsCompleteCreate
	{
		get { return _isCompleteCreate; }
	}

	public override bool IsHero()
	{
		return true;
	}

	protected override void Awake()
	{
		base.Awake();
		_PartsController = new HeroActorPreviewModelPartsController(this, CompletePartsControllerProcess, RemovePartsControllerComponent);
	}

	public void Init(int heroSeq, int classCode, int vipLevel, bool isDynamicShadow = true)
	{
		_HeroSeq = heroSeq;
		_ObjectCode = classCode;
		_VipLevel = vipLevel;
		_IsDynamicShadow = isDynamicShadow;
		_isCompleteCreate = false;
		if (_PartsController == null)
		{
			_PartsController = new HeroActorPreviewModelPartsController(this, CompletePartsControllerProcess, RemovePartsControllerComponent);
		}
	}

	/// <summary>
	/// The hero's equipped items.
	/// </summary>
	public void SetEquipItemList(Dictionary<Constants.EquipmentParts, EquipmentItem> equipItems)
	{
		_EquipSetCode = 0;
		_equipItemList.Clear();
		if (equipItems == null)
		{
			return;
		}
		foreach (KeyValuePair<Constants.EquipmentParts, EquipmentItem> pair in equipItems)
		{
			if (pair.Value != null)
			{
				_equipItemList[pair.Key] = pair.Value._ItemCode;
			}
		}
	}

	/// <summary>
	/// Equipment by item code (each code's part from its table row) and weapon forge levels by
	/// item code.
	/// </summary>
	public void SetEquipItemList(List<int> equipItemCodes, Dictionary<int, int> forgeLevelList)
	{
		_EquipSetCode = 0;
		_equipItemList.Clear();
		if (equipItemCodes != null)
		{
			for (int i = 0; i < equipItemCodes.Count; i++)
			{
				if (equipItemCodes[i] > 0)
				{
					_equipItemList[ItemTableInfo.GetItemInfo(equipItemCodes[i]).EquipParts] = equipItemCodes[i];
				}
			}
		}
		SetEquipItemList(forgeLevelList);
	}

	/// <summary>
	/// Weapon forge levels by item code; the hero's own equipment stays.
	/// </summary>
	public void SetEquipItemList(Dictionary<int, int> forgeLevelList)
	{
		_forgeLevelList = (forgeLevelList != null) ? new Dictionary<int, int>(forgeLevelList) : new Dictionary<int, int>();
		if (_equipItemList.Count == 0 && _HeroSeq != 0)
		{
			SetEquipItemList(SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(_HeroSeq));
		}
	}

	/// <summary>
	/// A default equipment set: the start item group row names its items in item1_code ... item10_code.
	/// </summary>
	public void SetEquipItemList(int equipSetCode)
	{
		_equipItemList.Clear();
		_forgeLevelList.Clear();
		_EquipSetCode = equipSetCode;
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		if (equipSetCode <= 0 || !table.HasCode(equipSetCode))
		{
			return;
		}
		for (int i = 1; i <= 10; i++)
		{
			int itemCode = Convert.ToInt32(table.GetData(equipSetCode, "item" + i + "_code"));
			if (itemCode > 0)
			{
				_equipItemList[ItemTableInfo.GetItemInfo(itemCode).EquipParts] = itemCode;
			}
		}
	}

	public Dictionary<Constants.EquipmentParts, int> GetEquipItemList()
	{
		return _equipItemList;
	}

	public Dictionary<int, int> GetForgeLevelList()
	{
		return _forgeLevelList;
	}

	public void Spawn(string layerName, Action afterEvent = null)
	{
		_spawnCompleteEvent = afterEvent;
		_PartsController.SetLayerName(layerName);
		Spawn();
	}

	public override void Spawn()
	{
		_IsSpawned = true;
		_PartsController.SetMeshObject();
	}

	protected override void CompletePartsControllerProcess()
	{
		GameObject mesh = _PartsController._MeshObject;
		if (mesh == null)
		{
			return;
		}
		_AnimationController = mesh.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
		{
			_AnimationController = mesh.AddComponent<AnimationControllerBase>();
		}
		_AnimationController.Initialize(this, GetAnimationPrefix(), GetAnimationPath());
		_isCompleteCreate = true;
		Idle();
		Action afterEvent = _spawnCompleteEvent;
		_spawnCompleteEvent = null;
		if (afterEvent != null)
		{
			afterEvent();
		}
	}

	protected override void RemovePartsControllerComponent()
	{
		_isCompleteCreate = false;
	}

	private string GetAnimationPrefix()
	{
		switch ((Constants.HeroClassCode)_ObjectCode)
		{
		case Constants.HeroClassCode.Archer:
			return "pc_archer_";
		case Constants.HeroClassCode.Wizard:
			return "pc_wizard_";
		case Constants.HeroClassCode.Hammerlin:
			return "pc_hammerlin_";
		}
		return "pc_knight_";
	}

	private string GetAnimationPath()
	{
		switch ((Constants.HeroClassCode)_ObjectCode)
		{
		case Constants.HeroClassCode.Archer:
			return "Characters/Player/Archer/Animation/";
		case Constants.HeroClassCode.Wizard:
			return "Characters/Player/Wizard/Animation/";
		case Constants.HeroClassCode.Hammerlin:
			return "Characters/Player/Hammerlin/Animation/";
		}
		return "Characters/Player/Knight/Animation/";
	}

	public void SetActorLayer(string layerName)
	{
		_PartsController.SetLayerName(layerName);
		_PartsController.SetLayer(LayerMask.NameToLayer(layerName));
	}

	public void Idle()
	{
		if (_AnimationController != null)
		{
			_AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Loop);
		}
	}

	/// <summary>
	/// The chosen hero steps forward (its start motion) and then idles; selectCompleteEvent runs
	/// once the motion is over.
	/// </summary>
	public void Select(Action selectCompleteEvent = null)
	{
		if (_AnimationController == null)
		{
			if (selectCompleteEvent != null)
			{
				selectCompleteEvent();
			}
			return;
		}
		_AnimationController.Play(Constants.ActorCommonAniName.start_001.ToString(), WrapMode.Once, true);
		StopSelectMotion();
		_selectMotion = StartCoroutine(WaitSelectMotion(selectCompleteEvent));
	}

	private System.Collections.IEnumerator WaitSelectMotion(Action selectCompleteEvent)
	{
		while (_AnimationController != null && _AnimationController._IsPlaying)
		{
			yield return null;
		}
		_selectMotion = null;
		Idle();
		if (selectCompleteEvent != null)
		{
			selectCompleteEvent();
		}
	}

	private void StopSelectMotion()
	{
		if (_selectMotion != null)
		{
			StopCoroutine(_selectMotion);
			_selectMotion = null;
		}
	}

	public void Deselect()
	{
		StopSelectMotion();
		Idle();
	}

	public override void Destroy()
	{
		if (_PartsController != null)
		{
			_PartsController.DestroyMeshObject();
		}
		base.Destroy();
	}
}
