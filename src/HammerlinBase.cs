using UnityEngine;

/// <summary>
/// The hammerlin hero class: its hammer glows during fever.
/// </summary>
public class HammerlinBase : Player
{
	/// <summary>
	/// A class actor is the user's hero unless the character that loads it marks it otherwise.
	/// </summary>
	protected override void SetTypes()
	{
		base.SetTypes();
		_ExistType = Constants.ActorExistType.Player;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();
		UserClassAttackState.InitStateMachine(this);
	}


	private SimpleEffect _feverAttackEffect;

	/// <summary>
	/// Shows the hammer's fever effect while fever lasts and removes it afterwards.
	/// </summary>
	public void CheckFeverAttackEffect()
	{
		if (_Isfever)
		{
			if (_feverAttackEffect == null)
			{
				_feverAttackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("fever_attack"), "AssetBundleCacheAutoDelete", transform);
			}
		}
		else if (_feverAttackEffect != null)
		{
			_feverAttackEffect.SelfDestroy();
			_feverAttackEffect = null;
		}
	}
}
