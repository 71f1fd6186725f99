namespace Constants
{
    /// <summary>
    /// One material a making asks for: its item code, how many, and whether it is an equipment
    /// item (looked up among the equipment rather than the stacks).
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
