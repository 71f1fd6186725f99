/*
 * Extends Marshaler with Write/Read overload pairs so that P2P messages can carry character, user,
 * buff and damage data. Each Read must take fields in exactly the order its Write put them, since
 * the message holds no field names. NetBuffEvent and NetDamageEvent reuse the BuffEvent layout as
 * a prefix. Enums travel as ints and are cast back after reading. Every Read chains its calls with
 * the non-short-circuiting &, so all reads are attempted and the out value is always built, with
 * ok telling whether every read succeeded.
 */
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;

/// <summary>
/// Marshals the project's own types that the P2P calls carry (HSPartyC2C, and HSPVPC2C through
/// PVPMarshaler); every other type goes to Nettention.Proud.Marshaler. Objects travel as their
/// unique codes, as NetBuffEvent and NetDamageEvent hold them.
/// </summary>
public class P2PMarshaler : Marshaler
{
    public static void Write(Message msg, CharacterInfo info)
    {
        Write(msg, info._Sequence);
        Write(msg, info._Name);
        Write(msg, info._CharacterClassCode);
        Write(msg, info._Gs._Value);
        // Only the first two entries of _Levels and _Exps are sent, and Read rebuilds them as
        // two-element arrays.
        Write(msg, info._Levels[0]._Value);
        Write(msg, info._Levels[1]._Value);
        Write(msg, info._Exps[0]);
        Write(msg, info._Exps[1]);
    }

    public static bool Read(Message msg, out CharacterInfo info)
    {
        int sequence, classCode, gs, level, paragonLevel, exp, paragonExp;
        string name;
        bool ok = Read(msg, out sequence) & Read(msg, out name) & Read(msg, out classCode) & Read(msg, out gs)
            & Read(msg, out level) & Read(msg, out paragonLevel) & Read(msg, out exp) & Read(msg, out paragonExp);
        // The last two constructor arguments are not on the wire, so the receiving side always
        // gets 0 for them.
        info = new CharacterInfo(sequence, classCode, name, new int[] { level, paragonLevel }, new int[] { exp, paragonExp }, gs, 0, 0);
        return ok;
    }

    public static void Write(Message msg, P2PUserInfo info)
    {
        // Resolves to the CharacterInfo overload above, so the user layout starts with the full
        // character layout.
        Write(msg, info._CharInfo);
        Write(msg, info._UserSeq);
        Write(msg, info._VipLevel);
        Write(msg, info._SkillCodes);
        Write(msg, info._PetCodes);
        Write(msg, info._Seed);
    }

    public static bool Read(Message msg, out P2PUserInfo info)
    {
        CharacterInfo charInfo;
        int userSeq, vipLevel, seed;
        List<int> skillCodes, petCodes;
        bool ok = Read(msg, out charInfo) & Read(msg, out userSeq) & Read(msg, out vipLevel)
            & Read(msg, out skillCodes) & Read(msg, out petCodes) & Read(msg, out seed);
        info = new P2PUserInfo(charInfo, userSeq, vipLevel, skillCodes, petCodes, seed);
        return ok;
    }

    /// <summary>
    /// The buff's own values; its owner and target stay with the sender (the receiver sets them).
    /// </summary>
    public static void Write(Message msg, BuffEvent buff)
    {
        Write(msg, (int)buff._BuffEventType);
        Write(msg, buff._MakeBaseCode);
        Write(msg, buff._BuffCode);
        Write(msg, buff._BuffTickTime);
        Write(msg, buff._BuffTotalTime);
        Write(msg, buff._BuffValue);
        Write(msg, (int)buff._BuffValueType);
        Write(msg, (int)buff._BuffAreaType);
        Write(msg, buff._BuffReach);
        Write(msg, buff._BuffAngle);
        Write(msg, buff._BuffStartAngle);
        Write(msg, buff._BuffScope);
        Write(msg, (int)buff._TargetType);
        Write(msg, (int)buff._SourceType);
        Write(msg, buff._DiscardPassiveInvoke);
        // A presence flag goes first, and then the vector is always written, as zero when absent.
        // The layout therefore has the same length either way, and ReadBuff can read both fields
        // unconditionally.
        Write(msg, buff._TargetPos.HasValue);
        Write(msg, buff._TargetPos.HasValue ? buff._TargetPos.Value : Vector3.zero);
    }

    public static bool Read(Message msg, out BuffEvent buff)
    {
        buff = new BuffEvent();
        return ReadBuff(msg, buff);
    }

