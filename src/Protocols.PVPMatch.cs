namespace Constants.Networks.Protocols
{
    /// <summary>
    /// PvP matching commands: the three-digit numbers ProtocolManager routes to PVPMatchProtocol.
    /// </summary>
    public enum PVPMatch
    {
        Join = 501,
        Leave = 503,
        PermitServer = 511,
    }
}
