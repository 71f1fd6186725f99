/*
 * Runs one movement or rotation command at a time for an actor, driven by the owner's nav
 * controller. Each public command calls Clean, stores its mode and parameters, and sets _isMoving.
 * Update is then called each frame and runs the matching protected step. A step that finishes
 * calls Clean and sends MoveEvent Complete to the owner through OnMessage. The chase and
 * rotate-to-object steps send Cancel instead when their target object is null.
 */
using System;     // for [System.Nullable]
using UnityEngine;
using ObjectMove;

[Serializable]
public class ActorSelfMove : ObjectMove.ISelfMove
{
    /// <summary>
    /// Read-only view of _isMoving. It turns false when a command completes, is cancelled or
    /// stopped, or when Update finds the nav controller disabled.
    /// </summary>
    public bool _IsMoving {get{return _isMoving;}}

    /// <summary>
    /// Actor whose nav controller, transform, status and message handler every command and step
    /// uses; it is set once by the constructor.
    /// </summary>
    protected Actor _owner = null;


    public MoveType _moveType = MoveType.None;

    public float _acceleration = 0;

    public Vector3 _moveDir = new Vector3(0, 0, 0);                 // 방향성 이동 또는 회전 시..
    public float? _speedValue = null;                               // 속도 또는 회전속도.. [System.Nullable]로 null 체크가능.
    public Vector3 _targetPos = new Vector3(0, 0, 0);               // 이동 또는 회전 시 목표좌표계..
    public bool _isLookAt = true;                                   // 이동 시 룩엣 할건가?

    public float _lifeTime = 0;
    public float _currentLifeTime = 0;

    public ObjectBase _targetObject = null;                         // 이동 또는 회전 시 목표 오브젝트..

    /// <summary>
    /// Holds a distance for the position and chase modes and an angle in degrees for the rotate
    /// modes. When chasing an Actor, it already includes that actor's radius.
    /// </summary>
    public float _completeValue = 0;                                // 완료 조건..

    /// <summary>
    /// _checkTime is the chase path refresh interval in seconds, and _checkElapsedTime accumulates
    /// Time.deltaTime toward it; only the MoveToTargetObject mode reads them.
    /// </summary>
    protected float _checkTime = 0;
    protected float _checkElapsedTime = 0;

    protected bool _isMoving = false;                               // 이동 중이다..

    public ActorSelfMove( Actor owner )
    {
        this._owner = owner;
    }

    /// <summary>
    /// 멤버 변수 초기화..
    /// </summary>
    protected void Clean()
    {
        // Every command calls this first, so starting a new move replaces the current one without
        // any Complete or Cancel event.
        _moveType = MoveType.None;

        _moveDir = new Vector3(0, 0, 0);
        _speedValue = null;
        _lifeTime = 0f;
        _currentLifeTime = 0;

        _targetObject = null;
        _completeValue = 0f;
        _targetPos = new Vector3(0, 0, 0);
        _isLookAt = true;

        // Agent speed is zeroed only on an enabled controller; ResetPath below then drops the
        // agent's current destination.
        if (this._owner._NavAgentController != null && this._owner._NavAgentController.enabled == true)
            this._owner._NavAgentController.speed = 0f;
        _isMoving = false;

        _checkTime = 0f;
        _checkElapsedTime = 0f;

        _owner._NavAgentController.ResetPath();
    }

    /// <summary>
    /// 지정한 방향으로 걸어간다...
    /// </summary>
    public void MoveToDirectionConstVel(Vector3 moveDir, float? speed = null)
    {
        Clean();

        _moveType = MoveType.MoveToDirectionConstVel;
        _moveDir = moveDir;

        // Without a speed, the value stays null from Clean, so GetSpeed falls back to the owner's
        // _MoveSpeed.
        if (speed != null)
            _speedValue = (float)speed;
        _acceleration = 0;
        _lifeTime = 0;

        // This mode has no completion test, so it keeps moving until Stop or another command calls
        // Clean.
        _isMoving = true;

    }


