using UnityEngine;
using Pathfinding;

/// <summary>
/// 게이트 상태
/// </summary>
public enum eQUALIFICATION_STATE : int
{
    /// <summary>
    /// Spawn is 0. The order defines the stored numbers.
    /// </summary>
    Spawn,
    Destroy,

    Open,
    Destroy_delay,

}
