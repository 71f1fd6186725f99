using UnityEngine;

/// <summary>
/// A row of the party invite list: an online friend who can be invited.
/// </summary>
public class UIPartyInviteSlotBase : UILItemChildContainerBase
{
    protected SpriteText _txtName;

    public FriendInfo _info;

    public UIPartyInviteSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    protected override int GetChildObjectPathKey()
    {
        return 351226;
    }

    protected override void SetChildObject()
    {
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtName");
    }

    protected override void Initialize()
    {
        _txtName.Text = _info._Name;
    }

    public void InsertUser(FriendInfo info)
    {
        _info = info;
        _isInit = true;
        EnableChildObject();
    }
}
