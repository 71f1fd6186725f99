/*
 * Builds the load sequence for entering the player's own village as a chain of Step objects run by
 * a StepController behind a loading screen. The chain empties the old scene and unloads stage,
 * player and select assets. It then loads the Common_B bundle and the Village level, sets up the
 * village, and requests server data according to the previous scene. After that it creates the
 * hero actor, reconnects channel and world chat, and finally turns the village active. Each step
 * raises _CompleteStep once per completion it will wait for, and callbacks or updates raise
 * _CurrentStep. The static _RedirectStageCode carries a stage from the field scene into a world
 * map opening after arrival.
 */
using Constants;
using System;
using UnityEngine;

public class MyVillageScene : SceneStateBase
{
	/// <summary>
	/// A stage code left for this scene. A world map step is added only when the previous scene is
	/// Field and this value is above zero, and that step resets it to 0 after use.
	/// </summary>
	public static int _RedirectStageCode;

	/// <summary>
	/// Created near the end of InitSteps. The callback it is given sets this field back to null.
	/// </summary>
	private OrderProcessController _orderProcessController;

	public MyVillageScene()
	{
	}

	/// <summary>
	/// Adds one expected completion to the given step before each request, and each success
	/// callback adds one to _CurrentStep. Coming from CharacterSelect it makes six requests, and
	/// coming from TutorialField it makes five. From any other scene it adds nothing, so the step
	/// expects no completions. Only successful replies count, so one failed request leaves the step
	/// short.
	/// </summary>
	public void InitRequestProtocols(Step step)
	{
		switch (SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType)
		{
		case SceneType.CharacterSelect:
			step._CompleteStep++;
			ProtocolManager.Instance.itemProtocol.RequestInvenItems(delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
					// The inventory snapshot is taken only after a successful inventory reply.
					SingletonBase<ItemManager>.Instance.CaptureMyInventoryItem();
				}
			});
			step._CompleteStep++;
			ProtocolManager.Instance.friendProtocol.RequestGetFriendList(delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				}
			});
			step._CompleteStep++;
			ProtocolManager.Instance.shopProtocol.RequestShopItemStatusList(delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				}
			});
			step._CompleteStep++;
			ProtocolManager.Instance.achievementProtocol.RequestInfromAchieves(delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				}
			});
			step._CompleteStep++;
			ProtocolManager.Instance.achievementProtocol.RequestInformDaily(delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				}
			});
			step._CompleteStep++;
			// Reports one daily login for the achievement. This is done only on the path from
			// character select.
			SingletonGameObjectBase<AchievementManager>.Instance.UpdateDailyAchieveInfo(AchieveType.DailyLogin, 1, delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				}
			});
			break;
		case SceneType.TutorialField:
		{
			step._CompleteStep++;
			ProtocolManager.Instance.itemProtocol.RequestInvenItems(delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
					SingletonBase<ItemManager>.Instance.CaptureMyInventoryItem();
				}
			});
			step._CompleteStep++;
			ProtocolManager.Instance.friendProtocol.RequestGetFriendList(delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				}
			});
			step._CompleteStep++;
			// On the tutorial path, skills are requested here for the current hero sequence
			// instead of the shop and daily login calls.
			ProtocolManager.Instance.skillProtocol.RequestInformSkills(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				}
			});
			step._CompleteStep++;
			ProtocolManager.Instance.achievementProtocol.RequestInfromAchieves(delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				}
			});
			step._CompleteStep++;
			ProtocolManager.Instance.achievementProtocol.RequestInformDaily(delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				}
			});
			break;
		}
		}
	}

	public override void InitSteps()
	{
		// Sets the field play type to Local and auto play to None before any step runs, on every
		// entry.
		SingletonBase<GameInfo>.Instance._FieldPlayType = FieldPlayType.Local;
		SingletonBase<GameInfo>.Instance._autoPlayType = AutoPlayType.None;
		Action onFinish = null;
		// The guest handling applies only when returning from Field with a guest sequence above
		// zero.
		if (SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType == SceneType.Field && SingletonGameObjectBase<StageManager>.Instance._GuestPlayerSequence > 0)
		{
			// The guest sequence is copied into a local before SetGuestPlayer(0) clears it below.
			// The onFinish closure reads the copy when the loading screen finishes.
			int _GuestPlayerSeq = SingletonGameObjectBase<StageManager>.Instance._GuestPlayerSequence;
			onFinish = delegate
			{
				// A party friendship request is offered only when the guest is neither a friend
				// nor already sent a request, and only if the world map UI exists.
				if (!SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.IsExistFriend(_GuestPlayerSeq) && !SingletonGameObjectBase<FriendManager>.Instance._RequestedFriendshipList.IsExistFriend(_GuestPlayerSeq))
				{
					UIWorldmap uIWorldmap = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIWorldmap.GetDefaultName()) as UIWorldmap;
					if (uIWorldmap != null)
					{
						uIWorldmap.RequestFriendshipToParty(_GuestPlayerSeq);
					}
				}
				UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter, 1f, false);
			};
			SingletonGameObjectBase<StageManager>.Instance.SetGuestPlayer(0);
		}
		else
		{
			onFinish = delegate
			{
				UIContainerRoot.PlayUISound(UIConstants.UISound.effect_enter, 1f, false);
			};
		}
		// The loading screen receives onFinish. In both branches the callback plays the enter
		// sound, and the guest branch may also offer friendship.
		_uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.MyVillage, onFinish);
		_stepController = new StepController();
		// One async level handle shared by step 1 ("Empty") and steps 4–5 ("Village"). It is reset
		// to null once its load is seen done.
		AsyncOperation asyc = null;
		Step step = new Step();
		step.EnterAction = delegate
		{
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();
			Step obj = step;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			Step obj2 = step;
			int num2 = obj2._CompleteStep + 1;
			obj2._CompleteStep = num2;
			Step obj3 = step;
			int num3 = obj3._CompleteStep + 1;
			obj3._CompleteStep = num3;
			// Four expected completions, matching the four counted unload callbacks in the update
			// below. The seven unloads passed null are not counted.
			Step obj4 = step;
			int num4 = obj4._CompleteStep + 1;
			obj4._CompleteStep = num4;
			asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
		};
		step.UpdateAction = delegate
		{
			// Unloads are issued only after the empty level has finished loading.
			if (asyc != null && asyc.isDone)
			{
				SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Clear();
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadStaticStageZoneAssets(null);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadDynamicStageZoneAssets(null);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadAllDynamicMapObjectAssets(null);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadCommonActorAssets(null);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSharingCombatAssets(null);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadUIAssets(null);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadCommonStageAssets(delegate
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				});
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadPlayerAssets(delegate
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				});
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadPlayerPetAssets(delegate
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				});
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadCharacterSelectAssets(delegate
				{
					Step obj = step;
					int num = obj._CurrentStep + 1;
					obj._CurrentStep = num;
				});
				// Clearing the handle stops the unload calls from being repeated on later updates.
				asyc = null;
			}
		};
		_stepController.AddStep(step);
		Step step2 = new Step();
		step2.EnterAction = delegate
		{
			Step obj = step2;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadSquareAssets(delegate
			{
				Step obj2 = step2;
				int num2 = obj2._CurrentStep + 1;
				obj2._CurrentStep = num2;
				// UnloadUnusedAssets runs inside the callback, after the square assets have been
				// unloaded.
				SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();
			});
		};
		step2.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step2);
		Step step3 = new Step();
		step3.EnterAction = delegate
		{
			Step obj = step3;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(AssetBundleType.Common_B, delegate
			{
				Step obj2 = step3;
				int num2 = obj2._CurrentStep + 1;
				obj2._CurrentStep = num2;
			});
		};
		step3.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step3);
		Step step4 = new Step();
		step4.EnterAction = delegate
		{
			SceneType prevSceneType = SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType;
			// Only on a direct entry from Intro with at least one lobby character does it pick the
			// first one as the hero and expect two replies. Otherwise this step expects none.
			if (prevSceneType == SceneType.Intro && SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterCount() > 0)
			{
				Constants.LobbyCharacterInfo lobbyCharacterByIndex = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterByIndex(0);
				SingletonGameObjectBase<CharacterManager>.Instance.SetHeroSeq(lobbyCharacterByIndex._Sequence);
				Step obj = step4;
				int num = obj._CompleteStep + 1;
				obj._CompleteStep = num;
				ProtocolManager.Instance.characterProtocol.RequestInformLoginCharacter(lobbyCharacterByIndex._Sequence, delegate(bool isSuccess)
				{
					if (isSuccess)
					{
						Step obj2 = step4;
						int num2 = obj2._CurrentStep + 1;
						obj2._CurrentStep = num2;
					}
				});
				// The second expected completion, for the inventory reply.
				step4._CompleteStep++;
				ProtocolManager.Instance.itemProtocol.RequestInvenItems(delegate(bool isSuccess)
				{
					if (isSuccess)
					{
						Step obj3 = step4;
						int num3 = obj3._CurrentStep + 1;
						obj3._CurrentStep = num3;
					}
				});
			}
			// The Village level load starts here on every path. Its completion is watched by step
			// 5, not this step.
			asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Village");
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
		};
		step5.UpdateAction = delegate
		{
			// Once the level is loaded, the handle is cleared and Common_B is unloaded with false.
			// Leave unloads it again with true.
			if (asyc != null && asyc.isDone)
			{
				Step obj = step5;
				int num = obj._CurrentStep + 1;
				obj._CurrentStep = num;
				asyc = null;
				SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(AssetBundleType.Common_B, false);
			}
		};
		_stepController.AddStep(step5);
		Step step6 = new Step();
		step6.EnterAction = delegate
		{
			Step obj = step6;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareVillageAssets();
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadVillageAssets(delegate
			{
				Step obj2 = step6;
				int num2 = obj2._CurrentStep + 1;
				obj2._CurrentStep = num2;
			});
		};
		step6.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step6);
		Step step7 = new Step();
		step7.EnterAction = delegate
		{
			// This step neither raises nor waits on any count.
			SingletonGameObjectBase<VillageManager>.Instance.InitVillage(VillageManager.VillageSceneType.MyVillage);
		};
		step7.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step7);
		Step step8 = new Step();
		step8.EnterAction = delegate
		{
			// The requests depend on the previous scene, as laid out in InitRequestProtocols.
			InitRequestProtocols(step8);
		};
		step8.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step8);
		Step step9 = new Step();
		step9.EnterAction = delegate
		{
			Step obj = step9;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			// When items the item manager flags as unsafety items exist, a change-option request
			// is sent for them once. The update then counts a completion on each update in which
			// none remain.
			if (SingletonBase<ItemManager>.Instance.IsExistUnsafetyItem())
			{
				SingletonBase<ItemManager>.Instance.RequestChangeOption_UnsafetyItems();
			}
			SingletonBase<CostumeItemManager>.Instance.ClearRemoteCostume();
		};
		step9.UpdateAction = delegate
		{
			if (!SingletonBase<ItemManager>.Instance.IsExistUnsafetyItem())
			{
				Step obj = step9;
				int num = obj._CurrentStep + 1;
				obj._CurrentStep = num;
			}
		};
		_stepController.AddStep(step9);
		Step step10 = new Step();
		step10.EnterAction = delegate
		{
			Step obj = step10;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			// These two callbacks take no success flag, so both count toward the two expected
			// completions whatever the reply.
			ProtocolManager.Instance.characterProtocol.RequestInformStagesData(delegate
			{
				Step obj2 = step10;
				int num2 = obj2._CurrentStep + 1;
				obj2._CurrentStep = num2;
			});
			step10._CompleteStep++;
			ProtocolManager.Instance.questProtocol.RequestInformQuests(1, delegate
			{
				Step obj3 = step10;
				int num3 = obj3._CurrentStep + 1;
				obj3._CurrentStep = num3;
			});
		};
		step10.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step10);
		Step step11 = new Step();
		step11.EnterAction = delegate
		{
			Step obj = step11;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDontDestroyAssets(delegate
			{
				Step obj2 = step11;
				int num2 = obj2._CurrentStep + 1;
				obj2._CurrentStep = num2;
			});
		};
		step11.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step11);
		Step step12 = new Step();
		step12.EnterAction = delegate
		{
			Step obj = step12;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			SingletonGameObjectBase<VillageManager>.Instance.CreateHeroActor();
		};
		step12.UpdateAction = delegate
		{
			// Counts a completion on each update in which the character manager reports the hero
			// actor is created.
			if (SingletonGameObjectBase<CharacterManager>.Instance.IsCompleteHeroActorCreate())
			{
				Step obj = step12;
				int num = obj._CurrentStep + 1;
				obj._CurrentStep = num;
			}
		};
		_stepController.AddStep(step12);
		Step step13 = new Step();
		step13.EnterAction = delegate
		{
			SingletonGameObjectBase<VillageManager>.Instance.LoadingComplete();
			SingletonGameObjectBase<ChatManager>.Instance.Enter(SceneType.MyVillage);
			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(SoundBGM.UI_0001, 4f, true);
		};
		step13.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step13);
		Step step14 = new Step();
		step14.EnterAction = delegate
		{
			SingletonGameObjectBase<InterectionObjectSelecter>.Instance.Clear();
			// When not connected, it requests a channel URL. When connected but not joined, it
			// joins. The world chat URL is requested separately whenever world chat is not
			// connected.
			if (!SingletonGameObjectBase<ChannelNetClient>.Instance._IsConnected)
			{
				ProtocolManager.Instance.channelUrlProtocol.RequestChannelUrl(null);
			}
			else if (!SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel)
			{
				SingletonGameObjectBase<ChannelNetClient>.Instance.RequestJoinChannel();
			}
			if (!SingletonGameObjectBase<WorldChatNetClient>.Instance._IsConnected)
			{
				ProtocolManager.Instance.channelUrlProtocol.RequestWorldChatUrl(null);
			}
		};
		step14.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step14);
		// The redirect step is added only under this condition. Its Enter checks the code again,
		// so the map opens at most once before the code is reset to 0.
		if (SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType == SceneType.Field && _RedirectStageCode > 0)
		{
			Step step15 = new Step();
			step15.EnterAction = delegate
			{
				if (_RedirectStageCode > 0)
				{
					SingletonGameObjectBase<StageManager>.Instance.OpenWorldMap(_RedirectStageCode, null);
					_RedirectStageCode = 0;
				}
			};
			step15.UpdateAction = delegate
			{
			};
			_stepController.AddStep(step15);
		}
		// The default chat message is added only when arriving from character select.
		if (SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType == SceneType.CharacterSelect)
		{
			Step step16 = new Step();
			step16.EnterAction = delegate
			{
				SingletonGameObjectBase<ChatManager>.Instance.InsertDefaultMessage();
			};
			step16.UpdateAction = delegate
			{
			};
			_stepController.AddStep(step16);
		}
		_orderProcessController = new OrderProcessController(delegate
		{
			_orderProcessController = null;
		});
		Step step17 = new Step();
		step17.EnterAction = delegate
		{
		};
		step17.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step17);
		Step step18 = new Step();
		step18.EnterAction = delegate
		{
			// Resets the hero's death count on each village entry.
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroDeadCount = 0;
		};
		step18.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step18);
		Step step19 = new Step();
		step19.EnterAction = delegate
		{
			Step obj = step19;
			int num = obj._CompleteStep + 1;
			obj._CompleteStep = num;
			// Four requests, each counting one completion in its callback regardless of outcome.
			// The rune list snapshot is taken after the rune reply arrives.
			ProtocolManager.Instance.runeProtocol.RequestInformRunes(delegate
			{
				Step obj2 = step19;
				int num2 = obj2._CurrentStep + 1;
				obj2._CurrentStep = num2;
				SingletonBase<RuneManager>.Instance.CaptuerMyRuneList();
			});
			step19._CompleteStep++;
			ProtocolManager.Instance.modeProtocol.RequestInformModeTicket(ModeType.all, delegate
			{
				Step obj3 = step19;
				int num3 = obj3._CurrentStep + 1;
				obj3._CurrentStep = num3;
			});
			step19._CompleteStep++;
			ProtocolManager.Instance.postProtocol.RequestInforms(PostProtocol.ListType.Game, delegate
			{
				Step obj4 = step19;
				int num4 = obj4._CurrentStep + 1;
				obj4._CurrentStep = num4;
			});
			step19._CompleteStep++;
			ProtocolManager.Instance.skillProtocol.RequestInformSkills(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, delegate
			{
				Step obj5 = step19;
				int num5 = obj5._CurrentStep + 1;
				obj5._CurrentStep = num5;
			});
		};
		step19.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step19);
		Step step20 = new Step();
		step20.EnterAction = delegate
		{
		};
		step20.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step20);
		Step step21 = new Step();
		step21.EnterAction = delegate
		{
			// Last step. Alerts are initialised, then the village is switched to Active after all
			// earlier steps have run.
			SingletonGameObjectBase<AlertManager>.Instance.Initialize();
			SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(VillageModeState.Active);
		};
		step21.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step21);
		_stepController.StartStep();
	}

	public override void Leave()
	{
		// Channel requests are sent first, while the ChannelNetClient instance is still in use.
		// Then other characters and channel acts are cleared before their managers are released.
		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestAllDeny();
		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestLeaveChannel();
		SingletonGameObjectBase<CharacterManager>.Instance.DestroyOtherCharacters();
		SingletonGameObjectBase<ChannelActManager>.Instance.Clear();
		SingletonGameObjectBase<ChannelActManager>.ReleaseInstance();
		if (SingletonBase<CameraManager>.Instance._mainCamera != null)
		{
			SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(CameraModeState.None);
		}
		SingletonGameObjectBase<InputController>.Instance.DisableUIInterectionObject();
		SingletonBase<ShadowManager>.ReleaseInstance();
		SingletonGameObjectBase<VillageManager>.ReleaseInstance();
		SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
		SingletonGameObjectBase<PrefabPoolManager>.ReleaseInstance();
		SingletonGameObjectBase<UIControlManager>.Instance.Cleans();
		SingletonGameObjectBase<TooltipManager>.ReleaseInstance();
		SingletonGameObjectBase<EffectManager>.ReleaseInstance();
		SingletonGameObjectBase<ParticleManager>.ReleaseInstance();
		// UnloadUnusedAssets is called after the managers and UI above are released.
		SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();
		SingletonGameObjectBase<QuestManager>.Instance.ClearCurrentSceneCompleteQuest();
		SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(AssetBundleType.Common_B, true);
	}
}
