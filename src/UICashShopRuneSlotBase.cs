/*
 * A cash-shop slot for rune draws. A click works only while the cash shop container is open. It
 * asks for confirmation and then requests the purchase. Confirming stores OnClickRetry in the
 * static UIResultBuyRune._retryAction so the result popup can buy again, and cancelling clears it.
 * BuyRuneAction reads the rune rank and gacha count from the table. It skips the rune-inventory
 * space check only when both are zero, and it sends the retry flag as 1 or 0.
 */
using UnityEngine;

public class UICashShopRuneSlotBase : UICashShopSlotBase
{

    public UICashShopRuneSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
        // Unlike the other slot types, the constructor leaves the buy count untouched.
        _tableCode  = 0;
        _price      = 0;
    }

    protected override void SetInfo()
    {
        base.SetInfo();
    }

    protected override void OnClickBuy()
    {
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // 아이템 결과보기 uiPopUp에서 retry를 할 경우 구매하는 경우에 대한 처리가 없으므로 
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
        {

            UISystemPopUp.Show(new SystemPopupInfo(
                920854004,
                delegate            // Yes
                {
                    // The static hook is shared across all rune slots, so it always points at the
                    // slot that was confirmed last.
                    UIResultBuyRune._retryAction = OnClickRetry;
                    BuyRuneAction(false);
                 },
                 delegate
                 {
                     // Clearing the hook on cancel keeps the result popup from retrying this slot.
                     UIResultBuyRune._retryAction = null;
                 },
                 UISystemPopUp.ButtonTextCode.OK,
                 UISystemPopUp.ButtonTextCode.Cancel,
                 null, new string[] { _price.ToString() }));
        }
    }

    private void OnClickRetry()
    {
        // A retry goes through the discounted flow only when the inherited relay_discount is
        // positive. Otherwise the slot's normal click action runs.
        if (relay_discount > 0)
        {
            
            // The retry flow checks funds for one draw and also requires the cash shop to still be
            // open.
            if (doCheckEnough(true, 1) && SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
            {

                // The popup shows 90% of the price rounded up, for example 155 * 0.9 = 139.5,
                // which displays as 140. The request itself carries only the retry flag.
                UISystemPopUp.Show(new SystemPopupInfo(
                    920854004,
                    delegate            // Yes
                    {
                        UIResultBuyRune._retryAction = OnClickRetry;
                        BuyRuneAction(true);
                     },
                     delegate
                     {
                         UIResultBuyRune._retryAction = null;
                     },
                     UISystemPopUp.ButtonTextCode.OK,
                     UISystemPopUp.ButtonTextCode.Cancel,
                     null, new string[] { Mathf.CeilToInt( _price * 0.9f).ToString() }));
            }
        }
        else
        {
            doClickAction();
        }
    }

    public void BuyRuneAction(bool isRetry)
    {
        int rune_rank     = 0;
        // A column missing from the table leaves the rank at 0 rather than reading absent data.
        if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_tableCode, "get_rune_rank_type")){
            rune_rank = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableCode, "get_rune_rank_type");
        }

        int gacha_count = 0;
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_tableCode, "gacha_count"))
        {
            gacha_count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableCode, "gacha_count");
        }

        // When the row defines neither a rank nor a gacha count, the purchase goes ahead without
        // checking rune inventory space.
        if (rune_rank == 0 && gacha_count == 0)
        {
            // 룬 인벤이 꽉찼는지 체크할 필요 없음.
            
			ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(_tableCode,
                0, isRetry ? 1 : 0, 1, delegate(bool isSuccess)
                {
                    if (isSuccess)
                    {
                        BuyAction();
                    }
                });
        }
        else if (SingletonBase<RuneManager>.Instance.IsEnoughRuneInven((RuneConstant.RuneRank)rune_rank, gacha_count))
        {
			// This path runs only after RuneManager reports enough rune-inventory room for the
			// rank and draw count.
			ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(_tableCode,
                0, isRetry ? 1 : 0, 1, delegate(bool isSuccess)
                {
                    if (isSuccess)
                    {
                        BuyAction();
                    }
                });
        }
        else
        {
            // When the rune inventory is short on space, no request is sent and only a warning is
            // shown.
            UISystemFadeOutPopUp.Warning(920866020);
        }
    }
}
