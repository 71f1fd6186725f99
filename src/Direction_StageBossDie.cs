/*
 * Plays a boss-death sequence for a spawned stage object. It waits until the object has finished
 * being created, switches it to the inherited ChangeState value and pans the camera to it. It then
 * destroys the object, pans back to the player, and restores the camera mode and input. Steps 2
 * and 5 do nothing, so _step rises past them only through CamDirectionComplete when a HOTween pan
 * finishes.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Direction_StageBossDie : Direction_ChangeStageObjectState
{
    /// <summary>
    /// Delay in seconds before the pan to the boss starts.
    /// </summary>
    public float _delayTimeStart;
    /// <summary>
    /// Delay in seconds before the pan back to the player starts.
    /// </summary>
    public float _delayTimeEnd;

    public GameObject _bossObj;

    protected override void DirectionProccess()
    {
        if (_spawnObject == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        StageObjectBase stageObjectBase = _spawnObject._ObjectRoot as StageObjectBase;

        if (stageObjectBase == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        //끝까지 완료하지 않았으면.
        if (!stageObjectBase._IsCompleteCreate)
        {
            return;
        }

        Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;

        switch (_step)
        {
            //상태 변경.
            case 0:
                stageObjectBase.ChangeState(ChangeState);
                _step++;
                break;

            //카메라 연출 시작.
            case 1:
               SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
                SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);

                // Adding the boss-minus-player difference moves the camera by the same amount and
                // keeps its offset: with the player at (0,0,0) and the boss at (4,0,6), the camera
                // shifts by (4,0,6).
                Vector3 movePos = stageObjectBase.transform.position - player.transform.position;

                HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 0.5f, new TweenParms().Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + movePos)
                                        .Delay(_delayTimeStart).OnComplete(new TweenDelegate.TweenCallback(CamDirectionComplete)));

                // _step becomes 2 at once, and CamDirectionComplete raises it to 3 when the 0.5
                // second tween ends after _delayTimeStart.
                _step++;
                break;

            //카메라 연출 시작 끝 체크.
            case 2:
                break;

            //오브젝트 피격.
            case 3:
                stageObjectBase.ChangeState(Constants.ObjectState.StageObjectDestroy);                
                _step++;
                break;

            //연출 종료.
            case 4:
                    // Reuses the movePos declared in case 1, since all switch sections share one
                    // scope; it now points from the boss back to the player.
                    movePos = player.transform.position - stageObjectBase.transform.position;

                    HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 0.5f, new TweenParms().Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + movePos)
                                            .Delay(_delayTimeEnd).OnComplete(new TweenDelegate.TweenCallback(CamDirectionComplete)));

                    _step++;
                break;

            //연출 종료 체크.
            case 5:
                //wait
                break;

            //연출 종료.
            case 6:
                SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
                SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
                _step++;
                break;

            //종료.
            default:
                // Any step past 6 ends the direction.
                _IsDirectionComplete = true;
                break;
        }
    }

    /// <summary>
    /// Both pans share this callback, and each completion raises _step by one: from 2 to 3, and
    /// from 5 to 6.
    /// </summary>
    private void CamDirectionComplete()
    {
        _step++;
    }
}
