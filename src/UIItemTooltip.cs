using UnityEngine;

/// <summary>
/// An item tooltip (TooltipManager keeps one per kind): its layout (normal or simple), the area
/// that closes it (full screen or its own frame), and where its buttons sit.
/// </summary>
public class UIItemTooltip : UIContainerBase
{
    public enum eLAYOUT_TYPE
    {
        NORMAL,
        SIMPLE
    }

    public enum eCOLLIDER_TYPE
    {
        NORMAL,
        FULL_SCREEN
    }

    protected Transform _btnContainer;

    public static UIItemTooltip Create(string containerName)
    {
        UIItemTooltip ui = Create<UIItemTooltip>(containerName, 351254, false);
        ui.gameObject.SetActive(false);
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _btnContainer = FindChildComponent<Transform>(transform, "_btnContainer");
    }

    public void ClearInfo()
    {
        _btnContainer.localPosition = Vector3.zero;
    }

    public void SetUpBtnPos(Vector3 position)
    {
        _btnContainer.localPosition = position;
    }
}
