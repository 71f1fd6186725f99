/*
 * Loads a prefab with a background and an explanation label and returns its component. Create does
 * not add the component, so the prefab must already carry it. Setup does nothing, so the label
 * keeps the prefab's text.
 */
using UnityEngine;

public class UIImgModeExplain : UIContainerRoot {

    protected PackedSprite _imgBg;
    protected SpriteText _txtExplain;
    
    public static UIImgModeExplain Create()
    {
        GameObject go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(349996, null, true) as GameObject;
        UIImgModeExplain imgModeExplain = go.GetComponent<UIImgModeExplain>();

        imgModeExplain.Setup();

        return imgModeExplain;
    }

    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");
        _txtExplain = FindChildComponent<SpriteText>(_imgBg.transform, "_txtExplain");
    }

    public void Setup()
    {
    }
}
