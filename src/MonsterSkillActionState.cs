using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A monster's skill (its tactic's action ActorSkillAction, ActorSkillAction2 ...): it turns to its
/// target and plays the skill's motion (atk01 ...); the motion's attack event hands the skill's
/// buffs (the row monster_skillN_code names) to what they reach; after the motion it waits the
/// skill's after-delay (delay_min to delay_max) and thinks again.
/// </summary>
public class MonsterSkillActionState : BaseMonsterState
{
	private readonly int _index;
	private float _time;
	private bool _isDelay;

	public MonsterSkillActionState(MonsterRootBase owner, int index) : base(owner)
	{
		_index = index;
	}

	private int SkillCode
	{
		get { return GameUtil.ReadInt(_owner._ObjectCode, "monster_skill" + _index + "_code"); }
	}

	public override void Enter()
	{
		_owner._MoveController.Stop();
		_isDelay = false;
		if (_owner._TargetObject != null)
		{
			Vector3 look = _owner._TargetObject.transform.position;
			look.y = _owner.transform.position.y;
			_owner.transform.LookAt(look);
		}
		_time = _owner._AnimationController.Play("atk" + (_index + 1).ToString("00"), WrapMode.Once, true);
	}

	public override void Update()
	{
		_time -= Time.deltaTime;
		if (_time > 0f)
		{
			return;
		}
		if (!_isDelay)
		{
			_isDelay = true;
			_time = Random.Range(GameUtil.ReadFloat(SkillCode, "delay_min"), GameUtil.ReadFloat(SkillCode, "delay_max"));
			_owner._AnimationController.Play(_owner.GetIdleAnimationName(), WrapMode.Loop);
			return;
		}
		_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		AnimationEvent animEvt = evt as AnimationEvent;
		if (animEvt == null || animEvt._AniEventType != AnimationEventType.Attack)
		{
			return false;
		}
		List<BuffEvent> buffs = GameUtil.GetBuffs(SkillCode, _owner, _owner._TargetObject);
		_owner.SetSendBuffEvents(buffs);
		SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
		return true;
	}
}
