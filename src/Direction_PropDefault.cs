/*
 * Plays a scripted introduction of one or more props as a step machine: each DirectionProccess
 * call runs StepProccess, which dispatches on _step, and a step advances at once, after polling a
 * condition, or from a UIBossDirection callback. Enter fetches the hero into _player and resets
 * _step, so it must run before the first processing call. The sequence suspends stage play, the
 * HUD and input, and walks the player to PlayerWayPoint in solo play. It then pans the camera to
 * each entry of _ProbObject in order and shows its name. Finally it pans back, hides the UI, and
 * restores the camera, HUD, input, revive popup and force group.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class Direction_PropDefault : Direction_ZoneBase
{
    /// <summary>
    /// Props are visited in array order, starting from index 0.
    /// </summary>
    public SpawnObject[] _ProbObject;
    public WayPoint PlayerWayPoint;//플레이어가 시작지점에서 이동할 지점

    private UIBossDirection _bossDirection; //보스 암전 유아이 - 비주얼 연출 물체 전용 컴포넌트
    private UIRevivePopup _revivePopup;
    private Player _player;
    private Constants.ForceGroupType _directionningForceGroup;//연출이 시작하기전 저장해둘 포스 그룹.
    /// <summary>
    /// Camera displacement for the pan being started; it is recomputed for every pan.
    /// </summary>
    private Vector3 _movePos = Vector3.zero;
    /// <summary>
    /// Index into _ProbObject of the prop currently framed; it only grows, from 0 up to Length-1.
    /// </summary>
    private int _ProbCount = 0;

    private string _revivePopupName = UIRevivePopup.GetDefaultName();

    /// <summary>
    /// Steps in their normal running order; DIRECTION_START loops back to CAMERA_MOVETO_TARGET
    /// while props remain, and MAX is never assigned as a step here.
    /// </summary>
    private enum eDirectionStep
    {
        MOVE_POINT = 0,
        CHECK_MOVE_COMPLETE,
        CAMERA_MOVETO_TARGET,
        SHOW_NAME,
        DIRECTION_START,
        CAMERA_MOVETO_PLAYER,
        HIDE_DIRECTION_UI,
        CAMERA_RESET,
        DIRECTION_COMPLETE,
        
        MAX,
    };

    protected override void Enter()
    {
        base.Enter();

        // Paired with the reset in Leave, so the boss-direction flag is raised while this cutscene
        // is active.
        SingletonGameObjectBase<FieldPlayManager>.Instance.SetBossDirection(true);

        _player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;//플레이어 가져오기.

        // Every entry restarts the machine at its first step.
        _step = (int)eDirectionStep.MOVE_POINT;
    }

    protected override void Leave()
    {
        base.Leave();

        SingletonGameObjectBase<FieldPlayManager>.Instance.SetBossDirection(false);
    }

    protected override void DirectionProccess()
    {
        // A null or empty prop list finishes the cutscene at once, before anything is suspended.
        if (_ProbObject == null || _ProbObject.Length == 0)
        {
            _IsDirectionComplete = true;
            return;
        }

        StepProccess();
    }

    private void StepProccess()
    {
        // This check runs on every call until a popup is captured, so a revive popup that appears
        // partway through the cutscene is still handled.
        if(_revivePopup == null && SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(_revivePopupName))
        {
            RevivePopupSet();
        }

        // Only one step runs per call, and a step set during this call runs on the next one.
        switch((eDirectionStep)_step)
        {
            //플레이어 포인트 이동.
            case eDirectionStep.MOVE_POINT:
                {
                    PlayerMoveToWayPoint();
                }
                break;

            //플레이어가 다 걸어 갔는지 체크.
            case eDirectionStep.CHECK_MOVE_COMPLETE:
                {
                    PlayerMoveCheck();
                }
                break;

            //카메라가 오브젝트에게로 이동.
            case eDirectionStep.CAMERA_MOVETO_TARGET:
                {
                    CameraMoveToTarget();
                }
                break;

            //이펙트 아래에 이름띄우기.
            case eDirectionStep.SHOW_NAME:
                {
                    PropShowName();
                }
                break;

            //오브젝트 연출 시작.
            case eDirectionStep.DIRECTION_START:
                {                    
                    PropDirection();
                }
                break;

            //카메라가 플레이어에게로 이동.
            case eDirectionStep.CAMERA_MOVETO_PLAYER:
                {
                    CameraMoveToPlayer();
                }
                break;

            //유아이 숨기기.
            case eDirectionStep.HIDE_DIRECTION_UI:
                {
                    HideDirectionUI();
                }
                break;

            //카메라 원래대로 돌리기.
            case eDirectionStep.CAMERA_RESET:
                {
                    CameraReset();
                }
                break;

            //연출 종료.
            case eDirectionStep.DIRECTION_COMPLETE:
                {
                    DirectionComplete();
                }
                break;
        }        
    }

    private void ChangeStep(int step)
    {
        _step = step;
    }

    /// <summary>
    /// Called once per prop after its name has been shown. Example with three props: _ProbCount
    /// goes 0→1 and then 1→2, each time sending the machine back to CAMERA_MOVETO_TARGET. At 2,
    /// which equals Length-1, it moves on to CAMERA_MOVETO_PLAYER. With a single prop it goes
    /// straight to the return pan.
    /// </summary>
    private void CheckNextCameraStep()
    {
        if (_ProbCount < _ProbObject.Length-1)
        {
            _ProbCount++;
            ChangeStep((int)eDirectionStep.CAMERA_MOVETO_TARGET);
        }
        else
        {
            ChangeStep((int)eDirectionStep.CAMERA_MOVETO_PLAYER);
        }
    }

    //피격시 부활창을 강제로 종료하는 로직.
    private void RevivePopupSet()
    {
        // A popup in the Revive state is only hidden and kept so DirectionComplete can show it
        // again; any other state is revived at once and dropped, so it is not re-shown.
        _revivePopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(_revivePopupName) as UIRevivePopup;

        if (_revivePopup != null)
        {
            UIRevivePopup.PopupState popupState = _revivePopup.GetState();
            switch (popupState)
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

    //플레이어 포인트 이동.
    private void PlayerMoveToWayPoint()
    {
        // Puts the stage into its Direction state, or skips this when no stage controller exists;
        // DirectionComplete mirrors this with Play.
        if (SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null)
        {
            SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController.SetStageState(Constants.StageState.Direction);
        }

        //플레이어 포스 그룹 저장.

        _directionningForceGroup = _player._ForceGroup;
        // Removes the player from its force group for the cutscene; DirectionComplete hands back
        // the saved value.
        _player.ChangeForceGroup(Constants.ForceGroupType.None);

        SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(false);

        // In real or fake party play the player is not walked. The step still moves on to
        // CHECK_MOVE_COMPLETE, which passes as soon as the player is not in ActorMoveToPosition.
        if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay
            && !SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty) //파티플레이가 아니면.
        {
            _player._TargetPosition = PlayerWayPoint.transform.position;

            //T.k.목표 지점까지 플레이어 걷게함.
            _player.ChangeState(Constants.ObjectState.ActorMoveToPosition, true, new object[] { 0.05f });                
        }

        //입력 막기
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);

        // This step runs only once; the next step polls the walk.
        ChangeStep((int)eDirectionStep.CHECK_MOVE_COMPLETE);
    }

    //플레이어의 이동 완료 체크.
    private void PlayerMoveCheck()
    {
        // Polled on each call, this passes once the state machine has left ActorMoveToPosition,
        // whatever state it enters.
        if (_player._StateMachine._CurrentKey != Constants.ObjectState.ActorMoveToPosition)
        {
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454101, 4, true);

            // 보스가 나오고 MainCamera 모드를 없앤다.
            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
            ChangeStep((int)eDirectionStep.CAMERA_MOVETO_TARGET);
        }
    }

    //카메라 이펙트쪽으로 이동.
    private void CameraMoveToTarget()
    {
        // The first pan measures from the player to prop 0, and later pans from the previous prop
        // to the current one. The difference is added to the camera's current position, so the
        // camera keeps its framing offset. For example, with the player at (0,0,0) and prop 0 at
        // (10,0,5), the camera shifts by (10,0,5).
        if (_ProbCount == 0)
        {
            _movePos = _ProbObject[_ProbCount].transform.position - _player.transform.position;
        }
        else
        {
            _movePos = _ProbObject[_ProbCount].transform.position - _ProbObject[_ProbCount-1].transform.position;
        }

        // The tween starts and the step moves on without waiting for the 1.5 second pan; SHOW_NAME
        // then waits on the UI instead.
        HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.5f, new TweenParms().Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + _movePos));

        // The direction UI is created and shown only for the first prop, and later props reuse it.
        if (_bossDirection == null)
        {
            _bossDirection = UIBossDirection.Create();
            _bossDirection.Show(
                () =>
                {
                    // In party or fake-party play, the Show callback moves the hero past the next
                    // zone block trigger to the current prop's position. It also moves the fake
                    // party hero, or every network puppet, past the same trigger.
                    if(SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty 
                    || SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party) //파티.
                    {
                        ZoneBlockTrigger zoneBlockTrigger = SingletonGameObjectBase<FieldPlayManager>.Instance.GetCurrentZoneController().GetNextBlockTrigger();
                        if(zoneBlockTrigger != null)
                        {
                            zoneBlockTrigger.MovePositionPassOverTrigger(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, 
                                _ProbObject[_ProbCount]._ObjectRoot.transform.position);

                            if (SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty)
                            {
                                zoneBlockTrigger.MovePositionPassOverTrigger(SingletonGameObjectBase<FieldPlayManager>.Instance._FakePartyHero._ActorRoot);
                            }
                            else
                            {
                                Dictionary<int, P2PPuppet>.Enumerator iter = SingletonGameObjectBase<PartyNetManager>.Instance._Puppets.GetEnumerator();

                                while(iter.MoveNext())
                                {
                                    zoneBlockTrigger.MovePositionPassOverTrigger(iter.Current.Value._ActorRoot);
                                }
                            }
                        }
                    }
                }
            );
        }

        ChangeStep((int)eDirectionStep.SHOW_NAME);
    }

    private void PropShowName()
    {
        // Waits until the UI is no longer playing, then shows this prop's name by its object code;
        // only the callback advances to DIRECTION_START.
        if (_bossDirection != null && !_bossDirection.IsPlay)
        {
            _bossDirection.ShowPropName(_ProbObject[_ProbCount]._ObjectRoot._ObjectCode,
                () =>
                {
                    ChangeStep((int)eDirectionStep.DIRECTION_START);
                }
            );
        }
    }

    //오브젝트 연출 시작.
    private void PropDirection()
    {
        // No prop animation runs in this step; it only chooses the next pan.
        CheckNextCameraStep();
    }

    //카메라 원래대로 돌리기.
    private void CameraMoveToPlayer()
    {
        // The return pan measures from the last prop's object root back to the player, so the
        // camera moves by that distance.
        _movePos = _player.transform.position - _ProbObject[_ProbCount]._ObjectRoot.transform.position;

        HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.5f, new TweenParms().Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + _movePos));

        ChangeStep((int)eDirectionStep.HIDE_DIRECTION_UI);
    }

    //유아이 숨기기.
    private void HideDirectionUI()
    {
        // This step stays current until the Hide callback sets CAMERA_RESET.
        _bossDirection.Hide(
            () =>
            {
                ChangeStep((int)eDirectionStep.CAMERA_RESET);
            }
        );
    }

    //카메라 원래대로 돌리기.
    private void CameraReset()
    {
        // Polls until _bossDirection compares equal to null, then hands the camera back to
        // FieldFollowObject.
        if (_bossDirection == null)
        {
            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
            ChangeStep((int)eDirectionStep.DIRECTION_COMPLETE);
        }
    }

    //연출 종료.
    private void DirectionComplete()
    {
        if (SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null)
        {
            SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController.SetStageState(Constants.StageState.Play);
        }

        SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(true);

        // Only a popup captured in the Revive state is still held at this point; it is shown again
        // and refreshed.
        if (_revivePopup != null)
        {
            _revivePopup.IsVisible = true;
            _revivePopup.Refresh();
        }

        //입력을 다시 연ㄷ어준다.
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);

        // Completion is flagged before the auto-play idle change and the force-group restore,
        // which still run in this same call.
        _IsDirectionComplete = true;

        if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
        {
            _player.ChangeState(Constants.ObjectState.AutoPlayerIdle);
        }

        //포스 그룹 원복.
        _player.ChangeForceGroup(_directionningForceGroup);
    }
}
