/*
 * Holds the drop enums: DropOption values are single bits that combine into a mask, while the
 * other enums count up from zero.
 */
namespace Drop
{
    public enum DropOption
    {
        Item = 1 << 0,
        Gold = 1 << 1,
        Buff = 1 << 2,
        ManaBubble = 1 << 3,

        /// <summary>
        /// Sets all 16 low bits, so it includes all four options above.
        /// </summary>
        All = (1 << 16) - 1,
    }

    public enum DropOwner
    {
        Monster = 0,
        SubBoss,
        Boss,
        Max
    }

    //드랍 정보 정리
    public enum DropType
    {
        Gold = 0,
        Gem,
        HeroCoin,
        Powder,
        Item,
        ManaBubble
    }

    public enum eTreasureBoxType
    {
        BOX1 = 0,
        BOX2,
        MAX
    }
}
