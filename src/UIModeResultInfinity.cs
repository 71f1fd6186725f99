/// <summary>
/// The infinity tower's result screen: the round reached, the score (the rounds before it and the
/// one it ended in) and the hero coins held once the server paid the run's; closing it goes back
/// to the village.
/// </summary>
public class UIModeResultInfinity : UIContainerBase
{
    protected SpriteText _txtRound;
    protected SpriteText _txtScore;
    protected SpriteText _txtHeroCoin;

    public static string GetDefaultName()
    {
        return "UIModeResultInfinity";
    }

    public static UIModeResultInfinity Create()
    {
        UIModeResultInfinity ui = Create<UIModeResultInfinity>(GetDefaultName(), 351138, false);
        ModeInfinityManager manager = SingletonGameObjectBase<ModeInfinityManager>.Instance;
        ui._txtRound.Text = manager._CurRound.ToString();
        ui._txtScore.Text = (manager._TotalScore + (int)manager._CurRoundScore).ToString("N0");
        ui._txtHeroCoin.Text = CharacterManager.Instance._Hero._Info._HeroCoin._Value.ToString("N0");
        ui.Open();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _txtRound = FindChildComponent<SpriteText>(transform, "_txtRound");
        _txtScore = FindChildComponent<SpriteText>(transform, "_txtScore");
        _txtHeroCoin = FindChildComponent<SpriteText>(transform, "_txtHeroCoin");
        AddInputDelegate<UIButton>(transform, "_btnOk", OnClickOk);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
    }

    private void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            Close();
        }
    }
}
