/*
 * Loads a field-style PvP match into the Arena level, synchronises its setup with the remote side,
 * and releases it on exit. InitSteps queues the scene steps in a StepController: clear the
 * previous scene, load the shared Pvp bundle, load Arena, load arena and pet assets, start the PvP
 * system and spawn actors and controls. Three network handshakes follow (puppet completion, ready
 * skills and loading complete), and then the system start is sent. Each handshake step ends when
 * its flag is set, when RemotePvpUserInfo is null, or when PVPNetManager reports a network
 * exception, so a missing opponent does not hold the sequence. Waiting steps raise _CompleteStep
 * for each awaited operation and _CurrentStep when it completes.
 */
using UnityEngine;

using Modes;

/// <summary>
///  Field 형태의 pvp를 실행하는 scene
/// </summary>
public class PvpFieldScene : SceneStateBase
{
	public PvpFieldScene() { }

	/// <summary>
	/// 스텝 초기화
	/// </summary>
	public override void InitSteps()
	{
		_uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.PvpField, () => { UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter); });

		_stepController = new StepController();

		// The cleanup step and the level-load step share this through their closures. It is reset
		// to null after use so each block runs once.
		AsyncOperation asyc = null;

		// 이전 씬 정리
		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();

				++step._CompleteStep;
				// Two expected completions, matched by the square and player unload callbacks in
				// the update action.
				++step._CompleteStep;
				asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
			};

			step.UpdateAction = () =>
			{
				// Runs once the Empty level has loaded. Nulling asyc stops the unloads from being
				// requested again on later frames.
				if (asyc != null && asyc.isDone)
				{
					SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Clear();

					// 리소스
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadUIAssets(null);

					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSquareAssets(() => { ++step._CurrentStep; });
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadPlayerAssets(() => { ++step._CurrentStep; });
					asyc = null;
				}
			};

			this._stepController.AddStep(step);
		}

		// Bundle
		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				++step._CompleteStep;

				SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle((int)OBTARIX.AssetBundleManager.ABType.Pvp, () => { ++step._CurrentStep; });
			};

			step.UpdateAction = () =>
			{
			};

			this._stepController.AddStep(step);
		}

		// 레벨 로드
		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.Init();
				// Before Arena is requested, this match is marked with a Puppet remote start type
				// and a Random matching type.
				SingletonGameObjectBase<FieldPlayManager>.Instance.SetStartTypes(Constants.StagePlayingInfo.StartRemoteType.Puppet, Constants.StagePlayingInfo.StartMatchingType.Random);

				++step._CompleteStep;
				asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Arena");
			};

			step.UpdateAction = () =>
			{
				if (asyc != null && asyc.isDone)
				{
					++step._CurrentStep;

					asyc = null;

					// 넘겨준 레벨에 공통 Assetbundle이 들어있으니 이제 쓸모가 없다.
					SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.ABType.Pvp, false);
				}
			};

			this._stepController.AddStep(step);
		}

		// Actor 로드하여 생성
		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				// Two expected completions, one for each asset callback. The step ends once both
				// arena and pet assets have loaded, in either order.
				++step._CompleteStep;

				SingletonGameObjectBase<PVPNetManager>.Instance.PrepareAssets();
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadArenaAssets(() => { ++step._CurrentStep; });

				++step._CompleteStep;
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPetAssets(() => { ++step._CurrentStep; });
			};

			step.UpdateAction = () =>
			{
			};

			this._stepController.AddStep(step);
		}

		// Pvp 매니저 시작 : Arena scene 에 object가 존재하기 때문에 ObjectManager.Instance 이전에 ObjectManager.InitUniqueCode 해줌
		Step pvpStartstep = new Step();
		pvpStartstep.EnterAction = () =>
		{
			// This step has no counters and waits on nothing. PvpSystemStart runs before the
			// unique code and camera setup below.
			SingletonGameObjectBase<PVPNetManager>.Instance.PvpSystemStart();

			SingletonGameObjectBase<ObjectManager>.Instance.InitUniqueCode();
			SingletonBase<CameraManager>.Instance.DoNothing();
			SingletonBase<CameraManager>.Instance.Initialize();
		};

		pvpStartstep.UpdateAction = () =>
		{
		};

		this._stepController.AddStep(pvpStartstep);

		// Actor 로드하여 생성
		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454100);

				++step._CompleteStep;
				// The step stays open until SetActors calls back. The camera, input buttons and
				// move controller are created only inside that callback, after the actors exist.
				SingletonGameObjectBase<PVPNetManager>.Instance.SetActors(() =>
				{
					SingletonGameObjectBase<FieldPlayManager>.Instance.SettingCamera();

					SingletonGameObjectBase<InputController>.Instance.CreateInputButtons();
					SingletonGameObjectBase<InputController>.Instance.CreateMoveController();


					// Any leftover player state bar container is destroyed, and the skill bar, if
					// present, hides its summon entry.
					if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPlayerStateBar.GetDefaultName()))
						SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIPlayerStateBar.GetDefaultName());

					if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillBar.GetDefaultName()))
					{
						UISkillBar uiSkillBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillBar.GetDefaultName()) as UISkillBar;
						uiSkillBar.VisibleSummon(false);
					}

					++step._CurrentStep;
				});
			};

			step.UpdateAction = () =>
			{
			};

			this._stepController.AddStep(step);
		}


		// 스텟(평타, 능력치) 종료되고 버튼 셋업 이후 상대방 스킬 UI 구성을 위해서 NDF 수동 패킷 전송 
		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				// One count, matched by the update action once puppet completion arrives or the
				// wait is abandoned.
				++step._CompleteStep;
				SingletonGameObjectBase<PVPNetManager>.Instance.SendHeroCompletePuppet();
			};

			step.UpdateAction = () =>
			{
				// Polled every frame. Besides completion, the step ends if there is no remote user
				// info or if the exception type is anything other than None.
				if (SingletonGameObjectBase<PVPNetManager>.Instance._CompletePuppet ||
				SingletonGameObjectBase<PVPNetManager>.Instance.RemotePvpUserInfo == null ||
				SingletonGameObjectBase<PVPNetManager>.Instance._ExceptionNetworkType != PVPNetManager.ExceptionNetworkType.None)
				{
					++step._CurrentStep;
				}
			};

			this._stepController.AddStep(step);
		}

		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				// 채팅 초기화
				SingletonGameObjectBase<ChatManager>.Instance.Enter(SceneType.PvpField);
				SingletonGameObjectBase<ChatManager>.Instance.CreateUI(Chat.ChatSize.Small, true);


				SingletonBase<ActorDamageCalculateValue>.Instance.Init();

				SingletonGameObjectBase<AsyncCreateManager>.Instance.DoNothing();

				SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(true);
				SingletonGameObjectBase<FieldPlayManager>.Instance.FieldLoadingComplete();

				GameUtil.IsInthePlaneStart(Vector3.zero, Vector3.zero, Vector3.forward, 0.001f, 1f);

				SingletonGameObjectBase<PVPNetManager>.Instance.SetStageObjectSetup();

				++step._CompleteStep;
				// Only the net master sends the hero ready skills; the other side waits for them
				// through the update action.
				if (SingletonGameObjectBase<PVPNetManager>.Instance._NetMaster)
				{
					SingletonGameObjectBase<PVPNetManager>.Instance.SendHeroReadySkills();
				}
			};

			step.UpdateAction = () =>
			{
				// && binds tighter than ||, so this reads as (both ready-skill flags set) or (no
				// remote user) or (a network exception). One ready flag alone does not end the
				// step.
				if (SingletonGameObjectBase<PVPNetManager>.Instance._CompleteReadyPuppetSkills &&
					SingletonGameObjectBase<PVPNetManager>.Instance._CompleteRemoteReadySkills ||
					SingletonGameObjectBase<PVPNetManager>.Instance.RemotePvpUserInfo == null ||
					SingletonGameObjectBase<PVPNetManager>.Instance._ExceptionNetworkType != PVPNetManager.ExceptionNetworkType.None)
				{
					++step._CurrentStep;
				}
			};

			this._stepController.AddStep(step);
		}

		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				++step._CompleteStep;
				// LoadingComplete reports local completion. CheckLoadingComplete is then polled
				// until it returns true or one of the same fallbacks applies.
				SingletonGameObjectBase<PVPNetManager>.Instance.LoadingComplete();
			};

			step.UpdateAction = () =>
			{
				if (SingletonGameObjectBase<PVPNetManager>.Instance.CheckLoadingComplete() ||
					SingletonGameObjectBase<PVPNetManager>.Instance.RemotePvpUserInfo == null ||
					SingletonGameObjectBase<PVPNetManager>.Instance._ExceptionNetworkType != PVPNetManager.ExceptionNetworkType.None)
				{
					++step._CurrentStep;
				}
			};

			this._stepController.AddStep(step);
		}

		Step loadingCompleteStep = new Step();
		loadingCompleteStep.EnterAction = () =>
		{
			// 로비용 수동 packet
			PvpResultEvent pvpResult_Response = new PvpResultEvent();
			// A default PvpResultEvent built here is passed to the quest manager as a message
			// before the system start is sent.
			SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, pvpResult_Response);

			SingletonGameObjectBase<PVPNetManager>.Instance.SendSystemStart();
		};

		loadingCompleteStep.UpdateAction = () =>
		{
		};

		this._stepController.AddStep(loadingCompleteStep);

		this._stepController.StartStep();
	}

	public override void Leave()
	{
		// Other characters and non-hero skills are removed, and the camera mode is reset, before
		// the managers that own them are released.
		SingletonGameObjectBase<CharacterManager>.Instance.DestroyOtherCharacters();
		SingletonBase<CharacterSkillManager>.Instance.RemoveNonHeroSkillAll();

		if (SingletonBase<CameraManager>.Instance._mainCamera != null)
			SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);

		// ArrangeData runs before FieldPlayManager's instance is released below.
		SingletonGameObjectBase<FieldPlayManager>.Instance.ArrangeData();

		SingletonGameObjectBase<PVPNetManager>.ReleaseInstance();
		SingletonGameObjectBase<ObjectManager>.ReleaseInstance();

		SingletonGameObjectBase<EffectManager>.ReleaseInstance();
		SingletonGameObjectBase<ParticleManager>.ReleaseInstance();

		SingletonGameObjectBase<FieldPlayManager>.ReleaseInstance();
		SingletonGameObjectBase<AsyncCreateManager>.ReleaseInstance();

		// CameraManager is released here, unlike in the infinite mode scene, after its main camera
		// has been set to mode None above.
		SingletonBase<CameraManager>.ReleaseInstance();

		SingletonGameObjectBase<UIControlManager>.Instance.Cleans();


		// This is a static counter, so it would carry into the next scene without this reset.
		UICtnCombatValueBase._CurShowCount = 0;

		SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

		SingletonGameObjectBase<QuestManager>.Instance.ClearCurrentSceneCompleteQuest();
		SingletonGameObjectBase<QuestManager>.Instance.UpdateQuests();

		SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.ABType.Pvp, false);
	}
}
