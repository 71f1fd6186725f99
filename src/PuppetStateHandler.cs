/*
 * Keeps the latest movement snapshot (PuppetAct) for one DummyPlayer and turns it into per-frame
 * steps. Init must run first: it binds the owner and seeds the current and previous act from the
 * owner's transform with ActorIdle. Play stores each new act, stamps its time and passes its state
 * to the owner's ChangeState, except when a run follows a run under the same render type. The
 * puppet states call GetMovement and GetDirection every frame.
 */
using UnityEngine;

public class PuppetStateHandler
{
    /// <summary>
    /// Distance below which the owner counts as already standing at the act's position.
    /// </summary>
    public const float DistanseCheckValue = 0.001f;
    /// <summary>
    /// Render type recorded at the previous Play, used to decide whether a repeated run must be
    /// re-entered.
    /// </summary>
    DummyPlayer.RenderType _curRenderType;

    public PuppetStateHandler(){}

    public DummyPlayer _Owner { get; protected set; }
    public PuppetAct _CurAct { get; protected set; }
    public PuppetAct _PrevAct { get; protected set; }

    #region class
    public class PuppetAct
    {
        public Vector3 _position;
        public Vector3 _direction;
        public Constants.ObjectState _state;
        public float _changeStateTime;
    }
	#endregion

    #region Description
    public void Init(DummyPlayer owner)
    {
        _Owner = owner;
        PuppetAct act = new PuppetAct();
        act._changeStateTime = Time.realtimeSinceStartup;
        act._position = _Owner.transform.position;
        act._direction = _Owner.transform.forward;
        act._state = Constants.ObjectState.ActorIdle;
        // Both point to one instance, so the first Play reads ActorIdle as the previous state.
        _CurAct = _PrevAct = act;
    }

    public void Play(PuppetAct act)
    {
        _CurAct = act;
        _CurAct._changeStateTime = Time.realtimeSinceStartup;
        // The previous state is captured before _PrevAct is overwritten; after this line both
        // properties reference the incoming act.
        Constants.ObjectState prevState = _PrevAct._state;
        _PrevAct = _CurAct;

        DummyPlayer.RenderType prevRenderType = _curRenderType;
        _curRenderType = _Owner._CurrentRenderType;

        //최적화에 따른 애니메이션 재생 예외처리
        if (prevState == Constants.ObjectState.ActorRun && act._state == Constants.ObjectState.ActorRun && _curRenderType == prevRenderType)
        {
            // Run after run with an unchanged render type skips ChangeState, so the current run
            // state is not restarted and its Update simply follows the new act.
            return;
        }

        _Owner.ChangeState(_CurAct._state, true);
    }

    public void SetOwnerDirection(Vector3 direction)
    {
        _Owner.transform.forward = direction;
    }

    public Vector3 GetMovement(Vector3 direction)
    {
        //이미 위치값이 같다면 움직임의 값은 리턴하지 않는다.
        if ((_CurAct._position - _Owner.transform.position).magnitude <= DistanseCheckValue) { return new Vector3(0f, 0f, 0f); }

        Vector3 movementValue = new Vector3(0f, 0f, 0f);

        // A remaining distance shorter than one frame of travel is returned whole. For example,
        // with _RunSpeed 5 and deltaTime 0.02, a gap of 0.08 is used instead of a 0.1 step that
        // would overshoot.
        if ((_CurAct._position - _Owner.transform.position).magnitude < (_Owner._RunSpeed * Time.deltaTime))
        {
            movementValue = _CurAct._position - _Owner.transform.position;
        }
        else
        {
            movementValue = GameUtil.CorrectMoveDelta(direction * _Owner._RunSpeed * Time.deltaTime, 0.5f);
        }

        return movementValue;
    }

    public Vector3 GetDirection(Vector3 direction)
    {
        // Zeroing y keeps the facing horizontal before normalizing.
        direction.y = 0f;
        return direction.normalized;
    }
	#endregion
}
