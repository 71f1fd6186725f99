/*
 * Shows one purchased thing's name and count in a list slot. The three InsertResultItemSlot
 * overloads reduce an item, a pet or a rune to a code and a count, and Insert stores them before
 * enabling the child whose Initialize writes the texts.
 */
using UnityEngine;

/// <summary>
/// A purchase result slot: one item, rune or pet got from a purchase, with its name and count.
/// </summary>
public class UIResultBuyItemBase : UILItemChildContainerBase
{
    protected SpriteText _txtName;
    protected SpriteText _txtCount;

    public int _code;
    public int _count;

    public UIResultBuyItemBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    protected override int GetChildObjectPathKey()
    {
        return 351375;
    }

    protected override void SetChildObject()
    {
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtName");
        _txtCount = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtCount");
    }

    protected override void Initialize()
    {
        _txtName.Text = LocalizationUtil.FindName(_code);
        _txtCount.Text = _count.ToString();
    }

    public void InsertResultItemSlot(ItemBase item)
    {
        Insert(item._ItemCode, item._Amount);
    }

    public void InsertResultItemSlot(PetInfo pet)
    {
        // Pets and runes carry no amount here, so each shows a count of 1, while items show their
        // _Amount.
        Insert(pet._petCode, 1);
    }

    public void InsertResultItemSlot(Rune rune)
    {
        Insert(rune._Code, 1);
    }

    private void Insert(int code, int count)
    {
        _code = code;
        _count = count;
        _isInit = true;
        EnableChildObject();
    }
}
