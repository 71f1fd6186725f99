/*
 * Moves a DummyPlayer owned by a PuppetStateHandler toward the position and facing held in the
 * handler's current act. Each frame the idle and run states ask the handler's GetMovement for a
 * step, pass it to the owner's nav agent, and turn the owner along the flattened direction from
 * GetDirection. A zero step means the owner has already arrived, so it is turned to the act's
 * stored direction instead. All playback goes through PlayAnim.
 */
using UnityEngine;

public class PuppetPlayerStateBase : State<object>
{
    #region Member Variable
    /// <summary>
    /// Every state reads _Owner and _CurAct through this handler; it is set only in the
    /// constructor.
    /// </summary>
    protected PuppetStateHandler _handler;
    #endregion

    #region Description
    public PuppetPlayerStateBase(PuppetStateHandler handler)
    {
        // Assigned only when the handler is non-null and its owner is a player; otherwise _handler
        // stays null.
        if (handler != null && handler._Owner.IsPlayer())
        {
            _handler = handler;
        }
    }

    /// <summary>
    /// Returns false without playing when the owner renders as Dummy, has no animation controller
    /// or Animation component, or lacks the resolved clip. Anything it plays loops.
    /// </summary>
    protected bool PlayAnim(string animName)
    {
        // 출력 대상이 의상일 때
        if (_handler._Owner._CurrentRenderType == DummyPlayer.RenderType.Dummy ||
            _handler._Owner._AnimationController == null || _handler._Owner._HeroPartsContoller._MeshObject.animation == null)
        {
            return false;
        }

        // Maps the short name to the controller's full clip name, then confirms the Animation
        // component holds that clip before playing it.
        string fullName = _handler._Owner._AnimationController.GetClipFullName(animName);
        if (_handler._Owner._HeroPartsContoller._MeshObject.animation.GetClip(fullName) == null)
        {
            return false;
        }

        _handler._Owner._AnimationController.PlayByFullName(fullName, 1.0f, WrapMode.Loop);
        return true;
    }
	#endregion
}

public class PuppetPlayerIdleState : PuppetPlayerStateBase
{
    #region Member Variable
    /// <summary>
    /// Latches true once the owner reaches _CurAct._position, which stops further movement in
    /// Update.
    /// </summary>
    bool _isSamePosition;
    #endregion

    #region c&d
    public PuppetPlayerIdleState(PuppetStateHandler handler)
        : base(handler)
    { }
    #endregion

    #region Derived Method
    public override void Enter()
    {
        base.Enter();

        // Enter chooses between standing and walking in. A zero step means the owner is within
        // DistanseCheckValue of the target, so idle plays and the act's direction is applied.
        // Otherwise run plays until Update arrives.
        Vector3 direction = (_handler._CurAct._position - _handler._Owner.transform.position).normalized;
        Vector3 movementValue = _handler.GetMovement(direction);

        if (movementValue == new Vector3(0f, 0f, 0f))
        {
            _isSamePosition = true;
            PlayAnim(Constants.ActorCommonAniName.idle_001.ToString());
            _handler._Owner.transform.forward = _handler._CurAct._direction;
        }
        else
        {
            _isSamePosition = false;
            PlayAnim(Constants.ActorCommonAniName.run_001.ToString());
        }
    }

    public override void Update()
    {
        base.Update();
        // After arrival Update does nothing until the state is entered again, so later position
        // changes in _CurAct are not followed here.
        if (!_isSamePosition)
        {
            Vector3 direction = (_handler._CurAct._position - _handler._Owner.transform.position).normalized;
            Vector3 movementValue = _handler.GetMovement(direction);

            if (movementValue == new Vector3(0f, 0f, 0f))
            {
                PlayAnim(Constants.ActorCommonAniName.idle_001.ToString());
                _handler._Owner.transform.forward = _handler._CurAct._direction;
                _isSamePosition = true;
            }
            else
            {
                _handler._Owner._NavAgentController.Move(movementValue);

                // GetDirection drops the vertical part; a purely vertical offset becomes zero, and
                // that case leaves the facing as it is.
                direction = _handler.GetDirection(direction);
                if (direction != Vector3.zero)
                {
                    _handler._Owner.transform.forward = direction;
                }
            }
        }
    }
	#endregion
}

public class PuppetPlayerRunState : PuppetPlayerStateBase
{
    #region c&d
    public PuppetPlayerRunState(PuppetStateHandler handler)
        : base(handler)
    { }
    #endregion

    #region Description
    /// <summary>
    /// Plays "run_002" through PlayAnim, so it also loops and is skipped under the same conditions.
    /// </summary>
    public void SetDash()
    {
        PlayAnim("run_002");
    }
    #endregion

    #region Derived Method
    public override void Enter()
    {
        base.Enter();

        PlayAnim(Constants.ActorCommonAniName.run_001.ToString());
    }

    public override void Update()
    {
        base.Update();

        // No arrival latch here, so a new act position set by Play is followed on the very next
        // frame.
        Vector3 direction = (_handler._CurAct._position - _handler._Owner.transform.position).normalized;
        Vector3 movementValue = _handler.GetMovement(direction);

        //움직일 만한 값이 나오지 않는다면 방향값만 옮겨준다.
        if (movementValue == new Vector3(0f, 0f, 0f))
        {
            _handler._Owner.transform.forward = _handler._CurAct._direction;
        }
        else
        {
            _handler._Owner._NavAgentController.Move(movementValue);
            _handler._Owner.transform.forward = _handler.GetDirection(direction);
        }
    }

    public override void Leave()
    {
        base.Leave();
    }
	#endregion
}
