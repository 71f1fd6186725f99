/// <summary>
/// One mission reward box of an area: locked until enough of the area's missions are cleared,
/// then open to take, then taken.
/// </summary>
public class MissionRewardData
{
    private StageMission.Reward.eState _state;

    public int _BoxIndex { get; private set; }

    public MissionRewardData(int boxIndex, StageMission.Reward.eState state)
    {
        _BoxIndex = boxIndex;
        _state = state;
    }

    public StageMission.Reward.eState GetState()
    {
        return _state;
    }
}
