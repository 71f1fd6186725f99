/*
 * Plays a boss introduction as a step machine over the _bossObject array. Each call runs the
 * current step: it hides the HUD and blocks input, and walks the local player to PlayerWayPoint
 * when playing solo. It then pans the camera to each boss in turn, showing the boss UI and name.
 * Finally it pans back, and restores the camera, HUD, input and the player's force group. State
 * that spans calls lives in _step, _bossStep and _directionningForceGroup. A revive popup that is
 * already open is dealt with at the top of every call.
 */
using UnityEngine;
using Holoville.HOTween;

public class Direction_BossDefault : Direction_StageBossBase {

    private UIBossDirection _bossDirection;
    /// <summary>
    /// Index into _bossObject of the boss being introduced; step 4 advances it until it reaches the
    /// last entry.
    /// </summary>
    private int _bossStep = 0;

    private UIRevivePopup _revivePopup;
    /// <summary>
    /// The popup name is looked up on the first call and reused afterwards.
    /// </summary>
    private string _revivePopupName = string.Empty;

    public WayPoint PlayerWayPoint;

    /// <summary>
    /// The player's force group is saved in step 0 and restored in step 8; the player is set to
    /// None in between.
    /// </summary>
    private Constants.ForceGroupType _directionningForceGroup;

    protected override void StepProccess() {
        if (string.IsNullOrEmpty(_revivePopupName)) {
            _revivePopupName = UIRevivePopup.GetDefaultName();
        }

        Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
        // This is read on every call, so once step 4 advances _bossStep it refers to the next
        // boss.
        MonsterRootBase monsterRoot = _bossObject[_bossStep]._ObjectRoot as MonsterRootBase;

        // A revive popup open during the intro is hidden if it is in the Revive state, otherwise
        // resolved as declined, and shown again in step 8.
        if (!_revivePopup && SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(_revivePopupName)) {
            _revivePopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(_revivePopupName) as UIRevivePopup;
            if (_revivePopup != null) {
                switch (_revivePopup.GetState()) {
                    case UIRevivePopup.PopupState.Revive: {
                            _revivePopup.IsVisible = false;
                        }
                        break;
                    default: {
                            _revivePopup.OnClickRevive(false);
                            _revivePopup = null;
                        }
                        break;
                }
            }
        }

        switch (_step) {
            case 0: {
                    if(SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null)
                        SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController.SetStageState(Constants.StageState.Direction);
                    // The group is saved before it is changed to None, so step 8 can put the
                    // original back.
                    _directionningForceGroup = player._ForceGroup;
                    player.ChangeForceGroup(Constants.ForceGroupType.None);
                    SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(false);

                    //로컬 하나일때만 움직임
                    if (false == SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay && false == SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty) {
                        player._TargetPosition = PlayerWayPoint.transform.position;
                        player.ChangeState(Constants.ObjectState.ActorMoveToPosition, true, 0.05f);
                    }
                    SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
                    ++_step;
                }
                break;
            case 1: {
                    // Waits until the player has left ActorMoveToPosition before starting the
                    // music and freeing the camera from its follow mode.
                    if (player._StateMachine._CurrentKey != Constants.ObjectState.ActorMoveToPosition) {
                        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454101/*보스전 배경음악*/, 4, true);
                        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
                        ++_step;
                    }
                }
                break;
            case 2: {
                    Vector3 diffDistance;
                    // The first boss is panned to from the player and later bosses from the
                    // previous boss. Adding the offset to the camera's position moves the camera
                    // by the same vector. For example, player (0,0,0) and boss (10,0,5) move the
                    // camera by (10,0,5) over 1.5 s.
                    if (_bossStep == 0) {
                        diffDistance = _bossObject[_bossStep].transform.position - player.transform.position;
                    }
                    else {
                        diffDistance = _bossObject[_bossStep].transform.position - _bossObject[_bossStep - 1].transform.position;
                    }
                    HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.5f, new TweenParms().Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + diffDistance));

                    // The UI is created only for the first boss and reused for later ones. Its
                    // show callback, in party or fake party play, moves the hero and party members
                    // past the next zone block trigger.
                    if (_bossDirection == null) {
                        _bossDirection = UIBossDirection.Create();
                        {
                            _bossDirection.Show(() => {
                                if (SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true || SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party) {

                                    ZoneBlockTrigger blockTrigger = SingletonGameObjectBase<FieldPlayManager>.Instance.GetCurrentZoneController().GetNextBlockTrigger();
                                    if (blockTrigger != null) {
                                        //캐릭터 위치 체크
                                        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null &&
                                            monsterRoot != null) {
                                            blockTrigger.MovePositionPassOverTrigger(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, monsterRoot.transform.position);
                                        }

                                        {
                                            if (SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true) {
                                                blockTrigger.MovePositionPassOverTrigger(SingletonGameObjectBase<FieldPlayManager>.Instance._FakePartyHero._ActorRoot);
                                            }
                                            else {
                                                //퍼핏 위치체크
                                                foreach (var tempPuppet in SingletonGameObjectBase<PartyNetManager>.Instance._Puppets) {
                                                    blockTrigger.MovePositionPassOverTrigger(tempPuppet.Value._ActorRoot);
                                                }
                                            }
                                        }
                                    }
                                }
                            });
                        }
                    }
                    // The step advances at once, without waiting for the camera tween to finish.
                    ++_step;
                }
                break;
            case 3: {
                    // This step waits for the UI to stop playing; _step advances only in
                    // ShowName's completion callback.
                    if (_bossDirection != null && _bossDirection.IsPlay == false) {
                        monsterRoot.PreDirection();
                        _bossDirection.ShowName(monsterRoot._ObjectCode, () => {
                            ++_step;
                        });
                    }
                }
                break;
            case 4: {
                    monsterRoot.Direction();
                    ++_step;

                    //마지막 보스인지 체크함.
                    if (_bossStep < _bossObject.Length - 1) {
                        ++_bossStep;
                        _step = 2;
                    }
                }
                break;
            case 5: {
                    // The pans from step 2 add up to last boss minus player, so player minus last
                    // boss returns the camera by the same total offset.
                    Vector3 diffDistance = player.transform.position - monsterRoot.transform.position;
                    HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.5f, new TweenParms().Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + diffDistance));

                    ++_step;
                }
                break;
            case 6: {
                    // The step advances only through the Hide completion callback.
                    _bossDirection.Hide(() => {
                        ++_step;
                    });
                }
                break;
            case 7: {
                    // Waits for _bossDirection to read null before putting the camera back into
                    // field-follow mode.
                    if (_bossDirection == null) {
                        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
                        ++_step;
                    }
                }
                break;
            case 8: {
                    if (SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null)
                        SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController.SetStageState(Constants.StageState.Play);

                    SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(true);

                    // A popup hidden at the start of the intro is shown again and refreshed here.
                    if (_revivePopup != null) {
                        _revivePopup.IsVisible = true;
                        _revivePopup.Refresh();
                    }
                    SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
                    // Setting the complete flag ends the per-frame loop in DirectionBase.
                    _IsDirectionComplete = true;

                    if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto) {
                        player.ChangeState(Constants.ObjectState.AutoPlayerIdle, true);
                    }
                    player.ChangeForceGroup(_directionningForceGroup);
                }
                break;
        }
    }
}
