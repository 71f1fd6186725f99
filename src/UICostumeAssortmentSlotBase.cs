/*
 * A costume slot variant that zeroes its code, buy count and price on construction and keeps the
 * base info display.
 */
using UnityEngine;


public class UICostumeAssortmentSlotBase : UICostumeSlotBase {

	//--------------------------------------------------------------------------
	// Constructor / Destructor
	//--------------------------------------------------------------------------
	public	UICostumeAssortmentSlotBase( string name, UILItemRoot itemRoot, Vector3 position) : 
	base( name, itemRoot, position)
	{
		_tableCode = 0;
		_buyCount = 0;
		_price._Value = 0;
	}

	//--------------------------------------------------------------------------
	// Function
	//--------------------------------------------------------------------------
	protected override void		SetInfo()
	{
        base.SetInfo();
	}

	/// <summary>
	/// This empty override leaves the buy click with no action for this slot type.
	/// </summary>
	protected override void OnClickBuy()
	{
	}
}
