namespace Shared
{
    /// <summary>
    /// How the server lists an achievement: the places of its fields in the entry.
    /// </summary>
    public static class AchieveProtocol
    {
        public enum AchieveProtocolType
        {
            AchieveCode = 0,
            AchieveValue = 1,
            AchieveType = 2,
        }
    }
}
