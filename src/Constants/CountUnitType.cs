namespace Constants
{
    /// <summary>
    /// A table row's on/off count flag (a rune design pack's craft_able).
    /// </summary>
    public enum CountUnitType
    {
        Inactive = 0,
        Active = 1,
    }
}
