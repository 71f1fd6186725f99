/*
 * Drives a slide-out panel of three toggles (auto battle, auto skill and auto potion) whose
 * choices are saved with GameUtil's bool PlayerPrefs and mirrored into the shared GameInfo
 * singleton. Create builds the widget, and Setup arms _CheckSceneState. LateUpdate then calls
 * SetState once the scene, and in a field scene the field too, has finished loading. SetState
 * clears the shared flags, reloads the saved choices in GetInfo, applies them in DefaultSetting,
 * and starts a timed show: the panel slides open and Update closes it after the countdown. In
 * asynchronous PvP, Setup leaves the check unarmed, and AsyncPvpSetup performs the same loading
 * without the show. The skill and potion buttons are shown by OnAutoPlayBattle and hidden by
 * OffAutoPlayBattle.
 */
using Holoville.HOTween;
using UnityEngine;

public class UIBtnAutoBattle : UIContainerBase
{
    /// <summary>
    /// Parent of the open button and all three toggles. ToggleTranslation moves its localPosition,
    /// so the whole panel slides as one.
    /// </summary>
    protected PackedSprite _imgBg;
    protected UIButton _ChkBtnUIOpen;
    protected PackedSprite _imgUIOpen;
    protected UIButton _btnAutoBattle;
    protected PackedSprite _imgAutoBattle;
    /// <summary>
    /// Each effect sprite is a child of its icon. It is active only while its option is on, and
    /// LateUpdate spins it every frame.
    /// </summary>
    protected PackedSprite _imgAutoBattleEffect;
    protected UIButton _btnAutoSkill;
    protected PackedSprite _imgAutoSkill;
    protected PackedSprite _imgAutoSkillEffect;
    protected UIButton _btnAutoPotion;
    protected PackedSprite _imgAutoPotion;
    protected PackedSprite _imgAutoPotionEffect;

    private Player _targetPlayer;

    /// <summary>
    /// True while the panel's target is vecOpenPos. It is set at the start of ToggleTranslation,
    /// before any tween finishes.
    /// </summary>
    private bool _isAutoUIOpen;
    private bool _isAutoPlay;
    /// <summary>
    /// These keep the player's skill and potion choices even while auto battle is off, unlike the
    /// GameInfo flags, which OffAutoPlayBattle clears.
    /// </summary>
    private bool _isAutoSkill;
    private bool _isAutoPotion;
    /// <summary>
    /// Blocks further ToggleTranslation calls until CompleteTranslation runs at the end of a move.
    /// </summary>
    private bool _isMoving;

    /// <summary>
    /// Copied from GameInfo._autoPlaySpeedLevel in GetInfo. It is multiplied by _defaultEffectSpeed
    /// to give the per-frame spin of the effect sprites.
    /// </summary>
    private int _autoSpeed;
    private int _defaultEffectSpeed = 4;

    /// <summary>
    /// Counts down from _StartShowTime in Update while _bStartStage is set.
    /// </summary>
    private float _fCurShowRemainTime;

    protected float _StartShowTime = 5.0f;
    private bool _bStartStage;

    /// <summary>
    /// Local positions of _imgBg: open at x -176 and closed at x 120 with the same y, so the panel
    /// slides horizontally by 296 units.
    /// </summary>
    private Vector3 vecOpenPos = new Vector3(-176.0f, -145.0f, 0.0f);
    private Vector3 vecClosePos = new Vector3(120.0f, -145.0f, 0.0f);

    /// <summary>
    /// Set by Setup and cleared by LateUpdate after SetState runs, so the saved state is applied
    /// once per Setup.
    /// </summary>
    protected bool _CheckSceneState;
    /// <summary>
    /// Each holds the realtimeSinceStartup of the last accepted tap on a toggle, for a one-second
    /// debounce. Starting at 0, they also refuse a tap in the first second after startup.
    /// </summary>
    protected float _BattlePassedTime;
    protected float _SkillPassedTime;
    protected float _PotionPassedTime;

    /// <summary>
    /// Frame indices that CompleteTranslation plays on _imgUIOpen.
    /// </summary>
    protected enum eImgUIOpenType
    {
        eOpen = 0,
        eClose,
    }

    public static string GetDefaultName()
    {
        return "UIBtnAutoBattle";
    }

