/// <summary>
/// A quest progress notice: the guide text and "current/needed", complete once the count is
/// reached.
/// </summary>
public class QuestProgressPopupInfo : Constants.GamePopupInfoBase
{
    public string _ProgressMent;
    public string _ProgressCount;
    public bool _IsComplete;

    public QuestProgressPopupInfo(string progressMent, int currentProgress, int completeCount)
    {
        _PathKey = 351161;
        _ProgressMent = progressMent;
        _ProgressCount = currentProgress + "/" + completeCount;
        _IsComplete = currentProgress >= completeCount;
    }
}
