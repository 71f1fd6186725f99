/// <summary>
/// One mission of a stage (a row of the stage mission table): its state, and whether it was
/// cleared in the run just played.
/// </summary>
public class StageMissionData
{
    public int _MissionCode { get; private set; }

    public StageMission.eState _State;

    public bool _IsNewClear;

    /// <summary>
    /// The server holds the mission as cleared (a clear judged in play is not yet).
    /// </summary>
    public bool _IsServerClear;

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
