/// <summary>
/// Rows of the formula table (their "value" column) that the zones read.
/// </summary>
public enum OptionType
{
    /// <summary>
    /// How long the move buff given when a zone is cleared lasts.
    /// </summary>
    ZoneClearBuffMove1 = 800101001,
    /// <summary>
    /// How much that buff raises the move speed.
    /// </summary>
    ZoneClearBuffMove2 = 800101002,
}
