/*
 * Shows the boss raid result screen. Create replaces any existing copy, and Setup reads the raid
 * outcome from BossRaidManager, lays out the revive controls for that outcome in SetResultState,
 * opens the screen and animates the damage and rank numbers in SetText. While a gem or VIP revive
 * is offered, Update counts down from the recorded time and switches the screen to the free revive
 * layout when the countdown runs out. The revive and exit buttons hand the chosen action back to
 * BossRaidManager. One score sound handle is shared between the tweens, the buttons and closing,
 * so any of them can stop it.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// Boss 레이드 결과 화면 UI
/// </summary>
public class UIBossRaidResult : UIContainerBase
{
    #region child property
    private UIButton _btnBg;
    protected Transform _mr;
    #region mr
    private PackedSprite _imgRaidResult;
    private UIButton _btnRevive;
    private SpriteText _txtRevive;
    private PackedSprite _imgPrice;
    private SpriteText _txtPrice;
    private SpriteText _txtTip;
    private SpriteText _txtRemainTime;

    private SpriteText _txtFreeRevive;

    private BTButton _btRewardBg;
    private PackedSprite _imgNameBg;
    private UIText _txtName;
    private BTButton _btRewardTextInfoBg;
    private PackedSprite _imgRewardItemBg1;
    #endregion
    protected Transform _ml;
    #region ml
    private PackedSprite _imgResult;
    private BTButton _btBg;
    private PackedSprite _imgCurDamageBg;
    private SpriteText _txtCurDamage;
    private SpriteText _txtCurDamageValue;
    private PackedSprite _imgTotalDamageBg;
    private SpriteText _txtTotalDamage;
    private SpriteText _txtTotalDamageValue;
    private PackedSprite _imgExpBg;
    private SpriteText _txtExp;
    private SpriteText _txtExpValue;
    private PackedSprite _imgRankBg;
    private SpriteText _txtRank;
    private SpriteText _txtRankValue;
    private UIButton _btnOut;
    private SpriteText _txtOut;
    #endregion
    protected Transform _ur;
    #endregion

    /// <summary>
    /// Duration in seconds of each of the three count-up tweens in SetText. Each tween is followed
    /// by a 0.3 second gap, so with the default of 1 the whole sequence takes about 3.9 seconds.
    /// </summary>
    public float _hotweenDelay = 1f;
    /// <summary>
    /// HOTween animates these public fields and finds them by the names written as strings in
    /// SetText, so renaming a field breaks its tween. The Update methods read them to draw the
    /// current value on each tween step. _TotalRank is not tweened: SetText copies it directly for
    /// the percentage in CompleteUserRank.
    /// </summary>
    public int _UserDamage = 0;
    public int _TotalDamage = 0;
    public int _UserRank = 0;
    public int _TotalRank = 0;

    /// <summary>
    /// Handle of the score sound now playing, or null. PlayScoreSound sets it and CompleteScore
    /// stops and clears it.
    /// </summary>
    protected OBTARIX.Audio _scoreSound;
    /// <summary>
    /// Localized suffix appended after the rank number. _totalRankString is the template that
    /// Constants.StringReplace fills with the rank percentage.
    /// </summary>
    protected string _rankString;
    protected string _totalRankString;

    /// <summary>
    /// Which result layout is shown. Setup and Refresh set it from BossRaidManager, and Update
    /// changes it to FreeRevive when the countdown ends.
    /// </summary>
    protected BossRaidManager.ResultState _curState = BossRaidManager.ResultState.None;
    /// <summary>
    /// _recordTime + _freeReviveTime is the Time.realtimeSinceStartup value at which a paid revive
    /// turns free. _freeCount holds the last whole number of seconds left, and _isFreeRevive stops
    /// the countdown once the free layout is shown.
    /// </summary>
    protected float _recordTime = 0f;
    protected float _freeReviveTime = 0f;
    protected int _freeCount = 0;
    protected bool _isFreeRevive = false;
    protected UIBtnTitleGem _gem;

    /// <summary>
    /// DefaultName을 가져옵니다.
    /// </summary>
    /// <returns>The default name.</returns>
    public static string GetDefaultName()
    {
        return "UIBossRaidResult";
    }

    /// <summary>
    /// UIBossRaidResult를 생성합니다.
    /// </summary>
    /// <returns>생성된 UIBossRaidResult를 반환합니다.</returns>
    public static UIBossRaidResult Create(float recordTime)
    {
        // Any container with the same name is destroyed first, so calling Create again leaves only
        // one result screen.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
        UIBossRaidResult script = Create<UIBossRaidResult>(GetDefaultName(), UIConstants.DepthType.DEPTH_6_RESULT, false);
        script.Setup(recordTime);

        return script;
    }

    /// <summary>
    /// 처음 생성시에 액티베이트 인풋백 설정하기입니다.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        // Back input is turned off for this screen, and OnInputBack ignores it as well, so the
        // player can leave only through the on-screen buttons.
        _IsActivatedInputBack = false;
    }

    /// <summary>
    /// 뒤로가기 입력을 합니다.
    /// </summary>
    public override void OnInputBack()
    {
        return;
    }

    protected override void _Awake()
    {
    }

    /// <summary>
    /// 닫는 프로세스입니다.
    /// </summary>
    protected override void CloseProccess()
    {
        // Stops the score sound before the container is destroyed, so it does not keep playing
        // after the screen is gone.
        CompleteScore();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    /// <summary>
    /// Finds every child by name under _btnBg and its _mr, _ml and _ur groups. The order matters
    /// because each lookup searches under a component found earlier, so a renamed object in the
    /// prefab fails at that step. Revive and Out get their tap handlers here.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();
        _btnBg = UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnBg");
        _mr = _btnBg.transform.FindChild("_mr");
        _imgRaidResult = UIContainerRoot.FindChildComponent<PackedSprite>(_mr, "_imgRaidResult");
        _btnRevive = UIContainerRoot.AddInputDelegate<UIButton>(_mr, "_btnRevive", OnClickRevive);
        _txtRevive = UIContainerRoot.FindChildComponent<SpriteText>(_btnRevive.transform, "_txtRevive");
        _imgPrice = UIContainerRoot.FindChildComponent<PackedSprite>(_txtRevive.transform, "_imgPrice");
        _txtPrice = UIContainerRoot.FindChildComponent<SpriteText>(_imgPrice.transform, "_txtPrice");
        _txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_btnRevive.transform, "_txtTip");
        _txtRemainTime = UIContainerRoot.FindChildComponent<SpriteText>(_mr, "_txtRemainTime");
        _txtFreeRevive = UIContainerRoot.FindChildComponent<SpriteText>(_mr, "_txtFreeRevive");
        _btRewardBg = UIContainerRoot.FindChildComponent<BTButton>(_mr, "_btRewardBg");
        _imgNameBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btRewardBg.transform, "_imgNameBg");
        _txtName = UIContainerRoot.FindChildComponent<UIText>(_imgNameBg.transform, "_txtName");
        _btRewardTextInfoBg = UIContainerRoot.FindChildComponent<BTButton>(_btRewardBg.transform, "_btRewardTextInfoBg");
        _imgRewardItemBg1 = UIContainerRoot.FindChildComponent<PackedSprite>(_btRewardBg.transform, "_imgRewardItemBg1");
        _ml = _btnBg.transform.FindChild("_ml");
        _imgResult = UIContainerRoot.FindChildComponent<PackedSprite>(_ml, "_imgResult");
        _btBg = UIContainerRoot.FindChildComponent<BTButton>(_ml, "_btBg");
        _imgCurDamageBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btBg.transform, "_imgCurDamageBg");
        _txtCurDamage = UIContainerRoot.FindChildComponent<SpriteText>(_imgCurDamageBg.transform, "_txtCurDamage");
        _txtCurDamageValue = UIContainerRoot.FindChildComponent<SpriteText>(_txtCurDamage.transform, "_txtCurDamageValue");
        _imgTotalDamageBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btBg.transform, "_imgTotalDamageBg");
        _txtTotalDamage = UIContainerRoot.FindChildComponent<SpriteText>(_imgTotalDamageBg.transform, "_txtTotalDamage");
        _txtTotalDamageValue = UIContainerRoot.FindChildComponent<SpriteText>(_txtTotalDamage.transform, "_txtTotalDamageValue");
        _imgExpBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btBg.transform, "_imgExpBg");
        _txtExp = UIContainerRoot.FindChildComponent<SpriteText>(_imgExpBg.transform, "_txtExp");
        _txtExpValue = UIContainerRoot.FindChildComponent<SpriteText>(_txtExp.transform, "_txtExpValue");
        _imgRankBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btBg.transform, "_imgRankBg");
        _txtRank = UIContainerRoot.FindChildComponent<SpriteText>(_imgRankBg.transform, "_txtRank");
        _txtRankValue = UIContainerRoot.FindChildComponent<SpriteText>(_txtRank.transform, "_txtRankValue");
        _btnOut = UIContainerRoot.AddInputDelegate<UIButton>(_ml, "_btnOut", OnClickOut);
        _txtOut = UIContainerRoot.FindChildComponent<SpriteText>(_btnOut.transform, "_txtOut");
        _ur = _btnBg.transform.FindChild("_ur");
    }

    public void Setup(float recordTime)
    {
        // recordTime must be on the Time.realtimeSinceStartup clock, because Update subtracts that
        // clock from it to get the seconds left.
        _recordTime = recordTime;
        _freeReviveTime = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidFreeReviveTime;
        _isFreeRevive = false;

        SetAnchorPosition(_ml, UIConstants.Anchor.Middle_Left);
        SetAnchorPosition(_mr, UIConstants.Anchor.Middle_Right);
        SetAnchorPosition(_ur, UIConstants.Anchor.Upper_Right);

        // The gem display sits in the upper-right group. Its callback starts gem buying only when
        // a cash shop container already exists; otherwise the tap does nothing.
        _gem = UIBtnTitleGem.Create(_ur, new Vector3(-100f, -40f, -10f), gameObject);
        _gem.Refresh();
        _gem.AttachCallback(() =>
        {
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()) == true)
            {
                var cashshop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;
                cashshop.CreateForBuyGem();
            }
        });

        _txtCurDamage.Text = LocalizationUtil.GetMent(920278201);
        _txtTotalDamage.Text = LocalizationUtil.GetMent(920278202);
        _txtRank.Text = LocalizationUtil.GetMent(920278203);
        _txtOut.Text = LocalizationUtil.GetMent(920278208);

        _rankString = LocalizationUtil.GetMent(920278204);
        _totalRankString = LocalizationUtil.GetMent(920278205);
        _txtRemainTime.Text = LocalizationUtil.GetMent(920278206);
        _txtTip.Text = LocalizationUtil.GetMent(920278811);
        // The state must be read before SetResultState lays out the controls. SetText starts the
        // count-up tweens after Open.
        _curState = SingletonGameObjectBase<BossRaidManager>.Instance.GetRaidResultState();

        SetResultState();
        Open();
        SetText();
    }

    /// <summary>
    /// 부활 방식에 따른 텍스트를 설정합니다.
    /// </summary>
    public void SetResultState()
    {
        // Each case shows or hides the revive button, the result image, the free revive label and
        // the remaining time label. A state not listed here, such as None, leaves these objects as
        // the prefab or the previous call left them.
        switch (_curState)
        {
            case BossRaidManager.ResultState.FreeRevive:
                {
                    // Setting this flag stops the countdown in Update. The price icon is hidden
                    // and the label centered because a free revive shows no cost.
                    _isFreeRevive = true;
                    _btnRevive.gameObject.SetActive(true);
                    _txtRevive.gameObject.SetActive(true);
                    _imgPrice.gameObject.SetActive(false);
                    _txtRevive.transform.localPosition = new Vector3(0f, 0f, -10f);
                    _txtRevive.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
                    _txtRevive.Text = LocalizationUtil.GetMent(920278211);
                    _imgRaidResult.gameObject.SetActive(false);
                    _txtFreeRevive.gameObject.SetActive(true);
                    _txtFreeRevive.SetColor(new Color(0f, 1f, 66f / 255f));
                    _txtFreeRevive.SetCharacterSize(57);
                    _txtFreeRevive.Text = LocalizationUtil.GetMent(920278207);
                    _txtRemainTime.gameObject.SetActive(false);
                    break;
                }
            case BossRaidManager.ResultState.GemRevive:
                {
                    _btnRevive.gameObject.SetActive(true);
                    _txtRevive.gameObject.SetActive(true);
                    // The label is left-anchored at x -90 so that the price can follow it on the
                    // same line.
                    _txtRevive.transform.localPosition = new Vector3(-90f, 0f, -10f);
                    _txtRevive.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
                    _txtRevive.Text = LocalizationUtil.GetMent(920278209);
                    _imgPrice.gameObject.SetActive(true);
                    _txtPrice.Text = SingletonGameObjectBase<BossRaidManager>.Instance.GetNeedGemCount().ToString();
                    // The icon is a child of the label and the number is a child of the icon. The
                    // icon is placed TotalWidth + 5 past the label's start, and the number the
                    // icon's width + 5 past the icon. For example, a label 120 wide puts the icon
                    // at x 125 inside the label.
                    _imgPrice.transform.localPosition = new Vector3(_txtRevive.TotalWidth + 5f, 0f, -10f);
                    _txtPrice.transform.localPosition = new Vector3(_imgPrice.width + 5f, 0f, -10f);
                    _imgRaidResult.gameObject.SetActive(false);
                    _txtFreeRevive.gameObject.SetActive(false);
                    _txtRemainTime.gameObject.SetActive(true);
                    break;
                }
            case BossRaidManager.ResultState.VipRevive:
                {
                    _btnRevive.gameObject.SetActive(true);
                    _txtRevive.gameObject.SetActive(true);
                    _imgPrice.gameObject.SetActive(false);
                    _txtRevive.transform.localPosition = new Vector3(0f, 0f, -10f);
                    _txtRevive.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
                    // vipFreeCount is the VIP benefit's number of free raid revivals from the data
                    // table. reviveCount defaults to that same value, which shows 0 left. If the
                    // raid info holds exactly three revive counts, the third one is used instead
                    // and is subtracted as the count already used.
                    int vipFreeCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<VipBenefitInfo>.Instance._Vipcode, "raid_free_revival");
                    int reviveCount = vipFreeCount;

                    RaidInfo raidInfo = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo;
                    if (raidInfo != null && raidInfo._ReviveCounts != null && raidInfo._ReviveCounts.Count == 3)
                    {
                        reviveCount = raidInfo._ReviveCounts[2];
                    }
                    StringBuilder stringbuilder = new StringBuilder();
                    stringbuilder.Append(LocalizationUtil.GetMent(920278210));
                    stringbuilder.Append(" ");
                    // Shows the remaining count, clamped at 0, over the total. With 3 free
                    // revivals and 1 used, the text after the ment reads " 2/3"; with 4 used it
                    // reads " 0/3".
                    stringbuilder.Append(((vipFreeCount - reviveCount) >= 0) ? (vipFreeCount - reviveCount) : 0);
                    stringbuilder.Append("/");
                    stringbuilder.Append(vipFreeCount);
                    _txtRevive.Text = stringbuilder.ToString();
                    stringbuilder.Length = 0;
                    _imgRaidResult.gameObject.SetActive(false);
                    _txtFreeRevive.gameObject.SetActive(false);
                    _txtRemainTime.gameObject.SetActive(true);
                    break;
                }
            case BossRaidManager.ResultState.Fail:
                {
                    _btnRevive.gameObject.SetActive(false);
                    _imgRaidResult.gameObject.SetActive(true);
                    _imgRaidResult.PlayAnim("fail");
                    _txtFreeRevive.gameObject.SetActive(false);
                    _txtRemainTime.gameObject.SetActive(false);
                    break;
                }
            case BossRaidManager.ResultState.Success:
                {
                    // On success BossRaidManager is notified and the background music switches to
                    // the clear theme.
                    SingletonGameObjectBase<BossRaidManager>.Instance.SetRaidFromSuccess();
                    _btnRevive.gameObject.SetActive(false);
                    _imgRaidResult.gameObject.SetActive(true);
                    _imgRaidResult.PlayAnim("success");
                    _txtFreeRevive.gameObject.SetActive(false);
                    _txtRemainTime.gameObject.SetActive(false);
                    SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM((uint)UISoundConstants.UISound.result_clear_v03, 4f, false);
                    break;
                }
        }
    }

    /// <summary>
    /// 텍스트 정보등을 갱신합니다.
    /// </summary>
    /// <param name="freeCount">무료 부활 카운트입니다.</param>
    public void UpdateText(int freeCount)
    {
        // Only stores the count. Update compares against it, so this runs once each time the
        // whole-second value changes rather than every frame.
        _freeCount = freeCount;
    }

    /// <summary>
    /// 텍스트를 설정합니다.
    /// </summary>
    public void SetText()
    {
        // Damage and rank targets come from BossRaidManager, and each tween moves the matching
        // field from its current value to its target. _TotalRank is set directly because no tween
        // animates it.
        int userDamage = SingletonGameObjectBase<BossRaidManager>.Instance._UserDamage;
        int totalDamage = SingletonGameObjectBase<BossRaidManager>.Instance._TotalDamage;
        int userRank = SingletonGameObjectBase<BossRaidManager>.Instance._UserRank;
        _TotalRank = SingletonGameObjectBase<BossRaidManager>.Instance._TotalRank;

        var seq = new Holoville.HOTween.Sequence();

        // The two damage tweens start the score sound when they begin and stop it when they
        // finish. The rank tween instead ends in CompleteUserRank, which adds the percentage text.
        // Each tween is also registered in _hotweenList as well as in the sequence.
        var tween = Holoville.HOTween.HOTween.To(this, _hotweenDelay, new Holoville.HOTween.TweenParms().Prop("_UserDamage", userDamage).OnUpdate(UpdateUserDamage).OnComplete(CompleteScore).OnStart(PlayScoreSound));
        seq.Append(tween);
        seq.AppendInterval(0.3f);
        _hotweenList.Add(tween);

        tween = Holoville.HOTween.HOTween.To(this, _hotweenDelay, new Holoville.HOTween.TweenParms().Prop("_TotalDamage", totalDamage).OnUpdate(UpdateTotalDamage).OnComplete(CompleteScore).OnStart(PlayScoreSound));
        seq.Append(tween);
        seq.AppendInterval(0.3f);
        _hotweenList.Add(tween);

        tween = Holoville.HOTween.HOTween.To(this, _hotweenDelay, new Holoville.HOTween.TweenParms().Prop("_UserRank", userRank).OnUpdate(UpdateUserRank).OnComplete(CompleteUserRank));
        seq.Append(tween);
        seq.AppendInterval(0.3f);
        _hotweenList.Add(tween);

        // When Refresh calls this again, the fields already hold the old targets, so the numbers
        // move from the previous values to the new ones.
        seq.Play();
    }

    /// <summary>
    /// Runs on every tween step. It formats the current value with "N0" (group separators, no
    /// decimals, current culture) and appends the unit from BossRaidManager, so 12345 shows as
    /// "12,345" followed by the unit.
    /// </summary>
    public void UpdateUserDamage()
    {
        StringBuilder stringbuilder = new StringBuilder();
        stringbuilder.Append(_UserDamage.ToString("N0"));
        stringbuilder.Append(SingletonGameObjectBase<BossRaidManager>.Instance._UserDamageUnit);
        _txtCurDamageValue.Text = stringbuilder.ToString();
        stringbuilder.Length = 0;
    }

    public void UpdateTotalDamage()
    {
        StringBuilder stringbuilder = new StringBuilder();
        stringbuilder.Append(_TotalDamage.ToString("N0"));
        stringbuilder.Append(SingletonGameObjectBase<BossRaidManager>.Instance._TotalDamageUnit);
        _txtTotalDamageValue.Text = stringbuilder.ToString();
        stringbuilder.Length = 0;
    }

    public void UpdateUserRank()
    {
        StringBuilder stringbuilder = new StringBuilder();
        stringbuilder.Append(_UserRank.ToString("N0"));
        stringbuilder.Append(_rankString);
        _txtRankValue.Text = stringbuilder.ToString();
        stringbuilder.Length = 0;
    }

    /// <summary>
    /// Builds the final rank text: the rank, then _rankString, then the percentage placed into
    /// _totalRankString. The percentage is rank / total × 100, rounded with Mathf.Round, so rank 12
    /// of 50 gives 24. When the total is 0 or less, the percentage is 100 and no division happens.
    /// </summary>
    public void CompleteUserRank()
    {
        StringBuilder stringbuilder = new StringBuilder();
        stringbuilder.Append(_UserRank.ToString("N0"));
        stringbuilder.Append(_rankString);
        float percentage;
        if (_TotalRank > 0)
        {
            percentage = Mathf.Round(Convert.ToSingle(_UserRank) / Convert.ToSingle(_TotalRank) * 100f);
        }
        else
        {
            percentage = 100f;
        }
        Constants.StringReplace stringReplace = new Constants.StringReplace(_totalRankString, percentage.ToString());
        stringbuilder.Append(stringReplace._NewText);
        _txtRankValue.Text = stringbuilder.ToString();
        stringbuilder.Length = 0;
    }

    public void PlayScoreSound()
    {
        // Stopping first means that when the second damage tween starts, the earlier sound handle
        // is not left playing with no reference to it.
        CompleteScore();
        _scoreSound = UIContainerRoot.PlayUISound(UIConstants.UISound.effect_score, 1f, true);
    }

    public void CompleteScore()
    {
        // Does nothing when no sound is held, so tweens, buttons and closing can call it in any
        // order.
        if (_scoreSound != null)
        {
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_scoreSound);
            _scoreSound = null;
        }
    }

    /// <summary>
    /// Only taps act. The current state is passed so BossRaidManager knows whether the free, gem or
    /// VIP revive was chosen.
    /// </summary>
    protected void OnClickRevive(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            CompleteScore();
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            SingletonGameObjectBase<BossRaidManager>.Instance.RequestRevive(_curState);
        }
    }

    protected void OnClickOut(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            CompleteScore();
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            // When no paid revive is on offer, leaving ends the raid at once. While a gem or VIP
            // revive is still offered, a confirmation popup appears and the raid ends only if OK
            // is chosen.
            switch (_curState)
            {
                case BossRaidManager.ResultState.FreeRevive:
                case BossRaidManager.ResultState.Success:
                case BossRaidManager.ResultState.Fail:
                    {
                        SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.End);
                        break;
                    }
                case BossRaidManager.ResultState.GemRevive:
                case BossRaidManager.ResultState.VipRevive:
                    {
                        UISystemPopUp.Show(new SystemPopupInfo(920878007, delegate
                        {
                            SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.End);
                        }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Runs each frame only after the screen has opened and before the free layout is shown, and
    /// only acts in the gem and VIP states.
    /// </summary>
    private void Update()
    {
        if (_isOpened && !_isFreeRevive)
        {
            switch (_curState)
            {
                case BossRaidManager.ResultState.GemRevive:
                case BossRaidManager.ResultState.VipRevive:
                    {
                        // Seconds left, rounded to the nearest whole number by Convert.ToInt32.
                        // For example, recordTime 100, free revive time 10 and clock 104.3 give
                        // 5.7, which rounds to 6. At 0 or below, the state becomes FreeRevive and
                        // the layout is rebuilt, which sets _isFreeRevive and ends this countdown.
                        int freeCount = Convert.ToInt32(_recordTime + _freeReviveTime - Time.realtimeSinceStartup);
                        if (freeCount > 0 && _freeCount != freeCount)
                        {
                            UpdateText(freeCount);
                        }
                        else if (freeCount <= 0)
                        {
                            _curState = BossRaidManager.ResultState.FreeRevive;
                            SetResultState();
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Refreshes the gem display, then rebuilds the layout and restarts the count-up tweens from
    /// the manager's current result state.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        if (_gem != null)
        {
            _gem.Refresh();
        }

        _curState = SingletonGameObjectBase<BossRaidManager>.Instance.GetRaidResultState();
        SetResultState();
        SetText();
    }
}
