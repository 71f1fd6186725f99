/*
 * Reads one craft row from DataTable by craft code into the equipment code and an array of up to
 * four needed items with their counts.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One craft recipe row: the equipment it makes and the items it takes (need_item_code1-4 with
/// need_item_count1-4).
/// </summary>
public class EquipCraftInfo
{
    public int _CraftCode;
    public int _EquipCode;
    public NeedItemInfo[] _NeedItems;

    public EquipCraftInfo(int craftCode)
    {
        _CraftCode = craftCode;
        OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        _EquipCode = Convert.ToInt32(table.GetData(craftCode, "equip_code"));
        List<NeedItemInfo> needs = new List<NeedItemInfo>();
        // Columns are read in order, and the loop stops at the first missing need_item_code. A
        // code of 0 or less is skipped but later columns are still read, so code1=5, code2=0,
        // code3=8 gives two needs.
        for (int i = 1; i <= 4; i++)
        {
            if (!table.HasData(craftCode, "need_item_code" + i))
                break;
            int code = Convert.ToInt32(table.GetData(craftCode, "need_item_code" + i));
            if (code > 0)
                needs.Add(new NeedItemInfo(code, Convert.ToInt32(table.GetData(craftCode, "need_item_count" + i))));
        }
        _NeedItems = needs.ToArray();
    }
}
