/*
 * Builds a player's stat table from class values, equipped item options, pets, skill passives and
 * runes, then turns it into final results. Setup fills the table after base.Setup by calling each
 * setter in turn. Most setters write one entry from the owner's class value or from ItemManager
 * for this character, while the cooldown, cost, reward, pet, skill and rune passes go through
 * AddStatus. GetResultStatus then reads the table, adding a paragon term through a private
 * four-part formula for HP, MP, attack and defense.
 */
using UnityEngine;
using Constants;
using System;
using System.Collections.Generic;
using OBTARIX;

/// <summary>
/// 플레이어 스테이터스를 계산한다.
/// </summary>
public class PlayerStatusRenewal : ObjectStatusRenewal
{
    /// <summary>
    /// Row keys in the data table whose "value" column gives the base critical damage; item bonuses
    /// are added on top.
    /// </summary>
    private const int CriAtkFormulaCode = 800100001;
    private const int SkillCriAtkFormulaCode = 800100002;

    /// <summary>
    /// Identifies the character whose equipment, pets, skill passives and runes are queried.
    /// </summary>
    protected int _characterSeq;
    /// <summary>
    /// Typed as Player so the class-level properties the setters read are reachable without
    /// casting.
    /// </summary>
    protected Player _owner;

    public PlayerStatusRenewal(int characterSeq, Player owner) : base(owner)
    {
        _characterSeq = characterSeq;
        _owner = owner;
    }

    public override void Setup()
    {
        // Runs before any setter below, so its work precedes every entry written here.
        base.Setup();

        // HP, MP, attack and defense are each written as base, paragon, flat and percent entries,
        // the four parts the private GetResultValue combines.
        SetBasicHp();
        SetAddParagonHp();
        SetAddConstHp();
        SetAddPerHp();

        SetBasicMP();
        SetAddParagonMP();
        SetAddConstMP();
        SetAddPerMP();

        SetBasicAttack();
        SetAddParagonAtk();
        SetAddConstAtk();
        SetAddPerAtk();

        SetBasicDef();
        SetParagonDef();
        SetConstDef();
        SetPerDef();

        SetCriProbability();
        SetCriAtk();

        SetSkillAtk();
        SetSkillCriProbability();
        SetSkillCriAtk();

        SetTrueDamage();
        SetDamageReduction();

        SetAtkSpeed();
        SetAddAtkSpeed();

        SetMoveSpeed();
        SetAddMoveSpeed();

        SetFeverTime();
        SetAddFeverTime();

        SetFeverCharge();
        SetAddFeverCharge();

        // From here on the setters use AddStatus rather than writing the table directly; the pet,
        // skill and rune passes can name any status type, including ones set above.
        SetSkillPassive();
        SetSkillCoolTime();
        SetSkillMpCost();

        SetPetUseCoolTime();

        SetDungeonExpReward();
        SetDungeonGoldReward();

        SetPetPassive();
        SetPetStatConversion();

        // Runes are applied last, after the skill and pet contributions.
        SetRuneStat();
    }

    /// <summary>
    /// 기본 HP 스테이터스를 설정한다.
    /// </summary>
    private void SetBasicHp()
    {
        // Class-level HP becomes the base term that the percent bonus later multiplies.
        _status.Add(ObjectStatusType.BasicHp, _owner.ClassLevelHp);
    }

    /// <summary>
    /// 파라곤 HP 스테이터스를 설정한다.
    /// </summary>
    private void SetAddParagonHp()
    {
        // Paragon HP is added flat and is not scaled by the percent bonus.
        _status.Add(ObjectStatusType.AddParagonHp, _owner.ClassParagonLevelHp);
    }

