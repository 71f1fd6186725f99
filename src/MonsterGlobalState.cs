/*
 * Runs as the monster's global state, beside whichever state is current. Update sends a dead
 * monster to the die state and lets calm monsters pick up the targets of nearby fighting rovers.
 * In a real party it also resets threat and state when the target dies. OnMessage turns damage
 * reports into threat, routes buffs and plays animation sounds. A buff goes through TakeBuff,
 * which applies it via IsTake and then calls the handler held in _afterTakeBuff. The constructor
 * picks the normal handler; the boss handler also enters fury once HP falls to a threshold.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterGlobalState : BaseMonsterState
{
	/// <summary>
	/// Holds the follow-up that runs after a buff has actually been applied; subclasses can point
	/// it at AfterTakeBuffBoss.
	/// </summary>
	protected System.Action<BuffEvent> _afterTakeBuff;
	
	public MonsterGlobalState(MonsterRootBase owner) : base(owner)
	{
		_afterTakeBuff = AfterTakeBuffNormal;
	}
	
	protected virtual void ChangeNextActionState()
	{
		// This only sets the owner's absolute state key and does not call ChangeState, so the
		// switch happens wherever that key is read.
		_owner._AbsoluteStatKey = Constants.ObjectState.ActorNextActionThink;
	}
	
	protected virtual bool TargetOrderCheck()
	{
		// True only while the owner has a target and is running a skill action.
		if(_owner._TargetObject != null && _owner._StateMachine._CurrentKey != Constants.ObjectState.ActorNextActionThink &&
			_owner._StateMachine._CurrentKey == Constants.ObjectState.ActorSkillAction)
		{
			return true;
		}
		
		return false;
	}
	
	void CheckTarget()
	{
		// A dead monster is left to the die state and gets no threat reset.
		if(_owner._IsDie)
		{
			return;
		}
		
		if(GameInfo.Instance._FieldPlayType == FieldPlayType.Party)
		{
			// Only a real party whose target has died is handled. In either branch the threat and
			// state change are skipped when the monster is already in the state it would switch
			// to.
			if(FieldPlayManager.Instance._IsFakeParty == false && _owner._TargetObject != null && _owner._TargetObject._IsDie == true)
			{ // 파티플레이 중 몬스터의 타겟 사망했을때의 상태 처리
				// 위협 목표 기준 순서 초기화에 맞게 행동 갱신
				
				if(_owner.IsPlayingByOrder())
				{
					
					if(_owner._CurrentStateKey != Constants.ObjectState.ActorReadyOrder)
					{
						// 현재 순서가 아닐때는 기본 idle 상태가 아니라 idle 대기 order 상태로 들어가야 하낟.
						_owner.SetThreat(_owner._TargetObject, 0);
						_owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
					}
				}
				else
				{
					if(_owner._CurrentStateKey != Constants.ObjectState.ActorNextActionThink)
					{
						_owner.SetThreat(_owner._TargetObject, 0);
						
						_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
					}
				}
			}
		}
	}
	
	public override void Update()
	{
		if(_owner._IsDie)
		{
			// After the first switch to the die state, later frames find the die key and fall
			// through to the remaining checks.
			if (_owner._CurrentStateKey != Constants.ObjectState.ActorDie)
			{
				_owner.ChangeState(Constants.ObjectState.ActorDie);
				return;
			}
		}
		
		// A party monster playing by order skips the target-order and rover checks, but
		// CheckTarget below still runs.
		bool isNeedCheckTarget = true;
		if(GameInfo.Instance._FieldPlayType == FieldPlayType.Party)
		{
			if(_owner.IsPlayingByOrder())
				isNeedCheckTarget = false;
		}
		
		if(isNeedCheckTarget)
		{
			// 목표를 가지고 있으면서, 상태나 행동에 따라 목표를 Check 해서 상태를 바꾸
			if(TargetOrderCheck() && _owner._ThreatLevelList.GetOrderLevel(_owner._TargetObject._UniqueCode) > 1)
			{
				// This fires mid-skill when the target's order level is above 1. TargetOrderCheck
				// has already made sure the target is non-null before its unique code is read.
				ChangeNextActionState();
			}

			if (_owner._StateMachine._CurrentKey == Constants.ObjectState.ActorStart ||
				_owner._StateMachine._CurrentKey == Constants.ObjectState.ActorIdle ||
				(_owner._StateMachine._CurrentKey == Constants.ObjectState.ActorReadyOrder && _owner._IsCombat == false)
			)
			{
				// Only monsters in the start or idle state, or waiting for orders outside combat,
				// scan the objects in their own force group. Any rover monster in combat whose
				// target is alive passes that target to this owner as threat.
				List<ObjectBase> targetObjs = ObjectManager.Instance.FindObjectList
				(
					_owner,
					_owner._NotifySight,
					_owner._ForceGroup,
					360.0f,
					0.099999994f,
					Constants.ObjectType.All,
					false
				);

				for (int i = 0; i < targetObjs.Count; i++)
				{
					if(GameUtil.IsMarked((int)targetObjs[i]._ObjectType, (int)Constants.ObjectType.Actor) == true)
					{
						MonsterRootBase monsterTemp = targetObjs[i] as MonsterRootBase;
						if(monsterTemp != null)
						{
							if(monsterTemp._IsCombat && GameUtil.IsMarked((int)monsterTemp._ExistType, (int)Constants.ActorExistType.Rover) &&
								monsterTemp._TargetObject != null && monsterTemp._TargetObject._IsDie == false)
							{
								_owner.SetThreat(monsterTemp._TargetObject, 0);
							}
						}
					}
				}
			}
		}
		
		
		CheckTarget();
	}
	
	protected virtual void TakeBuff(BuffEvent buffEvent)
	{
		if(IsTake(buffEvent) == false)
			return;
		
		if(_afterTakeBuff != null)
		{
			_afterTakeBuff(buffEvent);
		}
	}
	
	protected virtual void ChangeFuryState()
	{
		
		// The effect is created on the owner and then reparented under the effect manager. The
		// owner's original color becomes a dark red of 71, 17 and 17 out of 255, and a notice is
		// shown only when a fury message code is set.
		SimpleEffect _FuryEffect = EffectManager.Instance.CreateEffect((int)Constants.BossCommonEffectPath.BossFuryWinEffect, "AssetBundleCacheAutoDelete", _owner.transform);
		_FuryEffect.SetParent(EffectManager.Instance.transform);
		Color color = new Color(71f / 255f, 17f / 255f, 17f / 255f);
		
		_owner._ColorFader.ChangeOriginalColor(color);
		if(_owner._furyMentCode > 0)
		{
			UINotice noticeUI = UINotice.Create(false);
			noticeUI.ShowNotice(_owner._furyMentCode);
		}
	}
	
	/// <summary>
	/// Rejects a null event and a dead or dying owner before asking the owner. On acceptance it
	/// also applies the buff, so true means the buff has already been taken.
	/// </summary>
	protected bool IsTake(BuffEvent buffEvent)
	{
		if (buffEvent == null)
		{
			return false;
		}
		
		if (_owner._IsDie == true)
			return false;
		
		if (_owner._CurrentStateKey == Constants.ObjectState.ActorDie)
			return false;
		
		if (_owner.CheckTakeBuff(buffEvent) == false)
			return false;
		
		_owner.TakeBuff(buffEvent);
		return true;
	}
	
	protected void AfterTakeBuffNormal(BuffEvent buffEvent)
	{
		// The normal handler reacts only to this one buff code; other buffs are applied but get no
		// follow-up here.
		if (buffEvent._BuffCode == 330120001)
		{
			// Turning is suppressed while stoned, frozen, feared or stunned and for projectile
			// damage. The monster's own y is kept, so it turns only around the vertical axis.
			if (_owner._CurrentStateKey != Constants.ObjectState.ActorStone &&
				_owner._CurrentStateKey != Constants.ObjectState.ActorFrozen &&
				_owner._CurrentStateKey != Constants.ObjectState.ActorFear &&
				_owner._CurrentStateKey != Constants.ObjectState.ActorStun &&
				_owner._IsLookAttacker == true &&
				buffEvent._BuffEventType != BuffEventType.ProjectileDamage)
			{
				// Looks at the buff event's position when it has one, otherwise at the buff owner.
				if(buffEvent._TargetPos.HasValue)
				{
					_owner.transform.LookAt(new Vector3(buffEvent._TargetPos.Value.x, _owner.transform.position.y, buffEvent._TargetPos.Value.z));
				}
				else
				{
					_owner.transform.LookAt(new Vector3(buffEvent._Owner.transform.position.x, _owner.transform.position.y, buffEvent._Owner.transform.position.z));
				}
			}
			
			if (!_owner._IsDie)
			{
				// When the owner refuses a damage motion, the current state is kept.
				if(_owner.CheckChangeDamageMotionState() == false)
					return;
				
				_owner.ChangeState(Constants.ObjectState.ActorDamaged);
			}
		}
	}
	
	protected void AfterTakeBuffBoss(BuffEvent buffEvent)
	{
		if (buffEvent._BuffCode == 330120001)
		{
			if (_owner._IsLookAttacker == true)
			{
				// The boss turns toward the buff owner without the normal handler's status and
				// projectile filters.
				_owner.transform.LookAt(buffEvent._Owner.transform);
			}
			
			if (!_owner._IsDie)
			{
				// Fury triggers once. For example, with a threshold of 500, the first hit leaving
				// 480 HP enters fury and sets the flag, and that hit skips the damage motion;
				// later hits take the else branch.
				if(_owner._bFuryState == false && _owner._CurrentHp <= _owner._changeFuryHp)
				{
					ChangeFuryState();
					_owner._bFuryState = true;
				}
				else
				{
					if(_owner.CheckChangeDamageMotionState() == false)
						return;
					
					_owner.ChangeState(Constants.ObjectState.ActorDamaged);
				}
			}
		}
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isNotify = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.AppriseDamagedEvent:
			bool isCanChange = true;
			
			// In party play only the network master turns damage reports into threat. Other
			// clients still mark the event as handled.
			if(GameInfo.Instance._FieldPlayType == FieldPlayType.Party)
			{
				if(PartyNetManager.Instance._NetMaster == false)
				{
					isCanChange = false;
				}
			}
			
			if(isCanChange == true)
			{
				// Only idle-like states take the attacker as threat; a monster that is already
				// acting keeps its course.
				if(_owner._StateMachine._CurrentKey == Constants.ObjectState.ActorStart ||
					_owner._StateMachine._CurrentKey == Constants.ObjectState.ActorIdle ||
					_owner._StateMachine._CurrentKey == Constants.ObjectState.ActorReadyOrder)
				{
					AppriseDamagedEvent appriseEvent = evt as AppriseDamagedEvent;
					if(appriseEvent != null)
					{
						_owner.SetThreat(appriseEvent._Attacker, 0);
					}
				}
			}
			
			isNotify = true;
			break;
		case CommonEventType.BuffEvent:
			BuffEvent buffEvent = evt as BuffEvent;
			// A failed cast passes null, which IsTake rejects.
			TakeBuff(buffEvent);
			isNotify = true;
			break;
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvent = evt as AnimationEvent;
			// Only sound events are handled; other animation events return false.
			switch (animationEvent._AniEventType)
			{
			case AnimationEventType.PlaySound:
				_owner._ObjectAudioController.PlaySound(animationEvent);
				isNotify = true;
				break;
			}
			break;
		}

		return isNotify;
	}
}
