/// <summary>
/// The arena's result screen: win, lose or draw (resultType), then the points, gold, coins and
/// experience the server grants. Closing it goes back to the village.
/// </summary>
public class UIModeResultPvp : UIContainerBase
{
    protected PackedSprite _imgResult;
    protected SpriteText _txtPoint;
    protected SpriteText _txtGold;
    protected SpriteText _txtCoin;
    protected SpriteText _txtExp;

    public int _resultType;
    public PVPNetManager.PlayType _playType;

    public static string GetDefaultName()
    {
        return "UIModeResultPvp";
    }

    public static UIModeResultPvp Create(int resultType, PVPNetManager.PlayType playType)
    {
        UIModeResultPvp ui = Create<UIModeResultPvp>(GetDefaultName(), 351139, false);
        ui._resultType = resultType;
        ui._playType = playType;
        // resultType is used directly as the animation index of _imgResult, so its values must
        // match the order of that sprite's animations.
        ui._imgResult.PlayAnim(resultType);
        ui.Open();
        // The server's account of the match: the points, coins and experience it gave.
        ProtocolManager.Instance.modeProtocol.RequestPVPResult();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _imgResult = FindChildComponent<PackedSprite>(transform, "_imgResult");
        _txtPoint = FindChildComponent<SpriteText>(transform, "_txtPoint");
        _txtGold = FindChildComponent<SpriteText>(transform, "_txtGold");
        _txtCoin = FindChildComponent<SpriteText>(transform, "_txtCoin");
        _txtExp = FindChildComponent<SpriteText>(transform, "_txtExp");
        AddInputDelegate<UIButton>(transform, "_btnOk", OnClickOk);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
        // Any close destroys this screen and then changes the scene to MyVillage, so this screen
        // is always the way out of the arena result.
        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
    }

    /// <summary>
    /// Create never sets these four texts; they keep their initial content until this method is
    /// called. Each value is grouped with N0, so 12000 reads 12,000 under an English culture.
    /// </summary>
    public void SetPVPResultValue(int point, int gold, int coin, int exp)
    {
        _txtPoint.Text = point.ToString("N0");
        _txtGold.Text = gold.ToString("N0");
        _txtCoin.Text = coin.ToString("N0");
        _txtExp.Text = exp.ToString("N0");
    }

    private void OnClickOk(ref POINTER_INFO ptr)
    {
        // Only a tap plays the sound and closes; presses, releases and drags do nothing.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            Close();
        }
    }
}
