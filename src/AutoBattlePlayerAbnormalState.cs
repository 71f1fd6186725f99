using UnityEngine;

/// <summary>
/// Base of the ailment states (stun, stone, frozen ...): the player stands still for the ailment
/// time given by the buff, optionally with its animation stopped, a colour tint and an effect,
/// and fights on when the time is up. Subclasses mark the ailment and pick tint and effect.
/// </summary>
public class AutoBattlePlayerAbnormalState : AutoBattlePlayerStateBase
{
	protected SimpleEffect _abnormalEffect;

	/// <summary>
	/// How long the ailment lasts, from the buff (SetActionValue's first argument).
	/// </summary>
	protected float _abnormalTime;

	/// <summary>
	/// How long the tint takes to appear and to go again.
	/// </summary>
	protected float _fadeInTime = 0.2f;

	protected float _elapsedTime;

	public bool _IsAnimationStop { get; protected set; }

	public bool _IsColorFade { get; protected set; }

	public AutoBattlePlayerAbnormalState(Player owner) : base(owner)
	{
	}

	/// <summary>
	/// Arguments: the ailment time. A new buff of the same ailment sets the time again.
	/// </summary>
	public override void SetActionValue(params object[] args)
	{
		if (args != null && args.Length > 0 && args[0] is float)
		{
			_abnormalTime = (float)args[0];
			_elapsedTime = 0f;
		}
	}

	public override void Enter()
	{
		_elapsedTime = 0f;
		_owner._MoveController.Stop();
		SetMarked(true);
		if (_IsAnimationStop)
		{
			_owner._AnimationController.SetCureentClipSpeed(0f);
		}
		if (_IsColorFade && _owner._ColorFader != null)
		{
			_owner._ColorFader.Fade(0f, Mathf.Max(_abnormalTime - _fadeInTime * 2f, 0f), _fadeInTime, GetFadeColor(), 1, ColorFader.FadeColor.R | ColorFader.FadeColor.G | ColorFader.FadeColor.B);
		}
		SetAbnormalEffect();
	}

	public override void Update()
	{
		_elapsedTime += Time.deltaTime;
		if (_elapsedTime >= _abnormalTime)
		{
			ThinkNextAction();
		}
	}

	public override void Leave()
	{
		SetMarked(false);
		if (_IsAnimationStop)
		{
			_owner._AnimationController.SetCureentClipSpeed(1f);
		}
		if (_IsColorFade && _owner._ColorFader != null)
		{
			_owner._ColorFader.Stop();
		}
		if (_abnormalEffect != null)
		{
			_abnormalEffect.SelfDestroy();
			_abnormalEffect = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		return false;
	}

	/// <summary>
	/// Marks or clears the ailment on the owner.
	/// </summary>
	protected virtual void SetMarked(bool mark)
	{
	}

	/// <summary>
	/// The tint added to the model's colour.
	/// </summary>
	protected virtual Color GetFadeColor()
	{
		return new Color(0f, 0f, 0f);
	}

	protected virtual void SetAbnormalEffect()
	{
	}
}
