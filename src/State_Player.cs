/*
 * Defines auto-battle player states. A stop state freezes the actor and lowers its navigation
 * avoidance priority while absorbing certain buffs. Stone and frozen variants add a tinted fade,
 * an abnormal mark and an effect that follows the spine. A victory-pose state chains two clips.
 * Die states for fake party heroes and async PvP heroes decide whether a revive follows. Each
 * OnMessage returns true for events it absorbs and passes every other event to the base handler.
 */
using UnityEngine;



public class AutoBattlePlayerStopState : AutoBattlePlayerAbnormalState
{
	protected int _oriAvoidancePriority;

	/// <summary>
	/// While stopped, the agent's avoidance priority is replaced by this value; Unity treats lower
	/// numbers as more important.
	/// </summary>
	protected Constants.ActorAvoidancePriority _stopiAvoidancePriority = Constants.ActorAvoidancePriority.P10;

	public AutoBattlePlayerStopState(Player owner) : base(owner)
	{
		_IsAnimationStop = true;
		_IsColorFade = true;
	}

	public override void Enter()
	{
		base.Enter();
		// The original priority is saved here and restored in Leave, so Leave depends on Enter
		// having run first.
		_oriAvoidancePriority = _owner._NavAgentController.avoidancePriority;
		_owner._NavAgentController.avoidancePriority = (int)_stopiAvoidancePriority;
	}

	public override void Leave()
	{
		base.Leave();
		_owner._NavAgentController.avoidancePriority = _oriAvoidancePriority;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		if (evt != null)
		{
			switch (evt._commonEventType)
			{
			case CommonEventType.BuffEvent:
			{
				BuffEvent buffEvent = evt as BuffEvent;
				switch ((BuffCodes)buffEvent._BuffCode)
				{
				// These buffs are absorbed while stopped. Any other buff, and every non-buff event
				// including a jump, goes to the base handler.
				case BuffCodes.Hp_Down:
				case BuffCodes.KnockBackWeaken:
				case BuffCodes.HpDrain:
				case BuffCodes.Oust2:
				case BuffCodes.Bash:
				case BuffCodes.Oust:
				case BuffCodes.KnockBack:
				case BuffCodes.Sleep:
				case BuffCodes.Stun:
					result = true;
					break;
				}
				break;
			}
			case CommonEventType.CharacterJumpEvent:
				break;
			}
		}
		if (!result)
		{
			return base.OnMessage(senderObj, evt);
		}
		return result;
	}
}

public class AutoBattlePlayerStoneState : AutoBattlePlayerStopState
{
	public AutoBattlePlayerStoneState(Player owner) : base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		// The fade is held for the time that remains after fading in. For example, 5 s of stone
		// with a 0.5 s fade-in holds for 4.5 s; a fade-in longer than the effect clamps to 0.
		base.SetActionValue(args);
		// Check for marking
		if (GameUtil.IsMarked((int)_owner._CurrentAbnormal, (int)Constants.AbnormalType.Stone))
		{
			// Ensure 0 or greater value
			_owner._ColorFader.SetTime(Mathf.Max(_abnormalTime - _fadeInTime, 0f), ColorFader.FadeState.Keep, true);
		}
	}

	protected override void SetMarked(bool mark)
	{
		_owner.SetCurAbnormal(Constants.AbnormalType.Stone, mark);
	}

	protected override Color GetFadeColor()
	{
		return new Color(-0.6f, -0.6f, -0.6f);
	}

	protected override void SetAbnormalEffect()
	{
		// Get root spine
		Transform root = GameUtil.FindTransformByName(_owner.transform, "Bip001 Spine");
		// If the spine bone is missing, the effect spawns at the actor's position and the actor's
		// root becomes the follow target.
		if (root != null)
		{
			// The effect spawns slightly below the spine bone.
			_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect
				(
					Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StoneEffect),
					"AssetBundleCacheAutoDelete",
					(root.position + new Vector3(0, -0.0045f, 0))
				);
		}
		else
		{
			_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect
				(
					Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StoneEffect),
					"AssetBundleCacheAutoDelete",
					_owner.transform.position
				);
			root = _owner.transform;
		}

		// The follower keeps the effect's current offset from root, so it stays in the same
		// relative place as the actor moves.
		TraceObject traceObj = _abnormalEffect._RootObject.GetComponent<TraceObject>();
		if (traceObj == null)
			traceObj = _abnormalEffect._RootObject.AddComponent<TraceObject>();
		if (traceObj != null)
			traceObj.SetOffset(root, _abnormalEffect.transform.position - root.position);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		if (evt != null)
		{
			switch (evt._commonEventType)
			{
			case CommonEventType.BuffEvent:
			{
				var buffEvent = evt as BuffEvent;
				switch ((BuffCodes)buffEvent._BuffCode)
				{
				// Frozen buffs are absorbed here as well; all other buffs fall back to the stop
				// state's list.
				case BuffCodes.Frozen:
				{
					result = true;
					break;
				}
				}
				break;
			}
			case CommonEventType.CharacterJumpEvent:
				break;
			}
		}
		if (!result)
		{
			return base.OnMessage(senderObj, evt);
		}
		return result;
	}
}

