using UnityEngine;

    /// <summary>
    /// 퀘스트 상태
    /// </summary>
    public enum QuestState
    {
        /// <summary>
        /// Give and Progress become 1 and 2 implicitly. Complete is fixed at 100, which leaves room
        /// between them.
        /// </summary>
        None        =   0,    // 부여 전
        Give,                 // 부여된 상태
        Progress,             // 진행중
        Complete    =   100,  // 성공
    }
