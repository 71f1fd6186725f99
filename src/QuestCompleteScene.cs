/*
 * Mirrors SceneType's names and values from None (0) to BossRaid (14); AsyncPvp and GuestField
 * have no counterpart here.
 */
using UnityEngine;

/// <summary>
/// 퀘스트 완료가 가능한 씬
/// </summary>
public enum QuestCompleteScene
{
    None = 0,
    Intro,
    Login,
    CheckTutorialEntry,
    CharacterSelect,
    MyVillage,
    Field,
    RestartField,
    PvpField,
    Square,
    OtherVillage,
    ModeInfinity,
    ModeBossRelay,
    TutorialField,
    BossRaid,
}
