using UnityEngine;

/// <summary>
/// The hero's death under direct control: the hero drops out of the fight and waits for a
/// revive (the revive popup, or the stage clear calling EnterRevive; in the boss raid, the raid's
/// result).
/// </summary>
public class UserPlayerDieState : UserPlayerStateBase
{
	private float _time;

	public UserPlayerDieState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner._MoveController.Stop();
		SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro(_owner);
		_owner.DieProcess();
		_time = _owner._AnimationController.Play(Constants.ActorCommonAniName.die_001.ToString(), WrapMode.Once, true);
	}

	/// <summary>
	/// In a stage being played, once the death motion is over the revive popup opens: a revive
	/// (90004, the gems the stage's row asks) brings the hero back, giving up fails the stage.
	/// </summary>
	public override void Update()
	{
		if (_time <= 0f)
		{
			return;
		}
		_time -= Time.deltaTime;
		// In the boss raid's fight the raid's death state takes over: its notice, then the server's
		// result, which offers the revives.
		if (_time <= 0f && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.BossRaid
			&& SingletonGameObjectBase<BossRaidManager>.Instance._CurStateType == BossRaidStateType.Progress)
		{
			SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.Death);
		}
		if (_time <= 0f && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field
			&& SingletonGameObjectBase<FieldPlayManager>.Instance._CurrStageState == eFieldPlayState.ePLAY)
		{
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroDeadCount++;
			SingletonGameObjectBase<StageManager>.Instance.ReviveProcess((revive, cash) =>
			{
				if (revive)
				{
					EnterRevive();
				}
				else
				{
					SingletonGameObjectBase<StageManager>.Instance.ShowStageFailPopup();
				}
			});
		}
	}

	/// <summary>
	/// Every buff is swallowed while dead.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		return evt != null && evt._commonEventType == CommonEventType.BuffEvent;
	}

	/// <summary>
	/// Brings the hero back with full HP and MP through the resurrection state.
	/// </summary>
	public void EnterRevive()
	{
		_owner.Reset();
		_owner.ChangeState(Constants.ObjectState.ActorResurrection, true);
	}
}
