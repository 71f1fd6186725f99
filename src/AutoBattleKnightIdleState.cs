/*
 * Knight auto-battle idle state; the player base class supplies all behavior.
 */
using UnityEngine;

public class AutoBattleKnightIdleState : AutoBattlePlayerIdleState
{
	public AutoBattleKnightIdleState(Player owner)	: base(owner)
	{
	}
}
