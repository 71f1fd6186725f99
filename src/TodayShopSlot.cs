/// <summary>
/// One offer of today's shop: what it gives (an item and amount, or hero coins when no item),
/// what it costs and in which currency, whether it is sold out or recommended.
/// </summary>
public class TodayShopSlot
{
	/// <summary>
	/// The currency of the price; the names are also the price icon's animation names.
	/// </summary>
	public enum PriceType
	{
		None = 0,
		Gem,
		Gold,
		HeroCoin,
		Powder,
	}

	public int _Index;

	public int _ItemCode;

	public int _GetItemCode;

	public int _GetAmount;

	public PriceType _PriceType;

	public int _Price;

	public bool _SoldOut;

	public bool _isRecommend;
}
