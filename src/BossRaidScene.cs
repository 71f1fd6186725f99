/*
 * Loads the boss raid through a StepController, one step after another in the order they are
 * added: clear the previous scene onto the "Empty" level, load the Pvp bundle, load the "BossRaid"
 * level, prepare the raid info and assets, run the raid's Init state, and then start music, chat
 * and the Ready state. Each step raises its _CompleteStep once for each piece of work it starts
 * and its _CurrentStep once for each piece that finishes. The asyc operation is shared by the
 * clearing step and the level step. Leave releases the raid's managers and resets the time scale
 * and the combat value count.
 */
using UnityEngine;

/// <summary>
/// Boss raid: loads the raid level and assets, spawns the raid monsters and the hero (the raid's
/// Init state), and moves the raid on to Ready once loading is done.
/// </summary>
public class BossRaidScene : SceneStateBase
{
    public BossRaidScene()
    {
    }

    public override void InitSteps()
    {
        // The callback given here plays the enter sound.
        _uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.BossRaid, () => { UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter); });

        _stepController = new StepController();

        // Both level loads use this variable, and each clears it once its load is done, so the
        // next step's isDone check starts with no operation.
        AsyncOperation asyc = null;

        // 이전 씬 정리
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                // Managed objects are destroyed before the "Empty" level loads.
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();

                // The two increments pair with the square and player unload callbacks below.
                ++step._CompleteStep;
                ++step._CompleteStep;
                asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
            };
            step.UpdateAction = () =>
            {
                if (asyc != null && asyc.isDone)
                {
                    SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Clear();

                    // UI assets are unloaded with no callback, so this unload is not counted in
                    // the step.
                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadUIAssets(null);
                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSquareAssets(() => { ++step._CurrentStep; });
                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadPlayerAssets(() => { ++step._CurrentStep; });
                    // UpdateAction runs again on later frames, so clearing asyc keeps the unloads
                    // above from being asked for a second time.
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
                // The bundle load is the step's only counted work, and its callback finishes it.
                // Nothing is polled, so UpdateAction is empty.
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
                // The count is raised before the load starts, so the step stays open until
                // UpdateAction sees the level done.
                ++step._CompleteStep;
                asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("BossRaid");
            };
            step.UpdateAction = () =>
            {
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
                // The raid fought is the one the server told last: its boss, HP, time left and
                // report interval.
                RaidMonsterInfo raid = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidMonsterInfo;
                if (raid != null)
                {
                    BossRaidManager mng = SingletonGameObjectBase<BossRaidManager>.Instance;
                    mng.SetRaidMonsterInfo(raid._MonsterSeq, raid._RaidMonsterCode, raid._MonsterCode);
                    mng.SetInfo(raid._HpPercent);
                    // Seconds left in the raid, rounded to the nearest whole number. For example,
                    // an end time of 600 plus a record time of 100, taken at a realtime of 150.4,
                    // gives 549.6, which becomes 550.
                    mng.SetEndTick(System.Convert.ToInt32(raid._EndTime + raid._RecordTime - Time.realtimeSinceStartup));
                    mng.SetAttackPacketTime(SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo._AttackPacketTime);
                }
                // Assets are prepared even when no raid info came from the server.
                SingletonGameObjectBase<BossRaidManager>.Instance.PrepareAssets();

                // Two counts for the two asset loads, each matched by its own callback.
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadBossRaidAssets(() => { ++step._CurrentStep; });
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPetAssets(() => { ++step._CurrentStep; });
            };
            step.UpdateAction = () =>
            {
            };
            _stepController.AddStep(step);
        }

        // 레이드 초기화
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                ++step._CompleteStep;
                // One count, raised by UpdateAction when it polls the Init flag.
                SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.Init);
            };
            step.UpdateAction = () =>
            {
                // The Init state sets this once the hero exists and the raid UI is up.
                if (SingletonGameObjectBase<BossRaidManager>.Instance._SetInitComplete)
                {
                    ++step._CurrentStep;
                }
            };
            _stepController.AddStep(step);
        }

        // This step is added last, so the Ready state starts only after every loading step before
        // it.
        Step loadingCompleteStep = new Step();
        loadingCompleteStep.EnterAction = () =>
        {
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454100);

            // 채팅 초기화
            SingletonGameObjectBase<ChatManager>.Instance.Enter(SceneType.BossRaid);
            SingletonGameObjectBase<ChatManager>.Instance.CreateUI(Chat.ChatSize.Small, true);

            SingletonBase<ActorDamageCalculateValue>.Instance.Init();

            SingletonGameObjectBase<AsyncCreateManager>.Instance.DoNothing();

            GameUtil.IsInthePlaneStart(Vector3.zero, Vector3.zero, Vector3.forward, 0.001f, 1f);

            SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.Ready);
        };
        loadingCompleteStep.UpdateAction = () =>
        {
        };
        _stepController.AddStep(loadingCompleteStep);

        // Started only after every step has been added.
        _stepController.StartStep();
    }

    public override void Leave()
    {
        // Only the hero's skill controller is kept; those of the raid's other characters go.
        SingletonBase<CharacterSkillManager>.Instance.RemoveNonHeroSkillAll();

        SingletonBase<GameInfo>.Instance.ToggleAutoPlay(AutoPlayType.None);

        // The raid manager is released before the object, effect and camera managers.
        SingletonGameObjectBase<BossRaidManager>.ReleaseInstance();

        // Time scale is restored, because the raid may have changed it during play.
        Time.timeScale = 1.0f;

        SingletonGameObjectBase<ObjectManager>.ReleaseInstance();

        SingletonGameObjectBase<EffectManager>.ReleaseInstance();
        SingletonGameObjectBase<ParticleManager>.ReleaseInstance();

        SingletonGameObjectBase<AsyncCreateManager>.ReleaseInstance();

        SingletonBase<CameraManager>.ReleaseInstance();

        SingletonGameObjectBase<UIControlManager>.Instance.Cleans();

        // Reset to 0 so that the next scene counts the shown combat values from zero.
        UICtnCombatValueBase._CurShowCount = 0;

        SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

        SingletonGameObjectBase<QuestManager>.Instance.ClearCurrentSceneCompleteQuest();
        SingletonGameObjectBase<QuestManager>.Instance.UpdateQuests();

        // The Pvp bundle is unloaded again here, which also covers leaving before the level step
        // had unloaded it.
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.ABType.Pvp, false);
    }
}
