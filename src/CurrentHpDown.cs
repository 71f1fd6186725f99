/*
 * One-shot buff: if its event is a DamageEvent, it points that damage at the receiver and applies
 * it, then finishes at once either way.
 */
using UnityEngine;

public class CurrentHpDown : Buff
{
	public CurrentHpDown( BuffEvent buffEvent, ObjectBase receiver ) : base( buffEvent, receiver )
	{
	}
	
	public override void Apply()
	{
		base.Apply();
		
		DamageEvent damageEvent = _buffEvent as DamageEvent;
		if( damageEvent != null )
		{
			damageEvent._Target = _Receiver;
			_Receiver.TakeDamage( damageEvent, true );
		}
		
		_IsFinished = true;
	}
}
