namespace Constants
{
    /// <summary>
    /// Sub tables inside a table: the first three digits of category2 of their rows' codes.
    /// </summary>
    public enum CodeTableSubCategory
    {
        /// <summary>
        /// The rune design packs among the equipment sets.
        /// </summary>
        RuneDesignPack = 500,
    }
}
