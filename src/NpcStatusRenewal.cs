/*
 * Turns an NPC's stored stats into final values: each result type is computed either by the
 * inherited GetResultValue, which combines a base stat with its flat and percent bonuses, or by
 * reading a single stored stat.
 */
using UnityEngine;
using Constants;

/// <summary>
/// NPC 스테이터스를 계산한다.
/// </summary>
public class NpcStatusRenewal : ObjectStatusRenewal
{
    protected ObjectBase _owner;

    public NpcStatusRenewal(ObjectBase owner) : base(owner)
    {
        _owner = owner;
    }

    /// <summary>
    /// Unlike the player mapping, no paragon stat enters any of these results.
    /// </summary>
    public override float GetResultStatus(ObjectResultStatus type)
    {
        switch (type)
        {
            case ObjectResultStatus.MaxHp:
                return GetResultValue(ObjectStatusType.BasicHp, ObjectStatusType.AddConstHp, ObjectStatusType.AddPerHp);
            case ObjectResultStatus.MaxMp:
                return GetResultValue(ObjectStatusType.BasicMp, ObjectStatusType.AddConstMp, ObjectStatusType.AddPerMp);
            case ObjectResultStatus.NormalAtkMin:
                return GetResultValue(ObjectStatusType.BasicAtkMin, ObjectStatusType.AddConstAtk, ObjectStatusType.AddPerAtk);
            case ObjectResultStatus.NormalAtkMax:
                return GetResultValue(ObjectStatusType.BasicAtkMax, ObjectStatusType.AddConstAtk, ObjectStatusType.AddPerAtk);
            case ObjectResultStatus.NormalDef:
                return GetResultValue(ObjectStatusType.BasicDef, ObjectStatusType.AddConstDef, ObjectStatusType.AddPerDef);
            case ObjectResultStatus.CriProbability:
                // Critical, skill and damage results read one stored value with no bonus applied.
                return GetStatus(ObjectStatusType.CriProbability);
            case ObjectResultStatus.CriAtk:
                return GetStatus(ObjectStatusType.CriAtk);
            case ObjectResultStatus.SkillAtk:
                return GetStatus(ObjectStatusType.SkillAtk);
            case ObjectResultStatus.SkillCriProbability:
                return GetStatus(ObjectStatusType.SkillCriProbability);
            case ObjectResultStatus.SkillCriAtk:
                return GetStatus(ObjectStatusType.SkillCriAtk);
            case ObjectResultStatus.TrueDamage:
                return GetStatus(ObjectStatusType.TrueDamage);
            case ObjectResultStatus.DamageReduction:
                return GetStatus(ObjectStatusType.DamageReduction);
            case ObjectResultStatus.AtkSpeed:
                // Attack speed combines only the base value with a percent bonus.
                return GetResultValue(ObjectStatusType.AtkSpeed, ObjectStatusType.AddPerAtkSpeed);
            case ObjectResultStatus.RunSpeed:
                return GetResultValue(ObjectStatusType.RunSpeed, ObjectStatusType.AddConstRunSpeed, ObjectStatusType.AddPerRunSpeed);
            case ObjectResultStatus.NotifySight:
                // Sight is a plain sum of the base value and its flat bonus.
                return GetStatus(ObjectStatusType.NotifySight) + GetStatus(ObjectStatusType.AddConstNotifySight);
			// Walk speed has a case only in this NPC mapping; the player mapping has none.
			case ObjectResultStatus.WalkSpeed:
				return GetResultValue(ObjectStatusType.WalkSpeed, ObjectStatusType.AddConstWalkSpeed, ObjectStatusType.AddPerWalkSpeed);
        }

        // Any result type not listed, such as FeverTime or SkillCoolTime, yields 0 for NPCs.
        return 0;
    }
}
