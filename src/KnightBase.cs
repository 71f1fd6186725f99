using UnityEngine;

/// <summary>
/// The knight hero class. Registers the knight's states: direct control for the hero, the
/// auto-battle states for auto play and for AI heroes and puppets. Keeps the sword-trail effect
/// that the attack states play.
/// </summary>
public class KnightBase : Player
{
	/// <summary>
	/// A class actor is the user's hero unless the character that loads it marks it otherwise.
	/// </summary>
	protected override void SetTypes()
	{
		base.SetTypes();
		_ExistType = Constants.ActorExistType.Player;
	}


	private const string _idleEffectClip = "knight_idle_effect";

	private const string _feverIdleEffectClip = "knight_fever_idle_effect";

	public SimpleEffect _AttackEffect { get; protected set; }

	/// <summary>
	/// Set for a P2P puppet: its states follow the acts the other device sends.
	/// </summary>
	public P2PPuppetStateHandler _P2PStateHandler { get; set; }

	public void SetAttackEffect(SimpleEffect attackEffect)
	{
		_AttackEffect = attackEffect;
	}

	/// <summary>
	/// Stops the attack effect's clip and rewinds it, ready for the next swing.
	/// </summary>
	public void ResetAttackEffect()
	{
		if (_AttackEffect == null || _AttackEffect.animation == null)
		{
			return;
		}
		_AttackEffect.animation.Stop();
	}

	/// <summary>
	/// Plays the effect's fever idle clip during fever, the plain idle clip otherwise.
	/// </summary>
	public void CheckFeverAttackEffect()
	{
		if (_AttackEffect == null || _AttackEffect.animation == null)
		{
			return;
		}
		string clipName = (_Isfever && _AttackEffect.animation.GetClip(_feverIdleEffectClip) != null) ? _feverIdleEffectClip : _idleEffectClip;
		_AttackEffect.animation.Play(clipName);
	}

	public override int GetEffectPathKey(string effectName)
	{
		return effectName == "default" ? KnightBaseEffect.Default : base.GetEffectPathKey(effectName);
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();
		if (_P2PStateHandler != null)
		{
			InitP2PPuppetStateMachine();
			return;
		}
		bool isHero = IsHero();
		if (isHero)
		{
			_StateMachine.SetGlobalState(new UserPlayerGlobalState(this));
			_StateMachine.AddState(Constants.ObjectState.ActorIdle, new UserPlayerIdleState(this));
			_StateMachine.AddState(Constants.ObjectState.ActorAttack, new UserKnightAttackState(this));
			// After a swing the hero stands ready for the next input (the combo goes on from idle).
			_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, new UserPlayerIdleState(this));
			// A skill tapped on the skill bar runs as in auto play; its skill goes back to idle.
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, new AutoBattleKnightSkillActionState(this));
			_StateMachine.AddState(Constants.ObjectState.ActorDie, new UserPlayerDieState(this));
			_StateMachine.AddState(Constants.ObjectState.ActorResurrection, new UserPlayerResurrectionState(this));
			_StateMachine.AddState(Constants.ObjectState.ActorFish, new UserPlayerFishingState(this));
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToPosition, new UserPlayerMoveToPositionState(this));
		}
		else
		{
			_StateMachine.SetGlobalState(new AutoBattleKnightGlobalState(this));
		}
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle, new AutoBattleKnightIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerAttack, new UserKnightAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackDelay, new AutoBattleKnightAttackDelayState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackAfterIdle, new AutoBattleKnightAttackAfterIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerSkillAction, new AutoBattleKnightSkillActionState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerDamaged, new AutoBattleKnightDamagedState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToTarget, new AutoBattleKnightMoveToTargetState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToAttack, new AutoBattleKnightMoveToAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockback, new AutoBattleKnightKnockBackState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerEndGame, new AutoBattleKnightEndGameState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerStun, new AutoBattlePlayerStopState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerSleep, new AutoBattlePlayerStopState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerFear, new AutoBattlePlayerStopState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerMagnet, new AutoBattlePlayerStopState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerStone, new AutoBattlePlayerStoneState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerFrozen, new AutoBattlePlayerFrozenState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorWinpose, new AutoBattlePlayerWinposeState(this));
		if (IsAIHero())
		{
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerDie, new FakePartyHeroDieState(this));
		}
		else if (!isHero && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp)
		{
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerDie, new AsyncPvpHeroDieState(this));
		}
		else
		{
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerDie, new AutoBattleKnightDieState(this));
		}
		// The first state moves and animates the knight, so it waits for the model.
		if (isHero && SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.MoveController && SingletonBase<GameInfo>.Instance._autoPlayType != AutoPlayType.Auto)
		{
			SetPartsControllerCompletedAction(() => ChangeState(Constants.ObjectState.ActorIdle));
		}
		else
		{
			SetPartsControllerCompletedAction(() => ChangeState(Constants.ObjectState.AutoPlayerIdle));
		}
	}

	/// <summary>
	/// A P2P puppet does not think for itself: it stands until an act arrives, attacks and is
	/// knocked back as the other device says.
	/// </summary>
	private void InitP2PPuppetStateMachine()
	{
		_StateMachine.SetGlobalState(new AutoBattleKnightGlobalState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new AutoBattleKnightEndGameState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorAttack, new UserKnightAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, new P2PPuppetKnightKnockBackState(_P2PStateHandler));
		_StateMachine.AddState(Constants.ObjectState.ActorDie, new AutoBattleKnightDieState(this));
		SetPartsControllerCompletedAction(() => ChangeState(Constants.ObjectState.ActorIdle));
	}
}
