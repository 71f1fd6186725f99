namespace RuneConstant
{
    /// <summary>
    /// How a rune option's value reads (its buff_value_type): added as it is, or a percent.
    /// </summary>
    public enum OptionValueType
    {
        Plus = 1,
        Percent = 2,
    }
}
