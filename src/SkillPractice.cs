using System;

/// <summary>
/// 스킬 공통 상수들입니다.
/// 
/// 스킬 수련 방식입니다.
/// 1:1 수련인지 선택 수련인지 저장해 놓습니다.
/// </summary>
public enum SkillPractice
{
    /// <summary>
    /// 1:1 수련 타입입니다.
    /// </summary>
    Single = 1,

    /// <summary>
    /// N:1 수련 타입입니다.
    /// </summary>
    SeleBulk = 2
}
