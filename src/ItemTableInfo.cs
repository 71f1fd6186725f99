/*
 * Reads one item's properties straight from the shared data table. Each property passes a column
 * name through Int, Float or Bool, and those call Data with the stored item code, turning missing
 * or DBNull values into 0. Nothing is cached, so every property access queries the table again and
 * sees its current contents. Codes below MinRowCode never reach the table, so every column of such
 * an item reads 0 and IconPathKey hands back the code itself. Enchant lookups go to a different
 * row instead, one derived by EnchantCode from this item's enchant_code column.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item table row of one item code: every property reads its column from the data table.
/// Enchant values come from the enchant rows (code = the item's enchant base code + level).
/// </summary>
public class ItemTableInfo
{
    /// <summary>
    /// The row code that every column read uses. It is public and settable, so changing it sends
    /// all later property reads to another row.
    /// </summary>
    public int _ItemCode;

    public ItemTableInfo(int itemCode)
    {
        _ItemCode = itemCode;
    }

    /// <summary>
    /// Builds a new wrapper on every call, so two calls with the same code give distinct objects
    /// that read the same row.
    /// </summary>
    public static ItemTableInfo GetItemInfo(int itemCode)
    {
        return new ItemTableInfo(itemCode);
    }

    /// <summary>
    /// The data's row codes start here (DataTable.GetRow): UIItem's callers pass the path key of a
    /// money icon (150021 gold, 150022 gems, 160003 stamina ...) as the item code of the icon they draw.
    /// </summary>
    private const int MinRowCode = 100000000;

    #region column access
    private static object Data(int code, string column)
    {
        // Guards the table lookup: a code under the threshold returns null, which ToInt and
        // ToFloat turn into 0.
        return code < MinRowCode ? null : SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, column);
    }

    private static int ToInt(object value)
    {
        // Missing and DBNull both give 0, so a blank column cannot be told apart from a stored 0.
        return (value == null || value is DBNull) ? 0 : Convert.ToInt32(value);
    }

    private static float ToFloat(object value)
    {
        return (value == null || value is DBNull) ? 0f : Convert.ToSingle(value);
    }

    private int Int(string column)
    {
        return ToInt(Data(_ItemCode, column));
    }

    private float Float(string column)
    {
        return ToFloat(Data(_ItemCode, column));
    }

    private bool Bool(string column)
    {
        // Only a stored value of exactly 1 counts as true; 2 or -1 read as false.
        return Int(column) == 1;
    }

    /// <summary>
    /// Non-zero values of the numbered columns name1, name2, ... up to count.
    /// </summary>
    private List<int> Codes(string column, int count)
    {
        List<int> codes = new List<int>();
        for (int i = 1; i <= count; i++)
        {
            // Column names are the base plus the number, for example option_group_code1 to
            // option_group_code3.
            int code = Int(column + i);
            // Zero values are dropped, so later entries shift down: column values 0, 7, 9 give the
            // list {7, 9}, and an index into the result no longer matches the column number.
            if (code != 0)
                codes.Add(code);
        }
        return codes;
    }

    private int[] Numbered(string column, int count)
    {
        int[] values = new int[count];
        // Unlike Codes, zeros keep their slot, so values[i] always belongs to column i + 1 and two
        // parallel arrays stay aligned.
        for (int i = 0; i < count; i++)
            values[i] = Int(column + (i + 1));
        return values;
    }
    #endregion

    #region name and grade
    public int ItemNameCode { get { return Int("name_code"); } }
    public string ItemName { get { return LocalizationUtil.GetName(ItemNameCode); } }
    public bool HasDescription { get { return Int("description_code") > 0; } }
    public string Description { get { return LocalizationUtil.GetMent(Int("description_code")); } }
    public int GradeInt { get { return Int("item_grade"); } }
    public string GradeName { get { return LocalizationUtil.GetMent(Int("item_grade_code")); } }
    public Color GradeColor(bool isText = false)
    {
        return UIConstants.UIConst.GetItemGradeColor(GradeInt, isText);
    }
    /// <summary>
    /// A code below MinRowCode is used directly as the icon key, since the table would give nothing
    /// for it; codes at or above the threshold read item_img_key.
    /// </summary>
    public int IconPathKey { get { return _ItemCode < MinRowCode ? _ItemCode : Int("item_img_key"); } }
    public int SortType { get { return Int("sort_type"); } }
    public Constants.ItemScriptType ScriptType { get { return (Constants.ItemScriptType)Int("script_type"); } }
    public Constants.ConsumableType UseType { get { return (Constants.ConsumableType)Int("use_type"); } }

    /// <summary>
    /// The rank row of the item, or null when the item has none.
    /// </summary>
    public ItemRank GetRank
    {
        get
        {
            int rankCode = Int("item_rank_code");
            // A rank code of 0 or below means no rank, so callers must handle null. Each access
            // builds a new ItemRank.
            return rankCode > 0 ? new ItemRank(rankCode) : null;
        }
    }
    public int MaxRankItemCode { get { return Int("max_rank_item_code"); } }
    #endregion

    #region equipment
    public Constants.EquipmentParts EquipParts { get { return (Constants.EquipmentParts)Int("equip_parts"); } }
    public string EquipPartsName { get { return LocalizationUtil.GetMent(Int("equip_parts_name_code")); } }
    /// <summary>
    /// Relies on the order of the EquipmentParts values: every part whose value is at or above
    /// Weapon counts as equipment, and anything below it does not.
    /// </summary>
    public bool IsEquipmentItem { get { return (int)EquipParts >= (int)Constants.EquipmentParts.Weapon; } }
    public bool IsEquipable()
    {
        return IsEquipmentItem;
    }
    public bool IsWeapon()
    {
        return EquipParts == Constants.EquipmentParts.Weapon || EquipParts == Constants.EquipmentParts.SubWeapon;
    }
    public bool IsAccessory { get { return Bool("is_accessory"); } }
    public Constants.HeroClassCode NeedClass { get { return (Constants.HeroClassCode)NeedClassInt; } }
    public int NeedClassInt { get { return Int("need_class"); } }
    public int NeedLevel { get { return Int("need_level"); } }

    /// <summary>
    /// Stackable items pile up in one slot.
    /// </summary>
    public bool IsAccumulateItem { get { return Bool("accumulate"); } }
    #endregion

    #region status
    public Constants.BuffCode StatusCode { get { return (Constants.BuffCode)Int("status_code"); } }
    public float StatusValue { get { return Float("status_value"); } }
    public float StatusValue2 { get { return Float("status_value2"); } }
    public float StatusValue3 { get { return Float("status_value3"); } }
    public float StatusRange { get { return Float("status_range"); } }
    public float GradeOptionCorrection { get { return Float("grade_option_correction"); } }
    public int MaxOptionCount { get { return Int("max_option_count"); } }
    public int OptionCount { get { return Int("option_count"); } }
    public int[] OptionGroupCodes { get { return Codes("option_group_code", 3).ToArray(); } }
    public List<int> PassivePieceOptionCodes { get { return Codes("passive_piece_option_code", 3); } }
    public List<int> ActivePieceOptionCodes { get { return Codes("active_piece_option_code", 3); } }
    #endregion

    #region level and compose
    public int MaxLevel { get { return Int("max_level"); } }
    public bool LevelupAble { get { return Bool("levelup_able"); } }
    public float LevelupExpValue { get { return Float("levelup_exp_value"); } }
    public float LevelCurveCorrection { get { return Float("level_curve_correction"); } }
    public bool ComposeAble { get { return Bool("compose_able"); } }
    public int ComposeMaterialExp { get { return Int("compose_material_exp"); } }

    /// <summary>
    /// Exp still needed from exp to reach level: LevelupExpValue * (level - 1)^LevelCurveCorrection
    /// minus exp.
    /// </summary>
    public int AccumulateNeedComposeExp(int exp, int level)
    {
        // Example: LevelupExpValue 100, LevelCurveCorrection 2, level 3 and exp 150 give ceil(100
        // * 2^2) - 150 = 250. At level 1 the base is 0, so with a positive curve the threshold is
        // 0. The result goes negative once exp passes the threshold.
        return Mathf.CeilToInt(LevelupExpValue * Mathf.Pow(level - 1, LevelCurveCorrection)) - exp;
    }
    #endregion

    #region enchant
    public bool EnchantAble { get { return Bool("enchant_able"); } }
    public int MaxEnchant()
    {
        return Int("max_enchant");
    }
    public int EnchantWeaponMaxLevel { get { return Int("enchant_weapon_max_level"); } }

    /// <summary>
    /// Enchant row code of the level; level 0 has none (0).
    /// </summary>
    public int EnchantCode(int level)
    {
        // Example: an enchant_code of 5000 and level 3 give row 5003. The level is added without
        // any upper check against MaxEnchant.
        return level <= 0 ? 0 : Int("enchant_code") + level;
    }
    public int EnchantLevel(int enchantCode)
    {
        // These reads use the row code passed in, not _ItemCode, so they work on whatever enchant
        // row the caller names. A code of 0 or below short-circuits to 0 without touching the
        // table.
        return enchantCode <= 0 ? 0 : ToInt(Data(enchantCode, "enchant_level"));
    }
    public float EnchantValue(int enchantCode)
    {
        return enchantCode <= 0 ? 0f : ToFloat(Data(enchantCode, "enchant_value"));
    }
    public float EnchantBuffValueAtk(int enchantCode)
    {
        return enchantCode <= 0 ? 0f : ToFloat(Data(enchantCode, "buff_value_atk"));
    }
    public float EnchantBuffValueDef(int enchantCode)
    {
        return enchantCode <= 0 ? 0f : ToFloat(Data(enchantCode, "buff_value_def"));
    }
    #endregion

    #region evolution
    public int EvolutionItemCode { get { return Int("evolution_item_code"); } }
    public int GetEvolveItemCode { get { return EvolutionItemCode; } }
    public int GetEvolvePriceGold { get { return Int("evolve_price_gold"); } }
    public int GetEvolvePriceHeroCoin { get { return Int("evolve_price_hero_coin"); } }
    public int CurrentEvolutionGrade { get { return Int("evolution_grade"); } }
    public int MaxEvolutionGrade { get { return Int("max_evolution_grade"); } }
    /// <summary>
    /// The five material slots of an evolution (EvolveEquipController reads five), 0 where empty.
    /// </summary>
    public int[] EvolutionMaterialCodes { get { return Numbered("evolution_material_code", 5); } }
    /// <summary>
    /// Read with Numbered, so EvolutionMaterialCounts[i] pairs with EvolutionMaterialCodes[i] even
    /// when a middle slot is empty.
    /// </summary>
    public int[] EvolutionMaterialCounts { get { return Numbered("evolution_material_count", 5); } }
    #endregion

    #region sell, decompose, extract, craft
    public bool SellAble { get { return Bool("sell_able"); } }
    public int SellPrice { get { return Int("sell_price"); } }
    public int Powder { get { return Int("powder"); } }
    public int PremiumPowder { get { return Int("premium_powder"); } }
    public int GetPowder(Constants.Powder powder)
    {
        // Any Powder value other than Premium or Normal yields 0.
        return powder == Constants.Powder.Premium ? PremiumPowder : (powder == Constants.Powder.Normal ? Powder : 0);
    }
    public int GetItem { get { return Int("get_item"); } }
    public int GetItemCount { get { return Int("get_item_count"); } }

    /// <summary>
    /// Material code and amount of craft slot index (1 or 2); 0 when the slot is empty.
    /// </summary>
    public void GetCraftMaterialItemCode(int index, out int itemCode, out int amount)
    {
        // The same index picks both columns, so the code and the amount always come from the same
        // slot.
        itemCode = Int("craft_material_code" + index);
        amount = Int("craft_material_amount" + index);
    }
    #endregion
}
