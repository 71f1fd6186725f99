/// <summary>
/// Implicit numbering from 0. StageFail's comment marks it as local only, unlike the others.
/// </summary>
public enum StageCommandType
{
    ObjectSpawn,
    StageComplete,
    StageFail,//근데 이건 로컬이야... 주의

    ZoneWakeUp,            //stage zone, mission index, npc move작업
    ZoneComplete,          //zone 성공 우선 몹을 전부 죽여야 stage 성공임
    ZoneMissionComplete,   //zone의 특별미션 완료
    ZoneMissionFail,       //zone의 특별 미션 실패

    SpawnGroupWakeUp,      //monstergorup 스폰
    SpawnObjectWakeUp,     //sobject활성화

    StartDirection,
}
