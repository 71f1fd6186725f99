/// <summary>
/// Sends the run's result (the rounds cleared and the monsters killed); the result screen opens
/// with the reply.
/// </summary>
public class ModeInfinityResultState : ModeInfinityState
{
    public override void Enter()
    {
        ModeInfinityManager manager = SingletonGameObjectBase<ModeInfinityManager>.Instance;
        manager.ArenaFloorAtkEnable(false);
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);

        // A run that ended by time or death did not clear the round it was in.
        int clearedRound = (manager._roundResult == ModeInfinityManager.RoundResult.None) ? manager._CurRound : manager._CurRound - 1;
        int killCount = manager._TotalMonsterKillCount + manager._MonsterKillCount + manager._SubMonsterKillCount;
        ProtocolManager.Instance.modeProtocol.RequestResultInfinite(clearedRound, killCount, (bool isSuccess) =>
        {
            if (isSuccess)
            {
                SingletonGameObjectBase<ModeInfinityManager>.Instance.CreateUIModeResultInfinity();
            }
        });
    }
}
