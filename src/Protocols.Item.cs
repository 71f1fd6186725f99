/*
 * Fixes each item command's number; 40009, 40013 and 40014 are skipped, so a command with one of
 * those values casts to no named Item member.
 */
namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Item commands of group 4, the numbers ItemProtocol sends.
    /// </summary>
    public enum Item
    {
        InformCharacterItems = 40001,
        AddInven = 40002,
        CharacterEquipChange = 40003,
        EquipLevelup = 40004,
        EquipEvolve = 40005,
        DecomposeItem = 40006,
        PieceProducedItem = 40007,
        EvolveMatarialCreate = 40008,
        Sell = 40010,
        Used = 40011,
        Enchant = 40012,
        OptionChange = 40015,
        OptionChangeRevert = 40016,
    }
}
