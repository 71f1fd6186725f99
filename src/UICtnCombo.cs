using UnityEngine;

/// <summary>
/// The combo counter on the HUD: Show puts up the current count and it hides itself when no hit
/// follows for a while, which ends the combo (ComboManager reads IsVisible).
/// </summary>
public class UICtnCombo : UIContainerBase
{
    private const float _visibleTime = 2f;

    /// <summary>
    /// The counter on screen; null until the first combo.
    /// </summary>
    public static UICtnCombo _Container;

    protected SpriteText _txtCount;

    private float _remainTime;

    public static string GetDefaultName()
    {
        return "UICtnCombo";
    }

    public static UICtnCombo Create()
    {
        if (_Container == null)
        {
            _Container = Create<UICtnCombo>(GetDefaultName(), 351082, false);
        }
        return _Container;
    }

    /// <summary>
    /// Shows count hits; with caching the counter is only made ready, not shown.
    /// </summary>
    public static void Show(int count, bool caching)
    {
        UICtnCombo ui = Create();
        ui._txtCount.Text = count.ToString();
        if (caching)
        {
            ui.IsVisible = false;
            return;
        }
        ui._remainTime = _visibleTime;
        ui.IsVisible = true;
        ui.Open();
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _txtCount = FindChildComponent<SpriteText>(transform, "_txtCount");
    }

    protected override void DestroyContainerProccess()
    {
        if (_Container == this)
        {
            _Container = null;
        }
    }

    void Update()
    {
        if (_remainTime <= 0f)
        {
            return;
        }
        _remainTime -= Time.deltaTime;
        if (_remainTime <= 0f)
        {
            IsVisible = false;
        }
    }
}
