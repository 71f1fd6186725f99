namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Character commands (group 2). InformCharacters is 20000, the command whose empty result
    /// ProtocolManager treats as a success.
    /// </summary>
    public enum Character
    {
        InformCharacters = 20000,
        CreateCharacter = 20001,
        DeleteCharacter = 20002,
        RepresentCharacter = 20003,
        InformLoginCharacter = 20004,
        InformStagesData = 20005,
        RewardStageAchieve = 20006,
        SearchNick = 20007,
        InformStatus = 20008,
        InformEnergy = 20009,
        InformRecommend = 20010,
        Rename = 20011,
        StaminaPlus = 20012,
        Reward = 20013,
        Indemnity = 20014,
        RecommendFriend = 20015,
        CheckRecommendFriend = 20016,
        RecommendFriendReward = 20017,
        CharacterLevelFix = 20018,
        CharacterMoneyFix = 20019,
        ParagonLevelFix = 20020,
    }
}
