namespace Constants
{
    /// <summary>
    /// An item a request needs: its code, how many, and whether it is equipment.
    /// </summary>
    public class RequestCreateItemInfo
    {
        public int _ItemCode;
        public int _Amount;
        public bool _IsEquip;

        public RequestCreateItemInfo(int itemCode, int amount, bool isEquip)
        {
            _ItemCode = itemCode;
            _Amount = amount;
            _IsEquip = isEquip;
        }
    }
}
