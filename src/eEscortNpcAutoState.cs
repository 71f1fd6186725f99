using UnityEngine;

// 에스코트 NPC 상태 (2015/6/3)
public enum eEscortNpcAutoState
{
    /// <summary>
    /// There is no count marker here. eIDLE is 0.
    /// </summary>
    eIDLE,           // 기본 대기
    eFOLLOW,         // 추적
    eBATTLE,         // 전투
    eACTION,     // 사서 행동

}
