using System.Collections;
using UnityEngine;

/// <summary>
/// Short toast over the HUD: one of the fixed notices (an image frame each) or a ment's text, for
/// two seconds, then it hides itself. A new notice replaces the one on screen.
/// </summary>
public class UINotice : UIContainerBase
{
    /// <summary>
    /// The fixed notices; each member's value is the frame of the notice image that shows it.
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
    protected PackedSprite _imgNotice;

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
        _imgNotice = FindChildComponent<PackedSprite>(transform, "_imgNotice");
    }

    public void ShowNotice(NoticeMent ment)
    {
        _txtNotice.gameObject.SetActive(false);
        _imgNotice.gameObject.SetActive(true);
        _imgNotice.PlayAnim((int)ment);
        Show();
        _CurMent = ment;
    }

    public void ShowNotice(int mentCode)
    {
        _imgNotice.gameObject.SetActive(false);
        _txtNotice.gameObject.SetActive(true);
        _txtNotice.Text = LocalizationUtil.GetMent(mentCode);
        Show();
    }

    private void Show()
    {
        _CurMent = NoticeMent.None;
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
