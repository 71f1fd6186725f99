/*
 * Knight auto-battle attack delay state; all behavior comes from the player base class.
 */
using UnityEngine;

public class AutoBattleKnightAttackDelayState : AutoBattlePlayerAttackDelayState
{
	public AutoBattleKnightAttackDelayState(Player owner)	: base(owner)
	{
	}
}
