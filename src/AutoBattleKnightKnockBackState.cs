/*
 * Knight auto-battle knockback state that keeps the player base behavior but sets its own
 * _checkPointRatio and _totalPlayTime in the constructor.
 */
using UnityEngine;

public class AutoBattleKnightKnockBackState : AutoBattlePlayerKnockBackState
{
	public AutoBattleKnightKnockBackState(Player owner)	: base(owner)
	{
		_checkPointRatio = 0.568f;
		_totalPlayTime = 0.977022f;
	}


}
