using UnityEngine;

namespace Constants
{
    // 챕터 인트로 관련 (2015/7/2)
    public enum ChapterIntroState
    {
        /// <summary>
        /// CanWatch, Watched and NoIntroChapter are fixed at 1 to 3. Max is 4.
        /// </summary>
        None = 0,
        CanWatch = 1, // 시청 가능
        Watched = 2, // 시청 했음
        NoIntroChapter = 3, // 인트로 연출이 있는 챕터가 아님.

        Max,
    }
}
