/*
 * Drives one costume shop entry inside a scroll row. It takes a pooled UICostumeSlot prefab, wires
 * its buttons, and fills icon, title, description balloon, buy/maintain buttons and price from the
 * set-costume list entry whose item code matches the table code. InsertSlot stores the code and
 * enables the child, and Initialize runs SetInfo only when a child exists and the code is
 * non-zero. A tap on any of the slot's buttons focuses it and opens the costume popup's assortment
 * slot. Subclasses hook in through Reset, SetDescription and SetPrice.
 */
using UnityEngine;
using OBTARIX;
using System.Collections.Generic;
using Constants;

public class UICostumeSlotBase : UILItemChildContainerBase
{
    #region Con,Des
    public UICostumeSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
        // A table code of zero means nothing has been inserted yet, and Initialize skips filling
        // while it stays zero.
        _tableCode = 0;
        _buyCount = 0;
        _price._Value = 0f;
    }
    #endregion

    #region Variable
    protected UICostumeSlot _uiRoot;
    protected UIButton _btnSlotBg;
    protected Transform _buyContainer;
    protected UIButton _btnBuy;
    protected UIButton _btnMaintain;
    protected UIButton _btnSoldOut;
    protected SpriteText _txtPrice;

    protected SimpleSprite _imgItem;
    protected SpriteText _txtTitle;
    protected SpriteText _txtRemainTime;

    protected PackedSprite _imgDescBg;
    protected SpriteText _txtDesc1;

    protected UIButton _btnFocus;

    protected int _tableCode;

    /// <summary>
    /// Built from 0–255 RGB components scaled to Unity's 0–1 range.
    /// </summary>
    static readonly Color DESC_EVENT_COLOR = new Color(96.0f / 255.0f, 3.0f / 255.0f, 80.0f / 255.0f);
    protected SetCostumeItemBase _setItemInfo;

    protected int _buyCount;

    protected Constants.Protectedfloat _price;
    protected int _intPrice
    {
        get
        {
            return System.Convert.ToInt32(_price);
        }
    }

    protected string _texturePath;
    #endregion //Variable
    public int _TableCode
    {
        get
        {
            return _tableCode;
        }
    }
    #region override method

    /// <summary>
    /// Looks the UICostumeSlot component up if it was never cached, returns it to the pool under
    /// its type name, then asks it to unload its path key.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UICostumeSlot>();
        }
        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UICostumeSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UICostumeSlot.GetPrefabPathKey();
    }
    /// <summary>
    /// Takes a pooled instance stored under the same type-name key that DetachChildObject uses;
    /// with none pooled, there is no resource and null is returned.
    /// </summary>
    protected override GameObject GetChildResource()
    {
        UICostumeSlot prefab = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UICostumeSlot).ToString()) as UICostumeSlot;
        if (prefab == null)
        {
            return null;
        }
        return prefab.gameObject;
    }

    /// <summary>
    /// _buyContainer has to be found under _btnSlotBg before the three price buttons and the price
    /// text, because those are looked up beneath it. Every button found here routes its input to
    /// OnClickBuy, and Reset runs last so subclasses see all references set.
    /// </summary>
    protected override void SetChildObject()
    {
        if (_child != null)
        {
            _uiRoot = _child.GetComponent<UICostumeSlot>();
            _btnSlotBg = UICostumeSlot.FindChildComponent<UIButton>(_child.transform, "_btnSlotBg");
            _btnSlotBg.SetInputDelegate(OnClickBuy);
            _buyContainer = UICostumeSlot.FindChildComponent<Transform>(_btnSlotBg.transform, "_buyContainer");
            _imgDescBg = UICostumeSlot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgDescBg");
            _txtDesc1 = UICostumeSlot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtDesc1");
            
            _btnBuy = UICostumeSlot.FindChildComponent<UIButton>(_buyContainer.transform, "_btnBuy");
            _btnBuy.SetInputDelegate(OnClickBuy);
            _btnMaintain = UICostumeSlot.FindChildComponent<UIButton>(_buyContainer.transform, "_btnMaintain");
            _btnMaintain.SetInputDelegate(OnClickBuy);
            _btnSoldOut = UICostumeSlot.FindChildComponent<UIButton>(_buyContainer.transform, "_btnSoldOut");
            _btnSoldOut.SetInputDelegate(OnClickBuy);

            _txtPrice = UICostumeSlot.FindChildComponent<SpriteText>(_buyContainer.transform, "_txtPrice");
            
            _btnFocus = UICostumeSlot.FindChildComponent<UIButton>(_btnSlotBg.transform, "_btnFocus");
            _btnFocus.SetInputDelegate(OnClickBuy);


            _imgItem = UICostumeSlot.FindChildComponent<SimpleSprite>(_btnSlotBg.transform, "_imgItem");

            _txtTitle = UICostumeSlot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtTitle");
            Reset();
        }
    }

    protected override void Initialize()
    {
        if (_child == null)
        {
            return;
        }
        if (_tableCode == 0)
        {
            return;
        }
        SetInfo();
    }
    #endregion

    protected virtual void Reset()
    {

    }

    /// <summary>
    /// Marks the slot as used so GetEmptySlot on the root skips it. The code is stored before the
    /// child is enabled, and the root's clip rect is refreshed so the newly shown content is
    /// clipped to the scroll view.
    /// </summary>
    public virtual void InsertSlot(int tableCode)
    {
        _isInit = true;
        _tableCode = tableCode;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    /// <summary>
    /// If no set-costume entry matches the code, nothing is drawn. SetDescBg runs before
    /// SetEventBalloon, which may hide the background again, so the balloon check decides the final
    /// visibility.
    /// </summary>
    protected virtual void SetInfo()
    {
        _setItemInfo = GetSetItemList(_tableCode);

        if (_setItemInfo == null)
            return;

        ItemTableInfo setItemTableInfo = new ItemTableInfo(_tableCode);
        int spriteKey = setItemTableInfo.IconPathKey;
        bool isEventBalloon = _setItemInfo.EventBalloon == 1;


        SetItemImage(spriteKey);
        SetDescBg(isEventBalloon);
        SetDescColor(isEventBalloon);
        SetDescription();
        SetEventBalloon(isEventBalloon);
        SetTitle(setItemTableInfo.ItemName);
        SetButtonType();
        SetPrice();
    }

    /// <summary>
    /// The load callback refreshes the root's clip rect only when it reports true, so a
    /// late-arriving icon is clipped too.
    /// </summary>
    protected void SetItemImage(int pathKey)
    {
        _uiRoot.ChangeSimpleSprite(_imgItem, pathKey, 200, 308, false,
            (bool obj) =>
            {
                if (obj)
                {
                    _uiLitemRoot.RefreshClipedRect();
                }
            });
    }

    /// <summary>
    /// Shows either Buy or Maintain and always hides Sold Out.
    /// </summary>
    protected void SetPriceState(bool isMaintain)
    {
        _btnBuy.gameObject.SetActive(!isMaintain);
        _btnMaintain.gameObject.SetActive(isMaintain);
        _btnSoldOut.gameObject.SetActive(false);
    }

    /// <summary>
    /// Acts only on TAP events. It detargets every other pointer, plays the button sound, clears
    /// the popup's focus before turning on this slot's own focus, and then opens the popup through
    /// BuyAction.
    /// </summary>
    void OnClickBuy(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
            ClearFocus();
            SetFocus(true);

            BuyAction();
        }
    }

    protected virtual void SetPrice()
    {
        SetMoneyPrice();
    }

    /// <summary>
    /// Example: a PriceCashAos of 12000 gives the two-character prefix plus "12000", length 7, with
    /// stopIndex 2. j starts at 4, so a comma goes in at 4, giving the prefix plus "12,000". The
    /// next j is 1, which is not above 2, so the loop stops. For an owned item, a localized message
    /// then replaces the price text.
    /// </summary>
    void SetMoneyPrice()
    {        
        float price = 0;
        string returnValue = string.Empty;
        price = (_setItemInfo.PriceCashAos);

        string moneystring = "\\ " + price;
        SetPriceText(ref returnValue, moneystring, "\\ ".Length);
        _txtPrice.Text = returnValue;

        if (_setItemInfo.isHave)
        {
            _txtPrice.Text = LocalizationUtil.GetMent(920281103);
        }
    }

    protected void SetTextPriceCenter()
    {
        _txtPrice.transform.localPosition = new Vector3(0.0f, _txtPrice.transform.localPosition.y, _txtPrice.transform.localPosition.z);
        _txtPrice.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
    }

    protected virtual void SetDescription()
    {

    }

    /// <summary>
    /// Reads the "event_balloon" column for this table code. Only a positive value shows the
    /// background and puts the localized name into the description; zero or a negative value hides
    /// it.
    /// </summary>
    protected void SetEventBalloon(bool isEvent)
    {
        if (isEvent)
        {
            int eventBalloonNmaeCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableCode, "event_balloon");
            if (0 < eventBalloonNmaeCode)
            {
                SetDescBg(true);
                _txtDesc1.Text = LocalizationUtil.GetName(eventBalloonNmaeCode);
            }
            else
            {
                SetDescBg(false);
            }
        }
        else
        {
            SetDescBg(false);
        }
    }

    protected void SetDescBg(bool isEvent)
    {
        _imgDescBg.gameObject.SetActive(isEvent);
    }

    /// <summary>
    /// Applies the event color whatever the flag is; only a missing text object is skipped.
    /// </summary>
    protected void SetDescColor(bool isEvent)
    {
        if (_txtDesc1 == null)
        {
            return;
        }
        _txtDesc1.Color = DESC_EVENT_COLOR;
    }

    /// <summary>
    /// Titles of ten or more characters get character size 24; shorter titles keep the prefab's
    /// size.
    /// </summary>
    protected void SetTitle(string title)
    {
        if (title.Length >= 10)
        {
            _txtTitle.characterSize = 24;
        }
        _txtTitle.Text = title;
    }


    /// <summary>
    /// Inserts a comma every three digits, counting from the right, while the position stays above
    /// stopIndex, so a prefix of stopIndex characters is left alone. This overload writes the
    /// result straight to _txtPrice.
    /// </summary>
    protected void SetPriceText(string price, int stopIndex = 0)
    {
        int i = price.Length - 3;
        for (int j = i; stopIndex < j; j -= 3)
        {
            price = price.Insert(j, ",");
        }
        _txtPrice.Text = price;
    }

    #region ======== Focus ========
    public void SetFocus(bool isFocus)
    {
        if (_btnFocus != null)
        {
            _btnFocus.gameObject.SetActive(isFocus);
        }
    }
    protected virtual void OnClickBuy()
    {

    }
    #endregion

    /// <summary>
    /// Ownership here comes from SetCostumeItemManager.IsHas, while BuyAction uses the entry's
    /// isHave flag. Owned items show Maintain, others show Buy, and Sold Out is always hidden.
    /// </summary>
    protected void SetButtonType()
    {
        if (SingletonBase<SetCostumeItemManager>.Instance.IsHas(_setItemInfo._ItemCode))
        {
            _btnBuy.gameObject.SetActive(false);
            _btnMaintain.gameObject.SetActive(true);
            _btnSoldOut.gameObject.SetActive(false);
        }
        else
        {
            _btnBuy.gameObject.SetActive(true);
            _btnMaintain.gameObject.SetActive(false);
            _btnSoldOut.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Does nothing if the costume popup isn't open. The button state is Maintain when the item is
    /// owned.
    /// </summary>
    protected void BuyAction()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICostume.GetDefaultName()))
        {
            UICostume popup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICostume.GetDefaultName()) as UICostume;
            popup.ShowPopupAssortMentSlot(_tableCode,
                UICostume.AssortmentSlotIconState.Normal,
                _setItemInfo.isHave ? UICostume.AssortmentSlotButtonState.Maintain : UICostume.AssortmentSlotButtonState.Buy);
        }
    }

    /// <summary>
    /// Clears focus for the popup's current tab and the Weapon part, and only when the costume
    /// popup exists.
    /// </summary>
    protected void ClearFocus()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICostume.GetDefaultName()))
        {
            UICostume popup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICostume.GetDefaultName()) as UICostume;
            popup.ClearFocus(popup._curTabType, Constants.EquipmentParts.Weapon);
        }
    }

    /// <summary>
    /// A linear search returning the first entry whose _ItemCode equals the code, or null if none
    /// matches.
    /// </summary>
    protected SetCostumeItemBase GetSetItemList(int _tablecode)
    {
        List<SetCostumeItemBase> setItemList = SingletonBase<SetCostumeItemManager>.Instance.SetItemList;
        for (int i = 0; i < setItemList.Count; ++i)
        {
            if (setItemList[i]._ItemCode == _tablecode)
            {
                return setItemList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Uses the same comma logic as the public SetPriceText, but hands the result back through
    /// returnValue instead of setting the text.
    /// </summary>
    void SetPriceText(ref string returnValue, string price, int stopIndex = 0)//함수 오버로딩 private 함수 분리
    {
        int i = price.Length - 3;
        for (int j = i; stopIndex < j; j -= 3)
        {
            price = price.Insert(j, ",");
        }
        returnValue = price;
    }

}
