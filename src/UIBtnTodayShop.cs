/*
 * Renders one slot of the daily shop and runs its purchase. Create builds it from resource 4032
 * with CreateChild. Awake then wires the children, hides the sold-out and recommend marks,
 * disables the price button and puts a UIItem into the item slot. Setup fills the slot from a
 * TodayShopSlot, or shows it as sold out when given null. Tapping the price checks the balance,
 * asks for confirmation and sends RequestBuyTodayShop with cost and reward packets built by
 * GetMoneyArray.
 */
using OBTARIX;
using System.Collections;
using System.Text;
using UnityEngine;

public class UIBtnTodayShop : UIContainerRoot
{
    protected PackedSprite _imgSlotBg;
    protected UIButton _btnPrice;
    protected SpriteText _txtPrice;
    protected PackedSprite _imgPrice;
    protected PackedSprite _imgItemSlot;
    protected SpriteText _txtCount;
    protected UIButton _btnSoldOut;
    protected SpriteText _txtItemName;
    protected PackedSprite _imgRecommend;

    /// <summary>
    /// _slotInfo is the slot that both the view and the tap handler read. _getHeroCoin holds the
    /// hero coin reward when the slot grants coins instead of an item, and is 0 otherwise.
    /// </summary>
    protected TodayShopSlot _slotInfo;
    private UIItem _uiItem;
    protected int _getHeroCoin = 0;

    public static string GetDefaultName() { return "UIBtnTodayShop"; }
    public static UIBtnTodayShop Create(Transform parent, Vector3 pos)
    {
        return CreateChild<UIBtnTodayShop>(parent, 4032, GetDefaultName(), pos);
    }

    // Use this for initialization
    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _imgSlotBg = FindChildComponent<PackedSprite>(transform, "_imgSlotBg");
        _btnPrice = AddInputDelegate<UIButton>(_imgSlotBg.transform, "_btnPrice", OnClickPrice);
        _txtPrice = FindChildComponent<SpriteText>(_btnPrice.transform, "_txtPrice");
        _imgPrice = FindChildComponent<PackedSprite>(_btnPrice.transform, "_imgPrice");

        _imgItemSlot = FindChildComponent<PackedSprite>(_imgSlotBg.transform, "_imgItemSlot");
                
        _btnSoldOut = FindChildComponent<UIButton>(_imgSlotBg.transform, "_btnSoldOut");
        _txtItemName = FindChildComponent<SpriteText>(_imgSlotBg.transform, "_txtItemName");
        _imgRecommend = FindChildComponent<PackedSprite>(_imgItemSlot.transform, "_imgRecommend");

        if (_btnSoldOut != null)
            _btnSoldOut.gameObject.SetActive(false);

        if (_imgRecommend != null)
            _imgRecommend.gameObject.SetActive(false);

        // The price button stays disabled until Setup receives a slot that is not sold out.
        _btnPrice.controlIsEnabled = false;
        
