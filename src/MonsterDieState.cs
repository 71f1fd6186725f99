using UnityEngine;

/// <summary>
/// A monster's death: it leaves the fight and the living objects, plays its death motion and
/// then fades away (ActorDestroy); in the boss relay the relay counts the boss killed. Buffs no
/// longer reach it.
/// </summary>
public class MonsterDieState : BaseMonsterState
{
	public MonsterDieState(MonsterRootBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner._MoveController.Stop();
		_owner.DieProcess();
		SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
		float time = _owner._AnimationController.Play(Constants.ActorCommonAniName.die_001.ToString(), WrapMode.Once, true);
		_owner.gameObject.AddComponent<ActorDestroy>().ActorInit(_owner, time);
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeBossRelay)
		{
			SingletonGameObjectBase<ModeBossRelayManager>.Instance.DieMonster(_owner, time);
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		return evt != null && evt._commonEventType == CommonEventType.BuffEvent;
	}
}
