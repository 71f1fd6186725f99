/*
 * Buff that sets the sign of its per-tick value from its buff code.
 */
using UnityEngine;
using System.Globalization;

public class ReverseStatChangeBuff : StatChangeBuff {

    public ReverseStatChangeBuff(BuffEvent buffEvent, ObjectBase receiver, Constants.ObjectStatType firstStatType, Constants.ObjectStatType secondStatType = Constants.ObjectStatType.None)
        : base(buffEvent, receiver, firstStatType, secondStatType) { }

    public ReverseStatChangeBuff(BuffEvent buffEvent, ObjectBase receiver, ObjectStatusType firstStatType, ObjectStatusType secondStatType = ObjectStatusType.None)
        : base(buffEvent, receiver, firstStatType, secondStatType) {}

    protected override void SignSet()
    {
        // Takes the ten-thousands digit of the code, e.g. 23456 becomes "2.3456" and then 2.
        int it = int.Parse((_BuffCode * 0.0001f).ToString("0.0000", CultureInfo.InvariantCulture).Split('.')[0]) % 10;
        // Only digit 2 keeps the value positive, and every other digit negates it.
        if (it == 2) {
            _tickValue = _BuffValue;
        }
        else {
            _tickValue = -_BuffValue;
        }
    }
}
