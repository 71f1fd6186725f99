/*
 * Defines the boss raid's states, entered through BossRaidManager.ChangeState, which work on the
 * BossRaidManager singleton rather than on a stored owner. Init resets the manager's flags, spawns
 * the monsters and creates the hero, and marks init complete only inside the hero's creation
 * callback. Ready records the daily join outside test play and moves on to Intro. Intro advances a
 * boss presentation frame by frame, then moves to Start, which begins combat and moves to
 * Progress. Death, Fail and Success each show a notice whose callback requests the raid result,
 * and End returns to the village outside test play.
 */
using UnityEngine;
using OBTARIX;

public class BossRaidStateBase : State<Object>
{
}

public class BossRaidGloablState : BossRaidStateBase
{
	/// <summary>
	/// Set by the constructor; the other states in this file reach the manager through its
	/// singleton instead.
	/// </summary>
	protected BossRaidManager _owner;

	public BossRaidGloablState(BossRaidManager owner)
	{
		_owner = owner;
	}
}

public class BossRaidInitState : BossRaidStateBase
{
	public override void Enter()
	{
		var mng = SingletonGameObjectBase<BossRaidManager>.Instance;

		// These flags are cleared first so anything polling them sees an unfinished setup; only
		// _SetInitComplete is set back to true, as the last step of the hero's creation callback
		// below.
		mng._SetInitComplete = false;
		mng._SetSpawnComplete = false;
		mng._isStepEnd = false;

        EnumHelper.PresetFastToString<Constants.ActorCommonAniName>();
        GameUtil.ContAngle(Vector3.zero, Vector3.zero);
		SingletonBase<CameraManager>.Instance.Initialize();
		SingletonBase<CameraManager>.Instance._mainCamera.camera.fieldOfView = 25.3f;

		int monCode = mng._MonsterCode;

		// Both monsters are spawned before the hero's actor is requested.
		mng.SpawnSubMonster();
		mng.SpawnMainMonster();

		// The hero's actor is created through a callback. Everything that needs it waits for that
		// callback: the potion slot, the auto-battle button parented to its root, the input
		// controls and the player camera mode.
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(new Vector3(0f, 0f, 0.07f), Quaternion.Euler(new Vector3(0, 180, 0)), () =>
		{
			UIPotionSlot.Create();
			UIBtnAutoBattle.Create(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);

			SingletonGameObjectBase<InputController>.Instance.CreateInputButtons();
			SingletonGameObjectBase<InputController>.Instance.CreateMoveController();

			SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.BossRaidPlayer);
			SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);

			mng.InitUI();
			mng._SetInitComplete = true;
		});
	}
}

public class BossRaidAssetBundleLoadState : BossRaidStateBase
{
	public override void Enter()
	{
	}
}

public class BossRaidIntroState : BossRaidStateBase
{
	/// <summary>
	/// _step drives Update: 0 waits for the camera bundle, 1 shows the boss direction, 2 waits for
	/// it to stop, 3 waits for the camera mode, 5 hides the direction and 7 changes to Start.
	/// Values with no case (0, 4, 6) idle until a callback increments them.
	/// </summary>
	protected int _step;
	/// <summary>
	/// Gates Update so nothing advances before Enter or after Leave.
	/// </summary>
	protected bool _showIntro;
	protected UIBossDirection _bossDirection;
	protected BossDirectionMainCameraMode _cameraMode;

	public override void Enter()
	{
		SingletonBase<CameraManager>.Instance._mainCamera.camera.fieldOfView = 25.3f;
		_step = 0;
		// The bundle key comes from the monster code's "camera_key" entry; the load callback moves
		// _step from 0 to 1, which is what lets Update begin.
		var key = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.
			GetData(SingletonGameObjectBase<BossRaidManager>.Instance._MonsterCode, "camera_key");
		SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(key,
			() =>
			{
				_step++;
			});
		_showIntro = true;
	}

