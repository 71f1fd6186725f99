using UnityEngine;

/// <summary>
/// 필드 상태
/// </summary>
[System.Serializable]
public enum eFieldPlayState
{
    /// <summary>
    /// eNONE is 0. Being Serializable, Unity stores the numeric value, so reordering changes saved
    /// data.
    /// </summary>
    eNONE,

    eLOADING, // 필드(스 테이지) Loading 상태. 
    ePLAY, // 진행 상태.
    ePAUSE, //잠시 상태. 
    eDIRECTION, //연출. 
    eCOMPLETE, //스테이지 완료. 
    eFAIL, //스테이지 실패. 
}
