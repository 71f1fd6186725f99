namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Purchase commands: the three-digit numbers ProtocolManager routes to PurchaseProtocol.
    /// </summary>
    public enum Purchase
    {
        Authorized = 201,
        SuccessedPurchase = 202,
        RegisterPurchaseID = 211,
        UncompletedPurchaseID = 212,
        DeletePurchaseID = 213,
        InformPurchaseHistory = 250,
        PurchaseItem = 251,
        Review = 290,
    }
}
