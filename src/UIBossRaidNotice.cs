/*
 * A notice container that Create builds and Setup starts. The notice type picks the animation to
 * play, the container opens, and a coroutine closes it after two seconds and then calls the stored
 * callback.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// End-of-raid notice (0 boss killed, 1 time over, 2 hero dead): shows its frame for a while, then
/// closes and runs the callback that asks for the raid's result.
/// </summary>
public class UIBossRaidNotice : UIContainerBase
{
    private const float _showTime = 2f;

    protected PackedSprite _imgNotice;

    public int _noticeType;

    private Action _complete;

    public static string GetDefaultName()
    {
        return "UIBossRaidNotice";
    }

    public static UIBossRaidNotice Create(int noticeType, Action complete)
    {
        UIBossRaidNotice ui = Create<UIBossRaidNotice>(GetDefaultName(), 4489, false);
        ui.Setup(noticeType, complete);
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _imgNotice = FindChildComponent<PackedSprite>(transform, "_imgNotice");
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup(int noticeType, Action complete)
    {
        _noticeType = noticeType;
        _complete = complete;
        _imgNotice.PlayAnim(noticeType);
        Open();
        StartCoroutine(CloseAfter(_showTime));
    }

    private IEnumerator CloseAfter(float seconds)
    {
        // WaitForSeconds counts scaled game time, so a changed time scale changes how long the
        // notice stays on screen.
        yield return new WaitForSeconds(seconds);
        // The callback is taken into a local and the field cleared before Close, so it runs at
        // most once per wait, and only after the container has closed.
        Action complete = _complete;
        _complete = null;
        Close();
        if (complete != null)
        {
            complete();
        }
    }
}
