/*
 * Knight auto-battle global state, with behavior inherited unchanged from the player version.
 */
using UnityEngine;

public class AutoBattleKnightGlobalState : AutoBattlePlayerGlobalState
{
	public AutoBattleKnightGlobalState(Player owner)	: base(owner)
	{
	}


}
