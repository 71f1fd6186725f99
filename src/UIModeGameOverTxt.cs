/*
 * Create shows the localized ment for txtCode, opens the container and starts a coroutine on it
 * that closes it after _showTime seconds. Closing destroys the container through UIControlManager,
 * and back input is turned off.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The line that tells why a mode run ended (txtCode is its ment), shown for a while.
/// </summary>
public class UIModeGameOverTxt : UIContainerBase
{
    private const float _showTime = 2f;

    protected SpriteText _txtMent;

    public Constants.ModeUIType _modeUIType;

    public static string GetDefaultName()
    {
        return "UIModeGameOverTxt";
    }

    public static UIModeGameOverTxt Create(int txtCode, Constants.ModeUIType modeUIType)
    {
        UIModeGameOverTxt ui = Create<UIModeGameOverTxt>(GetDefaultName(), 351132, false);
        ui._modeUIType = modeUIType;
        // Written right after Create<> returns, so this relies on SetChild having already found
        // _txtMent during that call.
        ui._txtMent.Text = LocalizationUtil.GetMent(txtCode);
        ui.Open();
        ui.StartCoroutine(ui.CloseAfter(_showTime));
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _txtMent = FindChildComponent<SpriteText>(transform, "_txtMent");
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    private IEnumerator CloseAfter(float seconds)
    {
        // WaitForSeconds uses scaled game time, so a time scale of 0 holds the text on screen.
        yield return new WaitForSeconds(seconds);
        Close();
    }
}
