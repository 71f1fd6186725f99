/*
 * A cash-shop slot that sells gold for its amount from "get_gold". A click asks for confirmation
 * with the slot title inserted into the message. Yes sends a purchase request for one unit, and a
 * successful reply shows a confirmation and runs BuyAction.
 */
using UnityEngine;

public class UICashShopGoldSlotBase : UICashShopSlotBase
{
    public UICashShopGoldSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
        _tableCode  = 0;
        _buyCount   = 0;
        _price      = 0;
        // Sets the inherited VIP key to the gold purchase-limit column.
        vipKey      = "limit_buy_gold";
    }

    protected override void SetInfo()
    {
        base.SetInfo();
        SetBuyCount("get_gold");
        DisplayFlareEffect(true);
    }

    protected override void OnClickBuy()
    {
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        UISystemPopUp.Show(new SystemPopupInfo(
            920854002,
            delegate            // Yes
            {
                // The quantity is fixed at 1. Gold slots have no count picker.
                ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(_tableCode, 0, 0, 1, delegate(bool isSuccess)
                {
                    if (isSuccess)
                    {
                        UISystemFadeOutPopUp.Confirm(920854202);
                        BuyAction();
                    }
                });
            }, null,
            UISystemPopUp.ButtonTextCode.OK,
            UISystemPopUp.ButtonTextCode.Cancel,
            null, new string[]{_txtTitle.Text}));
    }
}
