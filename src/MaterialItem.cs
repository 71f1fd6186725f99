/// <summary>
/// Exposes a material item's table data as typed properties. Each property looks up the inherited
/// _ItemCode in the shared DataTable singleton under a column name and unboxes the returned object.
/// Nothing is cached, so every access repeats the lookup and reflects the table as it currently
/// stands. Name and the two Description properties go one step further: they read a code column and
/// pass that code to LocalizationUtil. The indexed getters build the column name from their
/// argument, and DirectMove() parses a comma-separated list of codes.
/// </summary>
public class MaterialItem : ItemBase
{
	public MaterialItem()
		: base()
	{

	}

    public int ItemType
    {
        // The unboxing cast needs the stored value to be exactly an int, and any other boxed type
        // throws InvalidCastException; the same holds for every int getter below.
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "item_type"); }
    }
    public int TypeNameCode
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "type_name_code"); }
    }
	public int NameCode
	{
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "name_code"); }
	}
    public string Name
    {
        get
        {
            int nameCode = NameCode;
            // This takes two steps: read the name_code column, then hand that code to
            // LocalizationUtil.
            return LocalizationUtil.GetName(nameCode);
        }
    }
    public int DescriptionCode
    {
        get
        {
            return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "description_code");
        }
    }

    public string Description
    {
        get
        {
            int textCode = DescriptionCode;
            return LocalizationUtil.FindDescription(textCode);
        }
    }

    public int DescriptionCode2
    {
        get
        {
            return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "description_code2");
        }
    }

    public string Description2
    {
        get
        {
            int textCode = DescriptionCode2;
            // Follows the same path as Description, but through the description_code2 column.
            return LocalizationUtil.FindDescription(textCode);
        }
    }

    public int ItemType1
	{
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "item_type1"); }
	}

	public int ItemGrade
	{
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "item_grade"); }
	}

	public int ItemGradeCode
	{
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "item_grade_code"); }
	}
	
	public int QuickMove
	{
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "quick_move"); }   // 빠른 이동 설정
	}
	
	public int UseItem
	{
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "use_item"); }	// 실체용 아이템 설정
	}

    public int PriceGem
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "price_gem"); }   // 젬가격
    }

    public bool SellAble
    {
        // Here the cast needs a boxed bool, not an int; comparing with false leaves the value as
        // it is, so true stays true.
        get { return (bool)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "sell_able") != false; }  // 판매가능
    }

    public int SellPrice
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "sell_price"); }	// 판매가격
    }

    public int SellPriceGold
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "sell_price_gold"); } // 판매가격, 골드
    }

    public int EnchantBuff //	인챈트 버프
	{
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "enchant_buff"); }
	}

    public int Strengthen(int idx) // 강화타입
	{
        // The column name is built by appending the index, so idx 2 reads the column strengthen2.
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "strengthen" + idx); 
	}

    public int[] DirectMove()	// 다이렉트 무브	
	{
        // For example, a stored "3,7" splits into two pieces and returns {3, 7}; any piece that is
        // not a whole number makes int.Parse throw FormatException.
        string directMove = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "direct_move");
        string[] directMoveSplit = directMove.Split(',');
        int[] array = new int[directMoveSplit.Length];

        for (int i = 0; i < array.Length; i++)
        {
            array[i] = int.Parse(directMoveSplit[i]);
        }
        return array;
	}

    public int DirectMove(int idx)
	{
        // The index is formatted into the column name, so idx 1 reads direct_move1_code.
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, string.Format("direct_move{0}_code", idx));
	}

    public int ItemImgKey //	아이템 이미지 키
	{
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "item_img_key"); }
	}
}
