/*
 * Auction shop building with an npc_code NPC at a fixed offset and one active state; entering uses
 * the base flow, and the first entrance hook opens the auction shop.
 */
using UnityEngine;


public class ItemAuctionShop : BuildingBase
{
    protected override void InitNpcController()
    {
        int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "npc_code");

        _NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.015f, 0f, 0.03f), new Quaternion(0, 0, 0, 0));
    }

    public override void InitStateMachine()
    {
        ItemAuctionShopActiveState activeState = new ItemAuctionShopActiveState(this);
        _StateMachine.AddState(Constants.ObjectState.BuildingActive, activeState);

        ChangeState(Constants.ObjectState.BuildingActive);
    }


    protected override void Entering()
    {
        base.Entering();
    }

    protected override void BuildingAction1()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AuctionShop);
    }
}
