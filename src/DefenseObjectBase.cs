using UnityEngine;

/// <summary>
/// Base of the objects the heroes defend in a stage: monsters attack them, they show an HP bar,
/// and they play their idle, hit and broken animations and effects (indexed by
/// DefenceObjectAniState; an empty animation key means the object has none for that state).
/// </summary>
public abstract class DefenseObjectBase : StageObjectBase
{
	public string[] _AnimaionPathKey = new string[(int)Constants.DefenceObjectAniState.Max];

	public int[] _EffectPathKey;

	public UICtnHpBarDefenseObject _UIHpbar;

	protected override void Awake()
	{
		base.Awake();
		_ForceGroup = Constants.ForceGroupType.DefenseObject;
		_HostileForceGroup = Constants.ForceGroupType.Npc;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		if (_PartsController._MeshObject == null)
		{
			return;
		}
		_AnimationController = _PartsController._MeshObject.GetComponent<StageObjectAniController>();
		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<StageObjectAniController>();
		}
	}

	public override void InitStateMachine()
	{
	}

	protected override void CompletePartsControllerProcess()
	{
		base.CompletePartsControllerProcess();
		_Spawn();
	}

	/// <summary>
	/// Runs once the object's model is there (the HP bar of the subclasses goes up here).
	/// </summary>
	protected virtual void _Spawn()
	{
	}

	public string GetAnimationKey(int aniState)
	{
		if (_AnimaionPathKey == null || aniState < 0 || aniState >= _AnimaionPathKey.Length)
		{
			return string.Empty;
		}
		return _AnimaionPathKey[aniState];
	}

	/// <summary>
	/// The effect of the given state at parent; null when the object has none for it.
	/// </summary>
	public SimpleEffect CreateSimpleEffect(int aniState, Transform parent)
	{
		if (_EffectPathKey == null || aniState < 0 || aniState >= _EffectPathKey.Length || _EffectPathKey[aniState] <= 0)
		{
			return null;
		}
		return SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_EffectPathKey[aniState], "AssetBundleCacheAutoDelete", parent);
	}

	/// <summary>
	/// A hit plays the hit animation and effect; the last hit plays the broken ones.
	/// </summary>
	public override void SetHp(int hp)
	{
		bool wasDie = _IsDie;
		bool isHit = hp < _CurrentHp;
		base.SetHp(hp);
		if (!isHit || wasDie)
		{
			return;
		}
		int aniState = _IsDie ? (int)Constants.DefenceObjectAniState.Max - 1 : 1;
		string aniKey = GetAnimationKey(aniState);
		if (_AnimationController != null && !string.IsNullOrEmpty(aniKey))
		{
			_AnimationController.Play(aniKey, _IsDie ? WrapMode.ClampForever : WrapMode.Once, true);
		}
		CreateSimpleEffect(aniState, transform);
	}
}
