/// <summary>
/// The rank row an item points at: its rank value (1 up), the name and the attack and defence
/// bonus the rank gives.
/// </summary>
public class ItemRank
{
    public int _Code;

    public ItemRank(int code)
    {
        _Code = code;
    }

    private object Data(string column)
    {
        return SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, column);
    }

    public int RankValue { get { return System.Convert.ToInt32(Data("rank_value") ?? 0); } }
    public string Name { get { return LocalizationUtil.GetName(System.Convert.ToInt32(Data("name_code") ?? 0)); } }
    public float BuffValueAtk { get { return System.Convert.ToSingle(Data("buff_value_atk") ?? 0f); } }
    public float BuffValueDef { get { return System.Convert.ToSingle(Data("buff_value_def") ?? 0f); } }
}
