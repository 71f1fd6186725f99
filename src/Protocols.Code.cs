namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Feature groups: ProtocolManager routes a reply of command 1000 and up to the handler of
    /// group command / 10000. The groups follow WebCommunicator's address ranges; CheatKey is
    /// 999999 / 10000.
    /// </summary>
    public enum Code
    {
        None = 0,
        User = 1,
        Character = 2,
        Friend = 3,
        Item = 4,
        Pet = 5,
        Skill = 6,
        Buff = 7,
        Post = 8,
        Stage = 9,
        Quest = 10,
        ChannelUrl = 11,
        Rune = 12,
        ExternalTools = 13,
        Shop = 14,
        Costume = 15,
        Mode = 16,
        Fishing = 18,
        Achievement = 24,
        Coupon = 29,
        CheatKey = 99,
    }
}
