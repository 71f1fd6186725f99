namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Pet commands (group 5). Callers cast them to ushort, so they stay below 65536.
    /// </summary>
    public enum Pet
    {
        PetInven = 50001,
        PetEquip = 50002,
        PetSummon = 50003,
        PetLevel = 50004,
        PetEvolve = 50005,
        PetEnchant = 50006,
    }
}
