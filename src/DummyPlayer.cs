using UnityEngine;
using MsgPack;
using MsgPack.Serialization;
using System.Collections.Generic;
using Constants;


public class DummyPlayer : Player
{
	public enum RenderType : int
	{
		Dummy = 0,
		Player = 1,
	}

	public Dictionary<RenderType, bool> _LoadedRenderTypes { get; protected set; }
	public RenderType _CurrentRenderType { get; protected set; }

	public HeroActorPartsController _HeroPartsContoller { get; protected set; }
	public DummyPartsController _DummyPartsController { get; protected set; }
	public PuppetStateHandler _StateHandler { get; protected set; }
	/// <summary>
	/// When set, the hero mesh is never loaded and Player render requests are ignored.
	/// </summary>
	public bool _IsOnlyDummy { get; protected set; }

	public void SetOnlyDummy(bool isOnlyDummy)
	{
		_IsOnlyDummy = isOnlyDummy;
	}

	public override void SetEquipedCostumes(int[] equipedCostumes)
	{
		if (equipedCostumes == null)
			return;

		// The array must hold one entry per HeroCostumePartsType slot; any other length is logged
		// and ignored.
		if (equipedCostumes.Length != (int)HeroCostumePartsType.Count)
		{
			Debug.LogError("equipedCostumes.Length != (int)HeroCostumePartsType.Count");
			return;
		}

		CostumeItemBase[] tempCostumes = new CostumeItemBase[(int)HeroCostumePartsType.Count];
		for(int i=0; i<equipedCostumes.Length; ++i)
		{
			// A code of 0 means the slot is empty and becomes null.
			if (equipedCostumes[i] == 0)
				tempCostumes[i] = null;
			else
				tempCostumes[i] = new CostumeItemBase(equipedCostumes[i]);
		}
		
		_HeroPartsContoller.SetCostumeList(tempCostumes);
	}

	public override void SetVisibleCostumes(int[] visibleCostumes)
	{
		if (visibleCostumes == null)
			return;

		if (visibleCostumes.Length != (int)HeroCostumePartsType.Count)
		{
			Debug.LogError("visibleCostumes.Length != (int)HeroCostumePartsType.Count");
			return;
		}

		_HeroPartsContoller.SetCostumeVisibleList(visibleCostumes);
	}

	public void SetRenderType(RenderType renderType)
	{
		if (_IsOnlyDummy == true && renderType == RenderType.Player)
			return;

		// If either mesh is still loading, the request is dropped without recording it;
		// CreateRenderType records the type that the completion handlers apply later.
		foreach (var loadInfo in _LoadedRenderTypes)
		{
			if (loadInfo.Value == false)
				return;
		}

		_CurrentRenderType = renderType;
		if (_DummyPartsController != null &&
		    _DummyPartsController._MeshObject != null)
			_DummyPartsController._MeshObject.SetActive(renderType == RenderType.Dummy);
		if (_HeroPartsContoller != null &&
		    _HeroPartsContoller._MeshObject != null)
			_HeroPartsContoller._MeshObject.SetActive(renderType == RenderType.Player);
		// _PartsController always points at the controller whose mesh is now visible.
		_PartsController = renderType == RenderType.Dummy ? _DummyPartsController : (ObjectPartsControllerBase)_HeroPartsContoller;
		// The current action is replayed so the newly shown mesh picks up the animation.
		_StateHandler.Play(_StateHandler._CurAct);
	}

	public void CreateRenderType(RenderType renderType)
	{
		// This only records the choice; it takes effect when a completion handler calls
		// SetRenderType.
		_CurrentRenderType = renderType;
	}

	protected override void Awake()
	{
		_LoadedRenderTypes = new Dictionary<RenderType, bool>();
		_LoadedRenderTypes.Add(RenderType.Dummy, false);
		_LoadedRenderTypes.Add(RenderType.Player, false);

		base.Awake();
		_StateHandler = new PuppetStateHandler();
		_StateHandler.Init(this);

		// This reuses the hero controller built by the base class; if the base built a different
		// type, the cast gives null.
		_HeroPartsContoller = _PartsController as HeroActorPartsController;
		// The dummy controller is given no destruction callback; Destroy removes its mesh
		// directly.
		_DummyPartsController = new DummyPartsController(this, 250000, CompleteDummyPartsControllerProcess, null);

		// Create DummyMeshObject
		_DummyPartsController.SetMeshObject();
	}

	protected override void SetTypes()
	{
		_ExistType = Constants.ActorExistType.Puppet;
		_ExistType |= Constants.ActorExistType.Player;
		base.SetTypes();
	}

	public override void Spawn()
	{
		if (_IsSpawned == true)
			return;

		_IsSpawned = true;

		if (collider != null)
			collider.enabled = true;
		InitStateMachine();
		InitObjectRootComponent();

		// In only-dummy mode the dummy becomes the active controller and the hero mesh is never
		// created.
		if (_IsOnlyDummy == true)
		{
			_PartsController = _DummyPartsController;
		}
		else
		{
			_PartsController.SetMeshObject();
		}
	
		_Spawn();
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();

		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new PuppetPlayerIdleState(_StateHandler));
		_StateMachine.AddState(Constants.ObjectState.ActorRun, new PuppetPlayerRunState(_StateHandler));
		ChangeState(Constants.ObjectState.ActorIdle);
	}

	protected override void CompletePartsControllerProcess()
	{
		// Hero mesh loaded: show it if Player is current, otherwise hide it so that only the dummy
		// is visible.
		_LoadedRenderTypes[RenderType.Player] = true;
		if (_CurrentRenderType == RenderType.Player)
		{
			SetRenderType(RenderType.Player);
		}
		else
		{
			if (_PartsController is HeroActorPartsController)
			{
				_PartsController._MeshObject.gameObject.SetActive(false);
			}
			else
			{
				if (_HeroPartsContoller != null)
					_HeroPartsContoller._MeshObject.gameObject.SetActive(false);
			}
		}

		base.CompletePartsControllerProcess();
	}

	protected void CompleteDummyPartsControllerProcess()
	{
		// Mirrors the hero handler for the dummy mesh, except that it does not call the base
		// completion.
		_LoadedRenderTypes[RenderType.Dummy] = true;
		if (_CurrentRenderType == RenderType.Dummy)
		{
			SetRenderType(RenderType.Dummy);
		}
		else
		{
			if (_PartsController is DummyPartsController)
			{
				_PartsController._MeshObject.gameObject.SetActive(false);
			}
			else
			{
				if (_DummyPartsController != null)
					_DummyPartsController._MeshObject.gameObject.SetActive(false);
			}
		}
	}

	public override void Destroy()
	{
		_DummyPartsController.DestroyMeshObject();
		base.Destroy();
	}
}
