/*
 * Notice board with an npc_code NPC at the same offset as the guild building, one active state and
 * the base entry flow; its first two hooks open the attendance window and special attendance.
 */
using UnityEngine;


public class NoticeBoard : BuildingBase
{
    protected override void InitNpcController()
    {
        int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "npc_code");

        _NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.008873845f, 0.004280956f, 0.03658149f), new Quaternion(0, 0, 0, 0));
    }

    public override void InitStateMachine()
    {
        NoticeBoardActiveState activeState = new NoticeBoardActiveState(this);
        _StateMachine.AddState(Constants.ObjectState.BuildingActive, activeState);

        ChangeState(Constants.ObjectState.BuildingActive);
    }

    protected override void Entering()
    {
        base.Entering();
    }

    protected override void BuildingAction1()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AttendenceWindow);
    }

    protected override void BuildingAction2()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.SpecialAttendence);
    }
}
