namespace Constants.Networks.Protocols
{
    /// <summary>
    /// World chat commands: the three-digit numbers ProtocolManager routes to the world chat
    /// handler.
    /// </summary>
    public enum Chat
    {
        PermitChannel = 112,
        MaxChannel = 113,
    }
}
