/*
 * Knight auto-battle skill action state, reusing the player base behavior unchanged.
 */
using UnityEngine;

public class AutoBattleKnightSkillActionState : AutoBattlePlayerSkillActionState
{
	public AutoBattleKnightSkillActionState(Player owner)	: base(owner)
	{
	}
}