    /// <summary>
    /// 고정값 HP 스테이터스를 설정한다.
    /// </summary>
    private void SetAddConstHp()
    {
        // The rank option value ItemManager reports for this character's equipped gear becomes the
        // flat HP term.
        float itemAddConstHp = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddConstHp);
        _status.Add(ObjectStatusType.AddConstHp, itemAddConstHp);
    }

    /// <summary>
    /// 퍼센트 HP 스테이터스를 설정한다.
    /// </summary>
    private void SetAddPerHp()
    {
        // GetResultValue multiplies base HP by this value directly, so 0.1 with base 500 adds 50.
        float itemAddPerHp = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddPerHp);
        _status.Add(ObjectStatusType.AddPerHp, itemAddPerHp);
    }

    /// <summary>
    /// 기본 MP 스테이터스를 설정한다.
    /// </summary>
    private void SetBasicMP()
    {
        // Same four-part layout as HP, applied to MP.
        _status.Add(ObjectStatusType.BasicMp, _owner.ClassLevelMp);
    }

    /// <summary>
    /// 파라곤 MP 스테이터스를 설정한다.
    /// </summary>
    private void SetAddParagonMP()
    {
        _status.Add(ObjectStatusType.AddParagonMp, _owner.ClassParagonLevelMp);
    }

    /// <summary>
    /// 고정값 MP 스테이터스를 설정한다.
    /// </summary>
    private void SetAddConstMP()
    {
        float itemAddConstMp = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddConstMp);
        _status.Add(ObjectStatusType.AddConstMp, itemAddConstMp);
    }

    /// <summary>
    /// 퍼센트 MP 스테이터스를 설정한다.
    /// </summary>
    private void SetAddPerMP()
    {
        float itemAddPerMp = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddPerMp);
        _status.Add(ObjectStatusType.AddPerMp, itemAddPerMp);
    }

    /// <summary>
    /// 기본공격력 스테이터스를 설정한다.
    /// </summary>
    private void SetBasicAttack()
    {
        // Only items that ItemManager returns for the NormalAtk option contribute their offense
        // ranges here.
        List<EquipmentItem> equipedItemList = SingletonBase<ItemManager>.Instance.GetEquipedItemByStatusOption(_characterSeq, BuffCode.NormalAtk);

        // Integer sums; an empty list leaves both at 0.
        int statAtkMin = 0;
        int statAtkMax = 0;

        for( int i = 0; i < equipedItemList.Count; ++i )
        {
            // Non-positive values are skipped: items with min 10 and max 20, and with min 5 and
            // max -1, give 15 and 20.
            if( equipedItemList[ i ]._OffenseMin > 0 )
            {
                statAtkMin += equipedItemList[ i ]._OffenseMin;
            }

            if( equipedItemList[ i ]._OffenseMax > 0 )
            {
                statAtkMax += equipedItemList[ i ]._OffenseMax;
            }
        }

        // Min and max are stored separately; GetResultStatus applies the same paragon, flat and
        // percent terms to each.
        _status.Add(ObjectStatusType.BasicAtkMin, statAtkMin);
        _status.Add(ObjectStatusType.BasicAtkMax, statAtkMax);
    }

    /// <summary>
    /// 파라곤 공격력 스테이터스를 설정한다.
    /// </summary>
    private void SetAddParagonAtk()
    {
        // A single paragon attack value feeds both the min and the max result.
        _status.Add(ObjectStatusType.AddParagonAtk, _owner.ClassParagonAtk);
    }

    /// <summary>
    /// 고정값 공격력 스테이터스를 설정한다.
    /// </summary>
    private void SetAddConstAtk()
    {
        float itemAddConstAtk = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddConstAtk);
        _status.Add(ObjectStatusType.AddConstAtk, itemAddConstAtk);
    }

    /// <summary>
    /// 퍼센트 공격력 스테이터스를 설정한다.
    /// </summary>
    private void SetAddPerAtk()
    {
        float itemAddPerAtk = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddPerAtk);
        _status.Add(ObjectStatusType.AddPerAtk, itemAddPerAtk);
    }

    /// <summary>
    /// 기본방어력 스테이터스를 설정한다.
    /// </summary>
    private void SetBasicDef()
    {
        // Defense follows the attack pattern, with one value per item taken from the items listed
        // for NormalDef.
        List<EquipmentItem> equipedItemList = SingletonBase<ItemManager>.Instance.GetEquipedItemByStatusOption(_characterSeq, BuffCode.NormalDef);

        int statDef = 0;

        for (int i = 0; i < equipedItemList.Count; ++i)
        {
            // Zero or negative defense is ignored, so one item cannot lower the total.
            if (equipedItemList[i]._Defense > 0)
            {
                statDef += equipedItemList[i]._Defense;
            }
        }

        // Integer total stored as the base term; 0 when the list is empty.
        _status.Add(ObjectStatusType.BasicDef, statDef);
    }

    /// <summary>
    /// 파라곤 방어력 스테이터스를 설정한다.
    /// </summary>
    private void SetParagonDef()
    {
        _status.Add(ObjectStatusType.AddParagonDef, _owner.ClassParagonDef);
    }

    /// <summary>
    /// 플랫방어력 스테이터스를 설정한다.
    /// </summary>
    private void SetConstDef()
    {
        // Flat defense from item options, added after paragon defense and outside the percent
        // scaling.
        float itemAddConstDef = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddConstDef);
        _status.Add(ObjectStatusType.AddConstDef, itemAddConstDef);
    }

    /// <summary>
    /// 퍼센트 방어력 스테이터스를 설정한다.
    /// </summary>
    private void SetPerDef()
    {
        float itemAddPerDef = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddPerDef);
        _status.Add(ObjectStatusType.AddPerDef, itemAddPerDef);
    }

    private void SetCriProbability()
    {
        // 캐릭터 자체의 치명타 수치
        float criValue = _owner.ClassCritical;

        // 아이템으로 인해 아이템의 치명타 추가
        criValue += SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddCriProbability);

        // Class critical plus the item option; the final result later also adds
        // AddConstCriProbability.
        _status.Add(ObjectStatusType.CriProbability, criValue);
    }

    private void SetCriAtk()
    {
        // 치명타 계산 공식 DB에서 가져옴
        float criAtk = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(CriAtkFormulaCode, "value");

        // 아이템으로 인해 추가된 치명타공격 데미지
        criAtk += SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddCriAtk);

        // Stored as one value; GetResultStatus later adds AddConstCriAtk to it through the
        // inherited GetResultValue.
        _status.Add(ObjectStatusType.CriAtk, criAtk);
    }

    private void SetSkillAtk()
    {
        // 아이템으로 인해 추가된 스킬공격
        float itemAtkSkill = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddSkillAtk);

        // Skill attack starts only from items; it has no class term.
        _status.Add(ObjectStatusType.SkillAtk, itemAtkSkill);
    }

    private void SetSkillCriProbability()
    {
        // 아이템으로 인해 추가된 스킬치명타 확률
        float itemSkillCriProb = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddSkillCriProbability);

        // Only the item option is stored; AddConstSKillCriProbability is added at result time.
        _status.Add(ObjectStatusType.SkillCriProbability, itemSkillCriProb);
    }

    private void SetSkillCriAtk()
    {
        // 치명타 계산 공식 DB에서 가져옴
        float skillCriAtk = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SkillCriAtkFormulaCode, "value");

        // 아이템으로 인해 추가된 치명타공격 데미지
        skillCriAtk += SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddSkillCriAtk);

        // Same shape as CriAtk, but keyed by SkillCriAtkFormulaCode and the skill item option.
        _status.Add(ObjectStatusType.SkillCriAtk, skillCriAtk);
    }

    private void SetTrueDamage()
    {
        // 아이템으로 인해 추가된 고정피해 데미지
        float itemTrueDamage = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddTrueDamage);
        // Read back unmodified by GetResultStatus.
        _status.Add(ObjectStatusType.TrueDamage, itemTrueDamage);
    }

    private void SetDamageReduction()
    {
        // 아이템으로 인해 추가된 데미지 감소
        float itemDamageReduction = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddDamageReduction);
        // Also returned as stored, with no flat or percent term.
        _status.Add(ObjectStatusType.DamageReduction, itemDamageReduction);
    }

    private void SetAtkSpeed()
    {
        // Class attack speed is the base value.
        _status.Add(ObjectStatusType.AtkSpeed, _owner.ClassAtkSpeed);
    }

    private void SetAddAtkSpeed()
    {
        float itemAddAtkSpd = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddAttackSpeed);
        // The item value goes into the percent slot that the AtkSpeed result pairs with the base.
        _status.Add(ObjectStatusType.AddPerAtkSpeed, itemAddAtkSpd);
    }

    private void SetMoveSpeed()
    {
        // Class move speed is stored as RunSpeed; no walk speed is set for players here.
        _status.Add(ObjectStatusType.RunSpeed, _owner.ClassMoveSpeed);
    }

    private void SetAddMoveSpeed()
    {
        float itemAddMoveSpd = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddMoveSpeed);
        // Item move speed is likewise a percent term, applied to RunSpeed.
        _status.Add(ObjectStatusType.AddPerRunSpeed, itemAddMoveSpd);
    }

    private void SetFeverTime() {
        // Class fever time and fever charge each pair with one item bonus in GetResultStatus.
        _status.Add(ObjectStatusType.FeverTime, _owner.ClassFeverTime);
    }

    private void SetAddFeverTime() {
        float itemAddFeverTime = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddFeverTime);
        _status.Add(ObjectStatusType.AddFeverTime, itemAddFeverTime);
    }

    private void SetFeverCharge() {
        _status.Add(ObjectStatusType.FeverCharge, _owner.ClassFeverCharge);
    }

    private void SetAddFeverCharge() {
        float itemAddFeverCharge = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddFeverCharge);
        _status.Add(ObjectStatusType.AddFeverCharge, itemAddFeverCharge);
    }

    private void SetSkillCoolTime()
    {
        float itemSkillCoolTime = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddSkillCoolTime);
        // Goes through AddStatus like the later passes, which can target the same status type.
        AddStatus(ObjectStatusType.SkillCoolTime, itemSkillCoolTime);
    }

    private void SetSkillMpCost()
    {
        float itemSkillMpCost = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddSkillMpCost);
        AddStatus(ObjectStatusType.SkillMpCost, itemSkillMpCost);
    }

    private void SetPetUseCoolTime()
    {
        float itemPetCoolTime = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddPetUseCoolTime);
        // Pet cooldown option from items, read back with the one-argument GetResultValue.
        AddStatus(ObjectStatusType.PetUseCoolTime, itemPetCoolTime);
    }

    private void SetDungeonExpReward()
    {
        float itemExp = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddDungeonExpReward);
        // Dungeon reward bonuses are returned exactly as stored.
        AddStatus(ObjectStatusType.DungeonExpReward, itemExp);
    }

    private void SetDungeonGoldReward()
    {
        float itemGold = SingletonBase<ItemManager>.Instance.GetEquipedItemRankOptionValue(_characterSeq, BuffCode.AddDungeonGoldReward);
        AddStatus(ObjectStatusType.DungeonGoldReward, itemGold);
    }

    /// <summary>
    /// 펫의 패시브 능력치 정보
    /// </summary>
    private void SetPetPassive()
    {
        // Each pet passive entry is passed to AddStatus under its own status type; an empty
        // dictionary adds nothing.
        Dictionary<ObjectStatusType, float> petPassiveValueList = SingletonGameObjectBase<PetManager>.Instance.GetEquipPetPassiveValues(_characterSeq);
        Dictionary<ObjectStatusType, float>.Enumerator dicPetPassive = petPassiveValueList.GetEnumerator();
        while (dicPetPassive.MoveNext())
        {
            AddStatus(dicPetPassive.Current.Key, dicPetPassive.Current.Value);
        }
    }

    private void SetPetStatConversion()
    {
        // Stat conversion values for this character's pets, applied the same way as the passives.
        Dictionary<ObjectStatusType, float> statConversionValues = SingletonGameObjectBase<PetManager>.Instance.GetPetStatConversionValues(_characterSeq);
        Dictionary<ObjectStatusType, float>.Enumerator stat = statConversionValues.GetEnumerator();
        while (stat.MoveNext())
            AddStatus(stat.Current.Key, stat.Current.Value);
    }

    /// <summary>
    /// 스킬의 패시브 능력정보
    /// </summary>
    private void SetSkillPassive()
    {
        // Skill passive values arrive as double and are narrowed to float by Convert.ToSingle,
        // which can lose precision.
        Dictionary<ObjectStatusType, double> skillPassives = GameUtil.GetSkillPassives(_characterSeq);
        Dictionary<ObjectStatusType, double>.Enumerator dicSkillPassive = skillPassives.GetEnumerator();
        while( dicSkillPassive.MoveNext() )
        {
            AddStatus(dicSkillPassive.Current.Key, Convert.ToSingle(dicSkillPassive.Current.Value));
        }
    }

    /// <summary>
    /// 룬의 스탯 능력정보
    /// </summary>
    private void SetRuneStat()
    {
        // Rune conversion values keyed by status type, each passed to AddStatus.
        var statConversion = SingletonBase<RuneManager>.Instance.GetRuneStatConversionValues(_characterSeq);
        var dicStat = statConversion.GetEnumerator();
        while( dicStat.MoveNext() )
        {
            AddStatus(dicStat.Current.Key, dicStat.Current.Value);
        }
    }

    /// <summary>
    /// Maps a result type to a value from the table; types with no case, such as WalkSpeed, return
    /// 0.
    /// </summary>
    public override float GetResultStatus(ObjectResultStatus type)
    {
        switch (type)
        {
            case ObjectResultStatus.MaxHp:
                // Paragon HP joins the four-part formula below, unlike in the NPC mapping.
                return GetResultValue(ObjectStatusType.BasicHp, ObjectStatusType.AddParagonHp, ObjectStatusType.AddConstHp, ObjectStatusType.AddPerHp);
            case ObjectResultStatus.MaxMp:
                return GetResultValue(ObjectStatusType.BasicMp, ObjectStatusType.AddParagonMp, ObjectStatusType.AddConstMp, ObjectStatusType.AddPerMp);
            case ObjectResultStatus.NormalAtkMin:
                // Min and max share the paragon, flat and percent terms: base min 15, paragon 5,
                // flat 10 and percent 0.2 give 15 + 5 + 10 + 3 = 33.
                return GetResultValue(ObjectStatusType.BasicAtkMin, ObjectStatusType.AddParagonAtk, ObjectStatusType.AddConstAtk, ObjectStatusType.AddPerAtk);
            case ObjectResultStatus.NormalAtkMax:
                return GetResultValue(ObjectStatusType.BasicAtkMax, ObjectStatusType.AddParagonAtk, ObjectStatusType.AddConstAtk, ObjectStatusType.AddPerAtk);
            case ObjectResultStatus.NormalDef:
                return GetResultValue(ObjectStatusType.BasicDef, ObjectStatusType.AddParagonDef, ObjectStatusType.AddConstDef, ObjectStatusType.AddPerDef);
            case ObjectResultStatus.CriProbability:
                // A plain sum; among the setters here, only the AddStatus passes can supply
                // AddConstCriProbability.
                return GetStatus(ObjectStatusType.CriProbability) + GetStatus(ObjectStatusType.AddConstCriProbability);
            case ObjectResultStatus.CriAtk:
                return GetResultValue(ObjectStatusType.CriAtk, ObjectStatusType.AddConstCriAtk);
            case ObjectResultStatus.SkillAtk:
                return GetResultValue(ObjectStatusType.SkillAtk, ObjectStatusType.AddConstSkillAtk, ObjectStatusType.AddPerSkillAtk);
            case ObjectResultStatus.SkillCriProbability:
                return GetStatus(ObjectStatusType.SkillCriProbability) + GetStatus(ObjectStatusType.AddConstSKillCriProbability);
            case ObjectResultStatus.SkillCriAtk:
                return GetResultValue(ObjectStatusType.SkillCriAtk, ObjectStatusType.AddConstSkillCriAtk, ObjectStatusType.AddPerSkillCriAtk);
            case ObjectResultStatus.TrueDamage:
                return GetStatus(ObjectStatusType.TrueDamage);
            case ObjectResultStatus.DamageReduction:
                return GetStatus(ObjectStatusType.DamageReduction);
            case ObjectResultStatus.AtkSpeed:
                return GetResultValue(ObjectStatusType.AtkSpeed, ObjectStatusType.AddPerAtkSpeed);
            case ObjectResultStatus.RunSpeed:
                return GetResultValue(ObjectStatusType.RunSpeed, ObjectStatusType.AddConstRunSpeed, ObjectStatusType.AddPerRunSpeed);
            case ObjectResultStatus.FeverTime:
                return GetResultValue(ObjectStatusType.FeverTime, ObjectStatusType.AddFeverTime);
            case ObjectResultStatus.FeverCharge:
                return GetResultValue(ObjectStatusType.FeverCharge, ObjectStatusType.AddFeverCharge);
            case ObjectResultStatus.SkillCoolTime:
                // Cooldown, MP cost and pet cooldown use the inherited one-argument
                // GetResultValue.
                return GetResultValue(ObjectStatusType.SkillCoolTime);
            case ObjectResultStatus.SkillMpCost:
                return GetResultValue(ObjectStatusType.SkillMpCost);
            case ObjectResultStatus.PetUseCoolTime:
                return GetResultValue(ObjectStatusType.PetUseCoolTime);
            case ObjectResultStatus.DungeonExpReward:
                return GetStatus(ObjectStatusType.DungeonExpReward);
            case ObjectResultStatus.DungeonGoldReward:
                return GetStatus(ObjectStatusType.DungeonGoldReward);
            case ObjectResultStatus.NotifySight:
                // Neither sight entry is written by the setters in this class.
                return GetStatus(ObjectStatusType.NotifySight) + GetStatus(ObjectStatusType.AddConstNotifySight);
        }

        return 0;
    }

    /// <summary>
    /// Overload for stats with a paragon term; calls with fewer arguments use the inherited
    /// versions.
    /// </summary>
    private float GetResultValue(ObjectStatusType basicType, ObjectStatusType paragonType, ObjectStatusType constType, ObjectStatusType perType)
    {
        float basic = GetStatus(basicType);
        float paragon = GetStatus(paragonType);
        float const_ = GetStatus(constType);
        float per = GetStatus(perType);

        // The percent scales only the base: base 100, paragon 20, flat 10 and percent 0.1 give 100
        // + 20 + 10 + 10 = 140, so the paragon and flat bonuses are never multiplied.
        return basic + paragon + const_ + (basic * per);
    }
}
