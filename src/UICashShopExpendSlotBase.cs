/*
 * A cash-shop slot for expendable items. SetInfo reads the buy count and item code from the data
 * table, then branches on the last three digits of the table code to set _useAble, show the flare
 * effect, fill VIP values into the description, or apply an event discount to the price.
 * OnClickBuy maps the slot's price type, asks for a quantity, checks funds and then inventory room
 * through IsBuyable, and sends the purchase request. IsBuyable looks up _itemCode, so SetInfo
 * (through SetItemCode) has to run before a purchase.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UICashShopExpendSlotBase : UICashShopSlotBase
{
    public static readonly int _MegaPhoneCode = 140610011;
    /// <summary>
    /// Holds the item granted by this slot, read from the "get_item1_code" column; it stays 0 until
    /// SetItemCode runs.
    /// </summary>
    private int         _itemCode;

    public int          _ItemCode           { get { return _itemCode; } }
    /// <summary>
    /// Set in SetInfo: true for orders 3, 4, 5 and 7 to 12, false for orders 1, 2 and any unlisted
    /// order; order 6 leaves it unchanged.
    /// </summary>
    private bool        _useAble;

    /// <summary>
    /// Resets the inherited table code, buy count and price to zero before the slot is configured.
    /// </summary>
    public UICashShopExpendSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
        _tableCode  = 0;
        _buyCount   = 0;
        _price      = 0;
    }

    protected override void SetInfo()
    {
        base.SetInfo();

        // The order is the last three digits of the table code, for example 140001006 % 1000 = 6,
        // which selects the name-change price branch below.
        int order = _tableCode % 1000;

        SetBuyCount("get_item1_count");
        // This must run before any purchase, because IsBuyable and the megaphone check in
        // OnClickBuy both read _itemCode.
        SetItemCode();

        switch(order){
            case 1:
            case 2:
                // The potion count comes from the data-table row keyed by the player's current VIP
                // code, not from this slot's row.
                int potion_count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<VipBenefitInfo>.Instance._Vipcode, "use_potion");
                int vip_level = (int)SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel;
                // The two substitutions run one after the other on the same text, potion count
                // first and VIP level second, so their order follows the placeholders in the
                // description.
                _txtDesc2.Text = GameUtil.InsertName(_txtDesc2.Text, new string[] { potion_count.ToString() });
                _txtDesc2.Text = GameUtil.InsertName(_txtDesc2.Text, new string[] { vip_level.ToString() });
                _useAble = false;
                DisplayFlareEffect(true);
                break;

            case 3:
            case 4:
            case 12:
                _useAble = true;
                DisplayFlareEffect(true);
                break;

            case 6:
                EventInfo eventInfo = SingletonGameObjectBase<EventManager>.Instance.GetEventTypeCode(EventInfo.EventTypeCode.SpecificCashNameChangeCostChange);
                if(eventInfo != null ) { 
                    // Turns the event value into a price multiplier: an event value of 30 gives
                    // (100 - 30) * 0.01 = 0.7, and a price of 1000 becomes 700 after rounding to
                    // the nearest integer.
                    float _setPercent = (100 - ((SpecificEventInfo)eventInfo)._EventValue) * 0.01f;
                    _price = UnityEngine.Mathf.RoundToInt(_price * _setPercent);
                }
                // The price text is refreshed even when no event is running, and then it shows the
                // unchanged price.
                SetPriceText(_price.ToString());
                break;
            
            case 5:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
                _useAble = true;
                break;

            default:
                _useAble = false;
                break;
        }
    }

    /// <summary>
    /// Replaces only the first "[NAME]" in str with insert and returns str unchanged when there is
    /// no tag; for example, "Lv [NAME]" with "7" gives "Lv 7".
    /// </summary>
    private string InsertName(string str, string insert)
    {
        string tag = "[NAME]";
        int idx = str.IndexOf(tag);
        if (idx == -1)
        {
            return str;
        }

        str = str.Remove(idx, tag.Length);
        str = str.Insert(idx, insert);
        return str;
    }

    protected void SetItemCode()
    {
        _itemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableCode, "get_item1_code");
    }

    protected override void OnClickBuy()
    {
        // 구매하기
        UICount.PriceType priceType = UICount.PriceType.Gem;
        // Any price type not listed here keeps the Gem default set above.
        switch (_priceType)
        {
        case PriceType.Gem:
            priceType = UICount.PriceType.Gem;
            break;

        case PriceType.HeroCoin:
            priceType = UICount.PriceType.HeroCoin;
            break;

        case PriceType.Gold:
            priceType = UICount.PriceType.Gold;
            break;
        }
        UICount.BuyCashItem(priceType, _intPrice, delegate(int count)
        {
            // The && short-circuits, so IsBuyable and its popups run only after the funds check
            // passes for the chosen count.
            if (doCheckEnough(false, count) && IsBuyable())
            {
                ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(_tableCode, 0, 0, count, delegate(bool isSuccess)
                {
                    if (isSuccess)
                    {
                        UISystemFadeOutPopUp.Confirm(920254201);
                        // 확성기의 경우 채팅 중에도 가능하므로
                        // _itemCode 확성기 코드이고,
                        // 채팅 큰 채널 UI가 존재하는지 체크
                        if (_itemCode == ChatManager._MegaPhoneCode
                            && SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIChatLargeChannel.GetDefaultName()))
                        {
                            // The container was just confirmed to exist, so it is fetched and
                            // refreshed. BuyAction runs only in this megaphone-with-open-chat
                            // case.
                            UIChatLargeChannel uiChat = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIChatLargeChannel.GetDefaultName()) as UIChatLargeChannel;
                            uiChat.Refresh();
                            BuyAction();
                        }
                    }
                });
            }
        });
    }

    private bool IsBuyable()
    {
        // If the hero already holds this item, the purchase is allowed with no free-slot check.
        if (SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemCode) != null)
        {
            return true;
        }
        else
        {
            // 인벤토리에 없으므로 구매시 슬롯을 체크해야함
            CharacterInventory inven = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
            InventoryCategory category = InventoryInfo.GetTypeByIndex(_itemCode);

            // Only Normal and Consumable categories can be bought here. Any other category is
            // rejected silently, with no popup.
            if (category != InventoryCategory.Normal && category != InventoryCategory.Consumable)
            {
                return false;
            }

            // When the category has no free slots, the code offers to open the bag on that
            // category's tab if a further inventory exists, and otherwise shows a message. Both
            // paths reject the purchase.
            if (inven.GetRemainItemSlotCount(category) <= 0)
            {
                if (inven.GetInvenInfo(category)._HasNextInven)
                {
                    UISystemPopUp.Show(new SystemPopupInfo(
                    920854102,
                    delegate
                    {
                        UICharacterState stateUI = UICharacterState.Create(UICharacterState.LeftState.None, InventoryCategory.Equip);

                        if (stateUI._uiBag != null)
                        {
                            stateUI._uiBag.ChangeTab(category, false);
                        }
                    }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel));
                }
                else
                {
                    UISystemFadeOutPopUp.Confirm(920854103);
                }
                return false;
            }
        }
        // Reached when the item is new and the category still has a free slot.
        return true;
    }
}