public class AutoBattlePlayerFrozenState : AutoBattlePlayerStopState
{
	public AutoBattlePlayerFrozenState(Player owner) : base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		base.SetActionValue(args);
		if (GameUtil.IsMarked((int)_owner._CurrentAbnormal, (int)Constants.AbnormalType.Frozen))
		{
			// Same hold-time rule as the stone state, applied to the Frozen mark.
			_owner._ColorFader.SetTime(Mathf.Max(_abnormalTime - _fadeInTime, 0), ColorFader.FadeState.Keep, true);
		}
	}

	protected override void SetMarked(bool mark)
	{
		_owner.SetCurAbnormal(Constants.AbnormalType.Frozen, mark);
	}

	protected override Color GetFadeColor()
	{
		return new Color(-1f, -1f, 0f);
	}

	protected override void SetAbnormalEffect()
	{
		// Effect placement and following work the same way as in the stone state, using the frozen
		// effect.
		Transform root = GameUtil.FindTransformByName(_owner.transform, "Bip001 Spine");
		if (root != null)
		{
			_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect
				(
					Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FrozenEffect), 
					"AssetBundleCacheAutoDelete",
					(root.position + new Vector3(0, -0.0045f, 0))
				);
		}
		else
		{
			_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect
				(
					Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FrozenEffect), 
					"AssetBundleCacheAutoDelete",
					_owner.transform.position
				);
			root = _owner.transform;
		}

		TraceObject traceObj = _abnormalEffect._RootObject.GetComponent<TraceObject>();
		if (traceObj == null)
			traceObj = _abnormalEffect._RootObject.AddComponent<TraceObject>();
		if (traceObj != null)
			traceObj.SetOffset(root, _abnormalEffect.transform.position - root.position);
	}
}

public class AutoBattlePlayerWinposeState : AutoBattlePlayerStateBase
{
	/// <summary>
	/// Ensures the looping clear_002 clip is started only once per entry.
	/// </summary>
	bool _playedIdleAnim;

	public AutoBattlePlayerWinposeState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_playedIdleAnim = false;
		base.Enter();
		string aniKey = EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.clear_001);
		bool isHaveClip = _owner._AnimationController.IsHaveClip(aniKey);
		if (isHaveClip == true)
		{
			_owner._AnimationController.Play(aniKey, 1.0f, WrapMode.Once);
		}
	}

	public override void Update()
	{
		// This also triggers when clear_001 was missing and never played.
		if(_owner._AnimationController._IsPlaying == false &&
		   _playedIdleAnim == false)
		{
			// Player is not playing clear_001 anymore so we can play clear_002 now
			_playedIdleAnim = true;
			string aniKey = EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.clear_002);
			bool isHaveClip = _owner._AnimationController.IsHaveClip(aniKey);
			if (isHaveClip == true)
			{
				_owner._AnimationController.Play(aniKey, 1.0f, WrapMode.Loop);
			}
		}
	}

	public override void Leave()
	{
		base.Leave();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		if (evt != null)
		{
			switch (evt._commonEventType)
			{
			// Every buff event is absorbed during the win pose.
			case CommonEventType.BuffEvent:
				result = true;
				break;
			case CommonEventType.CharacterJumpEvent:
				break;
			}
		}
		if (!result)
		{
			return base.OnMessage(senderObj, evt);
		}
		return result;
	}
}



public class FakePartyHeroDieState : AutoBattlePlayerStateBase
{
	FakePartyHero _fakePartyHero;
	float _reviveWaitTime;

	public bool _ReviveWait { get; protected set; }

