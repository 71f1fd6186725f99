/// <summary>
/// One mission of a stage (a row of the stage mission table): its state, and whether it was
/// cleared in the run just played.
/// </summary>
public class StageMissionData
{
    public int _MissionCode { get; private set; }

    public StageMission.eState _State;

    public bool _IsNewClear;

    public StageMissionData(int missionCode, StageMission.eState state)
    {
        _MissionCode = missionCode;
        _State = state;
    }

    public bool IsClear()
    {
        return _State == StageMission.eState.Complete;
    }

    public bool IsNewClear()
    {
        return _IsNewClear && IsClear();
    }

    public bool IsFailMission()
    {
        return _State == StageMission.eState.Fail;
    }

    public string GetMissionName()
    {
        return LocalizationUtil.FindName(_MissionCode);
    }
}
