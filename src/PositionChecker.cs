/*
 * Detects when a tracked position has stopped moving, driven by the caller once per frame.
 * StartCheck arms two timers, the second with twice the time. ManualUpdate compares the new
 * position with the previous call's and advances the tight-threshold or looser-threshold timer on
 * frames that moved little. When either timer runs out, _IsStay becomes true and updates stop
 * until StartCheck runs again.
 */
using UnityEngine;

/// <summary>
/// 위치체크.
/// </summary>
public class PositionChecker
{
    protected Vector3? _position;
    protected bool _isUpdate;

    public bool _IsStay { get; protected set; }

    public PositionChecker() { }

    /// <summary>
    /// Time accumulates across Update calls, so frames that skip Update pause the countdown rather
    /// than reset it.
    /// </summary>
    protected class TimeUpdater
    {
        protected float _elaspedTime = 0f;
        protected float _totalTime = 0f;
        protected bool _isUpdate = false;

        public bool _IsTimeUp { get; protected set; }

        protected void Reset()
        {
            _IsTimeUp = false;
            _elaspedTime = 0f;            
        }

        public void On(float totalTime)
        {
            Reset();
            _totalTime = totalTime;
            _isUpdate = true;
        }

        public void Off()
        {
            Reset();
            _isUpdate = false;
        }

        public void Update()
        {
            if(_isUpdate == false)
            {
                return;
            }

            // Uses the frame delta, so Update must run at most once per frame to count real time.
            _elaspedTime += Time.deltaTime;
            if(_elaspedTime >= _totalTime)
            {
                _IsTimeUp = true;
                _isUpdate = false;
            }
        }
    }

    protected PositionChecker.TimeUpdater[] _timeUpdaters;

    /// <summary>
    /// 정지상태 체크함.
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="maxTime"></param>
    public void StartCheck(Vector3 pos, float maxTime)
    {
        if(_timeUpdaters == null)
        {
            // Created on first use and reused by later StartCheck calls.
            _timeUpdaters = new PositionChecker.TimeUpdater[2];
            for(int index = 0; index < this._timeUpdaters.Length; ++index)
            {
                _timeUpdaters[index] = new PositionChecker.TimeUpdater();
            }
        }

        _timeUpdaters[0].On(maxTime);
        _timeUpdaters[1].On(maxTime * 2f);

        _position = pos;
        _isUpdate = true;

        _IsStay = false;
    }

    public void CleanCheck()
    {
        this.StopCheck();
        this._IsStay = false;
    }

    protected void StopCheck()
    {
        if(_timeUpdaters != null)
        {
            for(int index = 0; index < this._timeUpdaters.Length; ++index)
            {
                _timeUpdaters[index].Off();
            }
        }

        _position = null;
        _isUpdate = false;
    }

    /// <summary>
    /// 메니얼 업데이트.
    /// </summary>
    /// <param name="curPos"></param>
    public void ManualUpdate(Vector3 curPos)
    {
        if(_isUpdate == false)
        {
            return;
        }

        if(_position.HasValue == false)
        {
            return;
        }

        // A frame moving 0.001 advances only the second timer, which needs twice maxTime.
        if(Vector3.Distance(curPos, _position.Value) < 0.0005f)
        {
            _timeUpdaters[0].Update();
        }

        if(Vector3.Distance(curPos, _position.Value) < 0.0015f)
        {
            _timeUpdaters[1].Update();
        }

        for(int index = 0; index < this._timeUpdaters.Length; ++index)
        {
            if(_timeUpdaters[index]._IsTimeUp)
            {
                _IsStay = true;
                _isUpdate = false;
                break;
            }
        }

        // Stored every call, so each comparison is between consecutive frames, not against the
        // start.
        _position = curPos;
    }
}
