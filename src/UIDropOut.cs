/*
 * A confirmation popup for leaving the service or deleting a character; OK is enabled only after
 * the player types a given keyword exactly. Setup picks the title, keyword and message for the
 * chosen UIState and disables OK. The text field's focus, commit and value-change callbacks clear
 * or recheck the input. Tapping OK closes the popup, then acts on the state. Character deletion
 * invokes the caller's callback. Withdrawal sends a request and, on success, returns the game to
 * the intro scene. Closing by button or back input never calls the callback.
 */
using System.Text;
using System.Text.RegularExpressions;

public class UIDropOut : UIContainerBase
{
    public enum UIState
    {
        DropOut = 0, 
        CharacterDelete = 1
    }
    
    protected UIButton _btnBg;
    
    protected BTButton _btnPopUpBg;

    protected SpriteText _txtTitle;

    protected UIButton _btnOk;
    protected SpriteText _txtOk;

    protected BTButton _btnMentBg;

    protected SpriteText _txtMent;
    protected UITextField _tefInput;

    protected BTButton _btnNameBg;
    protected SpriteText _txtInput;
    
    protected UIButton _btnClose;

    protected UIState _curUIState;

    /// <summary>
    /// Invoked with true only when a character deletion is confirmed, then cleared so it runs at
    /// most once.
    /// </summary>
    protected System.Action<bool> _afterAction;

    /// <summary>
    /// The keyword the player must type, set by Setup from localized text and compared against the
    /// input.
    /// </summary>
    protected string _dropOutText = string.Empty;

    private Regex _dropOutTextCheck;
    
    public static string GetDefaultName() { return "UIDropOut"; }

