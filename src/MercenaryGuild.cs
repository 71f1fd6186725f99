/*
 * Guild building with an npc_code NPC at a fixed offset and one active state; its first hook opens
 * skill learning and its second shows a system popup instead of starting content.
 */
using UnityEngine;


public class MercenaryGuild : BuildingBase
{
    protected override void InitNpcController()
    {
        int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "npc_code");

        _NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.015f, 0f, 0.03f), new Quaternion(0, 0, 0, 0));
    }

    public override void InitStateMachine()
    {
        MercenaryGuildActiveState activeState = new MercenaryGuildActiveState(this);
        _StateMachine.AddState(Constants.ObjectState.BuildingActive, activeState);

        ChangeState(Constants.ObjectState.BuildingActive);
    }

    protected override void BuildingAction1()
    {
        // The base action hooks are empty, so this call adds nothing to the skill-learning
        // request.
        base.BuildingAction2();
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.LearnSkill);
    }

    protected override void BuildingAction2()
    {
        base.BuildingAction1();
        // The popup only has an OK button and starts no content.
        SystemPopupInfo acceptQuestPopupInfo = new SystemPopupInfo(920101001, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(acceptQuestPopupInfo);
    }
}
