namespace Constants
{
    /// <summary>
    /// The growth lines of a character, as indices of its level and experience arrays.
    /// </summary>
    public enum CharacterGrowthType
    {
        Level = 0,
        Paragon = 1,
    }
}
