/*
 * Turns this object each LateUpdate toward the main camera, either facing it or, in reverse mode,
 * facing away. In actor mode it faces the camera and then adds a limited yaw that depends on where
 * the camera sits around an owner transform. Setup waits until Camera.main exists, and the frame
 * that finishes setup does no rotation. With ExecuteInEditMode, it also runs in the editor when
 * _IsEditUpdate is set.
 */
using UnityEngine;

[ExecuteInEditMode]
[System.Serializable]
public class SelfBillBoard : MonoBehaviour
{
    public bool _IsEditUpdate = false;            // 에디터에서 체크할것인가. 편의상.. 3D 뷰에서 빌보드 확인용...
    public bool _FixedY = false;                  // y 값은 고정한다. 카메라 회전에 의한 라운드 궤도 회전을 x,z 이동만 해준다. 즉, y 회전은 고정 한다는 뜻.
    public bool _TraceActor = false;              // 카메라 추적이 아닌 액터 추적형.
    public bool _IsReverse = false;                 // 카메라 추적일 경우, 뒤집어 바라볼 것인가? (역 빌보드)
    public float _ChangeRightAngle = 0f;          // 오른쪽 회전편차값.
    public float _ChangeLeftAngle = 0f;           // 왼쪽 회전편차값.

    protected Transform _mainTransform;
    protected Transform _myTransform;
    public Transform _OwnerTransform;

    private bool _isInit = false;

    /// <summary>
    /// look at 위치..
    /// </summary>
    private Vector3 GetLookPos()
    {
        // Without a cached camera transform, the look point is the world origin.
        if (_mainTransform != null)
        {
            Vector3 retVal = _mainTransform.position;

            if (_FixedY)    //y 값은 고정한다. 카메라 회전에 의한 라운드 궤도 회전을 x,z 이동만 해준다. 즉, y 회전은 고정 한다는 뜻.
                retVal = new Vector3(retVal.x, _myTransform.position.y, retVal.z);

            return retVal;
        }
        return new Vector3(0, 0, 0);
    }

    private void Init()
    {
        if (Camera.main != null && Camera.main.transform != null)
        {
            this._myTransform = transform;
            this._mainTransform = Camera.main.transform;

            // Both limits are clamped to 0 to 89 degrees, within the 0 to 90 range that the
            // folding in UpdateTraceActor produces.
            _ChangeRightAngle = Mathf.Clamp(_ChangeRightAngle, 0f, 89f);
            _ChangeLeftAngle = Mathf.Clamp(_ChangeLeftAngle, 0f, 89f);

            this._isInit = true;
        }
    }

    /// <summary>
    /// 업데이트...
    /// </summary>
    private void LateUpdate()
    {
        if (Application.isPlaying || this._IsEditUpdate)
        {
            // 초기화 했냐..
            if (!this._isInit)
            {
                Init();
                return;
            }

            if (_TraceActor) UpdateTraceActor();
            else UpdateTraceCamera();
        }
    }

    /// <summary>
    /// 액터 추적형 실행하기..
    /// </summary>
    private void UpdateTraceActor()
    {
        // The object faces the camera before the owner check, so a missing owner still leaves the
        // plain billboard rotation.
        _myTransform.LookAt(this.GetLookPos());

        if (_OwnerTransform == null)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogError("!! ERROR!!  _OwnerTransform == null!!");
            }
            return;
        }

        // The camera position is flattened to the owner's height, so the angle is a pure yaw
        // around the owner.
        Vector3 cameraPosition = new Vector3(_mainTransform.position.x, _OwnerTransform.position.y, _mainTransform.position.z);

        Vector3 targetDir = (cameraPosition - _OwnerTransform.position).normalized;
        // SelfContAngle returns 0 to 360 degrees, splitting the camera's side into the 0-180
        // branch limited by _ChangeRightAngle and the 180-360 branch limited by _ChangeLeftAngle.
        float angle = SelfContAngle(targetDir, _OwnerTransform.forward);
        angle = Mathf.Round(angle);
        if (angle >= 0 && angle < 180)
        {
            // A zero limit skips the extra turn and leaves only the LookAt result.
            if (_ChangeRightAngle == 0) return;
            float dir = 1f;
            // Angles past 90 fold back and reverse direction. For example, 120 becomes 60 with dir
            // -1, and a right limit of 30 gives a turn of -30.
            if (angle > 90f && angle < 180f)
            {
                angle = 180 - angle;
                dir = -dir;
            }
            if (angle > _ChangeRightAngle) angle = _ChangeRightAngle;
            angle = dir * angle;
        }
        else if (angle >= 180 && angle < 360)
        {
            if (_ChangeLeftAngle == 0) return;
            float dir = 1f;
            // The left half is shifted down by 180 first: 200 becomes 20, and with a left limit of
            // 30 the turn is +20.
            angle -= 180;
            if (angle >= 90f && angle < 180f)
            {
                angle = 180 - angle;
                dir = -dir;
            }
            if (angle > _ChangeLeftAngle) angle = _ChangeLeftAngle;
            angle = dir * angle;
        }
        _myTransform.Rotate(0, angle, 0);
    }

    /// <summary>
    /// 카메라 추적형 실행...
    /// </summary>
    private void UpdateTraceCamera()
    {
        if (Camera.main != null)
        {
            if (this._IsReverse)
            {
                // Reverse mode points forward away from the camera instead of toward it.
                this._myTransform.forward = (this._myTransform.position - Camera.main.transform.position).normalized;
            }
            else
            {
                this._myTransform.LookAt(Camera.main.transform.position);
            }
        }
    }

    void OnDrawGizmos()
    {
        if (Application.isPlaying || this._IsEditUpdate)
        {
            Gizmos.color = Color.magenta;
            // Draws the facing direction as a one-unit magenta line.
            Gizmos.DrawLine(this.transform.position, this.transform.position + this.transform.forward * 100f * 0.01f);
        }
    }

    public float SelfContAngle(Vector3 fwd, Vector3 targetDir)
    {
        var angle = Vector3.Angle(fwd, targetDir);

        if (SelfAngleDir(fwd, targetDir, Vector3.up) == -1)
        {
            // A negative side maps the unsigned 0-180 angle onto 180-360, so 45 becomes 315, and
            // values within 0.0001 of 360 wrap to just below 0.
            angle = 360f - angle;
            if (angle > 359.9999f)
                angle -= 360f;
            return angle;
        }

        return angle;
    }

    public int SelfAngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        // The sign of the cross product along up gives the side: 1, -1, or 0 when the vectors are
        // parallel.
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0f)
        {
            return 1;
        }
        else if (dir < 0.0f)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
}
