/*
 * Scroll-list row root that holds one UICharacterSlotBase and forwards enable, release and
 * per-frame update calls to it.
 */
using UnityEngine;

public class UICharacterSlotRoot : UILItemRoot
{
    public UICharacterSlotBase[] _itemSlots = new UICharacterSlotBase[1];

    #region UICharacterSlotRoot Static Function
    public static string GetDefaultName()
	{
		return "UICharacterSlotRoot";
	}

	public static UICharacterSlotRoot Create(UIScrollList targetScroll)
	{
		// Registers under the default name on the given scroll list, passing the values 420 and
		// 140 through to the generic Create.
		UICharacterSlotRoot container = UICharacterSlotRoot.Create<UICharacterSlotRoot>(GetDefaultName(), targetScroll, 420, 140);
		return container;
	}
	#endregion

	#region UIContainerRoot Override Function
	protected override void _Awake()
	{
        _itemSlots[0] = new UICharacterSlotBase("slot", this, new Vector3(0f, 0f, 0f));
	}

    protected override void EnableChildObject()
    {
        for ( int i = 0; i < _itemSlots.Length; i++ )
        {
            _itemSlots[i].EnableChildObject();
        }
    }

    protected override void ReleaseChildObject()
    {
        for (int i = 0; i < _itemSlots.Length; i++)
        {
            _itemSlots[i].ReleaseChildObject();
        }
    }

    public UICharacterSlotBase GetEmptySlot()
    {
        // Returns the first slot that InsertItem has not yet set up, or null when every slot is in
        // use. With one slot, a second request returns null.
        for(int i=0; i<_itemSlots.Length; ++i)
        {
            if (!_itemSlots[i]._isInit)
            {
                return _itemSlots[i];
            }
        }
        return null;
    }

	protected override void _Upate()
	{
        for ( int i = 0; i < _itemSlots.Length; i++ )
        {
            _itemSlots[i].Update();
        }
	}
	#endregion

}
