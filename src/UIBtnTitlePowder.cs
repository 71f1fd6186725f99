/*
 * Shows the hero's powder amount on a title-bar button and can play the powder icon's animation.
 * Create loads resource 351036, takes the UIBtnTitlePowder component from the returned object and
 * runs Setup, which parents, scales and places it and finds the child controls. Refresh then fills
 * the label.
 */
using UnityEngine;

public class UIBtnTitlePowder : UIContainerRoot
{
    protected UIButton _btnProperty;
    protected SpriteText _txtPowder;
    protected PackedSprite _imgPowder;

    //PUBLIC FUNC===================================================================
    public static UIBtnTitlePowder Create(Transform target, Vector3 position, GameObject parentUIObj)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(
            351036) as GameObject;
        UIBtnTitlePowder newObject = prefab.GetComponent<UIBtnTitlePowder>();
        newObject.Setup(target, position, parentUIObj);

        return newObject;
    }

    public void Setup(Transform target, Vector3 position, GameObject parentUIObj)
    {
        this.transform.parent = target;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = position;

		// The label and icon are searched under _btnProperty, so it has to be found first, and
		// Setup has to run before Refresh or PlayAnim.
		_btnProperty = FindChildComponent<UIButton>(transform, "_btnProperty");
		_txtPowder = FindChildComponent<SpriteText>(_btnProperty.transform, "_txtPowder");
		_imgPowder = FindChildComponent<PackedSprite>(_btnProperty.transform, "_imgPowder");
	}

	public override void Refresh()
	{
        // Without a hero the label reads "0". "N0" adds group separators and no decimals, so 12345
        // shows as 12,345 in en-US.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
            _txtPowder.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value.ToString("N0");
        else
            _txtPowder.Text = "0";
	}

    public void PlayAnim()
    {
        if (_imgPowder != null)
            _imgPowder.animation.Play();
    }
}
