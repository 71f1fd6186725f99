using UnityEngine;

public enum eMagicCircleAniType
{
    /// <summary>
    /// MAX (3) is the count of animation kinds.
    /// </summary>
    START, //서서히 생겨서 밟았을때 반응.
    IDLE,  // 밟은 뒤 대기.
    DIE, //늦게 반응시킨 몹이 자연 삭제.
    MAX,
}
