using System;

/// <summary>
/// Text by number from the data table. A text row holds the columns "name", "ment" and "subtitle"
/// (with the locale suffix of GameInfo.GetLocalKey); other rows point at their text rows through
/// "name_code", "ment_code" and "description_code". Numbers set by the designers sit in the
/// "value" column.
/// </summary>
public static class LocalizationUtil
{
    /// <summary>
    /// Letters, digits, Hangul and CJK ideographs only; no spaces or signs.
    /// </summary>
    public static readonly string PatternStrict = "^[0-9a-zA-Z\uAC00-\uD7A3\u4E00-\u9FFF]+$";

    public static string GetName(int textCode)
    {
        return GetText(textCode, "name");
    }

    public static string GetMent(int textCode)
    {
        return GetText(textCode, "ment");
    }

    public static string GetSubTitle(int textCode)
    {
        return GetText(textCode, "subtitle");
    }

    /// <summary>
    /// The name of the row code (item, stage, skill ...), through its name_code.
    /// </summary>
    public static string FindName(int code)
    {
        return GetName(GameUtil.ReadInt(code, "name_code"));
    }

    public static string FindMent(int code)
    {
        return GetMent(GameUtil.ReadInt(code, "ment_code"));
    }

    public static string FindDescription(int code)
    {
        return GetMent(GameUtil.ReadInt(code, "description_code"));
    }

    public static float GetValue(int code)
    {
        object value = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "value");
        return (value == null || value is DBNull) ? 0f : Convert.ToSingle(value);
    }

    private static string GetText(int textCode, string columnName)
    {
        OBTARIX.DataTable dataTable = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        // A text that is not in the table reads as empty rather than stopping the game.
        if (!dataTable.HasCode(textCode))
        {
            return string.Empty;
        }
        object value = dataTable.GetData(textCode, SingletonBase<GameInfo>.Instance.GetLocalKey(columnName));
        if (value == null || value is DBNull)
        {
            return string.Empty;
        }
        return value.ToString();
    }
}
