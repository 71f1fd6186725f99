/*
 * Turns the switch into the character select screen into a chain of Step objects run by a
 * StepController while a loading screen shows. The chain clears the old scene through an empty
 * level, releases in-game managers, fetches quests, loads the Common_A bundle and the
 * CharacterSelect level, loads its assets, waits for CharacterSelectMain to finish, then reports
 * any stored crash log. Each step raises _CompleteStep once for each completion it will wait for,
 * and each matching callback or update raises _CurrentStep. The local asyc is shared by the steps
 * that load levels, and _characterSelectMain links the loading chain to Leave.
 */
using Constants;
using UnityEngine;

public class CharacterSelectScene : SceneStateBase
{
	/// <summary>
	/// Set in step 8 from the scene object named "CharacterSelectMain". Its _loadingComplete flag
	/// gates that step, and Leave calls its Cleans when it is not null.
	/// </summary>
	private CharacterSelectMain _characterSelectMain;

	public CharacterSelectScene()
	{
	}

	/// <summary>
	/// Builds every step in order and starts the controller once all nine are added, so a step's
	/// closures may rely on the ones before it having run.
	/// </summary>
	public override void InitSteps()
	{
		_uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.CharacterSelect);
		_stepController = new StepController();
		// One async level handle shared by step 1 ("Empty") and step 6 ("CharacterSelect"). Each
		// update that sees it done sets it back to null.
		AsyncOperation asyc = null;
		Step step = new Step();
		step.EnterAction = delegate
		{
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();
			Step obj = step;
			// Three expected completions, matching the three unload callbacks in the update below.
			// UnloadUIAssets gets a null callback and is not counted.
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			Step obj2 = step;
			int num2 = obj2._CompleteStep + 1;
			obj2._CompleteStep = num2;
			Step obj3 = step;
			int num3 = obj3._CompleteStep + 1;
			obj3._CompleteStep = num3;
			asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
		};
		step.UpdateAction = delegate
		{
			// Waits until the empty level has loaded before unloading asset groups, so the assets
			// are unloaded after the previous scene's level has been replaced.
			if (asyc != null && asyc.isDone)
			{
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadUIAssets(null);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadVillageAssets(delegate
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				});
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSquareAssets(delegate
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				});
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadCommonActorAssets(delegate
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				});
				// Clearing the handle keeps the unload calls from being issued again on later
				// frames.
				asyc = null;
			}
		};
		_stepController.AddStep(step);
		Step step2 = new Step();
		step2.EnterAction = delegate
		{
			// When coming from Intro there is no in-game session to tear down, so the unregister
			// call and these releases are skipped.
			if (SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType != SceneType.Intro)
			{
				SingletonGameObjectBase<ChannelNetClient>.Instance.RequestUnRegisterInfo(SingletonBase<GameInfo>.Instance._userInfo._Sequence);
				SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
				SingletonGameObjectBase<PrefabPoolManager>.ReleaseInstance();
				SingletonBase<ShadowManager>.ReleaseInstance();
				SingletonGameObjectBase<StageCommandController>.ReleaseInstance();
				SingletonGameObjectBase<StageMissionManager>.ReleaseInstance();
				SingletonGameObjectBase<QuestManager>.Instance.ClearQuests();
				SingletonGameObjectBase<ModeInfoManager>.ReleaseInstance();
			}
			Step obj = step2;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
		};
		step2.UpdateAction = delegate
		{
			// One completion was expected in Enter, and the first update supplies it.
			Step obj = step2;
			int num = obj._CurrentStep + 1;
			obj._CurrentStep = num;
		};
		_stepController.AddStep(step2);
		Step step3 = new Step();
		step3.EnterAction = delegate
		{
			// These releases run on every entry, whatever the previous scene was.
			SingletonBase<BlackMarketRegulator>.ReleaseInstance();
			SingletonGameObjectBase<CharacterManager>.ReleaseInstance();
			SingletonBase<CharacterSkillManager>.ReleaseInstance();
			SingletonGameObjectBase<WorldChatNetClient>.ReleaseInstance();
			SingletonGameObjectBase<GuildNetClient>.ReleaseInstance();
			SingletonGameObjectBase<ChatManager>.ReleaseInstance();
			SingletonGameObjectBase<TooltipManager>.ReleaseInstance();
			SingletonGameObjectBase<FriendManager>.ReleaseInstance();
			SingletonBase<ItemManager>.Instance.ClearAllInven();
			SingletonBase<PasserManager>.ReleaseInstance();
			SingletonGameObjectBase<ChannelActManager>.ReleaseInstance();
			SingletonGameObjectBase<SquareManager>.ReleaseInstance();
			SingletonGameObjectBase<StageManager>.ReleaseInstance();
			// Deletes the quests through AllDelQuest before the QuestManager instance is released.
			SingletonGameObjectBase<QuestManager>.Instance.AllDelQuest();
			SingletonGameObjectBase<QuestManager>.ReleaseInstance();
			SingletonGameObjectBase<StageMissionManager>.ReleaseInstance();
			SingletonGameObjectBase<VillageManager>.ReleaseInstance();
			SingletonBase<RuneManager>.ReleaseInstance();
			SingletonBase<InGamePurchaseManager>.ReleaseInstance();
			Step obj = step3;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
		};
		step3.UpdateAction = delegate
		{
			Step obj = step3;
			int num = obj._CurrentStep + 1;
			obj._CurrentStep = num;
		};
		_stepController.AddStep(step3);
		Step step4 = new Step();
		step4.EnterAction = delegate
		{
			Step obj = step4;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			// Only a successful reply adds to _CurrentStep, so a failed quest request leaves this
			// step one completion short.
			ProtocolManager.Instance.questProtocol.RequestInformQuests(0, delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					Step obj2 = step4;
					int num2 = obj2._CurrentStep + 1;
					obj2._CurrentStep = num2;
				}
			});
		};
		step4.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step4);
		Step step5 = new Step();
		step5.EnterAction = delegate
		{
			Step obj = step5;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			// The completion is counted when the bundle-load callback runs.
			SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(AssetBundleType.Common_A, delegate
			{
				Step obj2 = step5;
				int num2 = obj2._CurrentStep + 1;
				obj2._CurrentStep = num2;
			});
		};
		step5.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step5);
		Step step6 = new Step();
		step6.EnterAction = delegate
		{
			Step obj = step6;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			// Reuses asyc. Step 1 already cleared it, so the update below only reacts to this new
			// load.
			asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("CharacterSelect");
		};
		step6.UpdateAction = delegate
		{
			if (asyc != null && asyc.isDone)
			{
				Step obj = step6;
				int num = obj._CurrentStep + 1;
				obj._CurrentStep = num;
				asyc = null;
				// Common_A is unloaded with false here once the level is in. Leave unloads it
				// again with true.
				SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(AssetBundleType.Common_A, false);
			}
		};
		_stepController.AddStep(step6);
		Step step7 = new Step();
		step7.EnterAction = delegate
		{
			Step obj = step7;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCharacterSelectAssets();
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadCharacterSelectAssets(delegate
			{
				Step obj2 = step7;
				int num2 = obj2._CurrentStep + 1;
				obj2._CurrentStep = num2;
			});
		};
		step7.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step7);
		Step step8 = new Step();
		step8.EnterAction = delegate
		{
			Step obj = step8;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			Step obj2 = step8;
			int num2 = obj2._CompleteStep + 1;
			obj2._CompleteStep = num2;
			// This runs after the CharacterSelect level has loaded in step 6, and the level is
			// expected to contain an object with this name and component.
			_characterSelectMain = GameObject.Find("CharacterSelectMain").GetComponent<CharacterSelectMain>();
			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(SoundBGM.UI_0004, 4f, true);
		};
		step8.UpdateAction = delegate
		{
			// Counts a completion on each update in which CharacterSelectMain reports its loading
			// is done.
			if (_characterSelectMain._loadingComplete)
			{
				Step obj = step8;
				int num = obj._CurrentStep + 1;
				obj._CurrentStep = num;
			}
		};
		_stepController.AddStep(step8);
		Step step9 = new Step();
		step9.EnterAction = delegate
		{
			string[] exceptionedLog = SingletonGameObjectBase<ExceptionHandler>.Instance.GetExceptionedLog();
			// The log is sent only when it has exactly two entries and neither is null or empty.
			// This step adds no expected completions.
			if (exceptionedLog != null && exceptionedLog.Length == 2 && !string.IsNullOrEmpty(exceptionedLog[0]) && !string.IsNullOrEmpty(exceptionedLog[1]))
			{
				ProtocolManager.Instance.userProtocol.RequestCrashError(exceptionedLog[0], exceptionedLog[1]);
			}
		};
		step9.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step9);
		_stepController.StartStep();
	}

	public override void Leave()
	{
		// Step 8 may never have run, so the field can still be null here.
		if (_characterSelectMain != null)
		{
			_characterSelectMain.Cleans();
		}
		SingletonGameObjectBase<UIControlManager>.Instance.Cleans();
		if (SingletonBase<CameraManager>.Instance._mainCamera != null)
		{
			SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(CameraModeState.None);
		}
		SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();
		// Unloads the Common_A bundle with true, unlike the false used once the level had loaded.
		SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(AssetBundleType.Common_A, true);
	}
}
