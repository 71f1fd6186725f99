namespace RuneConstant
{
    /// <summary>
    /// The lines of rune sockets, by index.
    /// </summary>
    public enum RuneLine
    {
        Line1 = 0,
        Line2,
        Line3,
    }
}
