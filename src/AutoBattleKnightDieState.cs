/*
 * Knight auto-battle die state, adding nothing beyond the player base class.
 */
using UnityEngine;

public class AutoBattleKnightDieState : AutoBattlePlayerDieState
{
	public AutoBattleKnightDieState(Player owner)	: base(owner)
	{
	}


}
