/*
 * Fixes each mode command's number in ascending order, from the PvP, raid, guild and infinite
 * commands through the async PvP, boss relay, ticket and friendly PvP ones. Names stand as
 * written, and some differ only in letter case.
 */
namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Mode commands, the numbers ModeProtocol sends: the older five-digit ones and the newer group
    /// 16 ones.
    /// </summary>
    public enum Mode
    {
        InformPvps = 16102,
        InformRaids = 16104,
        InformGuilds = 16109,
        InformInfinite = 16111,
        InformPvp = 16112,
        InformRaid = 16114,
        StartRaid = 16404,
        ResultPvp = 16502,
        ResultRaid = 16504,
        ResultOtherPVP = 16512,
        RankReward = 16602,
        RewardRaid = 16604,
        SpecialRanker = 16702,
        AttackRaid = 16854,
        LastSeasonPvp = 16902,
        LastSeasonRaid = 16904,
        LastSeasonGuildInfinite = 16911,
        LastSeasonGuildPvp = 16912,
        LastSeasonGuildRelay = 16913,
        RevivalRaid = 16954,
        PVPLeave = 160005,
        /// <summary>
        /// InformPVP (160101) and InformPvp (16112) differ only in letter case and are two separate
        /// commands with different numbers.
        /// </summary>
        InformPVP = 160101,
        PVPMatched = 160103,
        PVPResult = 160107,
        InformAsyncPvps = 160201,
        ResultAsyncPvp = 160202,
        JoinAsyncPvp = 160203,
        PurchaseJoinAsyncPvp = 160204,
        RenewAsyncPvp = 160205,
        PurchaseRenewAsyncPvp = 160206,
        InformInfinites = 160301,
        ResultInfinite = 160302,
        StartInfinite = 160303,
        PurchaseInfinityTicket = 160304,
        InformBossRelays = 160401,
        ResultBossRelay = 160402,
        StartBossRelay = 160403,
        InformPVPUser = 161000,
        InformOterhPlayerList = 161100,
        InformRandomAIPlayer = 161200,
        InformModeTicket = 162000,
        InformFriendlyPVP = 162100,
    }
}
