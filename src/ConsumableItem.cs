/*
 * Asks the server to use one unit of an item. Only when the callback reports success does it run
 * the overridable Using hook, which is empty here.
 */
using UnityEngine;

public class ConsumableItem : UseableItemBase
{
    public ConsumableItem()
    {
    }

    public virtual void Use(Actor actor, ItemBase item)
    {
		var sb = new System.Text.StringBuilder();
		sb.Append( "ItemSeq : " );
		sb.Append( item._ItemSequence );
		sb.Append( "  ItemCode : " );
		sb.Append( item._ItemCode );
		sb.Append( "  ItemAmount : " );
		sb.Append( item._Amount );
		
		sb.Length = 0;

		// Items with an amount of zero or less send no request.
		if( item._Amount > 0 )
		{   //현재는 하나씩만 사용가능함.
			ProtocolManager.Instance.itemProtocol.RequestUseItem(item._ItemIdx, item._ItemCode, 1 ,
				(obj) => 
				{ 
					if( obj )
					{
						Using(actor, item); 
					}
				}
			);
		}
    }

	 protected virtual void Using(Actor actor, ItemBase item)
	 {
	 }
}
