/// <summary>
/// Text codes of the system ments (LocalizationUtil.GetMent) that the rune screens read by name.
/// </summary>
public static class Localize
{
    public enum SystemCode
    {
        rune_inventory_sell = 920266701,
        rune_inventory_adjust = 920266702,
        rune_inventory_unequip = 920266703,
        rune_inventory_opencloth = 920266704,
        rune_inventory_previewequip = 920266705,
        rune_inventory_equip = 920266706,
        rune_inventory_fusion = 920266707,
        rune_inventory_price = 920266708,
        Rune_Advancement_Material = 920266811,
        Rune_Option_Material = 920266812,
        Rune_Shape_Material = 920266813,
        Rune_Advancement_Scroll = 920266814,
    }
}
