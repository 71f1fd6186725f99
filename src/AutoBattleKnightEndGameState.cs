/*
 * Knight auto-battle end-game state, relying entirely on the player base class.
 */
using UnityEngine;

public class AutoBattleKnightEndGameState : AutoBattlePlayerEndGameState
{
	public AutoBattleKnightEndGameState(Player owner)	: base(owner)
	{
	}
}
