/*
 * Runs the stage-one boss introduction as a step machine keyed by the integer _step, advancing at
 * most one case per StepProccess call. The boss is the first entry of _bossObject, cast to
 * MonsterRootBase. Steps 0 and 1 suspend stage play, the HUD and input, and outside party play
 * they walk the player to PlayerWayPoint. Step 2 shows the UIBossDirection, and steps 3 and 4 wait
 * for the boss animation to settle, show the boss name, wait for the boss camera mode and hide the
 * UI. Steps 5 and 6 restore the camera, HUD, input and revive popup.
 */
using UnityEngine;

public class Direction_Stage001_Boss : Direction_StageBossBase
{
    /// <summary>
    /// Destination of the solo walk in step 0; party play does not use it.
    /// </summary>
    public WayPoint PlayerWayPoint;
    private UIBossDirection _bossDirection;
    private UIRevivePopup _revivePopup;
    /// <summary>
    /// Cached in step 4 from the main camera's current mode; it stays null while that mode is not a
    /// BossDirectionMainCameraMode.
    /// </summary>
    private BossDirectionMainCameraMode _bossDirectionMainCameraMode;

    protected override void StepProccess()
    {
        // The hero is looked up again on every call rather than cached.
        Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;//플레이어 가져오기.
        // The cast gives null when the first boss root is not a MonsterRootBase, and step 3 then
        // keeps waiting.
        MonsterRootBase monsterBase = _bossObject[0]._ObjectRoot as MonsterRootBase;

        // Same revive-popup handling as the prop cutscene: a popup in the Revive state is hidden
        // and kept, any other state is revived and dropped.
        if(_revivePopup == null)
        {
            // The popup is fetched on every call while none is held; a null result simply retries
            // on the next call.
            _revivePopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIRevivePopup.GetDefaultName()) as UIRevivePopup;

            if(_revivePopup != null)
            {
                UIRevivePopup.PopupState popupState =_revivePopup.GetState();

                switch(popupState)
                {
                    case UIRevivePopup.PopupState.Revive:
                        {
                            _revivePopup.IsVisible = false;
                        }
                        break;

                    default:
                        {
                            _revivePopup.OnClickRevive();

                            _revivePopup = null;
                        }
                        break;
                }
            }
        }

        switch (_step)
        {
            case 0:
                {
                	if (SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null)
                	{
                	    SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController.SetStageState(Constants.StageState.Direction);
                	}
                	
                	SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(false);
                	
                    // In party play the player keeps its position and no BGM is started here.
                    if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay) //파티플레이가 아니면.
                    {
                        player._TargetPosition = PlayerWayPoint.transform.position;
                        
                        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454101, 4, true);
                        //T.k.목표 지점까지 플레이어 걷게함.
                        player.ChangeState(Constants.ObjectState.ActorMoveToPosition, true, new object[] { 0.05f }); 
                    }
                	
