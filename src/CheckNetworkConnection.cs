using StringConstants;
using UnityEngine;

/// <summary>
/// First intro step: goes on to the logos when the device has a network; without one it shows a
/// popup whose retry button checks again.
/// </summary>
public class CheckNetworkConnection : IntroStateBase
{
    public CheckNetworkConnection(IntroMain owner) : base(owner)
    {
    }

    public override void Enter()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            UISystemPopUp.Show(new SystemPopupInfo(StringConst.NetworkError, StringConst.NetworkReconnetion, Retry, null, StringConst.Retry));
            return;
        }
        _owner.ChangeState(IntroMain.IntroStep.ShowLogo);
    }

    private void Retry()
    {
        _owner.ChangeState(IntroMain.IntroStep.CheckNetWorkConnection);
    }
}
