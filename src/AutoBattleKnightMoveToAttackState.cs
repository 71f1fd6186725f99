/*
 * Knight auto-battle move-to-attack state, inheriting everything from the player base class.
 */
using UnityEngine;

public class AutoBattleKnightMoveToAttackState : AutoBattlePlayerMoveToAttackState
{
	public AutoBattleKnightMoveToAttackState(Player owner)	: base(owner)
	{
	}


}
