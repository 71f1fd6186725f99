using UnityEngine;

/// <summary>
/// The black market's mileage panel, shown inside the cash shop's equipment tab.
/// </summary>
public class UIBlackMarketMileage : UIContainerBase
{
    public static string GetDefaultName()
    {
        return "UIBlackMarketMileage";
    }

    public static UIBlackMarketMileage Create(Transform parent)
    {
        UIBlackMarketMileage ui = Create<UIBlackMarketMileage>(GetDefaultName(), 351058, false);
        ui.transform.parent = parent;
        ui.transform.localPosition = Vector3.zero;
        ui.Open();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }
}
