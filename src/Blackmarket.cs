/*
 * A building that reads its NPC code from the data table and places the NPC at a fixed local
 * offset. Its single BuildingActive state is registered and entered as soon as the state machine
 * is set up. Its first building action opens the GachaShop content.
 */
using UnityEngine;

using OBTARIX;

public class Blackmarket : BuildingBase
{
    protected override void InitNpcController()
    {
        int npcCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "npc_code");
        _NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.008873845f, 0.004280956f, 0.03658149f), new Quaternion(0f, 0f, 0f, 0f));
    }

    public override void InitStateMachine()
    {
        BlackmarketActiveState stateActive = new BlackmarketActiveState(this);

        _StateMachine.AddState(Constants.ObjectState.BuildingActive, stateActive);

        // The state is added before this call so the switch has a state to enter.
        ChangeState(Constants.ObjectState.BuildingActive);
    }

    protected override void Entering()
    {
        // Adds nothing to the base Entering behaviour.
        base.Entering();
    }

    protected override void BuildingAction1()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GachaShop);
    }
}
