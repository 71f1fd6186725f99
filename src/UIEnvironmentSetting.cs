/*
 * Builds the settings panel from one saved, comma-separated settings string. Setup parses that
 * string into typed fields, reads the PvP and party flags from GameInfo's user info, fills the
 * labels and starts a coroutine that spawns slider and toggle controls. Each of those controls is
 * handed this panel and an EnvirionmentOption, and SetEnvironmentValue applies a change to the
 * matching field, sometimes with an immediate effect on sound, rendering or alert icons.
 * SetEnvironmentSetting writes the fields back into the string and sends the PvP and party flags.
 * It runs from CloseProccess and whenever the PvP or party option changes. Setup writes into
 * widgets that SetChild looks up, so those lookups must have happened before it runs.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using NtUniSdk.Unity3d;

public class UIEnvironmentSetting : UIContainerBase
{
    /// <summary>
    /// Tags which setting a control edits; each control made in CreateSlots gets one of these
    /// values, and SetEnvironmentValue switches on it to choose the field to update.
    /// </summary>
    public enum EnvirionmentOption
    {
        None = 0,
        Bgm  = 920270002,    // 배경음악
        Effect = 920270003, //효과

        PvpEnable = 920270004, //비무허용
        PartyEnable = 920270005, //파티허용

        PushAlarm = 920270006, //푸시알림 설정
        UserSimplify = 920270008, //캐릭터 간소화
        GameQuality = 920270009, //게임 화질
        SquareUser = 920270010, //광장 캐릭터 표시

        GameAlarm = 920270011, //게임 내 아이콘 표시
        
    }


    protected UIButton _btnOutRange;

    protected BTButton _btnOutBg;
    protected BTButton _btnInBg;

    protected BTButton _btnUserNumberBg;
    protected SpriteText _txtNumber;
    protected SpriteText _txtNumberValue;
    protected UIButton _btnCopy;
    protected SpriteText _txtCopy;


    protected SpriteText _txtSupport;
    protected UIButton _btnCommunity;
    protected SpriteText _txtCommunity;
    protected UIButton _btnCS;
    protected SpriteText _txtCS;
    protected UIButton _btnCharacterChange;
    protected SpriteText _txtCharacterChange;
    protected UIButton _btnCoupon;
    protected SpriteText _txtCoupon;
    protected UIButton _btnLogin;
    protected SpriteText _txtLogin;
    protected UIButton _btnLogout;
    protected SpriteText _txtLogout;

    protected UIButton _btnDropout;
    protected SpriteText _txtDropout;

    protected BTButton _btnVersionBg;
    protected SpriteText _txtVersion;
    protected SpriteText _txtVersionValue;

    protected SpriteText _txtTitle;

    protected UIButton _btnClose;

    /// <summary>
    /// 스위치 옵션들
    /// </summary>
    protected UIBtnEnvironmentSettingTwoBtn[] _twoBtns;

    /// <summary>
    /// Holds the single three-way control, which CreateSlots uses for the SquareUser option.
    /// </summary>
    protected UIBtnEnvironmentSettingThreeBtn[] _threeBtns;

    /// <summary>
    /// 슬라이더 옵션들
    /// </summary>
    protected UIBtnEnvironmentSettingSlider[] _sliders;

    /// <summary>
    /// 설정할 값들
    /// </summary>
    public float _Bgm = 0;
    public float _Effect = 0;

    /// <summary>
    /// These ints mirror positions 2 to 6 of the saved string. _PvpEnable and _PartyEnable are not
    /// part of that string; they come from the user info instead.
    /// </summary>
    public int _PushAlarm = 0;
    public int _UserSimplify = 0;
    public int _GameQuality = 0;
    public int _SquareUser = 0;
    public int _GameAlarm = 0;
    public int _PvpEnable = 0;
    public int _PartyEnable = 0;
    /// <summary>
    /// Parsed from position 7 of the saved string and written back unchanged; nothing in this panel
    /// edits it.
    /// </summary>
    public LanguageType _LanguageType;

    /// <summary>
    /// The same string is passed to Create&lt;T&gt; and to RefreshUIContainer after account
    /// linking, so both must agree.
    /// </summary>
    public static string GetDefaultName()
    {
        string name = "UIEnvironmentSetting";
        return name;
    }

    /// <summary>
    /// 환경 설정 UI 생성
    /// </summary>
    public static UIEnvironmentSetting Create()
    {
        // Setup runs straight after creation, loading the saved values, filling labels and
        // starting control creation.
        UIEnvironmentSetting ui = UIContainerBase.Create<UIEnvironmentSetting>(GetDefaultName(), 351105);
        ui.Setup();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        // Marks this panel as handling the back input; OnInputBack then closes it through the same
        // path as the close button.
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        OnClickClose();
    }

    protected override void _Awake()
    {
        Open();
    }

    protected override void CloseProccess()
    {
        // The current values are saved and the PvP and party flags are sent before the container
        // is destroyed, so changes made while the panel was open are kept when it closes.
        SetEnvironmentSetting();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected UIButton _btnGoogle;
    /// <summary>
    /// Each lookup searches under the transform found just before it (outer background, then inner
    /// background, then each button before its label). Reordering the lines can make a parent null
    /// before it is used.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        this._btnOutRange = UIContainerRoot.FindChildComponent<UIButton>(this.transform, "_btnOutRange");
        this._btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_btnOutBg");
        this._btnInBg = UIContainerRoot.FindChildComponent<BTButton>(this._btnOutBg.transform, "_btnInBg");
        this._btnUserNumberBg = UIContainerRoot.FindChildComponent<BTButton>(this._btnInBg.transform, "_btnUserNumberBg");
        this._txtNumber = UIContainerRoot.FindChildComponent<SpriteText>(this._btnUserNumberBg.transform, "_txtNumber");
        this._txtNumberValue = UIContainerRoot.FindChildComponent<SpriteText>(this._txtNumber.transform, "_txtNumberValue");
        // AddInputDelegate both finds the button and binds its tap handler; the handlers
        // themselves filter for TAP events.
        this._btnCopy = UIContainerRoot.AddInputDelegate<UIButton>(this._btnUserNumberBg.transform, "_btnCopy", new EZInputDelegate(this.OnClickCopy));
        this._txtCopy = UIContainerRoot.FindChildComponent<SpriteText>(this._btnCopy.transform, "_txtCopy");
        this._txtSupport = UIContainerRoot.FindChildComponent<SpriteText>(this._btnInBg.transform, "_txtSupport");
        this._btnCommunity = UIContainerRoot.AddInputDelegate<UIButton>(this._btnInBg.transform, "_btnCommunity", new EZInputDelegate(this.OnClickCommunity));
        this._txtCommunity = UIContainerRoot.FindChildComponent<SpriteText>(this._btnCommunity.transform, "_txtCommunity");
        this._btnCS = UIContainerRoot.AddInputDelegate<UIButton>(this._btnInBg.transform, "_btnCS", new EZInputDelegate(this.OnClickCS));
        this._txtCS = UIContainerRoot.FindChildComponent<SpriteText>(this._btnCS.transform, "_txtCS");
        this._btnCharacterChange = UIContainerRoot.AddInputDelegate<UIButton>(this._btnInBg.transform, "_btnCharacterChange", new EZInputDelegate(this.OnClickCharacterChange));
        this._txtCharacterChange = UIContainerRoot.FindChildComponent<SpriteText>(this._btnCharacterChange.transform, "_txtCharacterChange");
        this._btnCoupon = UIContainerRoot.AddInputDelegate<UIButton>(this._btnInBg.transform, "_btnCoupon", new EZInputDelegate(this.OnClickCoupon));
        this._txtCoupon = UIContainerRoot.FindChildComponent<SpriteText>(this._btnCoupon.transform, "_txtCoupon");
        this._btnLogin = UIContainerRoot.AddInputDelegate<UIButton>(this._btnInBg.transform, "_btnLogin", new EZInputDelegate(this.OnClickLogin));
        this._txtLogin = UIContainerRoot.FindChildComponent<SpriteText>(this._btnLogin.transform, "_txtLogin");
        this._btnLogout = UIContainerRoot.AddInputDelegate<UIButton>(this._btnInBg.transform, "_btnLogout", new EZInputDelegate(this.OnClickLogout));
        this._txtLogout = UIContainerRoot.FindChildComponent<SpriteText>(this._btnLogout.transform, "_txtLogout");
        this._btnDropout = UIContainerRoot.AddInputDelegate<UIButton>(this._btnInBg.transform, "_btnDropout", new EZInputDelegate(this.OnClickDropout));
        this._txtDropout = UIContainerRoot.FindChildComponent<SpriteText>(this._btnDropout.transform, "_txtDropout");
        this._btnVersionBg = UIContainerRoot.FindChildComponent<BTButton>(this._btnInBg.transform, "_btnVersionBg");
        this._txtVersion = UIContainerRoot.FindChildComponent<SpriteText>(this._btnVersionBg.transform, "_txtVersion");
        this._txtVersionValue = UIContainerRoot.FindChildComponent<SpriteText>(this._txtVersion.transform, "_txtVersionValue");
        this._txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(this._btnOutBg.transform, "_txtTitle");
        this._btnClose = UIContainerRoot.AddInputDelegate<UIButton>(this._btnOutBg.transform, "_btnClose", new EZInputDelegate(this.OnClickClose)); 
        this._btnGoogle = UIContainerRoot.AddInputDelegate<UIButton>(this._btnInBg.transform, "_btnGoogle", new EZInputDelegate(this.OnClickGoogle));


    }

    /// <summary>
    /// 설정
    /// </summary>
    public void Setup()
    {
        // The saved string holds values in a fixed order: Bgm, Effect, PushAlarm, UserSimplify,
        // GameQuality, SquareUser, GameAlarm, LanguageType, the same order SetEnvironmentSetting
        // writes. A shorter string leaves the later fields at their defaults, entries past index 7
        // are ignored, and a non-numeric entry makes Convert throw.
        string[] envirionmentSettingValues = GameUtil.GetEnvironmentSetting().Split(',');
        for (int i = 0; i < envirionmentSettingValues.Length; i++)
        {
            switch (i)
            {
                case 0:
                    // Floats are parsed with the invariant culture, so "0.5" reads the same on any
                    // locale. For example, "0.8,1,1,0,2,1,1,0" gives _Bgm 0.8, _Effect 1,
                    // _PushAlarm 1, _UserSimplify 0, _GameQuality 2, _SquareUser 1, _GameAlarm 1
                    // and a LanguageType cast from 0.
                    _Bgm = System.Convert.ToSingle(envirionmentSettingValues[i], System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case 1:
                    _Effect = System.Convert.ToSingle(envirionmentSettingValues[i], System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case 2:
                    _PushAlarm = System.Convert.ToInt32(envirionmentSettingValues[i]);
                    break;
                case 3:
                    _UserSimplify = System.Convert.ToInt32(envirionmentSettingValues[i]);
                    break;
                case 4:
                    _GameQuality = System.Convert.ToInt32(envirionmentSettingValues[i]);
                    break;
                case 5:
                    _SquareUser = System.Convert.ToInt32(envirionmentSettingValues[i]);
                    break;
                case 6:
                    _GameAlarm = System.Convert.ToInt32(envirionmentSettingValues[i]);
                    break;
                case 7:
                    _LanguageType = (LanguageType)System.Convert.ToInt32(envirionmentSettingValues[i]);
                    break;
            }
        }

        // The PvP and party flags are read from the user info each time the panel is set up, not
        // from the saved string.
        _PvpEnable = SingletonBase<GameInfo>.Instance._userInfo._PvpEnable;
        _PartyEnable = SingletonBase<GameInfo>.Instance._userInfo._PartyEnable;

        this._txtTitle.Text = LocalizationUtil.GetMent(920270001);
        this._txtCommunity.Text = LocalizationUtil.GetMent(920270201);
        this._txtCS.Text = LocalizationUtil.GetMent(920270202);
        this._txtCoupon.Text = LocalizationUtil.GetMent(920270203);
        this._txtCharacterChange.Text = LocalizationUtil.GetMent(920270204);
        this._txtVersion.Text = LocalizationUtil.GetMent(920270301);
        this._txtNumber.Text = LocalizationUtil.GetMent(920270303);
        this._txtCopy.Text = LocalizationUtil.GetMent(920270304);
        this._txtDropout.Text = LocalizationUtil.GetMent(920270307);
        // Refresh also runs SetState, so everything SetState sets is recomputed on each refresh.
        SetState();
        // Control creation runs as a coroutine so SetSlots can wait until the end of the frame
        // before measuring label widths.
        StartCoroutine(CreateSlots());
    }

    /// <summary>
    /// 컨텐츠 셋팅
    /// </summary>
    public IEnumerator CreateSlots()
    {
        // The array sizes must match the controls created below: two sliders, five two-way toggles
        // and one three-way control. They are laid out in a left column at x -245 and a right
        // column at x 245, with rows stepping down by 60 from y 225.
        _sliders = new UIBtnEnvironmentSettingSlider[2];
        _twoBtns = new UIBtnEnvironmentSettingTwoBtn[5];
        _threeBtns = new UIBtnEnvironmentSettingThreeBtn[1];
        _sliders[0] =
        UIBtnEnvironmentSettingSlider.Create(this, this._btnInBg.transform, new Vector3(-245f, 225f, -10f), UIEnvironmentSetting.EnvirionmentOption.Bgm,
                                            _Bgm);
        _sliders[1] =
                UIBtnEnvironmentSettingSlider.Create(this, this._btnInBg.transform, new Vector3(-245f, 165f, -10f), UIEnvironmentSetting.EnvirionmentOption.Effect,
                                            _Effect);

        // All five toggles receive the same pair of text ids, plus their option and current value.
        _twoBtns[0] =
                    UIBtnEnvironmentSettingTwoBtn.Create(this, this._btnInBg.transform, new Vector3(-245f, 105f, -10f), UIEnvironmentSetting.EnvirionmentOption.PvpEnable,
                                                _PvpEnable, 920270101, 920270102);
        _twoBtns[1] =
                UIBtnEnvironmentSettingTwoBtn.Create(this, this._btnInBg.transform, new Vector3(-245f, 45f, -10f), UIEnvironmentSetting.EnvirionmentOption.PartyEnable,
                                            _PartyEnable, 920270101, 920270102);
        _twoBtns[2] =
                UIBtnEnvironmentSettingTwoBtn.Create(this, this._btnInBg.transform, new Vector3(245f, 225f, -10f), UIEnvironmentSetting.EnvirionmentOption.UserSimplify,
                                            _UserSimplify, 920270101, 920270102);
        _twoBtns[3] =
                UIBtnEnvironmentSettingTwoBtn.Create(this, this._btnInBg.transform, new Vector3(245f, 165f, -10f), UIEnvironmentSetting.EnvirionmentOption.GameAlarm,
                                            _GameAlarm, 920270101, 920270102);
        _twoBtns[4] =
                UIBtnEnvironmentSettingTwoBtn.Create(this, this._btnInBg.transform, new Vector3(245f, 105f, -10f), UIEnvironmentSetting.EnvirionmentOption.PushAlarm,
                                            _PushAlarm, 920270101, 920270102);

        _threeBtns[0] =
                UIBtnEnvironmentSettingThreeBtn.Create(this, this._btnInBg.transform, new Vector3(245f, 45f, -10f), UIEnvironmentSetting.EnvirionmentOption.SquareUser,
                                            _SquareUser);

        // SetSlots runs one frame end later, so the version label's TotalWidth is read after this
        // frame's work rather than straight after creation.
        yield return new WaitForEndOfFrame();
        SetSlots();
    }

    public void SetSlots()
    {
        // Places the value 10 units to the right of its label. For example, a label 80 wide puts
        // the value at x 90.
        this._txtVersionValue.transform.localPosition = new Vector3(this._txtVersion.TotalWidth + 10f, 0f, -10f);
        StringBuilder versionText = new StringBuilder();
        versionText.Append(SingletonGameObjectBase<ClientInfo>.Instance._Version);
        // When the data table holds that code, its "key" column is appended in parentheses. For
        // example, version "1.2.3" with key "a" shows "1.2.3(a)".
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(820000003))
        {
            string key = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(820000003, "key");
            versionText.Append("(");
            versionText.Append(key);
            versionText.Append(")");
        }
        this._txtVersionValue.Text = versionText.ToString();
    }

    /// <summary>
    /// 환경설정
    /// </summary>
    public void SetEnvironmentSetting()
    {
        // Values are written back in the order Setup reads them. The floats use the invariant
        // culture, so a round trip keeps 0.5 as "0.5" instead of a locale form like "0,5".
        StringBuilder sb = new StringBuilder();
        sb.Append(_Bgm.ToString(System.Globalization.CultureInfo.InvariantCulture));
        sb.Append(",");
        sb.Append(_Effect.ToString(System.Globalization.CultureInfo.InvariantCulture));
        sb.Append(",");
        sb.Append(_PushAlarm);
        sb.Append(",");
        sb.Append(_UserSimplify);
        sb.Append(",");
        sb.Append(_GameQuality);
        sb.Append(",");
        sb.Append(_SquareUser);
        sb.Append(",");
        sb.Append(_GameAlarm);
        sb.Append(",");
        sb.Append((int)_LanguageType);
        GameUtil.SetEnvironmentSetting(sb.ToString());
        sb.Length = 0;

        // The PvP and party flags go in every save, with the last two arguments fixed at 0. The
        // PvP and party cases of SetEnvironmentValue call this method too, so a request goes out
        // on each of those changes as well as on close.
        ProtocolManager.Instance.userProtocol.RequestChangeOption(_PvpEnable, _PartyEnable, 0, 0);
    }

    /// <summary>
    /// int 환경 설정 결정
    /// </summary>
    public void SetEnvironmentValue(EnvirionmentOption option, int value)
    {
        // Only the PvP and party cases save and send at once. The other cases update their field,
        // plus any live effect, and are written out when SetEnvironmentSetting next runs. Options
        // not listed here are ignored.
        switch (option)
        {
            case EnvirionmentOption.PvpEnable:
                {
                    _PvpEnable = value;
                    SetEnvironmentSetting();
                    break;
                }
            case EnvirionmentOption.PartyEnable:
                {
                    _PartyEnable = value;
                    SetEnvironmentSetting();
                    break;
                }
            case EnvirionmentOption.UserSimplify:
                {
                    _UserSimplify = value;
                    // Simplified rendering is applied live only in the square scene, turned on
                    // when the value is 1. In other scenes the value is only stored.
                    if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Square)
                    {
                        SingletonGameObjectBase<ChannelActManager>.Instance.SetSimpleRender(_UserSimplify == 1);
                    }
                    break;
                }
            //광장의 경우 설정창 띄운채로 즉시 화질 바꿈
            case EnvirionmentOption.SquareUser:
                {
                    _SquareUser = value;

                    // The three-way value is passed directly as the render quality level, and only
                    // while in the square scene.
                    if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Square)
                    {
                        SingletonGameObjectBase<ChannelActManager>.Instance.SetRenderQualityLevel(_SquareUser);
                    }
                    break;
                }
            case EnvirionmentOption.GameQuality:
                {
                    _GameQuality = value;
                    break;
                }
            case EnvirionmentOption.PushAlarm:
                {
                    _PushAlarm = value;
                    // Besides the field, the value is also handed to the user info.
                    SingletonBase<GameInfo>.Instance._userInfo.SetPushAlarm(value);
                    break;
                }
            case EnvirionmentOption.GameAlarm:
                {
                    // Change detection has to happen before the field is overwritten. SetAlarm is
                    // called even when the value did not change, but icons are hidden or refreshed
                    // only on a real change.
                    bool isChanged = false;
                    if (_GameAlarm != value)
                    {
                        isChanged = true;
                    }
                    _GameAlarm = value;
                    SingletonBase<GameInfo>.Instance._userInfo.SetAlarm(_GameAlarm);
                    if (isChanged)
                    {
                        // 0 means off and hides the alert icons; any other value refreshes them.
                        // Both happen only in MyVillage. For example, 1 to 0 hides them and 0 to 2
                        // refreshes them.
                        switch (_GameAlarm)
                        {
                            case 0:
                                if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage)
                                {
                                    SingletonGameObjectBase<AlertManager>.Instance.Hide();
                                }
                                break;
                            default:
                                if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage)
                                {
                                    SingletonGameObjectBase<AlertManager>.Instance.RefreshAll();
                                }
                                break;
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// float 환경 설정 결정
    /// </summary>
    public void SetEnvironmentValue(EnvirionmentOption option, float value)
    {
        // Volume values are handed to the user info at once and reach the saved string only when
        // SetEnvironmentSetting runs. Options other than Bgm and Effect are ignored here.
        switch (option)
        {
            case EnvirionmentOption.Bgm:
                {
                    _Bgm = value;
                    SingletonBase<GameInfo>.Instance._userInfo.SetBgm(_Bgm);
                    break;
                }
            case EnvirionmentOption.Effect:
                {
                    _Effect = value;
                    SingletonBase<GameInfo>.Instance._userInfo.SetSfx(_Effect);
                    break;
                }
        }
    }

    /// <summary>
    /// 버튼 01 - 복사
    /// </summary>
    protected void OnClickCopy(ref POINTER_INFO ptr)
    {
        // Each button handler returns early on any pointer event other than a tap, then clears the
        // other input targets except this pointer before playing the click effect and sound.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        UISystemFadeOutPopUp.Confirm(
                        920870008,
                        null
                        );

        // Copies the hero sequence number that SetState wrote into _txtNumberValue.
        SingletonGameObjectBase<NativeManager>.Instance.SaveClipBoard(_txtNumberValue.Text);
    }

    /// <summary>
    /// 버튼 02 - 커뮤니티 버튼
    /// </summary>
    protected void OnClickCommunity(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

    }

    /// <summary>
    /// 계정 연동 버튼
    /// </summary>
    protected void OnClickLogin(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // Account linking starts only after the player confirms the popup. When linking completes,
        // the container registered under GetDefaultName is refreshed.
        UISystemPopUp.Show(new SystemPopupInfo(920870102, delegate()
        {
            SingletonBase<GameInfo>.Instance.LinkAccount(delegate()
            {
                SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(GetDefaultName());
            }, null);
        }, null),
            false
            );
    }

    protected void OnClickCS(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
    }

    protected void OnClickCharacterChange(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        UISystemPopUp.Show(new SystemPopupInfo(920801012, delegate()
        {
            // The switch to character select happens only after the player confirms the popup.
            SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.CharacterSelect);
        }, null)
        , false);
    }


    protected void OnClickCoupon(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // The settings panel is closed before the coupon popup is created.
        Close();

        UIParticularPopup.Create(UIParticularPopup.PopupType.Coupon);

    }

    /// <summary>
    /// 로그아웃 버튼
    /// </summary>
    protected void OnClickLogout(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        UISystemPopUp.Show(new SystemPopupInfo(920870101, delegate()
        {
            // Only after the player confirms does the SDK's manager screen open through
            // ntOpenManager.
            NtUniSdk.Unity3d.SdkU3d.ntOpenManager();
        }, null),
            false
            );
    }
    /// <summary>
    /// 구글 커뮤니티 버튼
    /// </summary>
    protected void OnClickGoogle(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
    }
    
    protected void OnClickDropout(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        
        UISystemPopUp.Show(new SystemPopupInfo(920870001, delegate()
        {
            // The drop-out screen is created only after the player confirms the popup.
            UIDropOut.Create(UIDropOut.UIState.DropOut);
        }, null),
            false
            );
    }

    /// <summary>
    /// 닫기 버튼
    /// </summary>
    protected void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        // After the tap filter, this shares the close path with the back input.
        OnClickClose();
    }

    private void OnClickClose()
    {
        // Uses _btnClose for the click effect because the back-input path has no pointer target of
        // its own.
        UIContainerRoot.PlayClickAction(_btnClose.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);

        Close();
    }

    //현재 상태 세팅
    public void SetState()
    {
        // Positions the hero number 10 units right of its label, the same way SetSlots places the
        // version value.
        this._txtNumberValue.transform.localPosition = new Vector3(this._txtNumber.TotalWidth + 10f, 0f, -10f);
        this._txtNumberValue.Text = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq.ToString();

        // Within SetState the login and drop-out buttons are always hidden and logout is always
        // shown. Its label is set here so each refresh restores it.
        this._btnLogin.gameObject.SetActive(false);
        this._btnDropout.gameObject.SetActive(false);
        this._btnLogout.gameObject.SetActive(true);
        this._txtLogout.Text = LocalizationUtil.GetMent(920270305);

        // A flag of 1 hides both the community and coupon buttons; any other value shows them.
        if (SingletonBase<GameInfo>.Instance._versionInfo._checkInspectionThings == 1)//검수중이면 커뮤니티 버튼 비활성화
        {
            this._btnCommunity.gameObject.SetActive(false);
            this._btnCoupon.gameObject.SetActive(false);
        }
        else
        {
            this._btnCommunity.gameObject.SetActive(true);
            this._btnCoupon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 상태에 맞춰 다시 리프레시
    /// </summary>
    public override void Refresh()
    {
        SetState();
    }
}
