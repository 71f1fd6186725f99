/*
 * Enums for tactic conditions: target selection, the condition's base target, comparison results,
 * and condition kinds per target.
 */
using UnityEngine;

namespace Tactic
{
	public enum SettingTargetType
    {
        Near,
        Far,
        AggroRankLow,
        AggroRankHigh,
    }

	/// <summary>
	/// 조건이 어떤 대상을 기준으로 하였는지
	/// </summary>
	public enum TargetType
    {
        Self,
        Ally,
        Enemy,
        PreviousTarget,
        AggroRank,
    }

    public enum TermsState
    {
        None,
        /// <summary>
        /// None is 0, so an unset state matches none of Higher, Equal, Lower or Different.
        /// </summary>
        Higher,
        Equal,
        Lower,
        Different,
    }

    public enum AllysTermsKind
    {
        None,
        Always,
        Health,
        Mana,
        State,
        Distance,
        AllyCount,
        ClassGrade,
        MinionCount,
    }

	public enum EnemysTermsKind
	{
		None,
		Always,
		Health,
		Mana,
		State,
		Distance,
		EnemyCount,
		ClassGrade,
		Angle,
	};

	public enum SelfTermsKind
	{
		/// <summary>
		/// Unlike the other kind enums, Always here is 0 and there is no None member.
		/// </summary>
		Always, 
        Health,
        Mana,
        State,
    }

	public enum PreviousTargetTermsKind
	{
		None, 
        Ally_Health,
        Enemy_Health,
        Ally_Mana,
        Enemy_Mana,
        Ally_State,
        Enemy_State,
        Ally_Distance,
        Enemy_Distance,
    }
    
    public enum AggroRankTermsKind
    {
        /// <summary>
        /// This enum has a single member, whose value is 0.
        /// </summary>
        SelectByRank,
    }
}
