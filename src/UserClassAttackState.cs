/*
 * The hero's combo swing: Enter turns the owner to its pick, plays the clip of the current combo
 * count and opens the combo input window around the clip's end. Update counts the clip down and
 * then hands over to the attack delay state. OnMessage queues the next swing when input comes
 * inside that window, and on attack events raises the combo count and hands out damage.
 * InitStateMachine registers this state under both the direct and the auto attack keys.
 */
using UnityEngine;

/// <summary>
/// The combo attack of the classes whose scripts have no attack state of their own (archer,
/// wizard, hammerlin): each Enter plays the combo step's clip, whose attack event hands the step's
/// damage (the class's _AttackDamageCodes) to the objects in its reach; the clip's end goes to the
/// attack delay, from which the next input goes on with the combo.
/// </summary>
public class UserClassAttackState : UserPlayerAttackState
{
	/// <summary>
	/// Seconds left of the swing, taken from the value Play returns; once Update brings it to zero
	/// or below, the state is left.
	/// </summary>
	private float _attackAniTime;

	/// <summary>
	/// Set by the first attack event of a swing; Enter clears it, so each swing adds one to the
	/// combo count.
	/// </summary>
	private bool _isAddCount;

	public UserClassAttackState(Player owner) : base(owner)
	{
	}

	/// <summary>
	/// The states of such a class, as the knight's: direct control for the hero, the auto-battle
	/// states for auto play, AI heroes and other players.
	/// </summary>
	public static void InitStateMachine(Player owner)
	{
		StateMachine<Constants.ObjectState, object> states = owner._StateMachine;
		bool isHero = owner.IsHero();
		if (isHero)
		{
			states.SetGlobalState(new UserPlayerGlobalState(owner));
			states.AddState(Constants.ObjectState.ActorIdle, new UserPlayerIdleState(owner));
			states.AddState(Constants.ObjectState.ActorAttack, new UserClassAttackState(owner));
			// Under direct control the attack delay key is served by an idle state instance.
			states.AddState(Constants.ObjectState.ActorAttackDelay, new UserPlayerIdleState(owner));
			states.AddState(Constants.ObjectState.ActorSkillAction, new AutoBattlePlayerSkillActionState(owner));
			states.AddState(Constants.ObjectState.ActorDie, new UserPlayerDieState(owner));
			states.AddState(Constants.ObjectState.ActorResurrection, new UserPlayerResurrectionState(owner));
			states.AddState(Constants.ObjectState.ActorFish, new UserPlayerFishingState(owner));
			states.AddState(Constants.ObjectState.AutoPlayerMoveToPosition, new UserPlayerMoveToPositionState(owner));
		}
		else
		{
			// Players other than the hero get none of the Actor states above, only the AutoPlayer
			// states below.
			states.SetGlobalState(new AutoBattlePlayerGlobalState(owner));
		}
		states.AddState(Constants.ObjectState.AutoPlayerIdle, new AutoBattlePlayerIdleState(owner));
		// A second instance of this class, so auto play runs the same combo; it has its own swing
		// timer and flag.
		states.AddState(Constants.ObjectState.AutoPlayerAttack, new UserClassAttackState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerAttackDelay, new AutoBattlePlayerAttackDelayState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerAttackAfterIdle, new AutoBattlePlayerAttackAfterIdleState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerSkillAction, new AutoBattlePlayerSkillActionState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerDamaged, new AutoBattlePlayerDamagedState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerMoveToTarget, new AutoBattlePlayerMoveToTargetState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerMoveToAttack, new AutoBattlePlayerMoveToAttackState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerKnockback, new AutoBattlePlayerKnockBackState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerEndGame, new AutoBattlePlayerEndGameState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerStun, new AutoBattlePlayerStopState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerSleep, new AutoBattlePlayerStopState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerFear, new AutoBattlePlayerStopState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerMagnet, new AutoBattlePlayerStopState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerStone, new AutoBattlePlayerStoneState(owner));
		states.AddState(Constants.ObjectState.AutoPlayerFrozen, new AutoBattlePlayerFrozenState(owner));
		states.AddState(Constants.ObjectState.ActorWinpose, new AutoBattlePlayerWinposeState(owner));
		// AI heroes are checked first; only players that are neither the hero nor AI heroes get
		// the async PvP death.
		if (owner.IsAIHero())
		{
			states.AddState(Constants.ObjectState.AutoPlayerDie, new FakePartyHeroDieState(owner));
		}
		else if (!isHero && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp)
		{
			states.AddState(Constants.ObjectState.AutoPlayerDie, new AsyncPvpHeroDieState(owner));
		}
		else
		{
			states.AddState(Constants.ObjectState.AutoPlayerDie, new AutoBattlePlayerDieState(owner));
		}
		// The first state moves and animates the hero, so it waits for the model.
		bool isControlled = isHero && SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.MoveController && SingletonBase<GameInfo>.Instance._autoPlayType != AutoPlayType.Auto;
		// isControlled is fixed at setup, not when the model finishes: a hero on the move
		// controller without auto play starts in ActorIdle; in every other case the start is
		// AutoPlayerIdle.
		owner.SetPartsControllerCompletedAction(() => owner.ChangeState(isControlled ? Constants.ObjectState.ActorIdle : Constants.ObjectState.AutoPlayerIdle));
	}

