/*
 * Stores an object's stats, each split into a base value, a flat bonus and a percent bonus, and
 * combines them into final values. ObjectStatusInfo keeps a snapshot of its values from
 * construction, and Reset restores it. ObjectStatus.ManualUpdate resets every stat once per
 * 10-second cycle, so changes made with SetStatus last only until that cycle ends. GetResultStatus
 * adds the flat bonus and a percentage of the base, optionally including buff amounts.
 */
using UnityEngine;
using System.Collections.Generic;

// 능력치 정보 1개를 나타냄 
public class ObjectStatusInfo
{
    /// <summary>
    /// Snapshot taken in the constructor; Reset copies these values back over the public fields.
    /// </summary>
    protected float _cleanOriStat;
    protected float _cleanAddedConstantStat;
    protected float _cleanAddedPercentStat;

    public float _OriStat;
    public float _AddedConstantStat;
    public float _AddedPercentStat;

    public ObjectStatusInfo(float oriStat = 0.0f)
    {
        _cleanOriStat = _OriStat = oriStat;
        _cleanAddedConstantStat = _AddedConstantStat = 0.0f;
        _cleanAddedPercentStat = _AddedPercentStat = 0.0f;
    }

    /// <summary>
    /// Copies rhs's current values, not its snapshot, and uses them as both the live values and the
    /// new snapshot.
    /// </summary>
    public ObjectStatusInfo(ObjectStatusInfo rhs)
    {
        _cleanOriStat = _OriStat = rhs._OriStat;
        _cleanAddedConstantStat = _AddedConstantStat = rhs._AddedConstantStat;
        _cleanAddedPercentStat = _AddedPercentStat = rhs._AddedPercentStat;
    }

    public void Reset()
    {
        _OriStat = _cleanOriStat;
        _AddedConstantStat = _cleanAddedConstantStat;
        _AddedPercentStat = _cleanAddedPercentStat;
    }
}

// 해당 오브젝트의 status를 담고 있는 객체
public class ObjectStatus
{
    protected ObjectBase _owner;
    protected Dictionary<Constants.ObjectStatType, ObjectStatusInfo> _statusBag = new Dictionary<Constants.ObjectStatType, ObjectStatusInfo>();
    protected float _cycleTime = 10.0f;
    protected float _progressTime;

    public ObjectStatus(ObjectBase owner)
    {
        _owner = owner;
        _progressTime = _cycleTime;
    }

    // 초기 설정
    public void AddStatusInfo(Constants.ObjectStatType key, ObjectStatusInfo statusInfo)
    {
        // A key that is already present keeps its first info, and later ones are ignored.
        if (_statusBag.ContainsKey(key) == true)
            return;

        _statusBag.Add(key, statusInfo);
    }

    /// <summary>
    /// Unknown keys are ignored. With add false the chosen part is replaced, and with add true the
    /// value is added to it; for example, a percent of 10 with value 5 becomes 5 or 15.
    /// </summary>
    public void SetStatus(Constants.ObjectStatType key, float value, Constants.ObjectStatValueType valueType, bool add = false)
    {
        if (_statusBag.ContainsKey(key) == false)
            return;

        switch (valueType)
        {
            case Constants.ObjectStatValueType.Original:
                _statusBag[key]._OriStat = (add == true ? _statusBag[key]._OriStat : 0) + value;
                break;

            case Constants.ObjectStatValueType.Constant:
                _statusBag[key]._AddedConstantStat = (add == true ? _statusBag[key]._AddedConstantStat : 0) + value;
                break;

            case Constants.ObjectStatValueType.Percent:
                _statusBag[key]._AddedPercentStat = (add == true ? _statusBag[key]._AddedPercentStat : 0) + value;
                break;
        }
    }

