/*
 * Shows the hero's premium powder amount on a title-bar button and can play its icon animation.
 * Create loads resource 351209, takes the component from the returned object and runs Setup, which
 * parents and places it and finds the children. Refresh then writes the amount.
 */
using UnityEngine;

public class UIBtnTitlePremiumPowder : UIContainerRoot
{
    protected UIButton _btnProperty;
    protected SpriteText _txtPowder;
    protected PackedSprite _imgPowder;

    //PUBLIC FUNC===================================================================
    public static UIBtnTitlePremiumPowder Create(Transform target, Vector3 position, GameObject parentUIObj)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(
            351209) as GameObject;
        UIBtnTitlePremiumPowder newObject = prefab.GetComponent<UIBtnTitlePremiumPowder>();
        newObject.Setup(target, position, parentUIObj);

        return newObject;
    }

    public void Setup(Transform target, Vector3 position, GameObject parentUIObj)
    {
        this.transform.parent = target;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = position;

        _btnProperty = FindChildComponent<UIButton>(transform, "_btnProperty");
        // The fields keep the plain powder names but bind to premium-named children. The prefab
        // therefore needs _txtPremiumPowder and _imgPremiumPowder under _btnProperty.
        _txtPowder = FindChildComponent<SpriteText>(_btnProperty.transform, "_txtPremiumPowder");
        _imgPowder = FindChildComponent<PackedSprite>(_btnProperty.transform, "_imgPremiumPowder");
    }

    public override void Refresh()
    {
        // No hero shows "0". Otherwise _PremiumPowder is formatted with "N0", so 1500 reads 1,500
        // in en-US.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
            _txtPowder.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._PremiumPowder._Value.ToString("N0");
        else
            _txtPowder.Text = "0";
    }

    public void PlayAnim()
    {
        if (_imgPowder != null)
            _imgPowder.animation.Play();
    }
}
