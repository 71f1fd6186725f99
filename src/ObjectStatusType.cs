using UnityEngine;

/// <summary>
/// Ocject Status Enum
/// </summary>
public enum ObjectStatusType
{
    /// <summary>
    /// Values 1 to 26 are small local codes. From BasicDef on, members reuse the 370100xxx buff
    /// codes, so BuffCode values can be cast to this type.
    /// </summary>
    None = 0,

    /// <summary>
    /// The Basic entries hold base stats and the AddParagon entries hold bonuses on top of them.
    /// All of these sit below the 370100xxx code range.
    /// </summary>
    BasicHp         =   1,
    AddParagonHp    =   2,
    BasicMp         =   3,
    AddParagonMp    =   4,
    BasicAtkMin     =   5,
    BasicAtkMax     =   6,
    AddParagonAtk   =   7,
    AddParagonDef   =   8,

    AtkSpeed        =   9,
    RunSpeed        =   10,
    FeverTime       =   11,
    FeverCharge     =   12,
    
    WalkSpeed               =   13,
    NotifySight             =   14,
    AddConstNotifySight     =   15,
    AddPerWalkSpeed         =   16,
    AddConstWalkSpeed       =   17,
    AddConstRunSpeed        =   18,

    AddConstSkillAtk        =   19,
    AddPerSkillAtk          =   20,

    AddConstCriAtk          =   21,
    AddPerCriAtk            =   22,

    AddConstCriProbability  =   23,
    AddConstSKillCriProbability = 24,

    AddConstSkillCriAtk     =   25,
    AddPerSkillCriAtk       =   26,

    /// <summary>
    /// 무력으로 추가한다
    /// </summary>
    BasicDef                        = 370100002,
    /// <summary>
    /// 상수로 더해준다.
    /// </summary>
    AddConstHp                      = 370100003,
    /// <summary>
    /// Hp를 기본 + 상수량의 Value% 올린다.
    /// </summary>
    AddPerHp                        = 370100004,
    /// <summary>
    /// 상수로 더해준다.
    /// </summary>
    AddConstMp                      = 370100005,
    /// <summary>
    /// Mp를 기본 + 상수량의 Value% 올린다.
    /// </summary>
    AddPerMp                        = 370100006,
    /// <summary>
    /// 상수로 더해준다.
    /// </summary>
    AddConstAtk                     = 370100007,
    /// <summary>
    /// 공격력을 기본 + 상수량의 Value% 올린다.
    /// </summary>
    AddPerAtk                       = 370100008,
    /// <summary>
    /// 상수로 더해준다.
    /// </summary>
    AddConstDef                     = 370100009,
    /// <summary>
    /// 방어력을 기본 + 상수량의 Value% 올린다.
    /// </summary>
    AddPerDef                       = 370100010,
    /// <summary>
    /// CheckCriProbabilityDamage 함수를 타고갈 때, 참조된다.
    /// </summary>
    CriProbability                  = 370100011,
    /// <summary>
    /// InitPerAttackStatus 함수를 타고 갈 때, CheckCriAttack에 의해 참조된다.
    /// </summary>
    CriAtk                          = 370100012,
    /// <summary>
    /// SkillDamage 함수를 계산할 때 참조된다
    /// </summary>
    SkillAtk                        = 370100013,
    /// <summary>
    /// CheckSkillCriProbability 함수를 타고 갈 때, 참조된다.
    /// </summary>
    SkillCriProbability             = 370100014,
    /// <summary>
    /// CheckSkillAtk , ApplySkillCriAttack 에서 권한을 체크하고 참조된다.
    /// </summary>
    SkillCriAtk                     = 370100015,
    /// <summary>
    /// Attack 함수에서 참조된다
    /// </summary>
    TrueDamage                      = 370100016,
    /// <summary>
    /// 뎀감
    /// </summary>
    DamageReduction                 = 370100017,
    /// <summary>
    /// 공격 속도를 기본 + 증폭량의 Value% 올린다.
    /// </summary>
    AddPerAtkSpeed                  = 370100018,
    /// <summary>
    /// 이동 속도를 기본 + 증폭량의 Value% 올린다.
    /// </summary>
    AddPerRunSpeed                  = 370100019,

    /// <summary>
    /// 피버타임
    /// </summary>
    AddFeverTime                    = 370100020,
    /// <summary>
    /// This mirrors BuffCode.AddFeverCharge (370100021). Both enums must keep the same number for
    /// the cast between them to hold.
    /// </summary>
    AddFeverCharge                  = 370100021,
    /// <summary>
    /// 스킬 쿨타임
    /// </summary>
    SkillCoolTime                   = 370100022,
    /// <summary>
    /// 스킬 사용 시 코스트
    /// </summary>
    SkillMpCost                     = 370100023,
    /// <summary>
    /// Pet 사용시 쿨
    /// </summary>
    PetUseCoolTime                  = 370100024,
    /// <summary>
    /// 던전 경험치 보상량 증가
    /// </summary>
    DungeonExpReward                = 370100025,
    /// <summary>
    /// 던전 골드 보상량 증가
    /// </summary>
    DungeonGoldReward               = 370100026,
}
