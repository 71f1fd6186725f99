/*
 * A cash-shop slot that sells gems. SetInfo reads the gem amount from "get_gem", centres the price
 * text and turns off the buy, free and background buttons. A click plays a sound and opens the
 * purchase popup with the price and title. PurchaseCompletedCallback handles a store result:
 * success confirms, records the table code as a month purchase and runs BuyAction.
 */
using UnityEngine;

public class UICashShopGemSlotBase : UICashShopSlotBase
{
    public UICashShopGemSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
        _tableCode  = 0;
        _buyCount   = 0;
        _price      = 0;
    }

    protected override void SetInfo()
    {
        base.SetInfo();

        SetBuyCount("get_gem");
        SetTextPriceCenter();
        DisplayFlareEffect(true);

        // With these three controls disabled, the slot's own buttons do not respond to input.
        _btnBuy.controlIsEnabled = false;
        _btnFree.controlIsEnabled = false;
        _btnSlotBg.controlIsEnabled = false;
    }

    protected override void OnClickBuy()
    {
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        Buy();
    }

    protected void Buy()
    {
        UISystemPopUp.ShowPurchasePopup(_price.ToString(),  _txtTitle.Text, delegate{
        });
    }

    private void PurchaseCompletedCallback(PurchaseManager.RESULT result)
    {
        switch (result)
        {
            case PurchaseManager.RESULT.SUCCESS:
                UISystemFadeOutPopUp.Confirm(920854201);
                SingletonBase<InGamePurchaseManager>.Instance.AddMonthPurchasedCode(_tableCode);
                BuyAction();
                break;

            // A consume failure is only logged. Result values not listed here are ignored.
            case PurchaseManager.RESULT.CONSUME_FAILED:
                Debug.LogError("consume failed");
                break;
        }
    }
}
