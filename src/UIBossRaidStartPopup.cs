/*
 * Shows the confirmation popup for entering the boss raid. Setup opens the popup and asks
 * CheckState which layout to show: a waiting countdown (Wait, OK only) or an enter prompt (Enter,
 * OK and Cancel); None closes it. OK checks the state again and starts raid mode only when entry
 * is valid, and both buttons close the popup. In the Wait state, Update redraws a countdown each
 * frame and switches to whatever state CheckState reports once the time is used up.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// "대기 혹은 보스 레이드 시작 :: 입장" 버튼 눌렀을 때 메시지를 보여주는 UI
/// </summary>
public class UIBossRaidStartPopup : UIContainerBase
{
    private BTButton _btnPopUpBg;
    private SpriteText _txtTitle;
    private SpriteText _txtMent;

    private UIButton _btnCancel;
    private SpriteText _txtCancel;

    private UIButton _btnOk;
    private SpriteText _txtOk;

    private PopupState _curState;
    /// <summary>
    /// Set only in the Wait state; while it is true, Update redraws the countdown. _replaceText is
    /// the localized template that the formatted time is put into.
    /// </summary>
    private bool _isWait = false;
    private string _replaceText;

    /// <summary>
    /// DefaultName을 가져옵니다.
    /// </summary>
    /// <returns>The default name.</returns>
    public static string GetDefaultName()
    {
        return "UIBossRaidStartPopup";
    }

    /// <summary>
    /// 처음 생성시에 액티베이트 인풋백 설정하기입니다.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        // Back input is on. OnInputBack acts as Cancel when that button is showing, and as OK in
        // the Wait layout, where OK is the only button.
        _IsActivatedInputBack = true;
    }

    /// <summary>
    /// 뒤로가기 입력을 합니다.
    /// </summary>
    public override void OnInputBack()
    {
        if (_btnCancel.gameObject.activeInHierarchy == true)
        {
            OnClickCancel();
        }
        else
        {
            OnClickOk();
        }
    }

    /// <summary>
    /// 닫는 프로세스입니다.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    /// <summary>
    /// UIBossRaidStartPopup를 생성합니다.
    /// </summary>
    /// <returns>생성된 UIBossRaidStartPopup를 반환합니다.</returns>
    public static UIBossRaidStartPopup Create()
    {
        UIBossRaidStartPopup script = Create<UIBossRaidStartPopup>(GetDefaultName(), UIConstants.DepthType.DEPTH_11_SYSTEM);
        script.Setup();

        return script;
    }

    protected override void SetChild()
    {
        base.SetChild();
        // Children are found by path from the popup root. Both buttons get tap handlers that use
        // the ref POINTER_INFO overloads below.
        _btnPopUpBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnPopUpBg");
        _txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(transform, "_btnPopUpBg/_txtTitle");
        _txtMent = UIContainerRoot.FindChildComponent<SpriteText>(transform, "_btnPopUpBg/_btnMentBg/_txtMent");

        _btnCancel = UIContainerRoot.AddInputDelegate<UIButton>(transform, "_btnPopUpBg/_btnCancel", OnClickCancel);
        _txtCancel = UIContainerRoot.FindChildComponent<SpriteText>(transform, "_btnPopUpBg/_btnCancel/_txtCancel");

        _btnOk = UIContainerRoot.AddInputDelegate<UIButton>(transform, "_btnPopUpBg/_btnOk", OnClickOk);
        _txtOk = UIContainerRoot.FindChildComponent<SpriteText>(transform, "_btnPopUpBg/_btnOk/_txtOk");
    }

    public void Setup()
    {
        _txtOk.Text = LocalizationUtil.GetMent(920800001);
        _txtCancel.Text = LocalizationUtil.GetMent(920800002);

        // Each text material gets a render queue one above the background's, so the labels draw on
        // top of it.
        int renderqueue = _btnPopUpBg.renderer.material.renderQueue + 1;
        _txtMent.renderer.material.renderQueue = renderqueue;
        _txtCancel.renderer.material.renderQueue = renderqueue;
        _txtOk.renderer.material.renderQueue = renderqueue;
        _txtTitle.renderer.material.renderQueue = renderqueue;

        // Open comes before the state check, so a None result closes a popup that is already open.
        Open();
        bool isValid;
        _curState = CheckState(out isValid);
        SetFromState(_curState);
    }

    public void SetFromState(PopupState targetState)
    {
        // Wait centers its single OK button at x 0, and Enter places OK at -155 and Cancel at 155.
        // Wait leaves _txtMent empty for UpdateTimeText, which fills it from _replaceText.
        switch (targetState)
        {
            case PopupState.Wait:
                {
                    _isWait = true;
                    _txtTitle.Text = LocalizationUtil.GetSubTitle(920878005);
                    _replaceText = LocalizationUtil.GetMent(920878005);
                    _btnOk.gameObject.SetActive(true);
                    _btnOk.transform.localPosition = new Vector3(0f, -165f, -10f);
                    _btnCancel.gameObject.SetActive(false);
                    break;
                }
            case PopupState.Enter:
                {
                    _txtTitle.Text = LocalizationUtil.GetSubTitle(920101024);
                    _txtMent.Text = LocalizationUtil.GetMent(920101024);
                    _btnOk.gameObject.SetActive(true);
                    _btnOk.transform.localPosition = new Vector3(-155f, -165f, -10f);
                    _btnCancel.gameObject.SetActive(true);
                    _btnCancel.transform.localPosition = new Vector3(155f, -165f, -10f);
                    break;
                }
            case PopupState.None:
                {
                    Close();
                    break;
                }
        }
    }

    protected void OnClickCancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Other pointers are detargeted before acting, so only this tap drives the popup.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickCancel();
        }
    }

    public void OnClickCancel()
    {
        UIContainerRoot.PlayClickAction(_btnCancel.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        Close();
    }

    protected void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickOk();
        }
    }

    /// <summary>
    /// Called from taps and from back input. The state is checked again when OK is pressed, raid
    /// mode starts only if entry is valid and the state is Enter, and the popup closes either way.
    /// </summary>
    public void OnClickOk()
    {
        UIContainerRoot.PlayClickAction(_btnOk.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        bool isValid;
        _curState = CheckState(out isValid);
        if (isValid == true && _curState == PopupState.Enter)
        {
            SingletonGameObjectBase<ModeInfoManager>.Instance.StartMode(ModeInfoManager.ModeType.Raid);
        }

        Close();
    }

    public PopupState CheckState(out bool isValid)
    {
        // With isValid set to true and waitingTime at 0, this returns Enter. Wait is returned only
        // for a positive waiting time, and None only when isValid is false.
        isValid = true;
        float waitingTime = 0f;
        if (isValid == true)
        {
            if (waitingTime > 0)
            {
                return PopupState.Wait;
            }
            else
            {
                return PopupState.Enter;
            }
        }
        else
        {
            return PopupState.None;
        }
    }

    public void Update()
    {
        if (_isWait == true)
        {
            UpdateTimeText();
        }
    }

    public void UpdateTimeText()
    {
        bool isValid;
        float waitingTime = 0f;
        // Formats whole minutes and seconds with two digits each (125 seconds reads "02 : 05") and
        // places the result into _replaceText. Once no time is left, waiting stops and the popup
        // moves to the state CheckState reports.
        if (waitingTime > 0)
        {
            StringBuilder stringbuilder = new StringBuilder();
            stringbuilder.Append((Convert.ToInt32(waitingTime) / 60).ToString("00"));
            stringbuilder.Append(" : ");
            stringbuilder.Append((Convert.ToInt32(waitingTime) % 60).ToString("00"));
            Constants.StringReplace stringReplace = new Constants.StringReplace(_replaceText, stringbuilder.ToString());
            _txtMent.Text = stringReplace._NewText;
            stringbuilder.Length = 0;
        }
        else
        {
            _isWait = false;
            _curState = CheckState(out isValid);
            SetFromState(_curState);
        }
    }

    public enum PopupState
    {
        None,
        Wait,
        Enter,
    }
}
