/*
 * Create stores the mode type, opens the banner and starts a coroutine on the banner itself that
 * waits _showTime seconds and then calls Close. Closing destroys the container through
 * UIControlManager. Back input is turned off, so only the timer closes it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The game-over banner of a mode run, shown for a while.
/// </summary>
public class UIModeGameOver : UIContainerBase
{
    private const float _showTime = 2f;

    public Constants.ModeUIType _modeUIType;

    public static string GetDefaultName()
    {
        return "UIModeGameOver";
    }

    public static UIModeGameOver Create(Constants.ModeUIType modeUIType)
    {
        UIModeGameOver ui = Create<UIModeGameOver>(GetDefaultName(), 351131, false);
        ui._modeUIType = modeUIType;
        ui.Open();
        ui.StartCoroutine(ui.CloseAfter(_showTime));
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

    private IEnumerator CloseAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Close();
    }
}
