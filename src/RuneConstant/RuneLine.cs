namespace RuneConstant
{
    /// <summary>
    /// The variants of a rune shape (RuneCommonInfo._RuneShapeIndexs, split on '~'): a shape's
    /// sockets on the lines of three slots, read from its first variant.
    /// </summary>
    public enum RuneLine
    {
        Line3 = 0,
    }
}