                    //입력 막기
                    SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
                	// Runs once; step 1 then polls for the end of the walk.
                	_step++;
            	}
                break;
                
            //플레이어가 다 걸어갔는지 체크.
            case 1:
                {
                    //  if having a party, don't need to check the move complete anymore
                    if(!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
                    {
                        // Passes as soon as the player has left ActorMoveToPosition.
                        if(player._StateMachine._CurrentKey != Constants.ObjectState.ActorMoveToPosition)
                        {
                            // 보스가 나오고 MainCamera 모드를 없앤다.
                            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
                            _step++;
                        }
                    }
                    else
                    {
                        // 보스가 나오고 MainCamera 모드를 없앤다.
                        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
                        _step++;
                    }
                }
                break;

            //유아이가 나온다.
            case 2:
                {
                    if(_bossDirection == null)
                    {
                        // The UI is created for the boss root and shown with no completion
                        // callback, so step 3 polls IsPlay instead.
                        _bossDirection = UIBossDirection.Create(_bossObject[0]._ObjectRoot);
                        _bossDirection.Show(
                            null
                        );
                    }

                    _step++;
                }
                break;

            //유아이가 다 나오면 보스 연출.
            case 3:
                {
                    if(_bossDirection != null && !_bossDirection.IsPlay) //유아이가 준비가 모두 끝났다면.
                    {
                        if(monsterBase != null && monsterBase._AnimationController != null)
                        {
                            // The boss counts as settled when its current clip loops, or when it
                            // is a play-once clip that has stopped. A play-once clip that is still
                            // running keeps the machine in step 3 until a later call.
                            bool isCanWait = false;

                            //비정상 연출을 방지하고자.
                            if(monsterBase._AnimationController._CurClip.wrapMode == WrapMode.Loop)
                            {
                                isCanWait = true;
                            }

                            if(monsterBase._AnimationController._CurClip.wrapMode == WrapMode.Once && !monsterBase._AnimationController._IsPlaying)
                            {
                                isCanWait = true;
                            }

                            if(isCanWait)
                            {
                                // Solo play picks atk_idle_001 and falls back to idle_001 when the
                                // boss lacks that clip; party play lets an ObdeniaMonsterRootBase
                                // boss run its own direction.
                                if(!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay) //파티가 아닐 때 작동
                                {
                                    string aniName = EnumHelper.FastToString(Constants.ActorCommonAniName.atk_idle_001);

                                    if(monsterBase._AnimationController.IsHaveClip(aniName))
                                    {
                                        monsterBase._AnimationController.Play(aniName, WrapMode.Loop, false);
                                    }
                                    else
                                    {
                                        aniName = EnumHelper.FastToString(Constants.ActorCommonAniName.idle_001);

                                        monsterBase._AnimationController.Play(aniName, WrapMode.Loop, false);
                                    }
                                }
                                else //파티라면.
                                {
                                    ObdeniaMonsterRootBase obdeniaMonsterBase = monsterBase as ObdeniaMonsterRootBase;
                                    if(obdeniaMonsterBase != null)
                                    {
                                        obdeniaMonsterBase.StartBossDirection();
                                    }
                                }

                                // Only the ShowName callback, given the first boss's _ObejctCode,
                                // advances to step 4.
                                _bossDirection.ShowName(_bossObject[0]._ObejctCode,
                                    () =>
                                    {
                                        _step++;
                                    }
                                );
                            }
                        }
                    }
                }
                break;

            //연출 종료 체크.
            case 4:
                {
                    // While the field is null, the main camera's current mode is read again on
                    // each call.
                    if(_bossDirectionMainCameraMode == null)
                    {
                        CameraModeBase cameraModeBase = SingletonBase<CameraManager>.Instance._mainCamera.GetCurrentStateAsCameraModeBase();
                        _bossDirectionMainCameraMode = cameraModeBase as BossDirectionMainCameraMode;
                    }

                    //BossDirection 가져오기 실패하거나 연출 완료면.
                    if(_bossDirectionMainCameraMode != null && !_bossDirectionMainCameraMode._isPlaying
                        || _bossDirectionMainCameraMode == null)
                    {
                        // The outer test passes when no boss camera mode was found or when the
                        // found mode has stopped playing, because && binds before ||. This inner
                        // test also waits for the UI to be idle.
                        if(_bossDirection != null && !_bossDirection.IsPlay)
                        {
                            // The same settling rule as step 3 applies again, so the idle clip
                            // does not cut off a play-once animation that is still running.
                            bool isCanWait = false;

                            //비정상 연출을 방지하고자.
                            if(monsterBase._AnimationController._CurClip.wrapMode == WrapMode.Loop)
                            {
                                isCanWait = true;
                            }

                            if(monsterBase._AnimationController._CurClip.wrapMode == WrapMode.Once && !monsterBase._AnimationController._IsPlaying)
                            {
                                isCanWait = true;
                            }

                            //연출 종료.
                            if(isCanWait)
                            {
                                //보커 파티 중이라면.
                                if(SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
                                {
                                    // In party play an ObdeniaMonsterRootBase boss ends its own
                                    // direction, matching StartBossDirection in step 3.
                                    ObdeniaMonsterRootBase obdeniaMonsterBase = monsterBase as ObdeniaMonsterRootBase;
                                    if(obdeniaMonsterBase != null)
                                    {
                                        obdeniaMonsterBase.EndBossDirection();
                                    }
                                }

                                // In both solo and party play the boss is then set to a looping
                                // atk_idle_001, or to idle_001 when that clip is missing.
                                string aniName = EnumHelper.FastToString(Constants.ActorCommonAniName.atk_idle_001);

                                if(monsterBase._AnimationController.IsHaveClip(aniName))
                                {
                                    monsterBase._AnimationController.Play(aniName, WrapMode.Loop, false);
                                }
                                else
                                {
                                    aniName = EnumHelper.FastToString(Constants.ActorCommonAniName.idle_001);

                                    monsterBase._AnimationController.Play(aniName, WrapMode.Loop, false);
                                }

                                // The Hide callback is what moves the machine to step 5.
                                _bossDirection.Hide(
                                    () =>
                                    {
                                        _step++;
                                    }
                                );
                            }
                        }
                    }
                }
                break;

            //카메라 원래대로 에셋한테로 변경.
            case 5:
                {
                    // Polls until _bossDirection compares equal to null, then returns the camera
                    // to FieldFollowObject.
                    if(_bossDirection == null)
                    {
                        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
                        _step++;
                    }
                }
                break;

            //연출 끝.
            case 6:
                {
                	// Undoes step 0: the stage goes back to Play, the HUD turns on, the held popup
                	// is shown again and input reopens.
                	if (SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null)
                	{
                	    SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController.SetStageState(Constants.StageState.Play);
                	}
                	
                	SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(true);
                    
                    //부활 팝업 보여주고.
                    if(_revivePopup != null)
                    {
                        _revivePopup.IsVisible = true;
                        _revivePopup.Refresh();
                    }

                    //입력을 다시 연ㄷ어준다.
                    SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);

            		// Completion is flagged before the auto-play idle change, which still runs in
            		// this call.
            		_IsDirectionComplete = true;
                    
        			if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
        			{
        			    player.ChangeState(Constants.ObjectState.AutoPlayerIdle);
        			}
            	}
                break;
        }
    }
}
