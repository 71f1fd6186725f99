/*
 * Knight auto-battle damaged state, reusing the player base behavior unchanged.
 */
using UnityEngine;

public class AutoBattleKnightDamagedState : AutoBattlePlayerDamagedState
{
	public AutoBattleKnightDamagedState(Player owner)	: base(owner)
	{
	}
}
