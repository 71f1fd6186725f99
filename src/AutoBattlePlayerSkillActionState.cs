using UnityEngine;

/// <summary>
/// Runs the skill chosen with SetUsingSkill, in auto play and for a skill tapped on the skill bar;
/// the skill itself plays its motion and moves on to the next state when it ends.
/// </summary>
public class AutoBattlePlayerSkillActionState : AutoBattlePlayerStateBase
{
	protected Skill _skill;

	public AutoBattlePlayerSkillActionState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_skill = _owner._CurUsingSkill;
		if (_skill == null)
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerIdle);
			return;
		}
		_owner.PreTaskUseSkill();
		// The skill ends when its own motion does: the motion before it (a looping idle) stops here,
		// so a skill that names no motion ends at once.
		_owner._AnimationController.Stop();
		_skill.Enter();
	}

	public override void Update()
	{
		if (_skill != null)
		{
			_skill.Update();
		}
	}

	public override void Leave()
	{
		if (_skill != null)
		{
			_skill.Leave();
			_skill = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		return _skill != null && _skill.OnMessage(senderObj, evt);
	}
}
