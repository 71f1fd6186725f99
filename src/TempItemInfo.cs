/// <summary>
/// Equipment built from codes, whose code-based constructor leaves index, sequence and serial
/// empty. It adds a parts slot and a readable text form.
/// </summary>
public class TempItemInfo : EquipmentItem
{
	/// <summary>
	/// Stays Unequip until set.
	/// </summary>
	public Constants.EquipmentParts _Parts = Constants.EquipmentParts.Unequip;

    public TempItemInfo()
    {
    }

	public TempItemInfo(int itemCode, int amount, int[] options = null)
		: base(0, 0, string.Empty, itemCode, amount, 0, 0, 0, options, 0, 0)
	{
	}
	
	/// <summary>
	/// The three option codes are packed into a new three-slot array.
	/// </summary>
	public TempItemInfo(int idx,
					int seq,
					string serial,
					int code,
					int amount,
					int exp = 0,
					int level = 0,
					int enchant = 0,
					int op0 = 0,
					int op1 = 0,
					int op2 = 0,
					int opChangeCount = 0,
					int ofWearing = 0)
		: base(idx, seq, serial, code, amount, exp, level, enchant, new int[3]{op0, op1, op2}, opChangeCount, ofWearing)
	{ }

    public override string ToString()
    {
        // Lists sequence, code, amount and each option code.
        string[] temp = new string[(_options.Length)];
        for (int ii = 0; ii < _options.Length; ++ii)
            temp[ii] = _options[ii].ToString();
        
        return "RandomItemInfo(" + _ItemSequence + ", " + _ItemCode + ", " + ", " + _Amount + ", int[] {" + string.Join(", ", temp) + "})";
    }
}
