using UnityEngine;

/// <summary>
/// The infinity tower's HUD: the round, the time left in it (with the skip time after which the
/// round may be skipped) and the round-start and time-up effects.
/// </summary>
public class UIModeInfinityHUD : UIContainerBase
{
    protected SpriteText _txtRound;
    protected SpriteText _txtTime;
    protected UIProgressBar _barTime;
    protected PackedSprite _imgRoundEffect;
    protected PackedSprite _imgTimeUpEffect;

    public ModeInfinityManager _manager;
    public ModeInfoManager.ModeType _modeType;
    public int _skipTime;
    public int _limitTime;
    public bool _isPaused;

    public static string GetDefaultName()
    {
        return "UIModeInfinityHUD";
    }

    public static UIModeInfinityHUD Create(ModeInfinityManager manager, ModeInfoManager.ModeType modeType)
    {
        UIModeInfinityHUD ui = Create<UIModeInfinityHUD>(GetDefaultName(), 351239, false);
        ui._manager = manager;
        ui._modeType = modeType;
        ui.Open();
        SingletonGameObjectBase<UIControlManager>.Instance.AddVisibleHud(ui._name);
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _txtRound = FindChildComponent<SpriteText>(transform, "_txtRound");
        _barTime = FindChildComponent<UIProgressBar>(transform, "_barTime");
        _txtTime = FindChildComponent<SpriteText>(_barTime.transform, "_txtTime");
        _imgRoundEffect = FindChildComponent<PackedSprite>(transform, "_imgRoundEffect");
        _imgTimeUpEffect = FindChildComponent<PackedSprite>(transform, "_imgTimeUpEffect");
        _imgRoundEffect.gameObject.SetActive(false);
        _imgTimeUpEffect.gameObject.SetActive(false);
    }

    public void SetSkipAndLimitTime(int skipTime, int limitTime)
    {
        _skipTime = skipTime;
        _limitTime = limitTime;
    }

    public void InitTime(int limitTime)
    {
        _limitTime = limitTime;
        SetTime(limitTime);
    }

    /// <summary>
    /// curTime is the time left in the round, in seconds, as the manager counts it down.
    /// </summary>
    public void SetTime(float curTime)
    {
        int seconds = Mathf.Max(0, Mathf.CeilToInt(curTime));
        _txtTime.Text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        _barTime.Value = _limitTime > 0 ? Mathf.Clamp01(curTime / _limitTime) : 0f;
    }

    public void SetRound()
    {
        _txtRound.Text = _manager._CurRound.ToString();
    }

    /// <summary>
    /// Plays the effect for a score gain (isScore) or for a full wad of hero coins (isWad).
    /// </summary>
    public void RunEffect(bool isScore, bool isWad = false)
    {
        _imgRoundEffect.gameObject.SetActive(true);
        _imgRoundEffect.PlayAnim(isScore ? 0 : (isWad ? 1 : 2));
    }

    public void RunTimeUpEffect()
    {
        _imgTimeUpEffect.gameObject.SetActive(true);
        _imgTimeUpEffect.PlayAnim(0);
    }

    /// <summary>
    /// The option button and the app going to the background pause the run.
    /// </summary>
    public void OnClickOption(bool isPause)
    {
        _isPaused = isPause;
        Time.timeScale = isPause ? 0f : 1f;
    }
}
