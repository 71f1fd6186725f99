using System.Collections.Generic;

/// <summary>
/// One equipment option row of the data table: its name text, grade, whether the option change
/// may replace it, and the buff value it gives (buff_value + (buff_value2 x correction) ^
/// buff_value3, as a whole value or as a percent).
/// </summary>
public class EquipItemOption
{
    /// <summary>
    /// How the option's value reads: a whole value or a percent.
    /// </summary>
    public enum BuffValueType
    {
        Value = 1,
        Percent = 2,
    }

    public enum eBUFF_VALUE_TYPE
    {
        VALUE = (int)BuffValueType.Value,
        PERCENT = (int)BuffValueType.Percent,
    }

    private static Dictionary<int, EquipItemOption> _optionDatas = new Dictionary<int, EquipItemOption>();

    public int _Code { get; private set; }

    public EquipItemOption(int optionCode)
    {
        _Code = optionCode;
    }

    /// <summary>
    /// The option of the code, made once and kept.
    /// </summary>
    public static EquipItemOption GetOptionData(int optionCode)
    {
        EquipItemOption option;
        if (!_optionDatas.TryGetValue(optionCode, out option))
        {
            option = new EquipItemOption(optionCode);
            _optionDatas.Add(optionCode, option);
        }
        return option;
    }

    /// <summary>
    /// The option's text, with a place for the value.
    /// </summary>
    public string GetName
    {
        get { return LocalizationUtil.FindName(_Code); }
    }

    public int Grade
    {
        get { return GameUtil.ReadInt(_Code, "grade"); }
    }

    public bool OptionChangeAble
    {
        get { return GameUtil.ReadInt(_Code, "option_change_able") != 0; }
    }

    public int GetBuffValueType
    {
        get { return GameUtil.ReadInt(_Code, "buff_value_type"); }
    }

    public float GetBuffValue
    {
        get { return GameUtil.ReadFloat(_Code, "buff_value"); }
    }

    public float GetBuffValue2
    {
        get { return GameUtil.ReadFloat(_Code, "buff_value2"); }
    }

    public float GetBuffValue3
    {
        get { return GameUtil.ReadFloat(_Code, "buff_value3"); }
    }
}
