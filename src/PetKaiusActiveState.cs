using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kaius's active skill: plays its attack with the falling-rock effect and hits the targets of
/// each of the skill's buffs, then the pet leaves.
/// </summary>
public class PetKaiusActiveState : State<object>
{
	protected PetBase _owner;

	protected List<BuffEvent> _buffs = new List<BuffEvent>();

	public PetKaiusActiveState(PetBase owner)
	{
		_owner = owner;
	}

	/// <summary>
	/// Arguments: the skill's buff events.
	/// </summary>
	public override void SetActionValue(params object[] args)
	{
		if (args != null && args.Length > 0 && args[0] is List<BuffEvent>)
		{
			_buffs = (List<BuffEvent>)args[0];
		}
	}

	public override void Enter()
	{
		_owner._AnimationController.Play(MonsterRootBase._atk01, WrapMode.Once, true);
		SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk01_falling_rock"), "AssetBundleCacheAutoDelete", _owner.transform);
		for (int i = 0; i < _buffs.Count; i++)
		{
			BuffEvent buff = _buffs[i];
			buff._Owner = _owner;
			List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buff);
			if (targets != null)
			{
				_owner.DistributionBuffEvent(targets, buff);
			}
		}
	}

	public override void Update()
	{
		if (!_owner._AnimationController._IsPlaying)
		{
			_owner.ChangeState(Constants.ObjectState.PetEnd, true);
		}
	}
}
