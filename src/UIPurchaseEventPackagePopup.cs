/*
 * Shows an event package purchase offer. Create builds the popup only when the cash shop container
 * exists, the hero is at least level 15 and the purchase manager still reports the package as
 * buyable. If any check fails, it invokes the close callback at once and returns null. Setup
 * resolves the product id from a fixed table code, reads the item's name and price, fills the
 * texts and opens the popup. Buying goes through a confirmation popup and a purchase request, and
 * the result handler closes the popup. Closing destroys the container and then runs the stored
 * callback.
 */
using UnityEngine;

/// <summary>
/// UIPurchaseEventPackagePopup
/// </summary>
public class UIPurchaseEventPackagePopup : UIContainerBase
{
    private const int TableCode = 140910001;

    private BTButton _imgPopupBg;
    private SpriteText _txtTitle;
    private PackedSprite _imgContents;
    private UIButton _btnTerms;
    private UIButton _btnClose;
    private UIButton _btnBuy;
    private SpriteText _txtPrice;
    private PackedSprite _imgCheckBox;
    private UIButton _btnCheckBox;
    private PackedSprite _imgCheck;
    private SpriteText _txtCheckBoxContents;

    System.Action _closeAction;

    private float _price;
    private string _pid = string.Empty;
    private string _itemName;

