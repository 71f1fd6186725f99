using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One world-map area's stage board (UI/Prefabs/Container/UIArea1 ... UIArea9 by area index),
/// shown in normal or hard mode: a stage button (UIBtnStage) on its background for each normal
/// stage of the area, the stage codes whose sub-code is 101 + the area index.
/// </summary>
public class UIArea : UIContainerBase
{
    protected SimpleSprite _imgBg;

    private List<UIBtnStage> _btnStages = new List<UIBtnStage>();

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
        ui.CreateStageButtons();
        ui.Open();
        return ui;
    }

    private void CreateStageButtons()
    {
        int areaIndex = _areaCode - WorldMap.Util.FirstAreaCode;
        List<int> codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.Stage), 101 + areaIndex);
        for (int i = 0; i < codes.Count; ++i)
        {
            _btnStages.Add(UIBtnStage.Create(_imgBg.transform, codes[i]));
        }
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
    /// Shows each stage button in the board's mode, the picked one selected.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        for (int i = 0; i < _btnStages.Count; ++i)
        {
            _btnStages[i]._isHardMode = _isHardMode;
            _btnStages[i].Refresh();
            _btnStages[i].SetSelect(_btnStages[i].GetStageCode() == _selectStageCode);
        }
    }

    /// <summary>
    /// Width of the area's board: the width of its background image.
    /// </summary>
    public float GetAreaWidth()
    {
        return _imgBg.width;
    }
}