    /// <summary>
    /// Reads one part of a stat, and unknown keys give 0. Buff amounts are added only for Constant
    /// or Percent, and only when otherStatType includes the Buff bit, which the default None does
    /// not.
    /// </summary>
    public float GetStatus(Constants.ObjectStatType statType, Constants.ObjectStatValueType statValueType = Constants.ObjectStatValueType.Original, OtherStatType otherStatType = OtherStatType.None)
    {
        if (_statusBag.ContainsKey(statType) == false)
            return 0f;

        var result = 0f;

        switch (statValueType)
        {
            case Constants.ObjectStatValueType.Original:
                result = GetOriStat(statType);
                break;

            case Constants.ObjectStatValueType.Constant:
                result = _statusBag[statType]._AddedConstantStat;
                break;

            case Constants.ObjectStatValueType.Percent:
                result = _statusBag[statType]._AddedPercentStat;
                break;
        }

        // 추가 상태 체크 하기 
        if ((otherStatType & OtherStatType.Buff) != 0)
        {
            switch (statValueType)
            {
                case Constants.ObjectStatValueType.Constant:
                case Constants.ObjectStatValueType.Percent:
                    result += Buff.GetChangeStat(_owner, statType, statValueType);
                    break;
            }
        }

        return result;
    }

    // 최종 결과
    public float GetResultStatus(Constants.ObjectStatType key, OtherStatType otherStatType = OtherStatType.All)
    {
        if (_statusBag.ContainsKey(key) == false)
            return 0.0f;

        // Uses GetOriStat, which subclasses can override, as the base; the default
        // OtherStatType.All makes buffs count.
        return GetResultStatus(key, GetOriStat(key), otherStatType);
    }

    // 최종 결과2
    public virtual float GetResultStatus(Constants.ObjectStatType key, float oriStat, OtherStatType otherStatType = OtherStatType.All)
    {
        if (_statusBag.ContainsKey(key) == false)
            return 0.0f;

        // Percent is in whole percent: base 100, flat 20 and percent 10 give 100 + 20 + 100 × 0.1
        // = 130. The percent applies only to oriStat, not to the flat bonus.
        var constStat = GetStatus(key, Constants.ObjectStatValueType.Constant, otherStatType);
        var percentStat = oriStat * (GetStatus(key, Constants.ObjectStatValueType.Percent, otherStatType) * 0.01f);
        var result = oriStat + constStat + percentStat;
        return result;
    }

    // 사이클별로 리셋 하기
    public void ManualUpdate(float deltaTime)
    {
        // 먼저 시간 업데이트
        if (_progressTime > 0.0f)
            _progressTime -= deltaTime;

        // Fires once the countdown reaches zero, drops any overshoot and returns every stat to its
        // snapshot; with 0.016-second frames that is about 625 frames per cycle.
        if (_progressTime <= 0.0f)
        {
            _progressTime = _cycleTime;

            foreach (var value in _statusBag.Values)
                value.Reset();
        }
    }

    #region protected function
    protected virtual float GetOriStat(Constants.ObjectStatType statType)
    {
        return _statusBag[statType]._OriStat;
    }
    #endregion

    #region inner class
    public enum OtherStatType
    {
        None = 0,
        Buff = 1 << 0,
        /// <summary>
        /// Has the Buff bit set, so GetResultStatus's default includes buffs.
        /// </summary>
        All = 0xFFFFFFF
    }
    #endregion
};

// Monster status
public class MonsterStatus : ObjectStatus
{
    /// <summary>
    /// Adds nothing to ObjectStatus; the cycle reset and the result formula are inherited
    /// unchanged.
    /// </summary>
    public MonsterStatus(ObjectBase owner) :
    base(owner)
    {

    }
}

// Stage object status
public class StageObjectStatus : ObjectStatus
{
    public StageObjectStatus(ObjectBase owner) :
        base(owner)
    {

    }
}

// Pet status
public class PetStatus : ObjectStatus
{
    public PetStatus(ObjectBase owner) :
        base(owner)
    {

    }
}
