/*
 * Fishery building with no NPC: its empty InitNpcController leaves _NpcController null, so
 * entering never tries a quest talk and goes straight to the entrance UI. It registers one active
 * state, and its first two hooks open fishing and the fishing shop.
 */
using UnityEngine;

public class Fishery : BuildingBase
{
    protected override void InitNpcController()
    {
    }

    public override void InitStateMachine()
    {
        FisheryActiveState activeState = new FisheryActiveState(this);
        _StateMachine.AddState(Constants.ObjectState.BuildingActive, activeState);

        ChangeState(Constants.ObjectState.BuildingActive);
    }


    protected override void Entering()
    {
        base.Entering();
    }

    protected override void BuildingAction1()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Fishing);
    }

    protected override void BuildingAction2()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.FishingShop);
    }

    protected void EnterShopExpend()
    {

    }

    protected void FishingCancel()
    {

    }
}
