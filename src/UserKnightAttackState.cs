/*
 * Runs a knight's basic combo attack as a player state. Enter picks the body clip and the matching
 * effect clip from the current attack count and opens an input window for the next combo. On the
 * final hit of the combo it also turns on super armor, saves the navigation avoidance priority and
 * lowers its value. Update turns the knight, counts down the remaining clip time and then switches
 * to an attack-delay state. OnMessage takes combo and skill input and handles hit events, which
 * deal damage, shake the camera and freeze the clip on shattering objects. Leave restores what
 * Enter changed.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class UserKnightAttackState : UserPlayerAttackState
{
	protected float _shockTime;
	protected float _attackAniTime;
	protected float _addForce;
	protected bool _isSpasticity;
	protected bool _isResetCount = true;
	protected bool _isAddCount;
	protected KnightBase _knight;
	protected bool _isRotate = true;

	/// <summary>
	/// A value of -1 means no priority is saved. Enter stores one only on the final combo hit, and
	/// Leave restores the priority and super armor only when a value was stored.
	/// </summary>
	protected int _orgAvoidancePriority = -1;
	
	public UserKnightAttackState(Player owner) : base(owner)
	{
		if(_knight == null)
		{
			_knight = owner as KnightBase;
		}
		
		// MyVillage and Square get no attack effect. In other scenes the effect is created under
		// the owner's transform unless one already exists, then starts on its idle clip.
		switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
			case SceneType.MyVillage:
			case SceneType.Square:{}break;
			default:
			// 이펙트 생성
			if(_knight._AttackEffect == null)
			{
				_knight.SetAttackEffect(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("default"), "AssetBundleCacheAutoDelete", _owner.transform));
				if(_knight._AttackEffect != null && _knight._AttackEffect.animation != null)
				{
					_knight._AttackEffect.animation.Play("knight_idle_effect");
				}
			}
			break;
		}
	}

	/// <summary>
	/// Only a bool first argument is read. It sets whether the next Enter restarts the combo at 1.
	/// ResetValue sets the flag back to true on every Enter, so a false value lasts for one Enter
	/// only.
	/// </summary>
	public override void SetActionValue (params object[] args)
	{
		if(args[0] is bool)
		{
			_isResetCount = (bool)args[0];
		}
	}

	/// <summary>
	/// This also clears _isNextAttack, so a combo request has to arrive after Enter, through
	/// OnMessage.
	/// </summary>
	void ResetValue()
	{
		_owner._isNextAttack = false;
		_attackAniTime = 0f;
		_isResetCount = true;
		_shockTime = 0f;
		_addForce = 0f;
		_isSpasticity = false;
		_isAddCount = false;
		_isRotate = true;
	}
	
	public override void Enter()
	{
		base.Enter();

		_knight.ResetAttackEffect();

		GameUtil.PositionInfo positionInfo = _owner.CorrectPlayerAngle();

		if(positionInfo != null && positionInfo._selectObj != null)
		{
			_selectObject = positionInfo._selectObj;
		}

		// 오브젝트 방향 회전
		RotateSelectObj();
		
		// This is seconds per attack at the current speed. With _AtkSpeed 2 it is 0.5, which gives
		// a final-hit shock delay of 0.64 × 0.5 = 0.32 s.
		float _nextComboTime = 1f / _owner._AtkSpeed;

		_owner._MoveController.Stop();

		// 연속 어택, 혹은 첫 어택.
		if(_isResetCount)
		{
			// This check has to come before ResetValue, because ResetValue sets _isResetCount back
			// to true.
			_owner._CurAttackCount = 1;
		}

		ResetValue();

		// The count is padded to three digits for the body clip and to two for the effect clip. A
		// count of 2 plays "attack_002" and "knight_atk02_effect". Play returns the clip length,
		// which becomes the remaining attack time.
		_attackAniTime = _owner._AnimationController.Play(GameUtil.MakeString("attack_",_owner._CurAttackCount.ToString("000")), _owner._AtkSpeed, WrapMode.Once, false);
		
		float animationTime = _attackAniTime;

		// The next-combo window runs from before the clip ends until after it ends. For example, a
		// 0.8 s clip with allowances of 0.2 and 0.3 gives a window from 0.6 s to 1.1 s.
		SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(animationTime - _owner._beforeComboAllowTime, animationTime + _owner._afterComboAllowTime);

		// 이펙트 활성화
		string attackEffKey = GameUtil.MakeString("knight_atk", _owner._CurAttackCount.ToString("00"), "_effect");
		_knight._AttackEffect.animation[attackEffKey].speed = _owner._AtkSpeed;
		_knight._AttackEffect.animation[attackEffKey].wrapMode = WrapMode.Once;
		_knight._AttackEffect.animation.clip = _knight._AttackEffect.animation.GetClip(attackEffKey);
		_knight._AttackEffect.animation.Play();

		_owner.SetNextComboTime(animationTime + _owner._afterComboAllowTime);

		// 연속콤보 마지막 공격이면 카메라 쉐이크.
		if(_owner._CurAttackCount == _owner._MaxAttackCount)
		{
			_shockTime = 0.64f * _nextComboTime;
			_knight.SetSuperArmor(true);

			// 몬스터 회피 우선순위 낮춤
			_orgAvoidancePriority = _knight._NavAgentController._Agent.avoidancePriority;
			// In Unity, agents with a lower avoidancePriority value are given way to, so the
			// knight is not pushed aside during the final hit.
			_knight._NavAgentController._Agent.avoidancePriority = 5;
		}
	}
	
	public override void Update()
	{
		base.Update();

		// Turning stops once a MovingEnd animation event clears _isRotate, and it pauses while
		// frozen. Input turning takes precedence and is sent to the network proxy. Without input,
		// the knight faces the selected object.
		if(_isRotate && _owner._SpasticityTime <= 0f)
		{
			// 조작 및 오브젝트 탐색에 따른 회전
			bool isInputRotation = _owner.MoveInputProcess(() => {
				NetProxy.ObjectProxy.Direction(_owner);
			});

			if(!isInputRotation)
			{
				RotateSelectObj();
			}
		}

		// When the freeze caused by a shattering hit has run out, the clip and the effect go back
		// to attack speed.
		if(_isSpasticity && _owner._SpasticityTime <= 0f)
		{
			_isSpasticity = false;
			_owner._AnimationController.SetCureentClipSpeed(_owner._AtkSpeed);
			_knight._AttackEffect.SetAnimationSpeed(_owner._AtkSpeed);
		}

		if(_owner._SpasticityTime <= 0f)
		{
			// The remaining time counts down only while the clip is playing. A clip frozen on a
			// breakable object does not use up attack time.
			if(_attackAniTime > 0f)
			{
				if(_owner._AnimationController.GetAnimaionSpeed() > 0f)
				{
					_attackAniTime -= Time.deltaTime;
				}
			}
			else
			{
				// When the remaining time is used up, the next state depends on the auto-play
				// mode.
				if(SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
				{
					_owner.ChangeState(ObjectState.AutoPlayerAttackDelay, true);
				}
				else
				{
					_owner.ChangeState(ObjectState.ActorAttackDelay, true);
				}
			}
		}

		// This countdown keeps running during a freeze. A hit at key index 5 or 6 sets it to -1,
		// which cancels the delayed shake.
		if(_shockTime > 0f)
		{
			_shockTime -= Time.deltaTime;
			
			if(_shockTime <= 0f)
			{
				AttackShock();
			}
		}
	}
	
	public void AttackShock()
	{
		// The shake amplitude is 0.001 plus _addForce. ResetValue sets _addForce to 0.
		SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.001f + _addForce, 0.01f);
		SingletonBase<CameraManager>.Instance._mainCamera.StartShake(0.05f, ShakeOption.Randomize);
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if(evt == null)
		{
			return false;
		}

		bool isHandled = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.InputActionEvent:
			InputActionEvnet inputEvent = evt as InputActionEvnet;
			if(inputEvent != null)
			{
				if(inputEvent._actionCode == ActionCode.DefaultAtkInputAction)
				{
					// Only a flag is set here. The request is accepted inside the input window and
					// only if the owner allows another combo.
					if(SingletonGameObjectBase<InputController>.Instance._IsInputAllow && _owner.IsEnabledNextCombo())
					{
						_owner._isNextAttack = true;
						isHandled = true;
					}
				}
				else
				{
					// Any other action code is treated as a skill. It is marked handled even when
					// the skill can't be used, so the base class never receives it.
					if(_owner.SetUsingSkill(inputEvent._actionCode))
					{
						ResetValue();
						
						// 롤 스킬일탸는 공격 카운트를 초기화 하지 않는다.
						if(!(_owner._CurUsingSkill is KnightRollSkill))
						{
							_owner._CurAttackCount = 1;
						}
						
						if(SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
						{
							_owner.ChangeState(ObjectState.AutoPlayerSkillAction, true);
						}
						else
						{
							_owner.ChangeState(ObjectState.ActorSkillAction, true);
						}
					}
					else
					{
						// 사용 가능한 상태가 아님
					}
					
					isHandled = true;
				}
			}
			break;
		case CommonEventType.AnimationEvent:
			AnimationEvent animEvt = evt as AnimationEvent;

			switch(animEvt._AniEventType)
			{
			case AnimationEventType.MovingEnd:
				_isRotate = false;
				break;
			case AnimationEventType.Attack:
				// Guarantees the attack count rises only once per Enter, even if the clip fires
				// several Attack events.
				if(!_isAddCount)
				{
					_isAddCount = true;
					_owner.AddAttackCount(1);
				}

				List<BuffEvent> buffList = _owner.GetAttackDamage(animEvt._KeyIndex);
				
				for(int i = 0, max = buffList.Count; i < max; ++i)
				{
					BuffEvent buff = buffList[i];
					
					if(buff._BuffCode == 330120001)
					{
						List<ObjectBase> buffedObjList = null;
						switch(animEvt._KeyIndex)
						{
							case 1 :
							case 2 :
							case 4 :
								// Key indices 1, 2 and 4 search from 0.01 units behind the owner.
								// Indices 5 and 6 search from 0.4 × reach behind, so a reach of 5
								// starts 2 units back. Other indices use the default search.
								buffedObjList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buff, _owner.transform.position - (_owner.transform.forward * 1f * 0.01f), _owner.transform.forward);
								break;
							case 5 :
							case 6 :
								buffedObjList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buff, _owner.transform.position - (_owner.transform.forward * buff._BuffReach * 0.4f), _owner.transform.forward);
								break;
							default :
								buffedObjList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buff);
								break;
						}
						
						bool isShattered = false;
						for(int j = 0, count = buffedObjList.Count; j < count; j++)
						{
							ObjectBase targetObj = buffedObjList[j];
							
							if(targetObj is IShatteringObject)
							{
								isShattered = true;
								break;
							}
						}
						
						
						// Only the first shattering hit per attack freezes the body clip and the
						// effect and stops the input check. Update restores both speeds when
						// _SpasticityTime runs out, and no attack time is counted meanwhile.
						if(isShattered && !_isSpasticity)
						{
							_isSpasticity = true;
							SingletonGameObjectBase<InputController>.Instance.StopInputCheck();
							
							_owner._SpasticityTime = Constants.KnightDefaultAttack.ObjectSpasticityTime;
							_owner._AnimationController.SetCureentClipSpeed(0f);
							_knight._AttackEffect.SetAnimationSpeed(0f);
						}
					}
				}
				
				List<ObjectBase> targets = null;
				
				switch(animEvt._KeyIndex)
				{
					case 1:
					case 2:
					case 4:
						targets = new List<ObjectBase>();

						// Targets from every buff are merged, and each object is kept only once.
						for(int i = 0; i < buffList.Count; ++i)
						{
							var objs = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(buffList[i], _owner.transform.position - (_owner.transform.forward * 1f * 0.01f), _owner.transform.forward);

							for(int j = 0; j < objs.Count; ++j)
							{
								if(!targets.Contains(objs[j]))
								{
									targets.Add(objs[j]);
								}
							}
						}
						break;
					case 5:
					case 6:
						targets = new List<ObjectBase>();

						for(int i = 0; i < buffList.Count; ++i)
						{
							var objs = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(buffList[i], _owner.transform.position - (_owner.transform.forward * buffList[i]._BuffReach * 0.4f), _owner.transform.forward);
							
							for(int j = 0; j < objs.Count; ++j)
							{
								if(!targets.Contains(objs[j]))
								{
									targets.Add(objs[j]);
								}
							}
						}
						break;
					default :
						targets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffList);
						break;
				}
				
				// A shake happens only when something was hit.
				if(targets.Count > 0)
				{
					switch(animEvt._KeyIndex)
					{
						case 5:
						case 6:
						{
							_shockTime = -1f;
							break;
						}
					}

					ShakeCamera();
				}
				
				isHandled = true;
				break;
			}
			break;
		}
		
		if(!isHandled)
		{
			return base.OnMessage(senderObj, evt);
		}
		
		return isHandled;
	}
	
	public override void Leave()
	{
		// The move stop and the effect's idle clip run before base.Leave. Super armor and priority
		// are restored after it.
		_owner.isAttackInputUpdate = true;
		_owner._MoveController.Stop();

		if(_knight._AttackEffect != null && _knight._AttackEffect.animation != null)
		{
			_knight._AttackEffect.animation.Play("knight_idle_effect");
		}

		base.Leave();

		// 몬스터 회피 우선순위 되돌림
		if(_orgAvoidancePriority != -1)
		{
			_knight.SetSuperArmor(false);
			
			_knight._NavAgentController._Agent.avoidancePriority = _orgAvoidancePriority;
			_orgAvoidancePriority = -1;
		}
	}
}
