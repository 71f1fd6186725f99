using UnityEngine;

// 에스코트 NPC 종류 (2015/6/3)
public enum eEscortNpcType : int
{
    /// <summary>
    /// Values run from 0 to 13. MAX (14) is the type count, so new types must go before it.
    /// </summary>
    TROY,       // 트로이        
    NERIS,      // 네리스
    WILLIAM,    // 월리엄
    LUNA,       // 루나
    KAREN,      // 카렌
    ALICE,      // 앨리스
    PAY,        // 파이
    RINGRING,   // 링링
    HEAVYHAMMER, // 헤비 헤머
    JACKSON,    // 잭슨
    KYLE,       // 카일
    RHEA,       // 레아
    PANG,       // 팡
    VERONICA,   // 베로니카
    MAX,
}
