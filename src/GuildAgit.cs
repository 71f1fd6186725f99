/*
 * Guild building that places its npc_code NPC at a fixed offset, registers and enters one active
 * state, and maps its first two entrance hooks to founding a guild and the guild ranking. Entering
 * adds nothing to the base flow.
 */
using UnityEngine;


public class GuildAgit : BuildingBase
{
    protected override void InitNpcController()
    {
        int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "npc_code");

        _NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.008873845f, 0.004280956f, 0.03658149f), new Quaternion(0, 0, 0, 0));
    }

    public override void InitStateMachine()
    {
        GuildAgitActiveState activeState = new GuildAgitActiveState(this);
        _StateMachine.AddState(Constants.ObjectState.BuildingActive, activeState);

        ChangeState(Constants.ObjectState.BuildingActive);
    }

    protected override void BuildingAction1()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.FoundingGuild);
    }

    protected override void BuildingAction2()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GuildRanking);
    }

    protected override void Entering()
    {
        base.Entering();
     }
}
