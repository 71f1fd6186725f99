/*
 * A header widget for the hero's hero coins. Create gets the UIBtnTitleHeroCoin component from the
 * object LoadResource returns, and Setup parents, scales and places it and finds its button, label
 * and icon by name. Besides showing the value and playing the icon's animation, it can block its
 * button through BlockState.
 */
using System;
using UnityEngine;

/// <summary>
/// Header widget that shows the hero's hero coins.
/// </summary>
public class UIBtnTitleHeroCoin : UIContainerRoot
{
    protected UIButton _btnProperty;
    protected SpriteText _txtHeroCoin;
    protected PackedSprite _imgHeroCoin;

    //PUBLIC FUNC===================================================================
    public static UIBtnTitleHeroCoin Create(Transform target, Vector3 position, GameObject parentUIObj)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(
            351035) as GameObject;
        UIBtnTitleHeroCoin newObject = prefab.GetComponent<UIBtnTitleHeroCoin>();
        // Setup has to finish before Refresh, PlayAnim or BlockState can reach the children it
        // finds.
        newObject.Setup(target, position);

        return newObject;
    }

    public void Setup(Transform target, Vector3 position)
    {
        this.transform.parent = target;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = position;

        _btnProperty = FindChildComponent<UIButton>(transform, "_btnProperty");
        _txtHeroCoin = FindChildComponent<SpriteText>(_btnProperty.transform, "_txtHeroCoin");
        _imgHeroCoin = FindChildComponent<PackedSprite>(_btnProperty.transform, "_imgHeroCoin");
    }

    /// <summary>
    /// The value is formatted with "N0", so it shows no decimals and groups thousands for the
    /// current culture.
    /// </summary>
    public override void Refresh()
    {
        // With no hero loaded, the widget shows "0" rather than reading through a null hero.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
            _txtHeroCoin.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value.ToString("N0");
        else
            _txtHeroCoin.Text = "0";
    }

    public void PlayAnim()
    {
        if (_imgHeroCoin != null)
            _imgHeroCoin.animation.Play();
    }

    /// <summary>
    /// BlockState(true) disables the header button and BlockState(false) enables it again; before
    /// Setup has found the button, the call does nothing.
    /// </summary>
    public void BlockState(bool isBlock)
    {
        if (_btnProperty != null)
            _btnProperty.controlIsEnabled = !isBlock;
    }
}
