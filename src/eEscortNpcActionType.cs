using UnityEngine;

// 에스코트 NPC 산물 작업 타입 (2015/6/3)
public enum eEscortNpcActionType
{
    /// <summary>
    /// MAX stays last and equals the action count, 6.
    /// </summary>
    IDLE,               // idle
    ATTACK,             // 공격
    ATTACK_IDLE,        // 공격 마무리 자세
    SPECIAL_ACTION,     // 특수행동
    SHIPPING_MOVE,      // shipping move
    SHIPPING_IDLE,      // shipping idle

    MAX,
}
