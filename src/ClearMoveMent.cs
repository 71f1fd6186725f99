/*
 * Applies a stat-change buff whose applied amount shrinks by a fixed step on each tick. Apply
 * picks constant or percent stats, sets the time mode and applies the full value. SetTick then
 * removes the current amount and reapplies it lowered by one step.
 */
using UnityEngine;

public class ClearMoveMent : StatChangeBuff {

    public ClearMoveMent(BuffEvent buffEvent, ObjectBase receiver, Constants.ObjectStatType firstStatType, Constants.ObjectStatType secondStatType = Constants.ObjectStatType.None)
        : base(buffEvent, receiver, firstStatType, secondStatType) { }

    public ClearMoveMent(BuffEvent buffEvent, ObjectBase receiver, ObjectStatusType firstStatType, ObjectStatusType secondStatType = ObjectStatusType.None)
        : base(buffEvent, receiver, firstStatType, secondStatType) {}

    public override void Apply()
    {
        if (IsDie() == true) return;

        switch (_BuffVauleType) {
            case BuffValueType.None:
            case BuffValueType.Constant:
                _TargetStatValueType = Constants.ObjectStatValueType.Constant;
                break;

            case BuffValueType.Percent:
                _TargetStatValueType = Constants.ObjectStatValueType.Percent;
                break;
        }

        SignSet();

        _tickTime = _BuffTickTime;

        if (_BuffTickTime > 0.0f) {
            _timeType = TimeType.Tick;
        }

        // -10 marks an untimed buff, and because this check runs after the tick check it overrides
        // Tick.
        if (_BuffTotalTime == -10f) {
            _timeType = TimeType.NonTime;
        }

        _totalDeltaValue = _BuffValue;
        // The step spreads the value evenly over the duration, e.g. tick 1, value 30, total 10
        // gives 3 per tick.
        _tickValue = (_BuffTickTime * _BuffValue) / _BuffTotalTime;

        ApplyStat();
    }

    /// <summary>
    /// Left empty, so no sign is applied to the value.
    /// </summary>
    protected override void SignSet()
    {
        
    }

    protected override void SetTick()
    {
        // The current amount must be removed before the total changes, or the old and new amounts
        // would stack.
        UnapplyStat();

        _totalDeltaValue -= _tickValue;

        ApplyStat();
    }
}
