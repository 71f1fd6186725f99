/*
 * Shows a single end button for the quick building move mode. Both a tap on the button and the
 * back key go through OnClickPrev. OnClickPrev plays the click feedback and sound, then switches
 * the village back to Active mode. Create only instantiates the container; SetChild binds the
 * button and sets its label.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// 빠른 건물 이동 모드 종료 UI
/// </summary>
public class UIQuickMoveModeEnd : UIContainerBase
{
    private UIButton	_btnPre;		// End 버튼


    public UIQuickMoveModeEnd()
	{ }

    /// <summary>
    /// 디폴트 이름
    /// </summary>
	public static string GetDefaultName()
	{
        return "UIQuickMoveModeEnd";
	}

    /// <summary>
    /// 빠른 건물 이동 End 버튼
    /// </summary>
	public static UIQuickMoveModeEnd Create()
	{
        UIQuickMoveModeEnd ui = UIContainerBase.Create<UIQuickMoveModeEnd>(
            GetDefaultName(), 					// 컨테이너 이름
            351164); // 컨테이너 리소스 경로

		return ui;
	}

	/// <summary>
	/// Back input is enabled, and OnInputBack routes it to the same action as the button.
	/// </summary>
	protected override void SetActivatedInputBack() { _IsActivatedInputBack = true; }

	public override void OnInputBack()
	{
		OnClickPrev();
    }

    protected override void SetChild()
    {
        _btnPre = AddInputDelegate<UIButton>(transform, "_btnPre", OnClickEndButton);
        _btnPre.Text = LocalizationUtil.GetMent(920201001);
    }

    protected void OnClickEndButton(ref POINTER_INFO ptr)
    {
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickPrev();
        }
    }

    private void OnClickPrev()
    {
        PlayClickAction(_btnPre.transform, null);
        PlayUISound(UIConstants.UISound.button_basic);

        SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.Active);
    }
}
