/*
 * Shows how many items of the kind ITEM_KIND_CODE_SOUL_STONE the current hero owns. Create builds
 * the object through CreateChild from resource 4466 and calls Setup, which finds the button, label
 * and icon. Refresh asks ItemManager for that item by hero sequence and kind.
 */
using UnityEngine;

public class UIBtnTitleSoulStone : UIContainerRoot
{
    private const int ITEM_KIND_CODE_SOUL_STONE = 120810001;

    protected UIButton _btnProperty;
    protected SpriteText _txtSoulStone;
    protected PackedSprite _imgSoulStone;

    //PUBLIC FUNC===================================================================
    public static UIBtnTitleSoulStone Create(Transform target, Vector3 position)
    {
        // Setup runs right after creation, so the children are wired before any Refresh or
        // PlayAnim.
        UIBtnTitleSoulStone newObject = CreateChild<UIBtnTitleSoulStone>(target, 4466, "UIBtnTitleSoulStone", position);
        newObject.Setup();

        return newObject;
    }

    public void Setup()
    {
        _btnProperty = FindChildComponent<UIButton>(transform, "_btnProperty");
        _txtSoulStone = FindChildComponent<SpriteText>(_btnProperty.transform, "_txtSoulStone");
        _imgSoulStone = FindChildComponent<PackedSprite>(_btnProperty.transform, "_imgSoulStone");
    }

    public override void Refresh()
    {
        ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(
                SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, ITEM_KIND_CODE_SOUL_STONE);

        // When the hero holds no matching item the label shows "0" instead of an amount.
        if (item != null)
            _txtSoulStone.Text = item._Amount.ToString("N0");
        else
            _txtSoulStone.Text = "0";
    }

    public void PlayAnim()
    {
        if (_imgSoulStone != null)
            _imgSoulStone.animation.Play();
    }
}
