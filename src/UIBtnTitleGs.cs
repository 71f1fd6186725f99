/*
 * A header widget for the hero's gear score. Create gets the UIBtnTitleGs component from the
 * object LoadResource returns, and Setup places it under the target at unit scale and looks up its
 * button, label and icon by their child names, which must match the resource's hierarchy.
 */
using System;
using UnityEngine;

/// <summary>
/// Header widget that shows the hero's gear score.
/// </summary>
public class UIBtnTitleGs : UIContainerRoot
{
    protected UIButton _btnProperty;
    protected SpriteText _txtGs;
    protected PackedSprite _imgGs;

    //PUBLIC FUNC===================================================================
    public static UIBtnTitleGs Create(Transform target, Vector3 position, GameObject parentUIObj)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(
            351034) as GameObject;
        UIBtnTitleGs newObject = prefab.GetComponent<UIBtnTitleGs>();
        // The label and icon exist only once Setup has run, so Refresh and PlayAnim depend on it.
        newObject.Setup(target, position);

        return newObject;
    }

    public void Setup(Transform target, Vector3 position)
    {
        this.transform.parent = target;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = position;

        _btnProperty = FindChildComponent<UIButton>(transform, "_btnProperty");
        _txtGs = FindChildComponent<SpriteText>(_btnProperty.transform, "_txtGs");
        _imgGs = FindChildComponent<PackedSprite>(_btnProperty.transform, "_imgGs");
    }

    /// <summary>
    /// The gear score is written with thousands separators for the current culture, for example
    /// 48250 as "48,250".
    /// </summary>
    public override void Refresh()
    {
        // With no hero loaded, the widget shows "0" rather than reading through a null hero.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
            _txtGs.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value.ToString("N0");
        else
            _txtGs.Text = "0";
    }

    public void PlayAnim()
    {
        if (_imgGs != null)
            _imgGs.animation.Play();
    }
}
