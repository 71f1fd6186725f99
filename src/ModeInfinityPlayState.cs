/// <summary>
/// A round of infinity mode: the clock runs, special balls appear, and monsters keep coming, as
/// many at once as the round starts with, until the round's count is reached. When all are
/// killed the round is over; when the hero dies the run is.
/// </summary>
public class ModeInfinityPlayState : ModeInfinityState
{
    public override void Update()
    {
        ModeInfinityManager manager = SingletonGameObjectBase<ModeInfinityManager>.Instance;
        ModeInfinityManager.InfinityTableInfo table = manager._TableInfo;

        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._IsDie)
        {
            manager.ChangeState(ModeInfinityStateType.Death);
            return;
        }

        manager.TimeCheck();
        if (manager._CurStateType != ModeInfinityStateType.Play)
        {
            return;
        }

        manager.UpdateSpawnSpecialBall();

        if (manager._CreateMonsterCount < table._MaxCount && manager._CreateMonsterCount - manager._MonsterKillCount < table._StartCount)
        {
            manager.SpawnMonster();
        }
        bool hasSubMonster = table._SubMonsterCode > 0;
        if (hasSubMonster && manager._CreateSubMonsterCount < table._SubMaxCount && manager._CreateSubMonsterCount - manager._SubMonsterKillCount < table._SubStartCount)
        {
            manager.SpawnSubMonster();
        }

        if (manager._MonsterKillCount >= table._MaxCount && (!hasSubMonster || manager._SubMonsterKillCount >= table._SubMaxCount))
        {
            manager.ChangeState(ModeInfinityStateType.NextStageThink);
        }
    }
}
