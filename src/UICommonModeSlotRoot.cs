/*
 * A scroll-list item root that owns a single UICommonModeSlotBase and passes child enable, release
 * and update calls on to it.
 */
using UnityEngine;


public	class		UICommonModeSlotRoot : UILItemRoot
{
	// 	슬롯
	public	UICommonModeSlotBase				_itemSlot;

	// Constructor /////////////////////////////////////////////////////////////
	public UICommonModeSlotRoot()
	{
	}

	// Static함수
	public static string GetDefaultName()
	{
		return "UICommonModeSlotRoot";
	}

	// UI를 생성한다.
	// 매개변수 UIScrollList targetScroll Process을 처리할 UIScroll객체
	public static	UICommonModeSlotRoot	Create( UIScrollList targetScroll)
	{
		// Each item is created at 750 by 100 under the default name.
		UICommonModeSlotRoot commonModeSlot = Create<UICommonModeSlotRoot>( GetDefaultName(), targetScroll, 750, 100);
		return commonModeSlot;
	}
	// 최초 생성될때 한번 호출된다.
	protected override void	_Awake()
	{
		// Places the slot at z -10 relative to this root.
		_itemSlot = new UICommonModeSlotBase( "slot", this, new Vector3(0, 0, -10));
	}

	protected override void 	EnableChildObject()
	{
		_itemSlot.EnableChildObject();
	}

	protected override void 	ReleaseChildObject()
	{
		_itemSlot.ReleaseChildObject();
	}
	
	protected override void _Upate()
	{
		_itemSlot.Update();
	}
}
