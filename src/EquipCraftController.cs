using System;
using System.Collections.Generic;

/// <summary>
/// The craft recipes of the craft table, filtered by class, level and season for the craft
/// window.
/// </summary>
public class EquipCraftController
{
    private const int _craftTableCode = 44;

    public int _MaxLevel;
    private List<int> _craftCodeList = new List<int>();

    /// <summary>
    /// Reads the recipe codes and the highest level any recipe needs.
    /// </summary>
    public void SetCraftCodeList()
    {
        OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        _craftCodeList = table.GetCodes(_craftTableCode);
        _MaxLevel = 0;
        for (int i = 0; i < _craftCodeList.Count; i++)
            _MaxLevel = Math.Max(_MaxLevel, Convert.ToInt32(table.GetData(_craftCodeList[i], "need_level")));
    }

    public List<EquipCraftInfo> GetEquipCraftInfoList(int classCode, int level, int seasonCode)
    {
        OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        List<EquipCraftInfo> list = new List<EquipCraftInfo>();
        for (int i = 0; i < _craftCodeList.Count; i++)
        {
            int code = _craftCodeList[i];
            if (Convert.ToInt32(table.GetData(code, "need_class")) == classCode
                && Convert.ToInt32(table.GetData(code, "need_level")) == level
                && Convert.ToInt32(table.GetData(code, "season_code")) == seasonCode)
            {
                list.Add(new EquipCraftInfo(code));
            }
        }
        return list;
    }
}
