/*
 * Builds a scroll-list row that holds one produced-item slot. Create makes the row, stores the
 * size's y value in _width, then Setup places the slot at half that value minus 40 (a y of 200
 * puts it at 60). Enable and per-frame update calls are passed on to the slot.
 */
using UnityEngine;

public class UIPieceProducedItemRoot : UILItemRoot
{
	public UIPieceProducedItemBase _itemSlot;
	public float _width;
	
	public static string GetdefaultName()
	{
		return "UIPieceProducedItemRoot";
	}

	public static UIPieceProducedItemRoot Create(UIScrollList targetScroll, Vector2 size)
	{
		UIPieceProducedItemRoot ret = UILItemRoot.Create<UIPieceProducedItemRoot>(GetdefaultName(), targetScroll, size.x, size.y);
		ret._width = size.y;
		ret.Setup();
		return ret;
	}
	
	public void Setup()
	{
		_itemSlot = new UIPieceProducedItemBase("slot", this, new Vector3(0, _width * 0.5f - 40, 0));
	}
	
	protected override void EnableChildObject ()
	{
		if(_itemSlot != null)
		{
			_itemSlot.EnableChildObject();
		}
	}
	
	protected override void ReleaseChildObject ()
	{
	}
	
	protected override void _Upate()
	{
		if(_itemSlot != null)
		{
			_itemSlot.Update();
		}
	}
}
