/*
 * Shows a lock overlay on a daily mission row with the level needed to unlock it. Setup sizes the
 * collider and lock sprite to one of two fixed sizes, enables the lock button only when isComplete
 * is false, and fills the text from a localized format. Create builds and sets up the overlay in
 * one call, while UIBtnDailyMission finds an existing child and calls Setup itself.
 */
using UnityEngine;

public class UIBtnDailyMissionLock : UIContainerRoot
{
    #region SpriteUI
    protected UIButton _btnBg = null;
    protected BTButton _btnLock = null;
    protected PackedSprite _imgLock = null;
    protected SpriteText _txtLock = null;
    #endregion

    public static string GetDefaultName()
    {
        return "UIBtnDailyMissionLock";
    }
    public static UIBtnDailyMissionLock Create(Transform parent, int needLv, bool isComplete)
    {
        var ui = CreateChild<UIBtnDailyMissionLock>(parent, 567789, GetDefaultName(), new Vector3(0f,0f, -100f));
        ui.Setup(needLv, isComplete);
        return ui;
    }
    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _btnBg = FindChildComponent<UIButton>(transform, "_btnBg");
        _btnLock = FindChildComponent<BTButton>(_btnBg.transform, "_btnLock");
        _imgLock = FindChildComponent<PackedSprite>(_btnLock.transform, "_imgLock");
        _txtLock = FindChildComponent<SpriteText>(_imgLock.transform, "_txtLock");
    }

    public void Setup(int needLv, bool isComplete)
    {
        Vector2 size;
        if(isComplete)
        {
            size = new Vector2(408f, 493f);
        }
        else
        {
            size = new Vector2(404f, 284f);
        }
        // The collider and sprite get the same size, so the touch area follows the image: 408x493
        // when complete, 404x284 otherwise.
        _btnBg.GetComponent<BoxCollider>().size = size;
        _btnLock.SetSize(size.x, size.y);

        _btnLock.controlIsEnabled = !isComplete;
        // Called after SetSize so the sprite's texture coordinates follow the new size.
        _btnLock.UpdateUVs();

        string mentFormat = LocalizationUtil.GetMent(920227208);
        // The format from the localized text is filled with the needed level, and the result is
        // read from _NewText.
        Constants.StringReplace sr = new Constants.StringReplace(mentFormat, new string[] { needLv.ToString() });
        _txtLock.Text = sr._NewText;
    }
}
