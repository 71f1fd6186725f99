/*
 * Crafting building with an npc_code NPC at a fixed offset and one active state. Entering uses the
 * base flow, and the three entrance hooks open item option change, alchemy and decomposition
 * content in that order.
 */
using UnityEngine;


public class JewelryCraft : BuildingBase
{
    protected override void InitNpcController()
    {
        int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "npc_code");

        _NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.016f, 0f, 0.03f), new Quaternion(0, 0, 0, 0));
    }

    public override void InitStateMachine()
    {
        JewelryCraftActiveState activeState = new JewelryCraftActiveState(this);
        _StateMachine.AddState(Constants.ObjectState.BuildingActive, activeState);

        ChangeState(Constants.ObjectState.BuildingActive);
    }


    protected override void Entering()
    {
        base.Entering();
    }

    protected override void BuildingAction1()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ChangeOptionItem);
    }

    protected override void BuildingAction2()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AlchemisticItem);
    }

    protected override void BuildingAction3()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.DecomposeItem);
    }
}