	public override void Update()
	{
		base.Update();

		if (_showIntro)
		{
			switch (_step)
			{
				case 1:
					// The prefab name is read by raid code, while the direction UI is built around
					// the scene object found for the monster code.
					var prefabName = (string) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.
						GetData(SingletonGameObjectBase<BossRaidManager>.Instance._RaidCode, "camera");
					_bossDirection = UIBossDirection.Create(SingletonGameObjectBase<ObjectManager>.Instance.
						FindObject(SingletonGameObjectBase<BossRaidManager>.Instance._MonsterCode));
					_bossDirection.BossRaidShow(prefabName);
					_step++;
					break;
				case 2:
					if (_bossDirection != null && !_bossDirection.IsPlay)
					{
						_step++;
					}
					break;
				case 3:
					// Looked up once and cached; the cast yields null when the current camera mode
					// is not a BossDirectionMainCameraMode, and the check below then lets the step
					// pass.
					if (_cameraMode == null)
					{
						_cameraMode =
							SingletonBase<CameraManager>.Instance._mainCamera.
								GetCurrentStateAsControlCameraModeBase() as BossDirectionMainCameraMode;
					}

					// With a camera mode, _step goes from 3 to 4 here and the finish callback
					// later moves it to 5; without one it goes from 3 to 5 in this frame. Nothing
					// happens while the direction UI is still playing.
					if ( (_cameraMode != null && !_cameraMode._isPlaying) || _cameraMode == null )
					{
						if (_bossDirection != null && !_bossDirection.IsPlay)
						{
							if (_cameraMode != null)
							{
								_cameraMode.SetFinishState(() =>
								{
									_step++;
								});
							}
							else
							{
								_step++;
							}
							_step++;
						}
					}
					break;
				case 5:
					if( _bossDirection != null)
					{
						// _step becomes 6 at once so this case does not run again next frame, and
						// the hide callback moves it to 7. If _bossDirection is null, _step stays
						// at 5.
						_bossDirection.BossRaidHide(() =>
						{
							_step++;
						});
						_step++;
					}
					break;
				case 7:
					// _bossDirection is cleared only in Leave, so this waits until the reference
					// compares equal to null; the increment afterwards keeps the Start change from
					// being requested again.
					if (_bossDirection == null)
					{
                        SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.Start);
						_step++;
					}
					break;
			}
		}
	}

	public override void Leave()
	{
		base.Leave();
		_showIntro = false;
		_step = 0;
		_bossDirection = null;
		_cameraMode = null;

		// The same monster-code key used in Enter is looked up again to unload the camera bundle;
		// HUD, input and the player camera mode are then restored.
		var key = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.
			GetData(SingletonGameObjectBase<BossRaidManager>.Instance._MonsterCode, "camera_key");
		SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(key, true);

		SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(true);
		SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);

		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.BossRaidPlayer);
	}
}

public class BossRaidReadyState : BossRaidStateBase
{
	public override void Enter()
	{
        // Test play skips the daily join count; the state then moves to Intro within the same
        // Enter.
        if( SingletonBase<GameInfo>.Instance._GamePlayType != GamePlayType.Test)
            SingletonGameObjectBase<AchievementManager>.Instance.UpdateDailyAchieveInfo(AchieveType.DailyBossRaidJoin, 1);

		SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.Intro);
	}
}

public class BossRaidStartState : BossRaidStateBase
{
	public override void Enter()
	{
		// Combat starts before the move to Progress, which has no behaviour of its own.
		SingletonGameObjectBase<BossRaidManager>.Instance.StartCombat();

		SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.Progress);
	}
}

public class BossRaidProgressState : BossRaidStateBase
{
}

public class BossRaidUserDeathState : BossRaidStateBase
{
	public override void Enter()
	{
		// Any open result UI is removed first; the notice's callback, not this Enter, requests the
		// raid result.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIBossRaidResult.GetDefaultName());

		UIBossRaidNotice.Create(0, () =>
		{
			SingletonGameObjectBase<BossRaidManager>.Instance.RequestRaidResult();
		});
	}
}

public class BossRaidFailState : BossRaidStateBase
{
	public override void Enter()
	{
		// Fail and Success differ only in the outcome set on the manager and the notice type
		// passed (2 versus 1); both reset the time, close any result UI and hide chat before the
		// notice's callback requests the result.
		SingletonGameObjectBase<BossRaidManager>.Instance.SetRaidFromFail();
		SingletonGameObjectBase<BossRaidManager>.Instance.InitTime();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIBossRaidResult.GetDefaultName());
		SingletonGameObjectBase<UIControlManager>.Instance.HideChatting();

		UIBossRaidNotice.Create(2, () =>
		{
			SingletonGameObjectBase<BossRaidManager>.Instance.RequestRaidResult();
		});
	}
}

public class BossRaidSuccessState : BossRaidStateBase
{
	public override void Enter()
	{
		SingletonGameObjectBase<BossRaidManager>.Instance.SetRaidFromSuccess();
		SingletonGameObjectBase<BossRaidManager>.Instance.InitTime();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIBossRaidResult.GetDefaultName());
		SingletonGameObjectBase<UIControlManager>.Instance.HideChatting();

		UIBossRaidNotice.Create(1, () =>
		{
			SingletonGameObjectBase<BossRaidManager>.Instance.RequestRaidResult();
		});
	}
}

public class BossRaidResultState : BossRaidStateBase
{
	public override void Enter()
	{
		// The result UI receives the revive record time kept by ModeInfoManager.
		UIBossRaidResult.Create(SingletonGameObjectBase<ModeInfoManager>.Instance._RaidReviveRecordTime);
	}
}

public class BossRaidEndtState : BossRaidStateBase
{
	public override void Enter()
	{
        // In test play the scene is left unchanged.
        if(SingletonBase<GameInfo>.Instance._GamePlayType != GamePlayType.Test)
		    SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
    }
}
