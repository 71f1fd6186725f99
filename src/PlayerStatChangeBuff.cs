/*
 * StatChangeBuff that records the receiver as a Player when it is the hero. For any other receiver
 * it marks itself finished before the normal stat apply in base.Apply runs.
 */
using UnityEngine;

public class PlayerStatChangeBuff : StatChangeBuff
{
	protected Player _playerRoot;

	public PlayerStatChangeBuff( BuffEvent buffEvent, ObjectBase receiver, Constants.ObjectStatType statType) : base( buffEvent, receiver, statType, Constants.ObjectStatType.None )
	{
	}
	
	public PlayerStatChangeBuff( BuffEvent buffEvent, ObjectBase receiver, ObjectStatusType statType ) : base( buffEvent, receiver, statType, ObjectStatusType.None )
	{
	}

	public override void Apply()
	{
		if( _Receiver.IsHero() == true )
		{
			_playerRoot = _Receiver as Player;
		}
		
		if( _playerRoot == null ) 
		{
			_IsFinished = true;
		}
		
		base.Apply();
	}
}
