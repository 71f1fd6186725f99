using UnityEngine;

/// <summary>
/// 사용 가능한 아이템의 사용 처리
/// </summary>
public interface UseableItemBase
{
    /// <summary>
    /// Each implementing type performs its own item's effect on the given actor.
    /// </summary>
    void Use(Actor actor, ItemBase item);
}