    /// <summary>
    /// 지정한 위치로 걸어간다..
    /// </summary>
    /// <param name="targetPos">Target position.</param>
    /// <param name="completeDistance">Complete distance.</param>
    /// <param name="speed">Speed.</param>
    public void MoveToTargetPositionConstVel(Vector3 targetPos, float completeDistance, float? speed = null)
    {
        Clean();

        _moveType = MoveType.MoveToPostionConstVel;

        if (speed != null) _speedValue = (float)speed;

        _completeValue = completeDistance;
        _targetPos = targetPos;

        _isMoving = true;
    }


    /// <summary>
    /// 지정한 대상을 추격이동..
    /// </summary>
    /// <param name="targetObject">Target object.</param>
    /// <param name="speed">Speed.</param>
    public void MoveToTargetObject(ObjectBase targetObject, float completeDistance, float? speed = null)
    {
        Clean();

        _moveType = MoveType.MoveToTargetObject;

        if (speed != null) _speedValue = (float)speed;

        _targetObject = targetObject;
        _owner._NavAgentController.SetDestination(targetObject.transform.position);

        Actor ac = _targetObject as Actor;
        if (ac != null)
        {
            // Adds the target actor's radius so the distance is measured to its edge. A radius of
            // 0.5 with completeDistance 1 gives 1.5, used both as the agent's stoppingDistance and
            // in the completion test.
            _completeValue = ac._Radius + completeDistance;
        }
        else
        {
            _completeValue = completeDistance;
        }
        
        
        _owner._NavAgentController.stoppingDistance = _completeValue;

        MonsterRootBase m = _owner as MonsterRootBase;
        if(m != null)
        {
            // Non-monster owners keep _checkTime 0 from Clean, so the chase step refreshes the
            // path every frame.
            _checkTime = m._ChasePathResetCycle;
        }
        _isMoving = true;
    }

    /// <summary>
    /// 지정한 위치로 이동시킨다..
    /// </summary>
    /// <param name="targetPos">Target position.</param>
    public void MoveToTargetPosition(Vector3 targetPos, float completeDistance, float? speed = null, bool isLookAt = true)
    {
        Clean();

        _moveType = MoveType.MoveToTargetPosition;
        _owner._NavAgentController.SetDestination(targetPos);
        _isLookAt = isLookAt;

        if (speed != null) _speedValue = (float)speed;

        _completeValue = completeDistance;
        // Stopping distance sits just under the completion value so an agent at rest passes the
        // remainingDistance check. For example, completeDistance 2 gives 1.999, and any value at
        // or below 0.002 is raised to 0.001.
        _owner._NavAgentController.stoppingDistance = Mathf.Max(0.001f, _completeValue - 0.001f);

        _isMoving = true;
    }

    /// <summary>
    /// 지정한 위치로 회전시킨다..
    /// </summary>
    /// <param name="targetPos">Target position.</param>
    public void RotateToTargetPosition(Vector3 targetPos, float angularSpeed, float completeAngle)
    {
        Clean();

        _moveType = MoveType.RotateToTargetPosition;
        // The target position is stored in _moveDir, and the step treats it as a direction,
        // measuring its angle against the owner's forward vector.
        _moveDir = targetPos;
        _speedValue = angularSpeed;

        _completeValue = completeAngle;

        _isMoving = true;
    }

    /// <summary>
    /// 지정한 대상으로 회전시킨다..
    /// </summary>
    /// <param name="targetObject">Target object.</param>
    public void RotateToTargetObject(ObjectBase targetObject, float angularSpeed, float completeAngle)
    {
        Clean();

        _moveType = MoveType.RotateToTargetObject;

        _targetObject = targetObject;
        _completeValue = completeAngle;
        _speedValue = angularSpeed;

        _isMoving = true;
    }

