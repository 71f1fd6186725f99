using UnityEngine;

/// <summary>
/// A P2P puppet's knock-back: the motion plays for its play time (set by the class state) and
/// the puppet then stands idle until the next act arrives.
/// </summary>
public class P2PPuppetPlayerKnockBackState : State<object>
{
	protected P2PPuppetStateHandler _handler;

	protected float _totalPlayTime = 1f;

	protected float _elapsedTime;

	public P2PPuppetPlayerKnockBackState(P2PPuppetStateHandler handler)
	{
		_handler = handler;
	}

	public override void Enter()
	{
		_elapsedTime = 0f;
		_handler._Owner._MoveController.Stop();
		_handler._Owner._AnimationController.Play(Constants.ActorCommonAniName.knockback_001.ToString(), WrapMode.Once, true);
	}

	public override void Update()
	{
		_elapsedTime += Time.deltaTime;
		if (_elapsedTime >= _totalPlayTime)
		{
			_handler.PlayIdle();
		}
	}
}
