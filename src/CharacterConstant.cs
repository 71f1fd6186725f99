/// <summary>
/// Indices into a character's data.
/// </summary>
public static class CharacterConstant
{
    /// <summary>
    /// The level lines: NONE is the normal level (index 0), PARAGON the paragon level.
    /// </summary>
    public enum Job
    {
        NONE = 0,
        PARAGON = 1,
    }
}
