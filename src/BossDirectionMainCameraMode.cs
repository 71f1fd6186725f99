using UnityEngine;

/// <summary>
/// The camera's part in a boss entrance: it looks at the boss from the front for the direction
/// time (ChangeMode's first argument, the boss's transform second), then stays until the scene
/// asks it to finish. SetFinishState runs its callback once the direction is over.
/// </summary>
public class BossDirectionMainCameraMode : CameraModeBase
{
	/// <summary>
	/// Seconds the direction lasts when no time is given.
	/// </summary>
	private const float _defaultDirectionTime = 3f;

	/// <summary>
	/// How far in front of the boss, and how high, the camera stands.
	/// </summary>
	private const float _frontDistance = 0.06f;

	private const float _height = 0.02f;

	private float _remainTime;

	private Transform _target;

	private System.Action _finishAction;

	public bool _isPlaying { get; private set; }

	public BossDirectionMainCameraMode(MainCameraController owner) : base(owner)
	{
	}

	public override void Enter(params object[] args)
	{
		_remainTime = (args != null && args.Length > 0 && args[0] is float) ? (float)args[0] : _defaultDirectionTime;
		_target = (args != null && args.Length > 1) ? args[1] as Transform : null;
		_finishAction = null;
		_isPlaying = true;
	}

	public override void Update()
	{
		if (_target != null)
		{
			Vector3 position = _target.position + _target.forward * _frontDistance + Vector3.up * _height;
			_owner.transform.position = position;
			_owner.transform.LookAt(_target);
		}
		if (!_isPlaying)
		{
			return;
		}
		_remainTime -= Time.deltaTime;
		if (_remainTime <= 0f)
		{
			Finish();
		}
	}

	public override void Leave()
	{
		Finish();
	}

	/// <summary>
	/// Runs finishAction when the direction is over (at once if it already is).
	/// </summary>
	public void SetFinishState(System.Action finishAction)
	{
		if (!_isPlaying)
		{
			if (finishAction != null)
			{
				finishAction();
			}
			return;
		}
		_finishAction = finishAction;
	}

	private void Finish()
	{
		if (!_isPlaying)
		{
			return;
		}
		_isPlaying = false;
		System.Action finishAction = _finishAction;
		_finishAction = null;
		if (finishAction != null)
		{
			finishAction();
		}
	}
}
