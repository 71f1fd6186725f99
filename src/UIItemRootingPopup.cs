/*
 * Shows a popup for a looted item: Init reads the RootPopupInfo from _popupInfo, fills an item
 * slot from its code, and writes the item name in its grade color.
 */
using UnityEngine;
using Constants;

public class UIItemRootingPopup : UIUppercenterPopupBase
{
	protected PackedSprite		_imgLeft;
	protected PackedSprite		_imgRight;
	protected PackedSprite		_imgSlotBg;
	
	private UIItem				_uiItem;
	protected SpriteText		_txtItem;
	
	public static string GetDefaultName()
	{
		return "UIItemRootingPopup";
	}
	
	protected override void SetChild()
	{
		_container	= transform;
		_imgLeft 	= UIContainerRoot.FindChildComponent< PackedSprite >( transform, "_imgLeft" );
		_imgRight 	= UIContainerRoot.FindChildComponent< PackedSprite >( transform, "_imgRight" );
		_imgSlotBg 	= UIContainerRoot.FindChildComponent< PackedSprite >( transform, "_imgSlotBg" );
		_txtItem	= UIContainerRoot.FindChildComponent< SpriteText > ( transform , "_txtItem" );
		
		// The item slot is built inside the slot background sprite.
		_uiItem		= UIItem.Create( _imgSlotBg.transform, Vector2.zero );
	}
	
	protected override void Init()
	{
		RootPopupInfo info = this._popupInfo as RootPopupInfo;
		
		// Without a RootPopupInfo the container destroys itself and nothing is filled.
		if(info == null)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
			return;
		}
		
		_uiItem.SetData( info._ItemCode );

		_txtItem.SetColor( UIConstants.UIConst.GetItemGradeColor(info._Grade) );
		// An amount of 3 gives the name followed by " X3"; an amount of 1 or less shows the name
		// alone.
		if(info._Amount > 1)
			_txtItem.Text = info._ItemName + " X" + info._Amount;
		else
			_txtItem.Text = info._ItemName;
		
	}
}
