/*
 * A header widget built from a loaded resource. Create takes the UIBtnTitleAsyncLeagueCoin
 * component from what LoadResource returns and runs Setup, which parents it, resets its scale,
 * places it and finds its button, label and icon by name. Refresh writes the hero's league coins,
 * and PlayAnim plays the icon's animation.
 */
using System;
using UnityEngine;

/// <summary>
/// Header widget that shows the hero's league coins.
/// </summary>
public class UIBtnTitleAsyncLeagueCoin : UIContainerRoot
{
    protected UIButton _btnProperty;
    protected SpriteText _txtAsyncLeagueCoin;
    protected PackedSprite _imgAsyncLeagueCoin;

    //PUBLIC FUNC===================================================================
    public static UIBtnTitleAsyncLeagueCoin Create(Transform target, Vector3 position)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(
            4685) as GameObject;
        UIBtnTitleAsyncLeagueCoin newObject = prefab.GetComponent<UIBtnTitleAsyncLeagueCoin>();
        // Setup must run before Refresh or PlayAnim, because both use the children it finds.
        newObject.Setup(target, position);

        return newObject;
    }

    public void Setup(Transform target, Vector3 position)
    {
        this.transform.parent = target;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = position;

        _btnProperty = FindChildComponent<UIButton>(transform, "_btnProperty");
        _txtAsyncLeagueCoin = FindChildComponent<SpriteText>(_btnProperty.transform, "_txtAsyncLeagueCoin");
        _imgAsyncLeagueCoin = FindChildComponent<PackedSprite>(_btnProperty.transform, "_imgAsyncLeagueCoin");
    }

    /// <summary>
    /// "N0" groups thousands by the current culture, so 1234567 shows as "1,234,567" under an
    /// English culture.
    /// </summary>
    public override void Refresh()
    {
        // With no hero loaded, the widget shows "0" rather than reading through a null hero.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
            _txtAsyncLeagueCoin.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._AsyncLeagueCoin._Value.ToString("N0");
        else
            _txtAsyncLeagueCoin.Text = "0";
    }

    public void PlayAnim()
    {
        if (_imgAsyncLeagueCoin != null)
            _imgAsyncLeagueCoin.animation.Play();
    }
}
