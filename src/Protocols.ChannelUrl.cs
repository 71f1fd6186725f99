namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Realtime server address lookups of group 11, the numbers ChannelUrlProtocol sends.
    /// </summary>
    public enum ChannelUrl
    {
        Pvp = 110001,
        Party = 110002,
        Channel = 110003,
        Chat = 110004,
    }
}
