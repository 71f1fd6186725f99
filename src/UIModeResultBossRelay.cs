/// <summary>
/// The boss relay's result screen: the run's score, the season's total, the bosses killed and the
/// experience won; closing it goes back to the village.
/// </summary>
public class UIModeResultBossRelay : UIContainerBase
{
    protected SpriteText _txtScore;
    protected SpriteText _txtTotalScore;
    protected SpriteText _txtKillCount;
    protected SpriteText _txtExp;

    public static string GetDefaultName()
    {
        return "UIModeResultBossRelay";
    }

    public static UIModeResultBossRelay Create()
    {
        UIModeResultBossRelay ui = Create<UIModeResultBossRelay>(GetDefaultName(), 351137, false);
        // Reads the result already held by ModeBossRelayManager. If it is null, all four texts are
        // left unset, but the screen still opens.
        BossRelayResult result = SingletonGameObjectBase<ModeBossRelayManager>.Instance._BossRelayResult;
        if (result != null)
        {
            // N0 uses group separators and no decimals in the current culture, so 1234567 reads
            // 1,234,567 under an English culture.
            ui._txtScore.Text = result._Score.ToString("N0");
            ui._txtTotalScore.Text = result._TotalScore.ToString("N0");
            // The kill count is shown without grouping, unlike the other three values.
            ui._txtKillCount.Text = result._MonsterKillCount.ToString();
            ui._txtExp.Text = result._Exp.ToString("N0");
        }
        ui.Open();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _txtScore = FindChildComponent<SpriteText>(transform, "_txtScore");
        _txtTotalScore = FindChildComponent<SpriteText>(transform, "_txtTotalScore");
        _txtKillCount = FindChildComponent<SpriteText>(transform, "_txtKillCount");
        _txtExp = FindChildComponent<SpriteText>(transform, "_txtExp");
        AddInputDelegate<UIButton>(transform, "_btnOk", OnClickOk);
    }

    protected override void CloseProccess()
    {
        // Every close, whatever triggers it, destroys this container first and then switches the
        // scene to MyVillage.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
    }

    private void OnClickOk(ref POINTER_INFO ptr)
    {
        // Only a tap closes the screen; other pointer events on the button are ignored.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            Close();
        }
    }
}