    public static void Write(Message msg, NetBuffEvent buff)
    {
        // The cast picks the BuffEvent overload at compile time. Without it, the call would
        // resolve back to this method and recurse.
        Write(msg, (BuffEvent)buff);
        Write(msg, buff._OwnerUniqueCode);
        Write(msg, buff._TargetUniqueCode);
    }

    public static bool Read(Message msg, out NetBuffEvent buff)
    {
        buff = new NetBuffEvent();
        // Reads the shared buff prefix and then the two unique codes, in the same order Write put
        // them.
        return ReadBuff(msg, buff) & Read(msg, out buff._OwnerUniqueCode) & Read(msg, out buff._TargetUniqueCode);
    }

    public static void Write(Message msg, NetDamageEvent damage)
    {
        Write(msg, (BuffEvent)damage);
        // The damage fields follow the shared buff prefix; the owner and target codes come near
        // the end, just before _ApplyDamage.
        Write(msg, damage._DownValue);
        Write(msg, (int)damage._Direction);
        Write(msg, damage._ArmorBreakPower);
        Write(msg, damage._HitSoundPathKey);
        Write(msg, damage._HitTypeName);
        Write(msg, damage._FomulaValue);
        Write(msg, damage._NormalAtkMin);
        Write(msg, damage._NormalAtkMax);
        Write(msg, damage._SkillAtkAddRatio);
        Write(msg, damage._CriProbability);
        Write(msg, damage._CriAtkAddRatio);
        Write(msg, damage._ObjectBreakPower);
        Write(msg, damage._IgnoreDefenseValue);
        Write(msg, damage._OwnerUniqueCode);
        Write(msg, damage._TargetUniqueCode);
        Write(msg, damage._ApplyDamage);
    }

    public static bool Read(Message msg, out NetDamageEvent damage)
    {
        damage = new NetDamageEvent();
        int direction;
        bool ok = ReadBuff(msg, damage) & Read(msg, out damage._DownValue) & Read(msg, out direction)
            & Read(msg, out damage._ArmorBreakPower) & Read(msg, out damage._HitSoundPathKey) & Read(msg, out damage._HitTypeName)
            & Read(msg, out damage._FomulaValue) & Read(msg, out damage._NormalAtkMin) & Read(msg, out damage._NormalAtkMax)
            & Read(msg, out damage._SkillAtkAddRatio) & Read(msg, out damage._CriProbability) & Read(msg, out damage._CriAtkAddRatio)
            & Read(msg, out damage._ObjectBreakPower) & Read(msg, out damage._IgnoreDefenseValue)
            & Read(msg, out damage._OwnerUniqueCode) & Read(msg, out damage._TargetUniqueCode) & Read(msg, out damage._ApplyDamage);
        // The direction is read into an int local to match the int that Write sent, and it is cast
        // only after all reads.
        damage._Direction = (ProgressDirection)direction;
        return ok;
    }

    private static bool ReadBuff(Message msg, BuffEvent buff)
    {
        int eventType, valueType, areaType, targetType, sourceType;
        bool hasTargetPos;
        Vector3 targetPos;
        bool ok = Read(msg, out eventType) & Read(msg, out buff._MakeBaseCode) & Read(msg, out buff._BuffCode)
            & Read(msg, out buff._BuffTickTime) & Read(msg, out buff._BuffTotalTime) & Read(msg, out buff._BuffValue)
            & Read(msg, out valueType) & Read(msg, out areaType) & Read(msg, out buff._BuffReach) & Read(msg, out buff._BuffAngle)
            & Read(msg, out buff._BuffStartAngle) & Read(msg, out buff._BuffScope) & Read(msg, out targetType) & Read(msg, out sourceType)
            & Read(msg, out buff._DiscardPassiveInvoke) & Read(msg, out hasTargetPos) & Read(msg, out targetPos);
        buff._BuffEventType = (BuffEventType)eventType;
        buff._BuffValueType = (BuffValueType)valueType;
        buff._BuffAreaType = (BuffAreaType)areaType;
        buff._TargetType = (BuffTargrtType)targetType;
        buff._SourceType = (BuffSourceType)sourceType;
        // The flag decides whether the read vector is kept. When it is false, the zero vector that
        // was written is discarded and _TargetPos becomes null.
        buff._TargetPos = hasTargetPos ? targetPos : (Vector3?)null;
        return ok;
    }
}
