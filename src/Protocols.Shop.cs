namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Shop commands (group 14, the login address). 140000 is the list WebCommunicator names among
    /// its big replies.
    /// </summary>
    public enum Shop
    {
        ShopItemStatusList = 140000,
        BuyShopItem = 140001,
    }
}
