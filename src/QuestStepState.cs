using UnityEngine;

/// <summary>
/// 퀘스트 단계별 상태
/// </summary>
public enum QuestStepState
{
    /// <summary>
    /// Unlike QuestState, Complete here is 2, not 100.
    /// </summary>
    None,       // 부여 전
    Progress,   // 진행중
    Complete,   // 관련 NPC에게 접촉했음
}
