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

    private object Read(string column)
    {
        OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        object value = table.HasData(_Code, column) ? table.GetData(_Code, column) : null;
        return value is System.DBNull ? null : value;
    }

    private float ReadFloat(string column)
    {
        object value = Read(column);
        return value == null ? 0f : System.Convert.ToSingle(value);
    }

    private int ReadInt(string column)
    {
        object value = Read(column);
        return value == null ? 0 : System.Convert.ToInt32(value);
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
        get { return ReadInt("grade"); }
    }

    public bool OptionChangeAble
    {
        get { return ReadInt("option_change_able") != 0; }
    }

    public int GetBuffValueType
    {
        get { return ReadInt("buff_value_type"); }
    }

    public float GetBuffValue
    {
        get { return ReadFloat("buff_value"); }
    }

    public float GetBuffValue2
    {
        get { return ReadFloat("buff_value2"); }
    }

    public float GetBuffValue3
    {
        get { return ReadFloat("buff_value3"); }
    }
}
