/*
 * Sets up the Kaius pet on top of PetBase. Awake fixes the animation name and folder prefixes that
 * InitMeshObjectComponent later joins into the animation path, so Awake must run first. Effect
 * lookups try the Kaius table before the base one. The state machine starts in PetStart, whose
 * Enter moves straight to PetActive, which carries the buffs of the first active skill.
 */
using UnityEngine;

public class PetKaius : PetBase
{
	protected string _aniPrefix;
	protected string _folderPrefix;

	protected override void Awake()
	{
		base.Awake();

		_aniPrefix = "ani_pet_kaius_";
		_folderPrefix = "pet/kaius/animation/";
	}

	public override int GetEffectPathKey(string effectName)
	{
		int effectPathKey = PetKaiusEffect.GetEffectPathKey(effectName);
		if (0 < effectPathKey)
		{
			return effectPathKey;
		}

		return base.GetEffectPathKey(effectName);
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Shadow and animation setup are skipped when the parts controller has no mesh object.
		if (_PartsController._MeshObject == null)
			return;

		_Shadow = ShadowManager.Instance.CreateShadow(gameObject, 1.8f, 0f, 4001);

		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}

		// Resolves to SP/Characters/pet/kaius/animation/ with the prefix set in Awake.
		string animationPath = GameUtil.MakeString(new object[]
		{
			"SP/",
			"Characters/",
			_folderPrefix
		});

		_AnimationController.Initialize(this, _aniPrefix, animationPath);
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new PetKaiusGlobalState(this));
		{
			PetKaiusStartState start = new PetKaiusStartState(this);
			_StateMachine.AddState(Constants.ObjectState.PetStart, start);
		}
		{
			PetKaiusActiveState active = new PetKaiusActiveState(this);
			_StateMachine.AddState(Constants.ObjectState.PetActive, active);
			active.SetActionValue(new object[] { GameUtil.GetBuffs(GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), this, null) });
		}
		{
			PetKaiusEndState end = new PetKaiusEndState(this);
			_StateMachine.AddState(Constants.ObjectState.PetEnd, end);
		}

		ChangeState(Constants.ObjectState.PetStart, true);
	}

	/// <summary>
	/// Copies the summoner's position and facing; without a summoner the transform is left
	/// unchanged.
	/// </summary>
	protected override void SetSpawnPosition()
	{
		if (_Summoner != null)
		{
			transform.position = _Summoner.transform.position;
			transform.forward = _Summoner.transform.forward;
		}
	}
}
