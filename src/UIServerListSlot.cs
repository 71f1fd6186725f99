/*
 * A pooled server-list row holding one radio button labeled with a numeric range from its index.
 * InsertItem stores the index, marks the slot used, enables the child and refreshes clipping.
 * SetChildObject binds the button into radio group 10 with the tap handler and hides the selection
 * image, and Initialize writes the label. A tap reports the index to UIServerList.SelectSlot and
 * shows the highlight; SetSelect lets callers turn it on or off.
 */
using System.Text;
using UnityEngine;

public class UIServerListSlot : UIContainerRoot
{

	public UIServerListSlot( )
	{
	}

    public static int GetPrefabPathKey() { return 980001; }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}

public class UIServerListSlotBase : UILItemChildContainerBase
{
    protected UIServerListSlot _uiRoot;
    protected UIButton _btn;
    protected UIRadioBtn _btnServerList;
    protected SpriteText _txtName;
    protected PackedSprite _selectImg;

    public int _index;

    public UIServerListSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
    }

    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
            _uiRoot = _child.GetComponent <UIServerListSlot>();

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIServerListSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIServerListSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        UIServerListSlot resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIServerListSlot).ToString()) as UIServerListSlot;
        return resource == null ? null : resource.gameObject;
    }

    protected override void SetChildObject()
    {
        if (_child == null)
            return;

        _uiRoot = _child.GetComponent<UIServerListSlot>();

        _btn = UIServerListSlot.FindChildComponent<UIButton>(_child.transform, "_btn");
        _btnServerList = UIServerListSlot.FindChildComponent<UIRadioBtn>(_btn.transform, "_btnServerList");
        _btnServerList.SetInputDelegate(OnClickListItem);
        // Every row joins the same group 10.
        _btnServerList.SetGroup(10);
        _txtName = UIServerListSlot.FindChildComponent<SpriteText>(_btnServerList.transform, "_txtName");
        _txtName.Text = string.Empty;
        _selectImg = UIServerListSlot.FindChildComponent<PackedSprite>(_btnServerList.transform, "selectLayer");
        // The highlight starts hidden on each bind, whatever the last selection was.
        _selectImg.gameObject.SetActive(false);
    }

    protected override void Initialize()
    {
        SetServerName();
    }

    protected void OnClickListItem(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The index goes to UIServerList before this row's highlight is shown.
            UIServerList.SelectSlot(_index);
            _selectImg.gameObject.SetActive(true);
        }
    }

    public void InsertItem(int index)
    {
        _index = index;
        _isInit = true;
        EnableChildObject();

        // The root may be absent, so clipping is refreshed only when it is set.
        if (_uiLitemRoot != null)
        {
            _uiLitemRoot.RefreshClipedRect();
        }
    }

    public void SetSelect( bool isSelect)
    {
        if( _selectImg != null)
        {
            _selectImg.gameObject.SetActive(isSelect);
        }
    }

    private void SetServerName()
    {
        // Without a bound child, _txtName has not been found, so the label is skipped.
        if (_child == null)
        {
            return;
        }

        StringBuilder text = new StringBuilder();
        // Each index covers ten numbers: index 0 reads "0~~9" and index 3 reads "30~~39".
        text.Append((_index * 10).ToString());
        text.Append("~~");
        text.Append((_index * 10 + 9).ToString());
        _txtName.Text = text.ToString();
    }
}
