namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Buff commands, the four-digit numbers BuffProtocol sends.
    /// </summary>
    public enum Buff
    {
        InformBuffs = 7100,
        InformBuff = 7101,
        BuyBuff = 7202,
        UpdateBuffs = 7301,
        DeleteBuff = 7400,
    }
}
