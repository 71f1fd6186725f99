/*
 * A panel created under a caller's transform and filled once when it is made and again after a
 * successful purchase. Every Refresh reads the current box code and mileage from
 * InGamePurchaseManager, and the box's need_gacha_mileage and name_code from the game data. The
 * box button is the panel's only input, and it sends a shop purchase for the box code.
 */
using UnityEngine;

/// <summary>
/// The black market's mileage panel, shown inside the cash shop's equipment tab: the equipment
/// mileage the summons gave, its gauge towards the equipment mileage box and the box's button,
/// which buys the box once the mileage reaches it.
/// </summary>
public class UIBlackMarketMileage : UIContainerBase
{
    private SpriteText _txtMileage;
    private SpriteText _txtMileageValue;
    private SpriteText _txtNotice;
    private UIProgressBar _progress;
    private UIButton _btnBox;
    private SpriteText _txtBox;

    public static string GetDefaultName()
    {
        return "UIBlackMarketMileage";
    }

    public static UIBlackMarketMileage Create(Transform parent)
    {
        UIBlackMarketMileage ui = Create<UIBlackMarketMileage>(GetDefaultName(), 351058, false);
        ui.transform.parent = parent;
        ui.transform.localPosition = Vector3.zero;
        ui.Refresh();
        ui.Open();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        base.SetChild();
        Transform bg = FindChildComponent<BTButton>(transform, "_imgBg").transform;
        _txtMileage = FindChildComponent<SpriteText>(bg, "_txtMileage");
        _txtMileageValue = FindChildComponent<SpriteText>(bg, "_txtMileageValue");
        _txtNotice = FindChildComponent<SpriteText>(bg, "_txtNotice");
        _progress = FindChildComponent<UIProgressBar>(bg, "_progress");
        _btnBox = AddInputDelegate<UIButton>(bg, "_btnBox", OnClickBox);
        _txtBox = FindChildComponent<SpriteText>(_btnBox.transform, "_txtBox");
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public override void Refresh()
    {
        base.Refresh();
        int boxCode = SingletonBase<InGamePurchaseManager>.Instance.GetEquipMileageBoxCode();
        int mileage = SingletonBase<InGamePurchaseManager>.Instance.GetCurrentEquipMileage();
        int need = GameUtil.ReadInt(boxCode, "need_gacha_mileage");
        _txtMileage.Text = LocalizationUtil.GetMent(920254406);
        _txtNotice.Text = LocalizationUtil.GetMent(920254407);
        _txtMileageValue.Text = mileage + "/" + need;
        // Mileage is capped at need before dividing, and a need of zero or less shows an empty bar
        // instead of dividing by zero. Example: 30 of 100 gives 0.3, while 150 of 100 shows the
        // text "150/100" with a full bar.
        _progress.Value = need > 0 ? (float)Mathf.Min(mileage, need) / need : 0f;
        _txtBox.Text = LocalizationUtil.GetName(GameUtil.ReadInt(boxCode, "name_code"));
        // The button works only when the box needs a positive mileage and the hero has at least
        // that much.
        _btnBox.controlIsEnabled = need > 0 && mileage >= need;
    }

    /// <summary>
    /// Buys the box with the mileage; the result window names what it gave.
    /// </summary>
    private void OnClickBox(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        PlayClickAction(ptr.targetObj.transform, null);
        PlayUISound(UIConstants.UISound.button_basic);
        // The box code is read again at tap time, not kept from the last Refresh.
        int boxCode = SingletonBase<InGamePurchaseManager>.Instance.GetEquipMileageBoxCode();
        ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(boxCode, 0, 0, 1, (isSuccess) =>
        {
            // Only a successful purchase redraws the panel; on failure the shown mileage stays as
            // it was.
            if (isSuccess)
            {
                Refresh();
            }
        });
    }
}
