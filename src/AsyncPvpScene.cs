/*
 * Builds the async PVP scene as a chain of steps run by a StepController. The steps clear the
 * previous scene through an empty level, load the PVP asset bundle, load the Arena level and drop
 * the bundle, then prepare and load arena and pet assets. After that they put AsyncPvpManager into
 * Init and wait for its _SetPlayer flag, then open chat, input and the Ready state. Steps that
 * wait on loads raise a target in _CompleteStep and count progress in _CurrentStep, from callbacks
 * or from UpdateAction polling. Leave tears the mode down and uses FieldPlayManager before
 * releasing it.
 */
using UnityEngine;

/// <summary>
/// Asynchronous PVP: loads the arena, sets up the fight against the other player's characters
/// (the manager's Init state) and moves on to Ready once the hero exists.
/// </summary>
public class AsyncPvpScene : SceneStateBase
{
    public AsyncPvpScene()
    {
    }

    /// <summary>
    /// Every step is added before StartStep is called at the end, so the order of the AddStep calls
    /// is the order the scene loads in.
    /// </summary>
    public override void InitSteps()
    {
        // StageManager를 생성하기 전에 상태 설정해줘야한다.
        SingletonGameObjectBase<StageManager>.Instance.SetPartyPlayState(false);

        _uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.AsyncPvp, () => { UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter); });

        _stepController = new StepController();

        // Shared by the closures of the cleanup step and the level step. Each load stores its
        // operation here, and the matching UpdateAction nulls it once the load is done, so the
        // done branch runs once per load.
        AsyncOperation asyc = null;

        // 이전 씬 정리
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                // Runs before the empty level starts loading, so the old scene's managed objects
                // are destroyed before any of its assets are unloaded below.
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();

                // The two increments pair with the square and player unload callbacks below.
                ++step._CompleteStep;
                ++step._CompleteStep;
                asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
            };
            step.UpdateAction = () =>
            {
                // Polled every frame. The unloads start only after the empty level is fully
                // loaded, and asyc is cleared in the same branch so they are not started again on
                // the next frame.
                if (asyc != null && asyc.isDone)
                {
                    SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Clear();

                    // UI assets are unloaded without a callback, so they add nothing to the
                    // counts; only the square and player unloads advance the step.
                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadUIAssets(null);
                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSquareAssets(() => { ++step._CurrentStep; });
                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadPlayerAssets(() => { ++step._CurrentStep; });
                    asyc = null;
                }
            };
            _stepController.AddStep(step);
        }

        // Bundle
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                // The target is raised before LoadAssetBundle, so a callback that fires at once
                // still finds a target to count against.
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle((int)OBTARIX.AssetBundleManager.ABType.Pvp, () => { ++step._CurrentStep; });
            };
            step.UpdateAction = () =>
            {
            };
            _stepController.AddStep(step);
        }

        // 레벨 로드
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                // Stage play info is reset before the Arena level starts loading.
                SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.Init();

                ++step._CompleteStep;
                asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Arena");
            };
            step.UpdateAction = () =>
            {
                // This single increment pairs with the one in EnterAction; nulling asyc stops a
                // second increment on the next frame.
                if (asyc != null && asyc.isDone)
                {
                    ++step._CurrentStep;
                    asyc = null;

                    // The level holds what it needs from the bundle, so the bundle goes.
                    SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.ABType.Pvp, false);
                }
            };
            _stepController.AddStep(step);
        }

        // 리소스
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                // Prepare calls come first and the two Load calls after them, each Load paired
                // with one target increment and one callback increment. The effect name is the
                // opponent's class code cast to HeroClassCode plus "Base"; a code with no named
                // member prints as its number, so 7 would give "7Base".
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareArenaAssets();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonActorAssets();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetSkillAssets();
                // The opponent's class effects, as a stage prepares the hero's.
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareEffectAssets(((Constants.HeroClassCode)SingletonGameObjectBase<AsyncPvpManager>.Instance._TargetClassCode) + "Base", SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddArenaAsset);

                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadArenaAssets(() => { ++step._CurrentStep; });
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPetAssets(() => { ++step._CurrentStep; });
            };
            step.UpdateAction = () =>
            {
            };
            _stepController.AddStep(step);
        }

        // 모드 셋업
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                // One target, met by UpdateAction once the Init state reports the player set. The
                // increment comes before ChangeState, so the target exists before the state starts
                // running.
                ++step._CompleteStep;
                SingletonGameObjectBase<AsyncPvpManager>.Instance.ChangeState(AsyncPvpStateType.Init);
            };
            step.UpdateAction = () =>
            {
                // The Init state sets this once the hero actor has been created.
                if (SingletonGameObjectBase<AsyncPvpManager>.Instance._SetPlayer)
                {
                    ++step._CurrentStep;
                }
            };
            _stepController.AddStep(step);
        }

        // The closing step raises no target and waits on nothing. It finishes loading by starting
        // BGM, chat, combat values and input, then moving the manager to Ready.
        Step loadingCompleteStep = new Step();
        loadingCompleteStep.EnterAction = () =>
        {
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454100);

            // 채팅 초기화
            SingletonGameObjectBase<ChatManager>.Instance.Enter(SceneType.AsyncPvp);
            SingletonGameObjectBase<ChatManager>.Instance.CreateUI(Chat.ChatSize.Small, true);

            SingletonBase<ActorDamageCalculateValue>.Instance.Init();

            SingletonGameObjectBase<AsyncCreateManager>.Instance.DoNothing();

            SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(true);
            GameUtil.IsInthePlaneStart(Vector3.zero, Vector3.zero, Vector3.forward, 0.001f, 1f);

            SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
            SingletonGameObjectBase<AsyncPvpManager>.Instance.ChangeState(AsyncPvpStateType.Ready);
        };
        loadingCompleteStep.UpdateAction = () =>
        {
        };
        _stepController.AddStep(loadingCompleteStep);

        // Starts the chain only after all six steps are registered.
        _stepController.StartStep();
    }

    /// <summary>
    /// Releases the mode's singletons and resets shared statics. Unused assets are freed only after
    /// the releases, so what those managers held can be let go.
    /// </summary>
    public override void Leave()
    {
        SingletonBase<CharacterSkillManager>.Instance.RemoveNonHeroSkillAll();

        // Auto play is turned off when leaving, so it does not carry into the next scene.
        SingletonBase<GameInfo>.Instance.ToggleAutoPlay(AutoPlayType.None);

        SingletonGameObjectBase<AsyncPvpManager>.ReleaseInstance();

        // Time scale is restored, because the mode may have changed it during play.
        Time.timeScale = 1.0f;
        // ArrangeData must stay above FieldPlayManager.ReleaseInstance further down, since it
        // works on that manager's current instance.
        SingletonGameObjectBase<FieldPlayManager>.Instance.ArrangeData();

        SingletonGameObjectBase<ObjectManager>.ReleaseInstance();

        SingletonGameObjectBase<EffectManager>.ReleaseInstance();
        SingletonGameObjectBase<ParticleManager>.ReleaseInstance();

        SingletonGameObjectBase<AsyncCreateManager>.ReleaseInstance();
        SingletonGameObjectBase<FieldPlayManager>.ReleaseInstance();

        SingletonGameObjectBase<UIControlManager>.Instance.Cleans();

        // The static combat-value display count persists across scenes, so it is reset here.
        UICtnCombatValueBase._CurShowCount = 0;

        // Called after every ReleaseInstance above, so assets held only by the released managers
        // can be counted as unused.
        SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

        SingletonGameObjectBase<QuestManager>.Instance.ClearCurrentSceneCompleteQuest();
        SingletonGameObjectBase<QuestManager>.Instance.UpdateQuests();

        // The level step already unloads this bundle. If the scene is left before that step
        // reached its unload, this call is the one that releases it.
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.ABType.Pvp, false);
    }
}