	public FakePartyHeroDieState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_ReviveWait = false;
		// Aggro is reset so enemies stop targeting the dead hero.
		SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro(_owner);
		_owner.DieProcess();
		_owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.die_001), WrapMode.Once);
		_fakePartyHero = SingletonGameObjectBase<CharacterManager>.Instance.GetCharacter(_owner._UniqueCode) as FakePartyHero;
		ComputeRevive();
	}

	public void ComputeRevive()
	{
		if (_fakePartyHero == null)
			_fakePartyHero = SingletonGameObjectBase<CharacterManager>.Instance.GetCharacter(_owner._UniqueCode) as FakePartyHero;

		if (_fakePartyHero != null)
		{
			// In boss raids, no revive is scheduled once the raid reaches Result after Success or
			// Fail; otherwise a revive always follows. Async PvP only reports the death. Any other
			// scene rolls a chance.
			switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
			{
			case SceneType.BossRaid:
				if (SingletonGameObjectBase<BossRaidManager>.Instance._CurStateType == BossRaidStateType.Result &&
					(SingletonGameObjectBase<BossRaidManager>.Instance._PrevStateType == BossRaidStateType.Success ||
					 SingletonGameObjectBase<BossRaidManager>.Instance._PrevStateType == BossRaidStateType.Fail))
				{ _ReviveWait = false; }
				else
				{
					RefreshReviveWaitTime();
					_ReviveWait = true;
				}
				break;
			case SceneType.AsyncPvp:
				SingletonGameObjectBase<AsyncPvpManager>.Instance.AsyncHeroDie();
				break;
			default:
				int myTableReviveValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "zone_revive");
				// Each revive lowers the chance. With a table value of 30: count 0 gives weight 1
				// and a roll of 0–99 (30%), count 1 gives weight 2 and 0–199 (15%), and count 3
				// gives weight 6 and 0–599 (5%).
				int getCountWeight = _fakePartyHero._ReviveCount == 0 ? 1 : _fakePartyHero._ReviveCount * 2;
				int randomValue = Random.Range(0, 100 * getCountWeight);
				if (randomValue < myTableReviveValue)
				{
					RefreshReviveWaitTime();
					_ReviveWait = true;
				}
				break;
			}
		}
	}

	public void RefreshReviveWaitTime()
	{
		// Float Random.Range includes both ends, so the wait is between 1 and 10 seconds.
		_reviveWaitTime = Random.Range(1.0f, 10.0f);
	}

	public override void Update()
	{
		base.Update();
		if (_ReviveWait == true)
		{
			_reviveWaitTime -= Time.deltaTime;
			// A revive starts only after the wait has elapsed, no boss direction is running and
			// the death animation has finished.
			if (_reviveWaitTime < 0.0f && SingletonGameObjectBase<FieldPlayManager>.Instance._IsBossDirection == false
			&& _owner._AnimationController._IsPlaying == false)
			{
				_fakePartyHero.AddReviveCount();
				_owner.ChangeState(Constants.ObjectState.AutoPlayerResurrection);
			}
		}
	}
}

public class AsyncPvpHeroDieState : AutoBattlePlayerStateBase
{
	AsyncPvpHero _asyncPvpHero;
	float _reviveWaitTime;

	public bool _ReviveWait { get; protected set; }

	public AsyncPvpHeroDieState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_ReviveWait = false;
		SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro(_owner);
		_owner.DieProcess();
		_owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.die_001), WrapMode.Once);
		_asyncPvpHero = SingletonGameObjectBase<CharacterManager>.Instance.GetCharacter(_owner._UniqueCode) as AsyncPvpHero;
		ComputeRevive();
	}

	public void ComputeRevive()
	{
		if (_asyncPvpHero == null)
			_asyncPvpHero = SingletonGameObjectBase<CharacterManager>.Instance.GetCharacter(_owner._UniqueCode) as AsyncPvpHero;

		if (_asyncPvpHero != null)
		{
			switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
			{
			// Only the async PvP scene does anything here: it reports the hero's death to the
			// manager.
			case SceneType.AsyncPvp:
				SingletonGameObjectBase<AsyncPvpManager>.Instance.AsyncHeroDie();
				break;
			}
		}
	}

	public void RefreshReviveWaitTime()
	{
		_reviveWaitTime = Random.Range(1.0f, 10.0f);
	}
}
