namespace Containers
{
    /// <summary>
    /// The slots of the hero's equipment assets: the index into the wanted path keys that
    /// OBTARIX.Assets compares against the hero's part objects, in the same order.
    /// </summary>
    public enum EquipmentSlotIndex
    {
        Weapon,
        Weapon_L,
        Armlet,
        Helmet,
        PetIdleEffect
    }
}
