/// <summary>
/// The boss raid HUD: shows the damage the hero has dealt to the raid boss in this run.
/// </summary>
public class UIBossRaidHud : UIContainerBase
{
    protected SpriteText _txtDamage;

    public static string GetDefaultName()
    {
        return "UIBossRaidHud";
    }

    public static UIBossRaidHud Create()
    {
        UIBossRaidHud ui = Create<UIBossRaidHud>(GetDefaultName(), 4390, false);
        ui.Open();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _txtDamage = FindChildComponent<SpriteText>(transform, "_txtDamage");
    }

    public void DisplayDamage()
    {
        _txtDamage.Text = SingletonGameObjectBase<BossRaidManager>.Instance._CurHitDamage.ToString("N0");
    }
}
