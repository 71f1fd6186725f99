namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Rune commands (group 12, the character address).
    /// </summary>
    public enum Rune
    {
        InformRunes = 120001,
        EquipOrUnEquipOrBuy = 120002,
        InformRunesPageOrInven = 120003,
        RunePageBuy = 120004,
        Combine = 120005,
        CreateDesign = 120006,
        Sell = 120007,
        Destroy = 120008,
    }
}