    public static string GetDefaultName() { return "UIPurchaseEventPackagePopup"; }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        OnClickClose();
    }

    protected override void CloseProccess()
    {
        // Destruction is requested before the stored callback runs, so the order is base close,
        // then destroy, then notify the caller.
        base.CloseProccess();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
        if (_closeAction != null) _closeAction();
    }

    public static UIPurchaseEventPackagePopup Create(System.Action closeAction)
    {
        // Each failed check still calls closeAction, so the caller's follow-up runs whether or not
        // the popup appears; callers must also handle the null return.
        if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
        {
            if (closeAction != null)
            {
                closeAction();
            }

            return null;
        }

        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel(LevelType.Normal) < 15)
        {
            if (closeAction != null)
            {
                closeAction();
            }

            return null;
        }

        if (!SingletonBase<InGamePurchaseManager>.Instance.IsBuyablePurchaseEventPackage)
        {
            if (closeAction != null)
            {
                closeAction();
            }

            return null;
        }

        UIPurchaseEventPackagePopup ui = UIContainerBase.Create<UIPurchaseEventPackagePopup>(GetDefaultName(), 351247, false, null);
        ui.Setup(closeAction);
        return ui;
    }

    protected override void SetChild()
    {
        base.SetChild();

        // Lookups are nested: each child is searched under a parent found on an earlier line, so
        // reordering these lines would dereference a field that is still null.
        _imgPopupBg = FindChildComponent<BTButton>(transform, "_imgPopupBg");
        _txtTitle = FindChildComponent<SpriteText>(_imgPopupBg.transform, "_txtTitle");
        _imgContents = FindChildComponent<PackedSprite>(_imgPopupBg.transform, "_imgContents");
        _btnTerms = AddInputDelegate<UIButton>(_imgContents.transform, "_btnTerms", OnClickTerms);
        _btnClose = AddInputDelegate<UIButton>(_imgPopupBg.transform, "_btnClose", OnClickClose);
        _btnBuy = AddInputDelegate<UIButton>(_imgPopupBg.transform, "_btnBuy", OnClickBuy);
        _txtPrice = FindChildComponent<SpriteText>(_btnBuy.transform, "_txtPrice");
        _imgCheckBox = FindChildComponent<PackedSprite>(_imgPopupBg.transform, "_imgCheckBox");
        _btnCheckBox = AddInputDelegate<UIButton>(_imgCheckBox.transform, "_btnCheckBox", OnClickCheckBox);
        _imgCheck = FindChildComponent<PackedSprite>(_imgCheckBox.transform, "_imgCheck");
        _txtCheckBoxContents = FindChildComponent<SpriteText>(_imgCheckBox.transform, "_txtCheckBoxContents");
    }

    public void Setup(System.Action closeAction)
    {
        _closeAction = closeAction;
        // Order matters: SetInfo reads the _pid that SetPID stores, and SetText reads the name and
        // price that SetInfo stores.
        SetPID();
        SetInfo();
        SetText();
        SetDefaultActive();

        Open();
    }

    private void SetPID()
    {
        _pid = SingletonGameObjectBase<PurchaseManager>.Instance.GetPID(TableCode);
    }

    private void SetInfo()
    {
        int ItemCode = SingletonGameObjectBase<PurchaseManager>.Instance.GetTableCode(_pid);
        _itemName = LocalizationUtil.FindName(ItemCode);

        // The price is kept as a float and is formatted separately in SetText and in Buy.
        _price = System.Convert.ToSingle(SingletonGameObjectBase<PurchaseManager>.Instance.GetPrice(_pid));
    }

    private void SetText()
    {
        _txtTitle.Text = _itemName;
        _txtCheckBoxContents.Text = LocalizationUtil.GetMent(920226002);

        string price = "\\ " + _price;

        // Passing the prefix length as stopIndex keeps commas out of the two-character prefix.
        SetPriceText(price, ("\\ ").Length);
    }

    private void SetPriceText(string price, int stopIndex = 0)
    {
        // Walks from the right in steps of three, inserting a comma at each group boundary while
        // the index stays past stopIndex. Example: a price of 1234567 gives the prefix plus
        // 1234567, length 9. Commas go in at index 6 and then index 3, giving 1,234,567 after the
        // prefix, and the loop stops at index 0. Inserting from the right leaves the lower indexes
        // valid.
        int j = price.Length - 3;
        for (int i = j; stopIndex < i; i -= 3)
        {
            price = price.Insert(i, ",");
        }

        _txtPrice.Text = price;
    }

    private void SetDefaultActive()
    {
        _imgCheck.gameObject.SetActive(false);
    }

    private void OnClickTerms(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;
    }

    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        OnClickClose();
    }

    /// <summary>
    /// Shared by the close button and the back key; the click effect always plays on the close
    /// button, even when back input triggered the close.
    /// </summary>
    private void OnClickClose()
    {
        PlayClickAction(_btnClose.transform);
        PlayUISound(UIConstants.UISound.button_basic, 1f, false);
        Close();
    }

    private void OnClickBuy(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        PlayClickAction(ptr.targetObj.transform);
        PlayUISound(UIConstants.UISound.button_basic, 1f, false);
        Buy();
    }

    private void Buy()
    {
        // The confirmation shows the raw float price, without the comma grouping used on the buy
        // button.
        UISystemPopUp.ShowPurchasePopup(_itemName, _price.ToString()
                                        , () =>
        {
            ProtocolManager.Instance.purchaseProtocol.RequestPurchaseItem(TableCode, (isSuccess) =>
            {
                // The request reports only success or failure, so any failure is mapped to
                // CONSUME_FAILED.
                PurchaseCompletedCallback(isSuccess ? PurchaseManager.RESULT.SUCCESS : PurchaseManager.RESULT.CONSUME_FAILED);
            });
        });
    }

    private void PurchaseCompletedCallback(PurchaseManager.RESULT result)
    {
        switch (result)
        {
            case PurchaseManager.RESULT.SUCCESS:
                // On success the popup stays open behind the message and closes when the message's
                // OK callback runs Close.
                UISystemPopUp.Show(new SystemPopupInfo(920826001, Close, UISystemPopUp.ButtonTextCode.OK));
                break;
            case PurchaseManager.RESULT.LAUNCH_FAILED:
                Close();
                break;
            case PurchaseManager.RESULT.CONSUME_FAILED:
                Debug.LogError("consume failed");
                Close();
                break;
        }
    }

    private void OnClickCheckBox(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        PlayClickAction(ptr.targetObj.transform);
        PlayUISound(UIConstants.UISound.button_basic, 1f, false);

        // Reads the visibility before flipping it and passes that old value. Ticking the box
        // therefore passes false and unticking it passes true, so the first argument is the
        // opposite of the tick state.
        bool active = _imgCheck.gameObject.activeInHierarchy;
        _imgCheck.gameObject.SetActive(!active);
        SingletonBase<InGamePurchaseManager>.Instance.SetBuyablePurcahseEventPackage(active, true);
    }
}
