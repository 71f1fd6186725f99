/*
 * Shows a tooltip for empty content. Create loads the prefab through ResourceManager and takes its
 * component; Setup reparents it and sets localized text, and ReSetup changes only the text. Reuse
 * ReSetup to change the message without moving the object.
 */
using UnityEngine;

public class UIBtnEmptyToolTip : UIContainerRoot
{
    #region SpriteUI
    protected UIButton _btn = null;
    protected BTButton _btnBg = null;
    protected SpriteText _txtEmpty = null;
    #endregion

    /// <summary>
    /// Remembers the parent passed to Setup.
    /// </summary>
    protected Transform _parent = null;

    public static string GetDefaultName()
    {
        return "UIBtnEmptyToolTip";
    }
    public static UIBtnEmptyToolTip Create( Transform parent, int mentCode)
    {
        var obj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351012) as GameObject;
        var ui = obj.GetComponent<UIBtnEmptyToolTip>();
        ui.Setup(parent, mentCode);
        return ui;
    }
    private void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _btn = FindChildComponent<UIButton>(transform, "_btn");
        _btnBg = FindChildComponent<BTButton>(_btn.transform, "_btnBg");
        _txtEmpty = FindChildComponent<SpriteText>(_btnBg.transform, "_txtEmpty");
    }
    public void Setup(Transform parent, int mentCode)
    {
        _parent = parent;
        // worldPositionStays false keeps the prefab's local position, rotation and scale relative
        // to the new parent.
        transform.SetParent(parent, false);
        ReSetup(mentCode);
    }
    public void ReSetup(int mentCode)
    {
        _txtEmpty.Text = LocalizationUtil.GetMent(mentCode);
    }
}