    public static UIDropOut Create(UIState uiState, System.Action<bool> afterAction = null)
    {
        UIDropOut ui = UIContainerBase.Create<UIDropOut>(GetDefaultName(), 567703, false);
        ui.Setup(uiState, afterAction);
        
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    /// <summary>
    /// The back input takes the same path as the close button, including the click effect on
    /// _btnClose.
    /// </summary>
    public override void OnInputBack()
    {
        OnClickClose();
    }

    /// <summary>
    /// Opens as soon as it wakes.
    /// </summary>
    protected override void _Awake()
    {
        Open();
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<global::UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

    protected override void SetChild()
    {
        base.SetChild();

        _btnBg = UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnBg");
        _btnPopUpBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnPopUpBg");
        _txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnPopUpBg.transform, "_txtTitle");

        _btnOk =  UIContainerRoot.AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnOk",  new EZInputDelegate(OnClickOk));
        _txtOk =  UIContainerRoot.FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
        
        _btnMentBg = UIContainerRoot.FindChildComponent<BTButton>(_btnPopUpBg.transform, "_btnMentBg");

        _txtMent = UIContainerRoot.FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtMent");

        _tefInput = UIContainerRoot.FindChildComponent<UITextField>(_btnMentBg.transform, "_tefInput");
        _tefInput.SetFocusDelegate(OnFocusCharacterName);
        _tefInput.SetCommitDelegate(OnSubmitCharacterName);
        _tefInput.SetValueChangedDelegate(OnValueChangeCharacterName);
        
        _btnNameBg = UIContainerRoot.FindChildComponent<BTButton>(_tefInput.transform, "_btnNameBg");
        _txtInput =  UIContainerRoot.FindChildComponent<SpriteText>(_tefInput.transform, "_txtInput");
        
        _btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnClose",  new EZInputDelegate(OnClickClose));
        

        // Built from LocalizationUtil.PatternStrict; the input must match it as well as equal the
        // keyword.
        _dropOutTextCheck = new Regex(LocalizationUtil.PatternStrict);
    }

    public void Setup(UIState uiState, System.Action<bool> afterAction)
    {
        _curUIState = uiState;
        _afterAction = afterAction;

        StringBuilder tmpBuilder = new StringBuilder();

        switch (uiState)
        {
            case UIState.CharacterDelete:
                _txtTitle.Text = LocalizationUtil.GetMent(920260301); // 캐릭터 삭제
                _dropOutText = LocalizationUtil.GetMent(920260302); // 삭제

                // The keyword goes inside the first color tag, so it stands out ahead of the
                // explanation that follows in white.
                tmpBuilder.Append("[#FFF200]");
                tmpBuilder.Append(_dropOutText);
                tmpBuilder.Append(" [#FFFFFF]");
                tmpBuilder.Append(LocalizationUtil.GetMent(920260303));
                _txtMent.Text = tmpBuilder.ToString(); // 삭제를 하게 되면 캐릭터가 삭제되며 \n삭제시 생성된 캐릭터는\n복구가 되지 않습니다. 아래 텍스트 입력해주세요.
                tmpBuilder.Length = 0;
                break;
            
            case UIState.DropOut:
                _txtTitle.Text = LocalizationUtil.GetMent(920270401); // 서비스 탈퇴
                _dropOutText = LocalizationUtil.GetMent(920270402); // 탈퇴

                tmpBuilder.Append("[#FFF200]");
                tmpBuilder.Append(_dropOutText);
                tmpBuilder.Append(" [#FFFFFF]");
                tmpBuilder.Append(LocalizationUtil.GetMent(920270403));
                _txtMent.Text = tmpBuilder.ToString(); // 탈퇴를 하게 되면 계정은 더이상 접속 할 수 없으며, 모든 정보는 삭제 됩니다.\n탈퇴시 계정은 복구가 되지 않습니다. 아래 텍스트를 입력해 주세요.\n
                tmpBuilder.Length = 0;
                break;
            
            default:
                break;
        }

        _txtOk.Text = LocalizationUtil.GetMent(920800001); // 확인

        // OK starts disabled; only CheckValidCharacterName turns it on.
        _btnOk.controlIsEnabled = false;
    }

    /// <summary>
    /// Focusing the field wipes whatever was typed, so the keyword must be entered in full each
    /// time.
    /// </summary>
    private void OnFocusCharacterName(UITextField field)
    {
        field.Text = string.Empty;
    }
    
    private void OnSubmitCharacterName(IKeyFocusable obj)
    {
        CheckValidCharacterName();
    }

    private void OnValueChangeCharacterName(IUIObject obj)
    {
        CheckValidCharacterName();
    }

    /// <summary>
    /// Runs on every edit and on commit, so OK turns on and off as the text starts or stops
    /// matching.
    /// </summary>
    private void CheckValidCharacterName()
    {
        _btnOk.controlIsEnabled = IsValidCharacterName(_txtInput.Text);
    }
    
    /// <summary>
    /// Checks the shown _txtInput text, not the field value. The text must be non-empty, match the
    /// strict pattern and equal the keyword character for character. With a keyword of abc, for
    /// example, ABC fails because Equals compares ordinally.
    /// </summary>
    private bool IsValidCharacterName(string inputTxt)
    {
        if (string.IsNullOrEmpty(inputTxt) == false && _dropOutTextCheck.IsMatch(inputTxt))
        {
            if (_dropOutText.Equals(inputTxt))
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Only a TAP acts. Close is called before the state-specific action, so the popup is already
    /// closing when the callback or request runs.
    /// </summary>
    protected void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);

            Close();
            
            switch (_curUIState)
            {
                case UIState.CharacterDelete:
                    if (_afterAction != null)
                    {
                        _afterAction(true);
                    }
                    _afterAction = null;
                    break;
                
                // Closes the environment setting container, then requests withdrawal; if the
                // response is false, nothing further happens.
                case UIState.DropOut:

                    // 환경설정 팝업 닫기
                    SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIEnvironmentSetting.GetDefaultName(), null);

                    // 서비스 탈퇴 팝업 보여주고 
                    ProtocolManager.Instance.userProtocol.RequestWithdrawerUser((obj) =>
                    {
                        if (obj)
                        {
                            UISystemPopUp.Show(new SystemPopupInfo(920870002, () =>
                            {
                                // If the intro scene is already current, its state is entered
                                // again; otherwise the scene changes to the intro.
                                if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Intro)
                                {
                                    SingletonGameObjectBase<SceneManager>.Instance.CurrentStateToCurrentState();
                                }
                                else
                                {
                                    SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.Intro);
                                }

                            }, UISystemPopUp.ButtonTextCode.OK));    //서비스 탈퇴가 정상적으로 완료되었습니다.
                        }
                            
                    });
                    
                    break;
                
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Input delegate form for the close button; only a TAP reaches the shared close path.
    /// </summary>
    protected void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            OnClickClose();
        }
    }

    private void OnClickClose()
    {
        UIContainerRoot.PlayClickAction(_btnClose.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_return, 1f);
        Close();
    }
    
    
}
