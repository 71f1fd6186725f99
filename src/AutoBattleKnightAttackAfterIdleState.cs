/*
 * Knight version of the auto-battle post-attack idle state, inheriting all behavior from the
 * player base.
 */
using UnityEngine;

public class AutoBattleKnightAttackAfterIdleState : AutoBattlePlayerAttackAfterIdleState
{
	public AutoBattleKnightAttackAfterIdleState(Player owner)	: base(owner)
	{
	}
}
