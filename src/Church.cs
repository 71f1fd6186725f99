/*
 * Church building whose NPC code comes from the npc_code column at a fixed offset; it registers
 * one active state and enters it, and its first entrance button opens the consumable item shop.
 */
using UnityEngine;


public class Church : BuildingBase
{    
    protected override void InitNpcController()
    {
        int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "npc_code");

        _NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.015f, 0f, 0.03f), new Quaternion(0, 0, 0, 0));
    }

    public override void InitStateMachine()
    {
        ChurchActiveState activeState = new ChurchActiveState(this);
        _StateMachine.AddState(Constants.ObjectState.BuildingActive, activeState);

        ChangeState(Constants.ObjectState.BuildingActive);
    }

    protected override void BuildingAction1()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ConsumableItemShop);
    }
}