        // The item icon is created once here and reused by every Setup through SetData and Clear.
        _uiItem = UIItem.Create(_imgItemSlot.transform, Vector2.zero, 1f);
    }

    public void Setup(TodayShopSlot slotInfo)
    {
        _slotInfo = slotInfo;
        // Resetting the coin reward keeps a slot that grants an item from inheriting the previous
        // slot's coin amount in OnClickPrice.
        _getHeroCoin = 0;

        if (_slotInfo != null)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The name line is built as "item name X amount", so a slot giving 10 of an item ends
            // in " X 10".
            string itemName = ItemTableInfo.GetItemInfo(_slotInfo._ItemCode).ItemName;

            sb.Append(itemName);
            sb.Append(" X ");

            _btnSoldOut.gameObject.SetActive(_slotInfo._SoldOut);

            _btnPrice.controlIsEnabled = !_slotInfo._SoldOut;

            // A _GetItemCode of 0 marks a hero coin reward. Its grade and coin count come from the
            // DataTable row of _ItemCode, and the icon shows item 150304 with that count.
            if (_slotInfo._GetItemCode == 0)
            {
                int grade = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_slotInfo._ItemCode, "grade");
                _getHeroCoin = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_slotInfo._ItemCode, "get_herocoin");
                _uiItem.SetData(150304, _getHeroCoin, grade, null);
                sb.Append(_getHeroCoin);
            }
            else
            {
                _uiItem.SetData(_slotInfo._GetItemCode, _slotInfo._GetAmount);
                sb.Append(_slotInfo._GetAmount);
            }

            _txtItemName.Text = sb.ToString();
            sb.Length = 0;
            
            if (_slotInfo._PriceType != TodayShopSlot.PriceType.None)
            {
                _imgPrice.gameObject.SetActive(true);
                // The price icon plays the animation named after the price type; for example,
                // PriceType.Gold plays "Gold".
                _imgPrice.PlayAnim(_slotInfo._PriceType.ToString());
                _txtPrice.Text = _slotInfo._Price.ToString("N0");
            }
            else
            {
                _imgPrice.gameObject.SetActive(false);
                _txtPrice.Text = string.Empty;
            }

            _imgRecommend.gameObject.SetActive(_slotInfo._isRecommend);
        }
        else
        {
            // A null slot shows as sold out with empty texts and a cleared icon. The price
            // button's enabled state is left as it was, but OnClickPrice ignores null slots.
            _btnSoldOut.gameObject.SetActive(true);            
            _imgPrice.gameObject.SetActive(false);
            _txtPrice.Text = string.Empty;
            _txtItemName.Text = string.Empty;
            if (_txtCount != null)
                _txtCount.Text = string.Empty;
            _imgRecommend.gameObject.SetActive(false);

            _uiItem.Clear();
        }
    }

    protected void OnClickPrice(ref POINTER_INFO ptr)
    {
        // CheckEnableBuy is evaluated last, so its not-enough popups appear only for a tapped,
        // priced, unsold slot.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP &&
            _slotInfo != null && !_slotInfo._SoldOut &&
            _slotInfo._PriceType != TodayShopSlot.PriceType.None && CheckEnableBuy())
        {
            // An item reward is handled first; otherwise a positive hero coin reward is bought. A
            // slot with neither does nothing on tap.
            if (_slotInfo._GetItemCode > 0 && _slotInfo._GetAmount > 0)
            {
                // The confirmation popup passes the item name line as its parameter, and the
                // purchase is sent only from its OK action. The lambdas read _slotInfo when they
                // run, so a Setup in between changes what is sent.
                UISystemPopUp.Show(new SystemPopupInfo(920842006,
                () =>
                {
                    // 상품 구입 요청                    
                    ProtocolManager.Instance.couponProtocol.RequestBuyTodayShop(
                        _slotInfo._Index, 0, _slotInfo._GetItemCode, _slotInfo._GetAmount, new int[7],
                        ItemTableInfo.GetItemInfo(_slotInfo._GetItemCode).IsAccumulateItem,
                        GetMoneyArray(_slotInfo._PriceType, _slotInfo._Price),
                        GetMoneyArray(TodayShopSlot.PriceType.HeroCoin, 0), 
                        (obj) =>
                        {
                            // obj is the request's result flag; only a true result shows the
                            // reward popup.
                            if (obj)
                            {
                                // 보상창 팝업
                                UISystemPopUp.Show(new SystemPopupInfo(920842005, null, UISystemPopUp.ButtonTextCode.OK), false);
                            }
                        }
                    );
                        
                }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, new string[] { _txtItemName.Text }), false);
            }
            else if (_getHeroCoin > 0)
            {
                UISystemPopUp.Show(new SystemPopupInfo(920842006,
                () =>
                {
                    // A coin reward sends no item code or amount and puts _getHeroCoin into the
                    // hero coin packet instead.
                    ProtocolManager.Instance.couponProtocol.RequestBuyTodayShop(
                        _slotInfo._Index, 0, 0, 0, new int[7], false, 
                        GetMoneyArray(_slotInfo._PriceType, _slotInfo._Price),
                        GetMoneyArray(TodayShopSlot.PriceType.HeroCoin, _getHeroCoin), 
                        (obj) =>
                        {
                            if (obj)
                            {
                                // 보상창 팝업
                                UISystemPopUp.Show(new SystemPopupInfo(920842005, null, UISystemPopUp.ButtonTextCode.OK), false);
                            }
                        }
                    );
                }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, new string[] { _txtItemName.Text }), false);
            }
        }
    }

    //상품 주문 벨류 배열 제작
    public ArrayList GetMoneyArray(TodayShopSlot.PriceType priceType , int price)
    {
        // Places the price in one of MakeMoneyPaket's four positions, in the order gem, gold, hero
        // coin, powder. For example, Gold 500 becomes (0, 500, 0, 0).
        switch(priceType)
        {
            case TodayShopSlot.PriceType.Gem:
                return ProtocolBase.MakeMoneyPaket(price, 0, 0, 0);

            case TodayShopSlot.PriceType.Gold:
                return ProtocolBase.MakeMoneyPaket(0, price, 0, 0);

            case TodayShopSlot.PriceType.HeroCoin:
                return ProtocolBase.MakeMoneyPaket(0, 0, price, 0);

            case TodayShopSlot.PriceType.Powder:
                return ProtocolBase.MakeMoneyPaket(0, 0, 0, price);
        }
        // None, or any type not listed above, yields a packet of four zeros.
        return ProtocolBase.MakeMoneyPaket(0, 0, 0, 0);
    }

    public bool CheckEnableBuy()
    {
        // Compares the price with the matching balance; on a shortfall it shows the matching popup
        // and returns false. _slotInfo must be non-null. Gem reads the account's GameInfo, while
        // the other currencies read the hero's info.
        switch(_slotInfo._PriceType)
        {
            // 보석이 부족하다면
            case TodayShopSlot.PriceType.Gem:
                if (_slotInfo._Price > SingletonBase<GameInfo>.Instance._userInfo._Gem._Value)
                {
                    UISystemPopUp.ShowNotEnoughGem(() => UICashShop.PopupGemShop());
                    return false;
                }
                break;

            // 골드가 부족하다면
            case TodayShopSlot.PriceType.Gold:
                if (_slotInfo._Price > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value)
                {
                    UISystemPopUp.ShowNotEnoughGold(() => UICashShop.PopupGoldShop());
                    return false;
                }
                break;

            case TodayShopSlot.PriceType.HeroCoin:                
                if (_slotInfo._Price > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value)
                {
                    // No redirect callback is passed for hero coins, unlike the gem and gold
                    // shops.
                    UISystemPopUp.ShowNotEnoughHeroCoin();
                    return false;
                }
                break;

            case TodayShopSlot.PriceType.Powder:
                if (_slotInfo._Price > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value)
                {
                    UISystemPopUp.ShowNotEnoughPowder(() =>
                    {
                        // 가루 변환 팝업으로.
                        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.DecomposeItem, null, null, null);

                    });
                    return false;
                }
                break;
        }
        // PriceType.None and any unlisted type pass the check.
        return true;
    }
}
