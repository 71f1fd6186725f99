/// <summary>
/// Achievement progress states, numbered from 1: Progress 1, Complete 2, GotReward 3.
/// </summary>
public enum AchieveState
{
	Progress = 1,
	Complete,
	GotReward
}