    /// <summary>
    /// 업데이트('돌긴 돌지만 프레임에 종속됨.)
    /// </summary>
    public void Update()
    {
        if (!this._isMoving)
            return;

        // A disabled nav controller ends the move without sending any MoveEvent.
        if(!this._owner._NavAgentController.enabled)
        {
            this._isMoving = false;
            return;
        }

        switch (this._moveType)
        {
            case MoveType.MoveToTargetObject:
                this.MoveToTargetObject();
                break;

            case MoveType.MoveToTargetPosition:
                this.MoveToTargetPosition();
                break;

            case MoveType.RotateToTargetPosition:
                this.RotateToTargetPosition();
                break;

            case MoveType.RotateToTargetObject:
                this.RotateToTargetObject();
                break;

            case MoveType.MoveToDirectionConstVel:
                this.MoveToDirectionConstVel();
                break;

            case MoveType.MoveToPostionConstVel:
                this.MoveToPostionConstVel();
                break;
        }
    }

    /// <summary>
    /// 지정한 방향으로 걸어간다...
    /// </summary>
    protected void MoveToDirectionConstVel()
    {
        // Move applies the offset directly each frame, and scaling by deltaTime makes the speed
        // per second.
        _owner._NavAgentController.Move( _moveDir * this.GetSpeed() * Time.deltaTime);
    }

    /// <summary>
    /// 지정한 위치로 걸어간다..
    /// </summary>
    protected void MoveToPostionConstVel()
    {
        Vector3 dir = (_targetPos - _owner.transform.position).normalized;

        if (_owner._NavAgentController != null)
        {
            _owner._NavAgentController.Move(dir * this.GetSpeed() * Time.deltaTime);
        }

        bool isComplete = false;

        // Completion uses the straight-line distance from the owner's position after this frame's
        // move.
        if (Vector3.Distance(_owner.transform.position, _targetPos) <= _completeValue)
        {
            isComplete = true;
        }


        if (isComplete)
        {
            _isMoving = false;

            this.Clean();

            // The event is sent after Clean, so a handler that starts a new command in response is
            // not wiped by the reset.
            _owner.OnMessage(_owner, new MoveEvent(MoveEventType.Complete));
        }
    }


    /// <summary>
    /// 지정한 대상을 추격이동..
    /// </summary>
    protected void MoveToTargetObject()
    {
        if (_targetObject != null)
        {
            // Speed is reapplied every frame because Clean set the agent speed to 0, and GetSpeed
            // is re-evaluated each time.
            _owner._NavAgentController.speed = this.GetSpeed();

            _checkElapsedTime += Time.deltaTime;
            if(_checkElapsedTime >= _checkTime)
            {
                // The look target keeps the owner's own height, so the actor only yaws. The turn
                // and the path refresh happen together once per _checkTime seconds.
                _owner.transform.LookAt(new Vector3(_targetObject.transform.position.x, _owner.transform.position.y, _targetObject.transform.position.z));

                _checkElapsedTime = 0;
                _owner._NavAgentController.UpdatePath(_targetObject.transform.position);
            }

            // remainingDistance is measured along the agent's path, unlike the straight-line test
            // in MoveToPostionConstVel.
            if (_owner._NavAgentController.remainingDistance <= _completeValue)
            {
                _isMoving = false;

                this.Clean();

                _owner.OnMessage(_owner, new MoveEvent(MoveEventType.Complete));
            }
        }
        else
        {
            _isMoving = false;

            this.Clean();

            _owner.OnMessage(_owner, new MoveEvent(MoveEventType.Cancel));
        }
    }

    /// <summary>
    /// 지정한 위치로 이동시킨다..
    /// </summary>
    protected void MoveToTargetPosition()
    {
        if (_isLookAt)
        {
            // LookAt uses the full destination point, height included, unlike the flattened target
            // in the chase step.
            _owner.transform.LookAt(_owner._NavAgentController._Agent.destination);
        }

        _owner._NavAgentController.speed = this.GetSpeed();

        if (_owner._NavAgentController.remainingDistance <= _completeValue)
        {
            _isMoving = false;

            this.Clean();

            _owner.OnMessage(_owner, new MoveEvent(MoveEventType.Complete));
        }
    }

