/// <summary>
/// The hero's standing in a mode's season; PvpRewardInfo and RelayRewardInfo hold it per mode.
/// </summary>
public class ModeRewardInfo
{
}
