namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Quest commands of group 10, the numbers QuestProtocol sends.
    /// </summary>
    public enum Quest
    {
        InformQuests = 100000,
        RequestQuest = 100001,
        RequestRewardQuest = 100002,
    }
}