    /// <summary>
    /// 지정한 위치로 회전시킨다..
    /// </summary>
    protected void RotateToTargetPosition()
    {
        //_moveDir : 로테이션하고자 하는 방향
        float angle = Vector3.Angle(_moveDir, _owner.transform.forward);
        
        if (angle <= _completeValue)
        {
            _isMoving = false;

            this.Clean();

            _owner.OnMessage(_owner, new MoveEvent(MoveEventType.Complete));
        }
        else
        {
            // Turns by a positive yaw of _speedValue degrees per second until the angle falls
            // within _completeValue. RotateToTargetPosition always sets _speedValue, so .Value has
            // a value here.
            _owner.transform.Rotate(0, _speedValue.Value * Time.deltaTime, 0);
        }
    }

    /// <summary>
    /// 지정한 대상으로 회전시킨다..
    /// </summary>
    protected void RotateToTargetObject()
    {
        if (_targetObject != null)
        {
            Vector3 dirVector = (_targetObject.transform.position - _owner.transform.position);
            // Zeroing y keeps the measured angle in the horizontal plane, matching the yaw-only
            // rotation below.
            dirVector.y = 0;

            float angle = Vector3.Angle(dirVector, _owner.transform.forward);

            if (angle <= _completeValue)
            {
                _isMoving = false;

                this.Clean();

                _owner.OnMessage(_owner, new MoveEvent(MoveEventType.Complete));
            }
            else
            {
                /*
                왜그런지 간헐적으로 보스 몬스터가 빙적빙적거림.. nav agent를 사용하는 몹 중 ai 가 없거나 동적 장애물 등에서 이런 증상을 목격함.
                이는 Vector3.Angle 함수의 반환값이 180을 넘지 않는 절대값 이라는 점과 연관다있어 보임. 화면 클리핑된 제쪽 방향으로 회전을 체크하려면
                signed 각도가 필요한데.아래 처럼 보완함.
                    - targetVector 와 fwd를 외적하고 return값의 y 성분을 +(왼쪽 회전) - (오른쪽 회전) 으로 체크해 signed.
                */
                float regularSpeed = _speedValue.Value * Time.deltaTime;
                // Clamping to the remaining angle keeps one frame from turning past the target.
                // For example, 90 degrees per second at deltaTime 0.1 gives 9, which is cut to 3
                // when only 3 degrees remain.
                regularSpeed = Mathf.Min(angle, regularSpeed);

                Vector3 angleCheckVector3 = Vector3.Cross(dirVector.normalized, _owner.transform.forward);
                if (!(angleCheckVector3.y < 0.0f))
                {
                    regularSpeed *= -1.0f;
                }

                _owner.transform.Rotate(0, regularSpeed, 0);
            }
        }
        else
        {
            _isMoving = false;

            this.Clean();

            _owner.OnMessage(_owner, new MoveEvent(MoveEventType.Cancel));
        }
    }

    public void Stop()
    {
        // Stop only resets state through Clean and sends no MoveEvent.
        Clean();
    }

    /// <summary>
    /// 이동속도를 계산한다..( _speedValue가 null이면 _owner 속도로 )
    /// </summary>
    /// <returns>The speed.</returns>
    private float GetSpeed()
    {
        // An explicit speed goes through _Status.GetResultStatus as a RunSpeed value before use; a
        // null speed returns the owner's _MoveSpeed as is.
        if (_speedValue != null)
            return _owner._Status.GetResultStatus(Constants.ObjectStatType.RunSpeed, (float)_speedValue, ObjectStatus.OtherStatType.All);

        return _owner._MoveSpeed;
    }  

}
