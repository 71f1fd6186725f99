namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Coupon and today-shop commands, the numbers CouponProtocol sends.
    /// </summary>
    public enum Coupon
    {
        InformTodayShop = 17100,
        BuyTodayShop = 17200,
        RefreshTodayShop = 17300,
        SysServerTime = 299997,
        Use = 299998,
    }
}
