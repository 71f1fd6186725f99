/*
 * Keeps an owner's stat values by type; a subclass fills them in Setup and combines them in
 * GetResultStatus. AddTimerStatus applies a bonus at once and records it, and Update subtracts
 * that bonus after its real-time end has passed. Refresh rebuilds the table and applies the timed
 * bonuses that are still running again.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ObjectStatusRenewal
{
    /// <summary>
    /// The end time uses Time.realtimeSinceStartup, so the duration runs regardless of
    /// Time.timeScale.
    /// </summary>
    protected struct TimerStatus
    {
        private ObjectStatusType _type;
        private float _value;
        private float _endTime;

        public TimerStatus(ObjectStatusType type, float val, float time)
        {
            _type = type;
            _value = val;
            _endTime = Time.realtimeSinceStartup + time;
        }

        public ObjectStatusType _Type
        {
            get { return _type; }
        }

        public float _Value
        {
            get { return _value; }
        }

        public bool IsEnd
        {
            get { return _endTime <= Time.realtimeSinceStartup; }
        }
    }

    protected ObjectBase st;

    protected Dictionary<ObjectStatusType, float> _status = new Dictionary<ObjectStatusType, float>();
    protected List<TimerStatus> _timerStatus = new List<TimerStatus>();

    public ObjectStatusRenewal(ObjectBase owner)
    {
        st = owner;
    }

    public virtual void Setup()
    { }

    /// <summary>
    /// The option table is set up before Setup rebuilds _status from scratch. Active timer entries
    /// are kept, and their added values are applied again after the rebuild, so on expiry they
    /// subtract only what they added.
    /// </summary>
    public void Refresh()
    {
        // 옵션표 처리
        SingletonBase<ItemManager>.Instance.SetupOption();

        _status.Clear();
        Setup();

        for (var i = 0; i < _timerStatus.Count; ++i)
            AddStatus(_timerStatus[i]._Type, _timerStatus[i]._Value);
    }

    public float GetStatus(ObjectStatusType type)
    {
        if (_status.ContainsKey(type) == false)
            return 0.0f;

        return _status[type];
    }

    /// <summary>
    /// Replaces any current value, including amounts added by running timers.
    /// </summary>
    public void SetStatus(ObjectStatusType type, float value)
    {
        // 값을 대입한다.
        if (_status.ContainsKey(type))
            _status[type] = value;
        else
            _status.Add(type, value);
    }

    /// <summary>
    /// A missing type starts from the given value, so a negative amount on an absent type is stored
    /// as that negative value.
    /// </summary>
    public void AddStatus(ObjectStatusType type, float value)
    {
        // 값을 더한다.
        if (_status.ContainsKey(type))
            _status[type] += value;
        else
            _status.Add(type, value);
    }

    public void AddTimerStatus(ObjectStatusType type, float val, float time)
    {
        var timerStat = new TimerStatus(type, val, time);

        // 현재 스탯을 변경 시켜준다.
        _timerStatus.Add(timerStat);
        AddStatus(type, val);
    }

    /// <summary>
    /// Expired entries are subtracted and removed; stepping i back after RemoveAt keeps the next
    /// entry from being skipped. Timers expire only when this method is called.
    /// </summary>
    public void Update()
    {
        for (var i = 0; i < _timerStatus.Count; ++i)
        {
            if (_timerStatus[i].IsEnd == false)
                continue;

            var value = _timerStatus[i];

            // 감소 시킨다.
            AddStatus(value._Type, -value._Value);

            // 제거.
            _timerStatus.RemoveAt(i);
            --i;
        }
    }

    // 결과를 뽑는 것 
    public abstract float GetResultStatus(ObjectResultStatus type);

    // 최종 값을 리턴 하는 부분 
    protected float GetResultValue(ObjectStatusType basicType, ObjectStatusType constType, ObjectStatusType perType)
    {
        var basic = GetStatus(basicType);
        var con = GetStatus(constType);
        var per = GetStatus(perType);

        // Here per is a fraction, not a percent: basic 100, per 0.2 and con 5 give 100 × 1.2 + 5 =
        // 125.
        return basic * (1 + per) + con;
    }

    protected float GetResultValue(ObjectStatusType basicType, ObjectStatusType perType)
    {
        var basic = GetStatus(basicType);
        var per = GetStatus(perType);

        return basic * (1 + per);
    }

    protected float GetResultValue(ObjectStatusType addType)
    {
        // Returns one minus the stored value, so 0.3 gives 0.7, and an absent type gives 1.
        return 1.0f - GetStatus(addType);
    }
}
