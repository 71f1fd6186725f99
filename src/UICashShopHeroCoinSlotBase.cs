/*
 * A cash-shop slot paid in hero coins. Buy branches on the last three digits of the table code.
 * Orders below 100 are random boxes: a confirm popup shows the price and requests the box items.
 * Other orders open a quantity picker and buy the item read from "get_item", wearing it for orders
 * 101 and 102. BuyAction runs after a successful item purchase.
 */
using UnityEngine;

public class UICashShopHeroCoinSlotBase : UICashShopSlotBase
{
    public UICashShopHeroCoinSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
        _tableCode  = 0;
        _buyCount   = 0;
        _price      = 0;
    }

    protected override void SetInfo()
    {
        base.SetInfo();
    }

    protected int GetItemCode()
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableCode, "get_item");
    }

    private void Buy()
    {
        // For example, a table code ending in 102 gives order 102, which takes the item branch
        // with isWear true.
        int order = _tableCode % 1000;

        if (order < 100)
        {
            // 랜덤 박스
            UISystemPopUp.Show(new SystemPopupInfo(
                920841002,
                delegate            // Yes
                {
                    // A buy count of 0 is treated as a single box.
                    int count = (_buyCount == 0) ? 1 : _buyCount;
                    int seq = 0;

                    TempItemInfo[] retTempItemInfosArray = 
                        SingletonBase<ItemManager>.Instance.GetRandomBoxItems(_tableCode, count, _intPrice);
                }, null,
                UISystemPopUp.ButtonTextCode.OK,
                UISystemPopUp.ButtonTextCode.Cancel,
                null, new string[]{_price.ToString()}));
            
        }
        else
        {
            UICount.BuyCashItem(UICount.PriceType.HeroCoin, _intPrice, delegate(int count)
            {
                // 랜덤 박스가 아님!
                bool isWear = false;
                // Orders other than 101 and 102 keep isWear false.
                switch (order)
                {
                case 101:
                case 102:
                    isWear = true;
                    break;

                case 103:
                case 104:
                    isWear = false;
                    break;
                }

                // The total charged is the unit price times the picked count, for example 50 * 3 =
                // 150.
                SingletonBase<ItemManager>.Instance.BuyCashItem(
                    GetItemCode(),
                    count,
                    0,
                    0,
                    _intPrice * count,
                    isWear, (isSuccess) => { if (isSuccess) BuyAction(); });
            });
        }
    }
    protected override void OnClickBuy()
    {
        Buy();
    }
}
