using UnityEngine;

/// <summary>
/// A number drawn over another control (the skill buttons' cooldown): Create loads its view under
/// the parent, SetNumber shows a value (rounded up to whole units), Reset hides it.
/// </summary>
public class UINumberImageFont
{
    protected GameObject _root;
    protected SpriteText _txtNumber;

    public float _number;

    public void Create(Transform parent, int pathKey)
    {
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadUIAssetBundle(pathKey, () =>
        {
            _root = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, null, true) as GameObject;
            if (_root == null)
            {
                return;
            }
            _root.transform.parent = parent;
            _root.transform.localPosition = new Vector3(0f, 0f, -1f);
            _root.transform.localScale = Vector3.one;
            _txtNumber = UIContainerRoot.FindChildComponent<SpriteText>(_root.transform, "_txtNumber");
        });
    }

    public void Reset()
    {
        _number = 0f;
        if (_root != null)
        {
            _root.SetActive(false);
        }
    }

    public void SetNumber(float number)
    {
        _number = number;
        if (_root == null)
        {
            return;
        }
        _root.SetActive(true);
        _txtNumber.Text = Mathf.CeilToInt(number).ToString();
    }
}
