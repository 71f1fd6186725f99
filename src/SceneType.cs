using UnityEngine;
using UnityEngine.UI;

using Nettention.Proud;
using MsgPack.Serialization;
using MsgPack;

using MEC;
using Newtonsoft.Json.Linq;


/// <summary>
/// The values run from None = 0 to AsyncPvp = 15 in declaration order. Intro to BossRaid must stay
/// aligned with QuestCompleteScene, so only append after AsyncPvp.
/// </summary>
public enum SceneType : int
{
    /// <summary>
    /// 없음
    /// </summary>
    None = 0,
    /// <summary>
    /// 인트로
    /// </summary>
    Intro,
    /// <summary>
    /// 로그인
    /// </summary>
    Login,
    /// <summary>
    /// 튜토리얼 진입 체크
    /// </summary>
    CheckTutorialEntry, 
    /// <summary>
    /// 캐릭터 선택
    /// </summary>
    CharacterSelect,
    /// <summary>
    /// 본인 마을
    /// </summary>
    MyVillage,
    /// <summary>
    /// 필드
    /// </summary>
    Field,
    /// <summary>
    /// 필드 (전멸했고 부활 대기)
    /// </summary>
    RestartField,
    /// <summary>
    /// 대전 필드
    /// </summary>
    PvpField,
    /// <summary>
    /// 광장
    /// </summary>
    Square,
    /// <summary>
    /// 타인 마을
    /// </summary>
    OtherVillage,
    /// <summary>
    /// 무한의 탑
    /// </summary>
    ModeInfinity,
    /// <summary>
    /// 보스 릴레이 모드
    /// </summary>
    ModeBossRelay,
    /// <summary>
    /// 튜토리얼 필드
    /// </summary>
    TutorialField,
    /// <summary>
    /// 보스 레이드
    /// </summary>
    BossRaid,
    /// <summary>
    /// 비동기 PVP
    /// </summary>
    AsyncPvp,
    /// <summary>
    /// A field played as a guest. UISkillBar resets pet cooldowns there.
    /// </summary>
    GuestField,
}
