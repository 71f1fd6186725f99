using System.Collections;
using UnityEngine;

/// <summary>
/// The stage result screen after the clear banner: it comes up after the given delay.
/// </summary>
public class UIStageClearResult : UIContainerBase
{
    public static string GetDefaultName()
    {
        return "UIStageClearResult";
    }

    public static UIStageClearResult Create(float delay)
    {
        UIStageClearResult ui = Create<UIStageClearResult>(GetDefaultName(), 351186, false);
        ui.gameObject.SetActive(true);
        ui.StartCoroutine(ui.OpenAfter(delay));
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

    private IEnumerator OpenAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        Open();
    }
}
