using UnityEngine;

/// <summary>
/// A stage of the field: empties the scene, loads the stage bundle and the common stage, actor
/// and pet assets, builds the stage the StageManager holds and spawns the hero in it, then starts
/// play.
/// </summary>
public class FieldScene : SceneStateBase
{
    public FieldScene()
    {
    }

    public override void InitSteps()
    {
        SceneType sceneType = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;
        _uiCtnLoadingScene = UICtnLoadingScene3.Create(sceneType, () => { UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter); });

        _stepController = new StepController();
        AddStageStartStep();

        AsyncOperation asyc = null;

        // 이전 씬 정리
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();

                // The two increments pair with the village and square unload callbacks below.
                ++step._CompleteStep;
                ++step._CompleteStep;
                asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
            };
            step.UpdateAction = () =>
            {
                if (asyc != null && asyc.isDone)
                {
                    SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Clear();

                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadUIAssets(null);
                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadVillageAssets(() => { ++step._CurrentStep; });
                    SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSquareAssets(() => { ++step._CurrentStep; });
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
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle((int)OBTARIX.AssetBundleManager.ABType.Stage, () => { ++step._CurrentStep; });
            };
            step.UpdateAction = () =>
            {
            };
            _stepController.AddStep(step);
        }

        // 리소스
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonStageAssets();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonActorAssets();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetSkillAssets();

                // The stage's own prefab and background are bundles of the static stage zone.
                int stageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddStaticStageZoneAsset(GameUtil.ReadInt(stageCode, "prefab_key"));
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddStaticStageZoneAsset(GameUtil.ReadInt(stageCode, "background_key"));

                // The hero's class effects (its script is the class's name with Base, e.g. KnightBase).
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareEffectAssets(((Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode) + "Base", SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddStaticStageZoneAsset);

                // One count for each of the four loads below.
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadCommonAssets(() => { ++step._CurrentStep; });
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(() => { ++step._CurrentStep; });
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadStaticStageZoneAssets(() => { ++step._CurrentStep; });
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPetAssets(() => { ++step._CurrentStep; });
            };
            step.UpdateAction = () =>
            {
            };
            _stepController.AddStep(step);
        }

        // 스테이지 생성
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                // A party's field is shared: the unique codes and the monsters' orders follow the net master.
                if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
                    SingletonBase<GameInfo>.Instance._FieldPlayType = FieldPlayType.Party;
                SingletonGameObjectBase<FieldPlayManager>.Instance.InitFieldPlay();
            };
            step.UpdateAction = () =>
            {
            };
            _stepController.AddStep(step);
        }

        // The zone assets the stage reserved when it was built (its effects and monsters)
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                ++step._CompleteStep;
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadStaticStageZoneAssets(() => { ++step._CurrentStep; });
            };
            step.UpdateAction = () =>
            {
            };
            _stepController.AddStep(step);
        }

        // 영웅 생성
        {
            Step step = new Step();
            step.EnterAction = () =>
            {
                ++step._CompleteStep;
                System.Action created = () => { ++step._CurrentStep; };
                if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
                    created = () => LoadParty(() => { ++step._CurrentStep; });
                SingletonGameObjectBase<FieldPlayManager>.Instance.StartFieldPlay(created);
            };
            step.UpdateAction = () =>
            {
            };
            _stepController.AddStep(step);
        }

        Step loadingCompleteStep = new Step();
        loadingCompleteStep.EnterAction = () =>
        {
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454100);

            // 채팅 초기화
            SingletonGameObjectBase<ChatManager>.Instance.Enter(sceneType);
            SingletonGameObjectBase<ChatManager>.Instance.CreateUI(Chat.ChatSize.Small, true);

            SingletonBase<ActorDamageCalculateValue>.Instance.Init();

            SingletonGameObjectBase<AsyncCreateManager>.Instance.DoNothing();

            SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(true);
            SingletonGameObjectBase<FieldPlayManager>.Instance.FieldLoadingComplete();

            GameUtil.IsInthePlaneStart(Vector3.zero, Vector3.zero, Vector3.forward, 0.001f, 1f);

            SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
            SingletonGameObjectBase<FieldPlayManager>.Instance.Enter();
        };
        loadingCompleteStep.UpdateAction = () =>
        {
        };
        _stepController.AddStep(loadingCompleteStep);

        _stepController.StartStep();
    }

    /// <summary>
    /// In a party the other members' puppets are made beside the hero at the stage's spawn point,
    /// and the party hears that this member's hero is in the field.
    /// </summary>
    private static void LoadParty(System.Action completeCallback)
    {
        PartyNetManager party = SingletonGameObjectBase<PartyNetManager>.Instance;
        Transform spawn = SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._HeroSpawnPosition.transform;
        System.Collections.Generic.List<Vector3> positions = new System.Collections.Generic.List<Vector3>();
        System.Collections.Generic.List<Vector3> directions = new System.Collections.Generic.List<Vector3>();
        for (int i = 0; i < party._UserCount; i++)
        {
            positions.Add(spawn.position);
            directions.Add(spawn.forward);
        }
        int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
        party.Load(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, positions, directions, () =>
        {
            party.SendSystemLoadComplete(heroSeq);
            completeCallback();
        });
    }

    /// <summary>
    /// A field entered from the prepare screen has had its start (90001) answered already.
    /// </summary>
    protected virtual void AddStageStartStep()
    {
    }

    public override void Leave()
    {
        SingletonBase<CharacterSkillManager>.Instance.RemoveNonHeroSkillAll();

        // The camera may already be gone, so its mode is reset only when a main camera exists.
        if (SingletonBase<CameraManager>.Instance._mainCamera != null)
        {
            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
        }

        // Time scale is restored, because play may have changed it.
        Time.timeScale = 1.0f;
        SingletonGameObjectBase<FieldPlayManager>.Instance.ArrangeData();

        // A party's connection ends with its stage (its puppets go with it).
        SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
        SingletonGameObjectBase<ItemDropManager>.ReleaseInstance();
        SingletonGameObjectBase<ObjectManager>.ReleaseInstance();

        SingletonGameObjectBase<EffectManager>.ReleaseInstance();
        SingletonGameObjectBase<ParticleManager>.ReleaseInstance();

        SingletonGameObjectBase<AsyncCreateManager>.ReleaseInstance();
        SingletonGameObjectBase<FieldPlayManager>.ReleaseInstance();

        SingletonBase<CameraManager>.ReleaseInstance();

        SingletonGameObjectBase<UIControlManager>.Instance.Cleans();

        // The static combat-value display count persists across scenes, so it is reset here.
        UICtnCombatValueBase._CurShowCount = 0;

        SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

        SingletonGameObjectBase<QuestManager>.Instance.ClearCurrentSceneCompleteQuest();
        SingletonGameObjectBase<QuestManager>.Instance.UpdateQuests();

        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.ABType.Stage, false);
    }
}
