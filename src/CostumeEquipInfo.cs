/// <summary>
/// Holds a costume entry's sequence, code and equip integers, all set by the constructor.
/// </summary>
public struct CostumeEquipInfo
{
	public int _seq;
	public int _code;
	public int _equip;

	public CostumeEquipInfo(int seq, int code, int equip)
	{
		_seq = seq;
		_code = code;
		_equip = equip;
	}
}
