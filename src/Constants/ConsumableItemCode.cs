/*
 * Item codes for Hp and Mp consumables, plus Max at 2.
 */
namespace Constants
{
    public enum ConsumableItemCode
    {
        Hp = 100210008,
        Mp = 100210009,


        Max = 2
    }

}
