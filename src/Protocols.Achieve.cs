/*
 * Gives each achievement, training and daily command a fixed integer number; changing a value
 * changes the number that goes out for that command.
 */
namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Achievement commands, the numbers AchievementProtocol sends.
    /// </summary>
    public enum Achieve
    {
        InfoTraining = 11102,
        CreateAchieve = 11200,
        TrainingProgress = 11302,
        CompleteAchieve = 11400,
        InformDaily = 240001,
        RewardAchieve = 240002,
        InformAchieve = 240003,
        UpdateAchieve = 240004,
        RewardDaily = 240005,
        UpdateDaily = 240006,
    }
}
