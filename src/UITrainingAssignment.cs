/// <summary>
/// The training (dispatch) window: the day's assignments and their states from
/// TrainingAssignmentManager, and the time left until they are renewed.
/// </summary>
public class UITrainingAssignment : UIContainerBase
{
    protected SpriteText _txtRemainTime;

    /// <summary>
    /// Number of assignments shown, as the manager holds them.
    /// </summary>
    public int _assignmentCount;

    public int _remainTime;

    public static string GetDefaultName()
    {
        return "UITrainingAssignment";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    protected override void SetChild()
    {
        _txtRemainTime = FindChildComponent<SpriteText>(transform, "_txtRemainTime");
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void ChangeMissionState()
    {
        _assignmentCount = SingletonGameObjectBase<TrainingAssignmentManager>.Instance.GetDataCount();
    }

    public void ChangeToday()
    {
        ChangeMissionState();
    }

    /// <summary>
    /// remainTime is in seconds.
    /// </summary>
    public void SetRemainTime(int remainTime)
    {
        _remainTime = remainTime;
        int seconds = remainTime < 0 ? 0 : remainTime;
        _txtRemainTime.Text = string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }
}
