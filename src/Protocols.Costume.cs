namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Costume commands, the numbers CostumeProtocol sends (group 2, as the code sends them).
    /// </summary>
    public enum Costume
    {
        MyCostume = 22100,
        EquipCore = 22200,
        EquipCostume = 22201,
        EquipVisible = 22301,
        CreateCostume = 22401,
    }
}
