/*
 * Knight auto-battle move-to-target state, inheriting everything from the player base class.
 */
using UnityEngine;

public class AutoBattleKnightMoveToTargetState : AutoBattlePlayerMoveToTargetState
{
	public AutoBattleKnightMoveToTargetState(Player owner)	: base(owner)
	{
	}


}
