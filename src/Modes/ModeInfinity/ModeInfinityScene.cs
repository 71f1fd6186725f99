/*
 * Builds and runs the loading sequence for the infinite mode arena, and tears it down again on
 * exit. InitSteps queues steps in a StepController and then starts it. The steps clear the
 * previous scene through the Empty level, load the shared Pvp bundle, load the Arena level, and
 * load arena and pet assets while the mode manager moves to Init. They then start music and input,
 * and finally set up chat and move the mode to Ready. The captured local asyc carries the pending
 * level load between a step's enter and update actions. Leave releases the mode's singletons and
 * resets shared state for the next scene.
 */
using UnityEngine;

namespace Modes.ModeInfinity
{
	/// <summary>
	/// 무한모드 씬
	/// </summary>
	public class ModeInfinityScene : SceneStateBase
	{
		public ModeInfinityScene() { }

		/// <summary>
		/// 스텝 초기화
		/// </summary>
		public override void InitSteps()
		{
			// StageManager를 생성하기 전에 상태 설정해줘야한다.
			SingletonGameObjectBase<StageManager>.Instance.SetPartyPlayState(false);

			// The loading screen's callback plays the enter sound and starts the pet cool time
			// with 1. The final step makes the same StartCoolTime call after ResetCoolTime.
			_uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.ModeInfinity, () => {
				UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter);

				SingletonGameObjectBase<PetManager>.Instance.StartCoolTime(1f);
			});

			_stepController = new StepController();

			// The cleanup step and the level-load step share this through their closures. Each
			// update action sets it back to null after handling it, so its block runs only once.
			AsyncOperation asyc = null;

			// 이전 씬 정리
			{
				Step step = new Step();
				step.EnterAction = () =>
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();

					// Two expected completions, matched by the square and player unload callbacks
					// in the update action. The counters agree only after both unloads have
					// reported back.
					++step._CompleteStep;
					++step._CompleteStep;
					asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
				};

				step.UpdateAction = () =>
				{
					// Runs once the Empty level has loaded. Clearing asyc at the end keeps the
					// unloads from being requested again on later frames.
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

					// 파일 읽기는 Pvp와 무한모드 공용으로 사용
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
					// Stage playing info is reset before the Arena level is requested.
					SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.Init();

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
					// The count starts at one for the arena load. The arena callback adds a second
					// count before calling ChangeState, so the step also waits for the Init state
					// change. With the pet load, the step expects three completions in total:
					// arena, Init and pets.
					++step._CompleteStep;

					SingletonGameObjectBase<ModeInfinityManager>.Instance.PrepareAssets();
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadArenaAssets(() =>
					{
						++step._CurrentStep;

						++step._CompleteStep;
						SingletonGameObjectBase<ModeInfinityManager>.Instance.ChangeState(ModeInfinityStateType.Init, () =>
						{
							++step._CurrentStep;
						});
					});

					++step._CompleteStep;
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPetAssets(() => { ++step._CurrentStep; });
				};

				step.UpdateAction = () =>
				{
				};

				this._stepController.AddStep(step);
			}

			Step bgmStep = new Step();
			bgmStep.EnterAction = () =>
			{
				SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454100);

				// The pet cool time is reset here and started again with 1 in the final step.
				SingletonGameObjectBase<PetManager>.Instance.ResetCoolTime();
				SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
			};

			bgmStep.UpdateAction = () =>
			{
			};

			this._stepController.AddStep(bgmStep);

			Step loadingCompleteStep = new Step();
			loadingCompleteStep.EnterAction = () =>
			{
				// 채팅 초기화
				SingletonGameObjectBase<ChatManager>.Instance.Enter(SceneType.ModeInfinity);
				SingletonGameObjectBase<ChatManager>.Instance.CreateUI(Chat.ChatSize.Small, true);

				SingletonBase<ActorDamageCalculateValue>.Instance.Init();

				SingletonGameObjectBase<AsyncCreateManager>.Instance.DoNothing();

				SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(true);
				GameUtil.IsInthePlaneStart(Vector3.zero, Vector3.zero, Vector3.forward, 0.001f, 1f);

				// Ready is entered only after the chat, damage value and combo setup above.
				SingletonGameObjectBase<ModeInfinityManager>.Instance.ChangeState(ModeInfinityStateType.Ready);

				SingletonGameObjectBase<PetManager>.Instance.StartCoolTime(1f);
			};

			loadingCompleteStep.UpdateAction = () =>
			{

			};

			this._stepController.AddStep(loadingCompleteStep);

			this._stepController.StartStep();
		}

		public override void Leave()
		{
			SingletonBase<CharacterSkillManager>.Instance.RemoveNonHeroSkillAll();
			SingletonGameObjectBase<PetManager>.Instance.StopCoolTime();

			SingletonBase<GameInfo>.Instance.ToggleAutoPlay(AutoPlayType.None);

			SingletonGameObjectBase<ItemDropManager>.ReleaseInstance();
			SingletonGameObjectBase<ModeInfinityManager>.ReleaseInstance();

			// timeScale is global, so normal game speed is restored here before the next scene.
			Time.timeScale = 1.0f;
			// ArrangeData runs while FieldPlayManager still exists; its instance is released a few
			// lines below.
			SingletonGameObjectBase<FieldPlayManager>.Instance.ArrangeData();

			SingletonGameObjectBase<ObjectManager>.ReleaseInstance();

			SingletonGameObjectBase<EffectManager>.ReleaseInstance();
			SingletonGameObjectBase<ParticleManager>.ReleaseInstance();

			SingletonGameObjectBase<AsyncCreateManager>.ReleaseInstance();
			SingletonGameObjectBase<FieldPlayManager>.ReleaseInstance();

			SingletonGameObjectBase<UIControlManager>.Instance.Cleans();


			// This is a static counter, so it would carry into the next scene without this reset.
			UICtnCombatValueBase._CurShowCount = 0;

			SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

			// Completed quests for this scene are cleared before the quest list is updated.
			SingletonGameObjectBase<QuestManager>.Instance.ClearCurrentSceneCompleteQuest();
			SingletonGameObjectBase<QuestManager>.Instance.UpdateQuests();

			SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.ABType.Pvp, false);
		}
	}
}
