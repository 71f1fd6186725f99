using UnityEngine;

/// <summary>
/// Checks the version reply: under maintenance its notice is shown and OK quits; an app whose
/// version is not the one the servers ask for is sent to the store and goes no further. Otherwise
/// it sends the app version and store (command 9, whose reply tells whether app security is used)
/// and starts the asset download.
/// </summary>
public class RequestVersionState : IntroStateBase
{
    private const int _inspectMentCode = 920101003;
    private const int _invalidVersionMentCode = 920890014;

    public RequestVersionState(IntroMain owner) : base(owner)
    {
    }

    public override void Enter()
    {
        VersionInfo versionInfo = SingletonBase<GameInfo>.Instance._versionInfo;
        if (versionInfo._connectState == ConnectState.Inspect)
        {
            string notice = string.IsNullOrEmpty(versionInfo._noticeMessage) ? SystemText(_inspectMentCode, StringConstants.StringConst.SystemTextContain.Ment) : versionInfo._noticeMessage;
            UISystemPopUp.Show(new SystemPopupInfo(SystemText(_inspectMentCode, StringConstants.StringConst.SystemTextContain.Title), notice, Application.Quit, null, UISystemPopUp.ButtonTextCode.OK), false);
            return;
        }
        if (!versionInfo.IsValidVersion())
        {
            UISystemPopUp.Show(new SystemPopupInfo(SystemText(_invalidVersionMentCode, StringConstants.StringConst.SystemTextContain.Title), SystemText(_invalidVersionMentCode, StringConstants.StringConst.SystemTextContain.Ment), _owner.OpenStore, null, UISystemPopUp.ButtonTextCode.OK), false);
            return;
        }
        ProtocolManager.Instance.RequestAskUsingAppsecure();
        _owner.CallDownloadAssetbundle();
    }

    private static string SystemText(int mentCode, int contain)
    {
        return StringConstants.StringConst.GetSystemText(mentCode, contain);
    }
}
