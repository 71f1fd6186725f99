using System.Collections;
using UnityEngine;

/// <summary>
/// Short toast message over the HUD: shows one ment for two seconds, then hides itself. A new
/// notice replaces the one on screen.
/// </summary>
public class UINotice : UIContainerBase
{
    /// <summary>
    /// The ments a notice shows; each member's value is the code of its text in the ment table.
    /// </summary>
    public enum NoticeMent
    {
        None,
        NotAvailable,
        ManaLack,
        ArenaBuff,
        BossRelay_MaxSpawn
    }

    private const float _showTime = 2f;

    protected SpriteText _txtNotice;

    public NoticeMent _CurMent = NoticeMent.None;

    private Coroutine _hideRoutine;

    public static string GetDefaultName()
    {
        return "UINotice";
    }

    public static UINotice Create(bool isDontDestroy = true)
    {
        UINotice ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UINotice;
        if (ui == null)
        {
            ui = Create<UINotice>(GetDefaultName(), 351045, isDontDestroy);
        }
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _txtNotice = FindChildComponent<SpriteText>(transform, "_txtNotice");
    }

    public void ShowNotice(NoticeMent ment)
    {
        ShowNotice((int)ment);
        _CurMent = ment;
    }

    public void ShowNotice(int mentCode)
    {
        _CurMent = NoticeMent.None;
        _txtNotice.Text = LocalizationUtil.GetMent(mentCode);
        gameObject.SetActive(true);
        Open();

        if (_hideRoutine != null)
        {
            StopCoroutine(_hideRoutine);
        }
        _hideRoutine = StartCoroutine(HideAfter(_showTime));
    }

    public void HideNotice()
    {
        if (_hideRoutine != null)
        {
            StopCoroutine(_hideRoutine);
            _hideRoutine = null;
        }
        _CurMent = NoticeMent.None;
        Close();
    }

    private IEnumerator HideAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        _hideRoutine = null;
        HideNotice();
    }
}
