namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Party matching commands: the three-digit numbers ProtocolManager routes to PartyProtocol.
    /// </summary>
    public enum Party
    {
        Join = 401,
        Leave = 403,
        PermitServer = 411,
    }
}
