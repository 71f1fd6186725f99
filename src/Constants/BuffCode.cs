/*
 * Buff codes fall into three numeric blocks: 3701000xx stat modifiers, 85000000x basic attack
 * damage and 150110xxx stat-up buffs. None is 0.
 */
namespace Constants
{
    public enum BuffCode : int
    {
        None = 0,
        /// <summary>
        /// Codes 370100001 to 370100026 run without gaps. From 370100003 on, the names and values
        /// match ObjectStatusType members such as AddConstHp and AddPerDef.
        /// </summary>
        NormalAtk        = 370100001,
        NormalDef        = 370100002,
        AddConstHp       = 370100003,
        AddPerHp         = 370100004,
        AddConstMp       = 370100005,
        AddPerMp         = 370100006,
        AddConstAtk      = 370100007,
        AddPerAtk        = 370100008,
        AddConstDef      = 370100009,
        AddPerDef        = 370100010,
        AddCriProbability= 370100011,
        AddCriAtk        = 370100012,
        AddSkillAtk      = 370100013,
        AddSkillCriProbability = 370100014,
        AddSkillCriAtk   = 370100015,
        AddTrueDamage    = 370100016,
        AddDamageReduction  = 370100017,
        AddAttackSpeed       = 370100018,
        AddMoveSpeed         = 370100019,
        AddFeverTime         = 370100020,
        AddFeverCharge       = 370100021,
        AddSkillCoolTime   = 370100022,
        AddSkillMpCost     = 370100023,
        AddPetUseCoolTime  = 370100024,
        AddDungeonExpReward = 370100025,
        AddDungeonGoldReward = 370100026,

        /// <summary>
        /// Basic, minimum and maximum attack damage take 850000001 to 850000003.
        /// </summary>
        BasicAttackDamage = 850000001,
        BasicMinAttackDamage = 850000002,
        BasicMaxAttackDamage = 850000003,

        /// <summary>
        /// This block jumps from 150110011 to 150110018, so its values are not contiguous.
        /// </summary>
        AttackDamgaeUp       = 150110003, // 공격력 Up
        AttackSpeedUp        = 150110004, // 공격속도 Up
        CriticalUp           = 150110005, // 치명타확률 Up
        MoveSpeedUp          = 150110006, // 이동속도 Up
        DefenseUp            = 150110007, // 방어력 Up
        HpUp                 = 150110008, // HP Up
        MpUp                 = 150110009, // MP Up
        AttackDamagePercentUp= 150110010,
        DefensePercentUp     = 150110011, 
        ItemDropUp           = 150110018, // 아이템드랍 Up
        ItemGetRangeUp       = 150110019,
        ExpGetUp             = 150110020, // 경험치흭득량 Up
        GoldGetUp            = 150110021, // 골드획득량 Up
        FeverTimeUp          = 150110022, // 피버타임 Up
    }
}
