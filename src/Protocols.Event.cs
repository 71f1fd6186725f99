namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Event commands, the number EventProtocol sends.
    /// </summary>
    public enum Event
    {
        MegaphoneEvent = 19001,
    }
}
