namespace Constants
{
    /// <summary>
    /// The sort_type of the rune design packs: which kind of ancient rune design they hold.
    /// </summary>
    public enum SortType
    {
        AncientAdvance = 1,
        AncientOption = 2,
        AncientShape = 3,
    }
}
