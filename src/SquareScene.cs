/*
 * Loads the village square scene and reopens the content the player came from. InitSteps queues
 * the loading steps in a StepController: clear the previous scene while asking the server for PvP
 * and raid information, unload village assets, load the Common bundle and the Square level, and
 * load square assets. The remaining steps create the hero through VillageManager, switch the
 * village to Active, request statue information, finish loading and start the music. Several steps
 * read SceneManager._PrevSceneType to choose which server requests to send and which content to
 * reopen. Leave leaves the channel, releases the square's managers and unloads the Common bundle.
 */
using UnityEngine;
using Modes.ModeInfinity;

/// <summary>
/// 마을 씬
/// </summary>
public class SquareScene : SceneStateBase
{
	public SquareScene() { }

	/// <summary>
	/// 스텝 초기화
	/// </summary>
	public override void InitSteps()
	{
		_uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.Square, () => { UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter); });

		_stepController = new StepController();

		// The cleanup step and the level-load step share this through their closures. It is set
		// back to null once handled so each block runs once.
		AsyncOperation asyc = null;

		// 이전 씬 정리
		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				// Three counts for the three common unload callbacks in the update action; the
				// switch and the raid request below add their own. Coming from MyVillage, for
				// example, the step expects 3 + 1 + 1 = 5 completions; coming from ModeInfinity,
				// it expects 4.
				++step._CompleteStep;
				++step._CompleteStep;
				++step._CompleteStep;

				SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();

				asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");

				switch (SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType)
				{
					case SceneType.PvpField:

						object showModePvpUIThrowObj = SingletonGameObjectBase<SceneManager>.Instance.GetThrowData(SceneManager.SceneThrowData.ShowModePvpUI);
						// Missing throw data counts as true, so the PvP info request is sent
						// unless the previous scene passed false.
						if (showModePvpUIThrowObj == null)
							showModePvpUIThrowObj = true;
						bool showModePvpUI = (bool)showModePvpUIThrowObj;
						if (showModePvpUI)
						{
							++step._CompleteStep;
							ProtocolManager.Instance.modeProtocol.RequestInformPvp(
								SingletonBase<GameInfo>.Instance._userInfo._Sequence,
								SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
								(isSuccess) =>
								{
									++step._CurrentStep;
								});
						}

						break;

					// ModeBossRelay and ModeInfinity send no PvP request, and scene types with no
					// case add no count.
					case SceneType.ModeBossRelay:

						break;

					case SceneType.ModeInfinity:

						break;

					case SceneType.MyVillage:

						++step._CompleteStep;
						ProtocolManager.Instance.modeProtocol.RequestInformPvp(
							SingletonBase<GameInfo>.Instance._userInfo._Sequence,
							SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
							delegate (bool obj)
							{
								++step._CurrentStep;
							});

						break;
				}

				++step._CompleteStep;
				// The raid request is sent whatever the previous scene was. Like the PvP
				// callbacks, its callback counts regardless of the success flag.
				ProtocolManager.Instance.modeProtocol.RequestInformRaid(delegate (bool obj)
				{
					++step._CurrentStep;
				});
			};

			step.UpdateAction = () =>
			{
				// Once Empty has loaded, the Stage bundle is unloaded with true and the other
				// asset groups are released without waiting. Only the last three unloads report
				// back through callbacks.
				if (asyc != null && asyc.isDone)
				{
					SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Clear();

					// 어셈블리
					SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.ABType.Stage, true);

					// UI 이미지
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadUIAssets(null);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadStaticStageZoneAssets(null);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadAllDynamicMapObjectAssets(null);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadDynamicStageZoneAssets(null);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadArenaAssets(null);

					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadCommonStageAssets(() => { ++step._CurrentStep; });
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadCommonActorAssets(() => { ++step._CurrentStep; });
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSharingCombatAssets(() => { ++step._CurrentStep; });

					asyc = null;
				}
			};

			this._stepController.AddStep(step);
		}

		// 이전 씬 정리
		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				++step._CompleteStep;

				// Unused assets are swept only inside the callback, after the village assets have
				// been unloaded.
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadVillageAssets(() =>
				{
					++step._CurrentStep;

					SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();
				});
			};

			step.UpdateAction = () =>
			{
			};

			this._stepController.AddStep(step);
		}

		// Bundle
		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				++step._CompleteStep;

				// The Common bundle is needed only until the Square level has loaded; the
				// level-load step then unloads it with false.
				SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle((int)OBTARIX.AssetBundleManager.ABType.Common, () => { ++step._CurrentStep; });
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
				++step._CompleteStep;

				asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Square");
			};

			step.UpdateAction = () =>
			{
				if (asyc != null && asyc.isDone)
				{
					++step._CurrentStep;

					asyc = null;

					// 넘겨준 레벨에 공통 Assetbundle이 들어있으니 이제 쓸모가 없다.
					SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.ABType.Common, false);
				}
			};

			this._stepController.AddStep(step);
		}

		// 에셋 로드
		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				++step._CompleteStep;

				SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareSquareAssets();
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadSquareAssets(() => { ++step._CurrentStep; });
			};

			step.UpdateAction = () =>
			{
			};

			this._stepController.AddStep(step);
		}

		// 타운 매니저
		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				++step._CompleteStep;

				// 채팅 초기화
				SingletonGameObjectBase<ChatManager>.Instance.Enter(SceneType.Square);

				SingletonBase<CostumeItemManager>.Instance.ClearRemoteCostume();

				SingletonGameObjectBase<VillageManager>.Instance.InitVillage(VillageManager.VillageSceneType.Square);

				SingletonGameObjectBase<VillageManager>.Instance.CreateHeroActor();
			};

			step.UpdateAction = () =>
			{
				// Polled each frame until the hero actor is created; no callback is involved.
				if (SingletonGameObjectBase<CharacterManager>.Instance.IsCompleteHeroActorCreate())
					++step._CurrentStep;
			};

			this._stepController.AddStep(step);
		}

		// 캐릭터 기본모드
		Step changeModeStep = new Step();
		// This step has no counters, so it waits on nothing. Input is opened for all types
		// together with the Active village mode.
		changeModeStep.EnterAction = () =>
		{
			SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.Active);

			// 입력처리는 CharacaterMode Active 때 처리한다.
			SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
		};

		changeModeStep.UpdateAction = () =>
		{
		};

		this._stepController.AddStep(changeModeStep);

		// 상태정보
		{
			Step step = new Step();
			step.EnterAction = () =>
			{
				++step._CompleteStep;

				// The step ends on the response, whatever its success flag.
				ProtocolManager.Instance.characterProtocol.RequestInformStatue((isSuccess) =>
				{
					++step._CurrentStep;
				});
			};

			step.UpdateAction = () =>
			{
			};

			this._stepController.AddStep(step);
		}

		Step loadingCompleteStep = new Step();
		loadingCompleteStep.EnterAction = () =>
		{
			SingletonGameObjectBase<VillageManager>.Instance.LoadingComplete();

			SingletonGameObjectBase<InterectionObjectSelecter>.Instance.Clear();
		};

		loadingCompleteStep.UpdateAction = () =>
		{
		};

		this._stepController.AddStep(loadingCompleteStep);

		Step bgmStep = new Step();
		bgmStep.EnterAction = () =>
		{
			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454109);

			// 컨텐츠들
			switch (SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType)
			{
				case SceneType.PvpField:
					object showModePvpUIThrowObj = SingletonGameObjectBase<SceneManager>.Instance.GetThrowData(SceneManager.SceneThrowData.ShowModePvpUI);
					if (showModePvpUIThrowObj == null)
						showModePvpUIThrowObj = true;
					bool showModePvpUI = (bool)showModePvpUIThrowObj;
					if (showModePvpUI)
						SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PVP);
					break;

				case SceneType.ModeBossRelay:
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BossRelay);
					break;

				case SceneType.ModeInfinity:
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Infinity);
					break;

				case SceneType.AsyncPvp:
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AsyncPvp);
					break;
			}
		};

		bgmStep.UpdateAction = () =>
		{
		};

		this._stepController.AddStep(bgmStep);

		// 읽었던 컨텐츠 체크할 것들은 없는지 검사하기
		Step checkReadedContentsStep = new Step();
		checkReadedContentsStep.EnterAction = () =>
		{
			int checkContents = 0;

			switch (SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType)
			{
				case SceneType.PvpField:
				case SceneType.ModeInfinity:
				case SceneType.ModeBossRelay:
					if (!SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel &&
						0 < SingletonGameObjectBase<ChannelNetClient>.Instance._LastJoinedChannel)
					{
						checkContents = SingletonGameObjectBase<ChannelNetClient>.Instance._LastJoinedChannel;
					}
					break;
			}
		};

		checkReadedContentsStep.UpdateAction = () =>
		{
		};

		this._stepController.AddStep(checkReadedContentsStep);

		Step fieldNeedPopupStep = new Step();
		fieldNeedPopupStep.EnterAction = () =>
		{
		};

		fieldNeedPopupStep.UpdateAction = () =>
		{
		};

		this._stepController.AddStep(fieldNeedPopupStep);

		this._stepController.StartStep();
	}

	public override void Leave()
	{
		// Deny and leave requests are sent before the characters and channel managers are torn
		// down.
		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestAllDeny();
		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestLeaveChannel();

		SingletonGameObjectBase<CharacterManager>.Instance.DestroyOtherCharacters();

		if (SingletonBase<CameraManager>.Instance._mainCamera != null)
			SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);

		// ChannelActManager is cleared before its instance is released.
		SingletonGameObjectBase<ChannelActManager>.Instance.Clear();
		SingletonGameObjectBase<ChannelActManager>.ReleaseInstance();

		SingletonGameObjectBase<SquareManager>.ReleaseInstance();
		SingletonGameObjectBase<VillageManager>.ReleaseInstance();
		SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
		SingletonGameObjectBase<PrefabPoolManager>.ReleaseInstance();
		SingletonBase<PasserManager>.ReleaseInstance();

		SingletonGameObjectBase<UIControlManager>.Instance.Cleans();

		SingletonGameObjectBase<EffectManager>.ReleaseInstance();
		SingletonGameObjectBase<ParticleManager>.ReleaseInstance();

		// ItemManager is kept rather than released, but cleared through ClearExcludeInven.
		SingletonBase<ItemManager>.Instance.ClearExcludeInven();

		SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

		// Unlike the two battle scenes, this Leave clears the scene's completed quests without
		// calling UpdateQuests.
		SingletonGameObjectBase<QuestManager>.Instance.ClearCurrentSceneCompleteQuest();

		SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload((int)OBTARIX.AssetBundleManager.ABType.Common, false);
	}
}
