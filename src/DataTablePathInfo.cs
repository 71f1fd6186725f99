using System.Collections.Generic;

/// <summary>
/// Names of the game data tables in bundle 1's data set: each table is named by the first two
/// digits of the codes it holds (the CodeTableCategory value).
/// </summary>
public class DataTablePathInfo : SingletonBase<DataTablePathInfo>
{
    public List<string> TableList = new List<string>
    {
        "10", "11", "13", "22", "25", "55", "60", "61", "80",
    };
}
