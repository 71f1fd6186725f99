namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Stage commands of group 9, the numbers StageProtocol sends.
    /// </summary>
    public enum Stage
    {
        InstantStage = 90000,
        StartStage = 90001,
        ClearStage = 90002,
        RewardStage = 90003,
        Revive = 90004,
        BuyStageTicket = 90009,
        BuyInstantTicket = 90010,
        IntroWatched = 90020,
    }
}
