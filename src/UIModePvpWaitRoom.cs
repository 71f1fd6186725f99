/// <summary>
/// The arena's waiting room: a random match asks the match server for an opponent and then joins
/// the arena server it names (CallSetOther); a challenge waits for the named character on the
/// arena server of PVPSystem.Server. It shows the opponent once their record arrives.
/// </summary>
public class UIModePvpWaitRoom : UIContainerBase
{
    protected SpriteText _txtState;
    protected SpriteText _txtOtherName;
    protected SpriteText _txtOtherScore;

    public PVPNetManager.PlayType _playType;
    public string _waitTargetName = string.Empty;
    public int _remoteSeq = -1;
    public int _remoteScore;
    public bool _isOtherJoined;
    /// <summary>Set once the opponent is known and the arena loads.</summary>
    public bool _isMatched;

    public static string GetDefaultName()
    {
        return "UIModePvpWaitRoom";
    }

    public static UIModePvpWaitRoom Create(PVPNetManager.PlayType playType)
    {
        UIModePvpWaitRoom ui = Create<UIModePvpWaitRoom>(GetDefaultName(), 351136, false);
        ui.Setup(playType);
        return ui;
    }

    private static UIModePvpWaitRoom Find()
    {
        return SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIModePvpWaitRoom;
    }

    /// <summary>
    /// The match server found an opponent on the arena server at ip:port.
    /// </summary>
    public static void CallSetOther(string ip, ushort port)
    {
        UIModePvpWaitRoom ui = Find();
        if (ui != null)
        {
            ui.ConnectArena(ip, port);
        }
    }

    public static void CallSetRemoteSeq(int remoteSeq)
    {
        UIModePvpWaitRoom ui = Find();
        if (ui != null)
        {
            ui._remoteSeq = remoteSeq;
        }
    }

    public static void CallSetRemote(PVPNetManager.PVPUserInfo remote)
    {
        UIModePvpWaitRoom ui = Find();
        if (ui != null)
        {
            ui._txtOtherName.Text = remote._userInfo._CharInfo._Name;
        }
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    protected override void SetChild()
    {
        _txtState = FindChildComponent<SpriteText>(transform, "_txtState");
        _txtOtherName = FindChildComponent<SpriteText>(transform, "_txtOtherName");
        _txtOtherScore = FindChildComponent<SpriteText>(transform, "_txtOtherScore");
        AddInputDelegate<UIButton>(transform, "_btnCancel", OnClickCancel);
    }

    /// <summary>
    /// Leaving before a match starts cancels it: a random match leaves the queue, and the arena
    /// server's connection closes.
    /// </summary>
    protected override void CloseProccess()
    {
        if (!_isMatched)
        {
            if (_playType == PVPNetManager.PlayType.Random)
            {
                ProtocolManager.Instance.pvpMatchProtocol.RequestLeave();
            }
            PVPNetManager.ReleaseInstance();
        }
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup(PVPNetManager.PlayType playType)
    {
        _playType = playType;
        SingletonGameObjectBase<PVPNetManager>.Instance.playType = playType;
        Open();
        StartMatch();
    }

    private void StartMatch()
    {
        _isOtherJoined = false;
        _txtState.Text = LocalizationUtil.GetMent(920101022);
        _txtOtherName.Text = string.Empty;
        _txtOtherScore.Text = string.Empty;
        if (_playType == PVPNetManager.PlayType.Random)
        {
            ProtocolManager.Instance.pvpMatchProtocol.RequestJoin(PVPSystem.Self._elo);
        }
        else
        {
            ConnectArena(PVPSystem.Server._ip, PVPSystem.Server._port);
        }
    }

    private void ConnectArena(string ip, ushort port)
    {
        SingletonGameObjectBase<PVPNetManager>.Instance.Connect(ip, port, SingletonBase<GameInfo>.Instance._userInfo._Sequence, null);
    }

    public void SetWaitTarget(string targetName)
    {
        _waitTargetName = targetName;
        _txtOtherName.Text = targetName;
    }

    /// <summary>
    /// The opponent left before the match could start: a random match looks again, a challenge
    /// ends.
    /// </summary>
    public void RetryMatch()
    {
        if (_playType == PVPNetManager.PlayType.Random)
        {
            StartMatch();
        }
        else
        {
            Close();
        }
    }

    public void OnOtherJoin()
    {
        _isOtherJoined = true;
    }

    /// <summary>
    /// The opponent's record and gear have arrived: the match starts in the arena.
    /// </summary>
    public void SetOtherRankScore(int remoteSeq, int score)
    {
        _remoteSeq = remoteSeq;
        _remoteScore = score;
        _txtOtherScore.Text = score.ToString("N0");
        _isMatched = true;
        // The arena plays no stage: the field's start shows no stage title or missions.
        SingletonGameObjectBase<StageManager>.Instance.SetStageCode(0);
        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.PvpField);
    }

    private void OnClickCancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            Close();
        }
    }
}
