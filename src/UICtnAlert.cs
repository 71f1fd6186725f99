/// <summary>
/// Container of the alert buttons (UIBtnAlert) that AlertManager shows.
/// </summary>
public class UICtnAlert : UIContainerBase
{
    public static string GetDefaultName()
    {
        return "UICtnAlert";
    }

    public static UICtnAlert Create()
    {
        return UIContainerBase.Create<UICtnAlert>(GetDefaultName(), 351238, false, null);
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }
}