    /// <summary>
    /// Passes 351003 unchanged to the base Create, then binds the player through Setup before
    /// returning the instance.
    /// </summary>
    public static UIBtnAutoBattle Create(Player targetPlayer)
    {
        UIBtnAutoBattle instance = Create<UIBtnAutoBattle>(GetDefaultName(), 351003, false, null);
        instance.Setup(targetPlayer);
        return instance;
    }

    protected override void SetActivatedInputBack()
    {
        // 백버튼 제거
        _IsActivatedInputBack = false;
    }

    /// <summary>
    /// SetState runs only when the scene reports loading complete and, in a field scene,
    /// FieldPlayManager also reports complete. Until both hold, _CheckSceneState stays set and the
    /// check repeats every frame.
    /// </summary>
    void LateUpdate()
    {
        if (SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == true && _CheckSceneState == true)
        {
            bool bCheckLoading = true;
            if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() == true)
            {
                if (SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete == false)
                    bCheckLoading = false;
            }

            if (bCheckLoading == true)
            {
                SetState();
                _CheckSceneState = false;
            }
        }

        if (_isAutoPlay && _imgAutoBattleEffect != null)
        {
            // While auto battle is on, ToggleAutoPlay is called again on every frame in which the
            // shared _autoPlayType is not Auto.
            if (SingletonBase<GameInfo>.Instance._autoPlayType != AutoPlayType.Auto && _targetPlayer != null)
            {
                SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_targetPlayer, _isAutoPlay);
            }
            // The turn is per frame, not scaled by Time.deltaTime. It is the quaternion's z
            // component minus _autoSpeed × 4 degrees, so speed level 2 gives about 8 degrees a
            // frame, plus a term of magnitude at most 1.
            Quaternion localRot = _imgAutoBattleEffect.transform.localRotation;
            _imgAutoBattleEffect.transform.localRotation *= Quaternion.Euler(0f, 0f, localRot.z - System.Convert.ToSingle(_autoSpeed * _defaultEffectSpeed));
        }

        if (_isAutoSkill && _imgAutoSkillEffect != null)
        {
            Quaternion localRot = _imgAutoSkillEffect.transform.localRotation;
            // The skill effect adds the speed instead of subtracting it, so it spins the opposite
            // way to the battle and potion effects.
            _imgAutoSkillEffect.transform.localRotation *= Quaternion.Euler(0f, 0f, localRot.z + System.Convert.ToSingle(_autoSpeed * _defaultEffectSpeed));
        }

        if (_isAutoPotion && _imgAutoPotionEffect != null)
        {
            Quaternion localRot = _imgAutoPotionEffect.transform.localRotation;
            _imgAutoPotionEffect.transform.localRotation *= Quaternion.Euler(0f, 0f, localRot.z - System.Convert.ToSingle(_autoSpeed * _defaultEffectSpeed));
        }
    }

    // Child Component 설정.
    protected override void SetChild()
    {
        // Lookups chain: each button is found under _imgBg, its icon under the button, and its
        // effect under the icon, so each parent field must be assigned before its children are
        // looked up.
        _imgBg = FindChildComponent<PackedSprite>(transform, "_bgAutoBattle");

        _ChkBtnUIOpen = AddInputDelegate<UIButton>(_imgBg.transform, "_BtnAutoOpen", OnClickAutoOpen);
        _imgUIOpen = FindChildComponent<PackedSprite>(_ChkBtnUIOpen.transform, "_imgAutoOpen");


        _btnAutoBattle = AddInputDelegate<UIButton>(_imgBg.transform, "_btnAutoBattle", OnClickAutoBattle);
        _imgAutoBattle = FindChildComponent<PackedSprite>(_btnAutoBattle.transform, "_imgAutoBattle");
        _imgAutoBattleEffect = FindChildComponent<PackedSprite>(_imgAutoBattle.transform, "_imgAutoBattleEffect");


        _btnAutoSkill = AddInputDelegate<UIButton>(_imgBg.transform, "_btnAutoSkill", OnClickAutoSkill);
        _imgAutoSkill = FindChildComponent<PackedSprite>(_btnAutoSkill.transform, "_imgAutoSkill");
        _imgAutoSkillEffect = FindChildComponent<PackedSprite>(_imgAutoSkill.transform, "_imgAutoSkillEffect");


        _btnAutoPotion = AddInputDelegate<UIButton>(_imgBg.transform, "_btnAutoPotion", OnClickAutoPotion);
        _imgAutoPotion = FindChildComponent<PackedSprite>(_btnAutoPotion.transform, "_imgAutoPotion");
        _imgAutoPotionEffect = FindChildComponent<PackedSprite>(_imgAutoPotion.transform, "_imgAutoPotionEffect");



    }

    /// <summary>
    /// The stored player is used by ToggleAutoPlay and the tap guards. In asynchronous PvP,
    /// _CheckSceneState stays false, so LateUpdate never calls SetState.
    /// </summary>
    public void Setup(Player targetPlayer)
    {
        _targetPlayer = targetPlayer;

        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.AsyncPvp)
            _CheckSceneState = true;
    }

    // 옵션 상태 설정
    public void SetState()
    {
        // The shared flags are cleared first, so DefaultSetting rebuilds them only from the saved
        // preferences.
        SingletonBase<GameInfo>.Instance._autoPlayType = AutoPlayType.None;
        SingletonBase<GameInfo>.Instance._autoUseSkill = false;
        SingletonBase<GameInfo>.Instance._autoUsePotion = false;

        _isMoving = false;

        GetInfo();
        DefaultSetting();
        // Runs last, after the toggles show their restored state, so the panel opens with the
        // correct icons.
        StartStage();
    }

    // 시작 연출
    public void StartStage()
    {
        _bStartStage = true;
        _fCurShowRemainTime = _StartShowTime;

        // Passing false opens the panel. Update later closes it through EndStartShow.
        ToggleTranslation(false);
    }

    /// <summary>
    /// Ends the show and minimizes the panel. If a move is still running, ToggleTranslation drops
    /// the request and the panel stays where it is.
    /// </summary>
    public void EndStartShow()
    {
        _bStartStage = false;
        _fCurShowRemainTime = 0.0f;

        ToggleTranslation(true);
    }

    /// <summary>
    /// Counts down only during the show. For example, at 60 frames a second a 5-second show lasts
    /// about 300 frames, then EndStartShow runs on the first frame the remaining time is zero or
    /// below.
    /// </summary>
    public void Update()
    {
        if (_bStartStage == false)
            return;

        if (_fCurShowRemainTime > 0.0f)
        {
            _fCurShowRemainTime -= Time.deltaTime;
        }
        else
        {
            EndStartShow();
        }
    }

    // 옵션 상태 불러오기
    public void GetInfo()
    {
        _isAutoPlay = false;

        // The speed is read only here, so a speed change in GameInfo reaches the spin on the next
        // GetInfo.
        _autoSpeed = SingletonBase<GameInfo>.Instance._autoPlaySpeedLevel;
        _isAutoPlay = GameUtil.GetBoolPlayerPrefs("AutoBattle");
        _isAutoSkill = GameUtil.GetBoolPlayerPrefs("AutoSkill");
        _isAutoPotion = GameUtil.GetBoolPlayerPrefs("AutoPotion");
    }

    // 초기 상태 설정
    public void DefaultSetting()
    {
        if (_isAutoPlay == true)
        {
            // OnAutoPlayBattle already applies the saved skill and potion choices; the branches
            // below apply the same values again.
            OnAutoPlayBattle();
            SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_targetPlayer, true);

            // 스킬
            if (_isAutoSkill == true)
            {
                OnAutoPlaySkill(true);
            }
            else
            {
                OffAutoPlaySkill(true);
            }

            // 포션
            if (_isAutoPotion == true)
            {
                OnAutoPlayPotion(true);
            }
            else
            {
                OffAutoPlayPotion(true);
            }
        }
        else
        {
            // Turning battle off also clears the shared skill and potion flags but keeps
            // _isAutoSkill and _isAutoPotion, so those choices return when battle is turned on.
            OffAutoPlayBattle();
            SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_targetPlayer, false);
        }
    }

    /// <summary>
    /// Only taps count. During the show, a tap ends it and minimizes the panel. Otherwise, passing
    /// the current open state flips it: true minimizes an open panel and false opens a closed one.
    /// </summary>
    protected void OnClickAutoOpen(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);

            if (_bStartStage == true) // 연출 중이라면 즉시 끝냄.
            {
                EndStartShow();
            }
            else
            {
                ToggleTranslation(_isAutoUIOpen);
            }
        }
    }

    /// <summary>
    /// Taps are ignored until the player is fully created. While the player is in the ActorAttack
    /// state, taps are refused with a notice before any click feedback plays.
    /// </summary>
    protected void OnClickAutoBattle(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (_targetPlayer._IsCompleteCreate == false)
                return;

            if (_targetPlayer._CurrentStateKey == Constants.ObjectState.ActorAttack)
            {
                UINotice notice = UINotice.Create();
                notice.ShowNotice(UINotice.NoticeMent.NotAvailable);

                return;
            }

            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            // The timestamp changes only on an accepted tap, so rapid taps keep being refused
            // until one second after the last accepted one. realtimeSinceStartup is not affected
            // by Time.timeScale.
            if (Time.realtimeSinceStartup - _BattlePassedTime < 1.0f)            // 연타 방지
            {
                UINotice notice = UINotice.Create();
                notice.ShowNotice(UINotice.NoticeMent.NotAvailable);
            }
            else
            {
                _BattlePassedTime = UnityEngine.Time.realtimeSinceStartup;

                // The preference is written first, then GameInfo and the visuals follow, so the
                // saved value matches the new state.
                if (_isAutoPlay == true)
                {
                    // OFF
                    GameUtil.SetBoolPlayerPrefs("AutoBattle", false);
                    SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_targetPlayer, false);
                    OffAutoPlayBattle();
                }
                else
                {
                    // ON
                    GameUtil.SetBoolPlayerPrefs("AutoBattle", true);
                    SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_targetPlayer, true);
                    OnAutoPlayBattle();
                }
            }
        }
    }

    /// <summary>
    /// Shows the effect and the skill and potion buttons, then reapplies the remembered skill and
    /// potion choices to GameInfo and the icons. Icon animation "1" marks on and "0" marks off.
    /// </summary>
    public void OnAutoPlayBattle()
    {
        _imgAutoBattleEffect.gameObject.SetActive(true);
        _btnAutoSkill.gameObject.SetActive(true);
        _btnAutoPotion.gameObject.SetActive(true);

        // ON/OFF 스킬
        if (_isAutoSkill == true)
        {
            OnAutoPlaySkill(true);
        }
        else
        {
            OffAutoPlaySkill(true);
        }

        // ON/OFF 포션
        if (_isAutoPotion == true)
        {
            OnAutoPlayPotion(true);
        }
        else
        {
            OffAutoPlayPotion(true);
        }

        _isAutoPlay = true;
        _imgAutoBattle.PlayAnim("1");
    }

    public void OffAutoPlayBattle()
    {
        // Passing false keeps _isAutoSkill and _isAutoPotion, so only GameInfo and the visuals
        // switch off before the buttons are hidden.
        OffAutoPlaySkill(false);
        OffAutoPlayPotion(false);


        _imgAutoBattleEffect.gameObject.SetActive(false);
        _btnAutoSkill.gameObject.SetActive(false);
        _btnAutoPotion.gameObject.SetActive(false);

        _isAutoPlay = false;
        _imgAutoBattle.PlayAnim("0");
    }

    /// <summary>
    /// Uses the same tap guard and one-second debounce as the battle toggle, with its own
    /// timestamp, but without the attack-state check.
    /// </summary>
    protected void OnClickAutoSkill(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (_targetPlayer._IsCompleteCreate == false)
                return;

            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            if (Time.realtimeSinceStartup - _SkillPassedTime < 1.0f)            // 연타 방지
            {
                UINotice notice = UINotice.Create();
                notice.ShowNotice(UINotice.NoticeMent.NotAvailable);
            }
            else
            {
                _SkillPassedTime = UnityEngine.Time.realtimeSinceStartup;

                if (_isAutoSkill == true)
                {
                    // OFF
                    GameUtil.SetBoolPlayerPrefs("AutoSkill", false);
                    OffAutoPlaySkill();
                }
                else
                {
                    // ON
                    GameUtil.SetBoolPlayerPrefs("AutoSkill", true);
                    OnAutoPlaySkill();
                }
            }
        }
    }

    /// <summary>
    /// With boolToggle true, the choice is also recorded in _isAutoSkill. With false, only the
    /// effect, the icon and GameInfo._autoUseSkill change, which lets OffAutoPlayBattle hide the
    /// option without forgetting it. OffAutoPlaySkill follows the same rule.
    /// </summary>
    public void OnAutoPlaySkill(bool boolToggle = true)
    {
        _imgAutoSkillEffect.gameObject.SetActive(true);
        SingletonBase<GameInfo>.Instance._autoUseSkill = true;

        if (boolToggle == true)
        {
            _isAutoSkill = true;
        }

        _imgAutoSkill.PlayAnim("1");
    }

    public void OffAutoPlaySkill(bool boolToggle = true)
    {
        _imgAutoSkillEffect.gameObject.SetActive(false);
        SingletonBase<GameInfo>.Instance._autoUseSkill = false;

        if (boolToggle == true)
        {
            _isAutoSkill = false;
        }

        _imgAutoSkill.PlayAnim("0");
    }


    /// <summary>
    /// Mirrors the skill toggle for potions, with its own timestamp and the AutoPotion preference.
    /// </summary>
    protected void OnClickAutoPotion(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (_targetPlayer._IsCompleteCreate == false)
                return;

            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            if (Time.realtimeSinceStartup - _PotionPassedTime < 1.0f)            // 연타 방지
            {
                UINotice notice = UINotice.Create();
                notice.ShowNotice(UINotice.NoticeMent.NotAvailable);
            }
            else
            {
                _PotionPassedTime = UnityEngine.Time.realtimeSinceStartup;

                if (_isAutoPotion == true)
                {
                    // OFF
                    GameUtil.SetBoolPlayerPrefs("AutoPotion", false);
                    OffAutoPlayPotion(true);
                }
                else
                {
                    // ON
                    GameUtil.SetBoolPlayerPrefs("AutoPotion", true);
                    OnAutoPlayPotion(true);
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as OnAutoPlaySkill, using GameInfo._autoUsePotion and _isAutoPotion.
    /// </summary>
    public void OnAutoPlayPotion(bool boolToggle = true)
    {
        _imgAutoPotionEffect.gameObject.SetActive(true);
        SingletonBase<GameInfo>.Instance._autoUsePotion = true;

        if (boolToggle == true)
        {
            _isAutoPotion = true;
        }

        _imgAutoPotion.PlayAnim("1");
    }

    public void OffAutoPlayPotion(bool boolToggle = true)
    {
        _imgAutoPotionEffect.gameObject.SetActive(false);
        SingletonBase<GameInfo>.Instance._autoUsePotion = false;

        if (boolToggle == true)
        {
            _isAutoPotion = false;
        }

        _imgAutoPotion.PlayAnim("0");
    }

    /// <summary>
    /// bMinimize true targets vecClosePos and false targets vecOpenPos. With bTween, a 0.3-second
    /// EaseInOutExpo HOTween runs and calls CompleteTranslation at its end, and the tweener is kept
    /// in _hotweenList. Without bTween, the position is set at once and CompleteTranslation runs
    /// immediately. Calls made while a move is running are dropped, not queued.
    /// </summary>
    public void ToggleTranslation(bool bMinimize, bool bTween = true)
    {
        if (_imgBg == null)
            return;

        if (_isMoving == true)
            return;

        _isAutoUIOpen = !bMinimize;
        _isMoving = true;

        Vector3 _moveTo = Vector3.zero;
        if (_isAutoUIOpen == true)
        {
            _moveTo = vecOpenPos;
        }
        else
        {
            _moveTo = vecClosePos;
        }

        if (bTween == true)
        {
            Tweener _tweener = HOTween.To(_imgBg.transform, 0.30f, new TweenParms().Prop("localPosition", _moveTo)
                                                                                         .Ease(EaseType.EaseInOutExpo)
                                                                                         .OnComplete(CompleteTranslation));

            _hotweenList.Add(_tweener);
        }
        else
        {
            _imgBg.transform.localPosition = _moveTo;

            CompleteTranslation();
        }
    }

    public void CompleteTranslation()
    {
        _isMoving = false;
        if (_imgUIOpen != null)
        {
            // The open button plays frame eClose (1) while the panel is open and eOpen (0) while
            // it is closed.
            _imgUIOpen.PlayAnim(_isAutoUIOpen ? (int)eImgUIOpenType.eClose : (int)eImgUIOpenType.eOpen);
        }
    }

    /// <summary>
    /// Does what SetState does, but instead of the timed show it stops any countdown and puts the
    /// panel straight at the closed position with no tween.
    /// </summary>
    public void AsyncPvpSetup()
    {
        SingletonBase<GameInfo>.Instance._autoPlayType = AutoPlayType.None;
        SingletonBase<GameInfo>.Instance._autoUseSkill = false;
        SingletonBase<GameInfo>.Instance._autoUsePotion = false;

        _isMoving = false;

        GetInfo();

        DefaultSetting();

        _bStartStage = false;
        ToggleTranslation(true, false);
    }
}
