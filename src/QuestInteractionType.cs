using UnityEngine;

/// <summary>
/// 상호작용으로 수행되는 행동
/// </summary>
public enum QuestInteractionType
{
    /// <summary>
    /// Give is 0 and Confirm is 1.
    /// </summary>
    Give,       // 준다
    Confirm,    // 확인한다

    /// <summary>
    /// Count stays last and equals the number of interaction kinds.
    /// </summary>
    Count,
}