	public override void Enter()
	{
		base.Enter();
		// The corrected angle's pick replaces the base's target only when it is not null.
		GameUtil.PositionInfo positionInfo = _owner.CorrectPlayerAngle();
		if (positionInfo != null && positionInfo._selectObj != null)
		{
			_selectObject = positionInfo._selectObj;
		}
		RotateSelectObj();
		_owner._MoveController.Stop();
		// A next-attack flag from the last swing must not carry over into this one.
		_owner._isNextAttack = false;
		_isAddCount = false;
		// With _CurAttackCount at 2 the clip is "attack_002", played at the owner's attack speed.
		_attackAniTime = _owner._AnimationController.Play(GameUtil.MakeString("attack_", _owner._CurAttackCount.ToString("000")), _owner._AtkSpeed, WrapMode.Once, false);
		// With a clip of 0.8, a before-time of 0.2 and an after-time of 0.3, the window is passed
		// 0.6 and 1.1, and the next combo time is 1.1.
		SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(_attackAniTime - _owner._beforeComboAllowTime, _attackAniTime + _owner._afterComboAllowTime);
		_owner.SetNextComboTime(_attackAniTime + _owner._afterComboAllowTime);
	}

	public override void Update()
	{
		_attackAniTime -= Time.deltaTime;
		if (_attackAniTime <= 0f)
		{
			// The auto play type is read when the clip ends, not when the swing began.
			_owner.ChangeState(SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto ? Constants.ObjectState.AutoPlayerAttackDelay : Constants.ObjectState.ActorAttackDelay, true);
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		InputActionEvnet inputEvent = evt as InputActionEvnet;
		if (inputEvent != null && inputEvent._actionCode == ActionCode.DefaultAtkInputAction)
		{
			// Input outside the window is still swallowed, but it queues nothing.
			if (SingletonGameObjectBase<InputController>.Instance._IsInputAllow && _owner.IsEnabledNextCombo())
			{
				_owner._isNextAttack = true;
			}
			return true;
		}
		AnimationEvent animEvt = evt as AnimationEvent;
		if (animEvt != null && animEvt._AniEventType == AnimationEventType.Attack)
		{
			// Several attack events can come in one swing; the combo moves on once.
			if (!_isAddCount)
			{
				_isAddCount = true;
				_owner.AddAttackCount(1);
			}
			// The damage is the one for the event's key index; the camera shakes only when the
			// distribution returns entries.
			if (SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_owner.GetAttackDamage(animEvt._KeyIndex)).Count > 0)
			{
				ShakeCamera();
			}
			return true;
		}
		return base.OnMessage(senderObj, evt);
	}

	public override void Leave()
	{
		// Leave turns attack input updates back on after the base Enter turned them off; the base
		// Leave then drops the selected object.
		_owner.isAttackInputUpdate = true;
		_owner._MoveController.Stop();
		base.Leave();
	}
}
