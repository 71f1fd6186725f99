namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Fishing command, the number FishingProtocol sends.
    /// </summary>
    public enum Fishing
    {
        Fishing = 20201,
    }
}
