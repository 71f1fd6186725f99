using UnityEngine;

/// <summary>
/// Monster start state.
/// </summary>
public class MonsterStartState : BaseMonsterState
{
	protected bool _isInit;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="MonsterStartState"/> class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public MonsterStartState(MonsterRootBase owner) : base(owner)
	{
	}
	
	/// <summary>
	/// Enter this instance.
	/// </summary>
	public override void Enter()
	{
		_isInit = false;
		// Hidden at zero scale on the first frame; real scale is applied in the next Update.
		_owner.transform.localScale = new Vector3(0f, 0f, 0f);
		_owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once);
		// Nav agent stays off until the start animation ends.
		_owner._NavAgentController.enabled = false;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void Update()
	{
		if(!_isInit)
		{
			_isInit = true;
			_owner.transform.localScale = Vector3.one * _owner._Scale;
		}
		
		if(!_owner._AnimationController._IsPlaying)
		{
			_owner._NavAgentController.enabled = true;
			_owner.ChangeState(Constants.ObjectState.ActorIdle);
		}
	}
}
