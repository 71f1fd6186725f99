using UnityEngine;

/// <summary>
/// One world-map area's stage board (UI/Prefabs/Container/UIArea1 ... UIArea9 by area index),
/// shown in normal or hard mode.
/// </summary>
public class UIArea : UIContainerBase
{
    protected SimpleSprite _imgBg;

    public int _areaCode;

    public bool _isHardMode;

    /// <summary>
    /// Stage picked on the board; 0 while none is.
    /// </summary>
    public int _selectStageCode;

    private static string GetDefaultName(int areaCode)
    {
        return "UIArea" + (areaCode - WorldMap.Util.FirstAreaCode + 1);
    }

    public static UIArea Create(Transform parent, int areaCode)
    {
        string name = GetDefaultName(areaCode);
        int pathKey = SingletonGameObjectBase<ResourcePathManager>.Instance.FindKey("UI/Prefabs/Container/" + name);
        UIArea ui = Create<UIArea>(name, pathKey, false);
        ui._areaCode = areaCode;
        ui.transform.parent = parent;
        ui.transform.localPosition = Vector3.zero;
        ui.Open();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _imgBg = FindChildComponent<SimpleSprite>(transform, "_imgBg");
    }

    public void SetMode(bool isHardMode)
    {
        _isHardMode = isHardMode;
        Refresh();
    }

    public void SetSelectStage(int stageCode)
    {
        _selectStageCode = stageCode;
        Refresh();
    }

    /// <summary>
    /// Width of the area's board: the width of its background image.
    /// </summary>
    public float GetAreaWidth()
    {
        return _imgBg.width;
    }
}
