namespace Constants.Networks.Protocols
{
    /// <summary>
    /// External tool token commands (group 13).
    /// </summary>
    public enum ExternalTools
    {
        InformToken = 130001,
        SetToken = 130002,
    }
}
