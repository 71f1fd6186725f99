/// <summary>
/// The raid boss's HP bar and the raid's remaining time on the HUD.
/// </summary>
public class UIBossRaidHp : UIContainerBase
{
    protected UIProgressBar _barHp;
    protected SpriteText _txtHp;
    protected SpriteText _txtTime;

    public static string GetDefaultName()
    {
        return "UIBossRaidHp";
    }

    public static UIBossRaidHp Create()
    {
        UIBossRaidHp ui = Create<UIBossRaidHp>(GetDefaultName(), 4418, false);
        ui.Open();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _barHp = FindChildComponent<UIProgressBar>(transform, "_barHp");
        _txtHp = FindChildComponent<SpriteText>(_barHp.transform, "_txtHp");
        _txtTime = FindChildComponent<SpriteText>(transform, "_txtTime");
    }

    /// <summary>
    /// percent runs from 0 to 1 (the raid's HP left).
    /// </summary>
    public void SetHpPercent(double percent)
    {
        // Only the bar is clamped, and the text uses the raw value: 0.4567 gives a bar at 0.4567
        // and "45.7%", while 1.2 gives a full bar and "120.0%".
        _barHp.Value = UnityEngine.Mathf.Clamp01((float)percent);
        _txtHp.Text = (percent * 100).ToString("0.0") + "%";
    }

    public void UpdateTime(int remainSeconds)
    {
        // The whole-second form only widens the value to float for SetTime.
        SetTime(remainSeconds);
    }

    public void SetTime(float remainSeconds)
    {
        // Seconds are rounded up and kept at zero or more, so 59.2 shows "01:00", 125 shows
        // "02:05" and a negative time shows "00:00".
        int seconds = UnityEngine.Mathf.Max(0, UnityEngine.Mathf.CeilToInt(remainSeconds));
        _txtTime.Text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
