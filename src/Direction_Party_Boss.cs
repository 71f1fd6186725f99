/*
 * Plays an introduction for one given boss, stepped by this component's own Update rather than the
 * base coroutine. StartDirection(MonsterRootBase) stores the boss, resets the step and complete
 * flag, and enables stepping. The steps hide the HUD and input, free the camera, pan to the boss
 * and show the UI. They play a skill animation with the name, wait for it to end, then pan back
 * and hide the UI. Last, they restore the camera, stage state, HUD and input.
 */
using UnityEngine;
using Holoville.HOTween;

public class Direction_Party_Boss : Direction_StageBossBase
{
    private UIBossDirection _bossDirection;
    /// <summary>
    /// Gates Update: it is set by StartDirection and cleared by the final step.
    /// </summary>
    private bool _bStart = false;
    private MonsterRootBase _Boss;
    /// <summary>
    /// This overload is separate from the base parameterless StartDirection; calling it again
    /// restarts from step 0.
    /// </summary>
    public void StartDirection(MonsterRootBase tartgetBoss)
    {
        _Boss = tartgetBoss;
        _IsDirectionComplete = false;
        _step = 0;
        _bStart = true;
    }
    /// <summary>
    /// _bStart is cleared once the default case has run, so StepProccess stops running after
    /// completion.
    /// </summary>
    private  void Update()
    {
        if(_bStart)
        {
            StepProccess();
        }
    }
    protected override void StepProccess()
    {

        Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;

        switch (_step)
        {
            case 0:
                {
                    if(SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null)
                        SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController.SetStageState(Constants.StageState.Direction);
                    SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(false);
                    SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
                    ++_step;
                }
                break;
            case 1:
                {
                    // In party play the camera is freed at once. Solo play first waits for the
                    // player to leave ActorMoveToPosition, although this class never moves the
                    // player itself.
                    if (true == SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
                    {
                        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
                        ++_step;
                    }
                    else
                    {
                        if (player._StateMachine._CurrentKey != Constants.ObjectState.ActorMoveToPosition)
                        {
                            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
                            ++_step;
                        }
                    }
                }
                break;
            case 2:
                {
                    // The camera moves by boss minus player over 1.1 s; step 5 applies the
                    // opposite vector.
                    Vector3 diffDistance = _Boss.transform.position - player.transform.position;
                    HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.1f, new TweenParms().Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + diffDistance));

                    if(_bossDirection == null)
                    {
                        _bossDirection = UIBossDirection.Create();
                        _bossDirection.Show(null);
                    }
                    ++_step;
                }
                break;
            case 3:
                {
                    if(_bossDirection != null && _bossDirection.IsPlay == false)
                    {
                        // Skill animation index 1 plays once. The step advances only through the
                        // ShowName callback.
                        _Boss._AnimationController.Play(_Boss.GetSkillAnimationName(1), WrapMode.Once);
                        if(_bossDirection!= null) {
                            _bossDirection.ShowName(_Boss._ObjectCode, () => {
                                ++_step;
                            });
                        }
                    }
                }
                break;
            case 4:
                {
                    // Waits for the one-shot skill animation to end, then puts the boss back in a
                    // looping idle.
                    if(!_Boss._AnimationController._IsPlaying)
                    {
                        _Boss._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Loop);
                        ++_step;
                    }
                }
                break;
            case 5:
                {
                    // If neither the boss nor the player moved, this cancels step 2. For example,
                    // boss (6,0,8) and player at origin move the camera +(6,0,8) and then back by
                    // -(6,0,8).
                    Vector3 diffDistance = player.transform.position - _Boss.transform.position;
                    HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.1f, new TweenParms().Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + diffDistance));

                    if(_bossDirection!=null)
                    {
                        _bossDirection.Hide(null);
                    }
                    ++_step;
                }
                break;
            case 6:
                {
                    // The camera returns to field-follow mode only once _bossDirection reads null.
                    if (_bossDirection == null)
                    {
                        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
                        ++_step;
                    }
                }
                break;
            // Reached after step 6; restores stage state, HUD and input once, then stops the
            // per-frame stepping.
            default:
                {
                    if (SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null)
                        SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController.SetStageState(Constants.StageState.Play);
                    SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(true);
                    SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
                    _IsDirectionComplete = true;
                    _bStart = false;
                }
                break;
        }
    }
}
