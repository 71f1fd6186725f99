/*
 * Shows a result panel after an equipment operation and lays it out differently for each
 * ResultType. One of the three static Create overloads builds the container and calls the matching
 * Setup, which stores the target item, the previous item and any reinforce data, then calls
 * SetResultType. SetResultType hides and shows widgets, plays a sound, fills text through one
 * Set...Text method and starts particle effects. For compose, a HOTween tween moves _currentValue
 * from the previous item's level-plus-progress to the target's, and UpdateProgressbar redraws the
 * bar each step; CheckMaxCompose then reveals the Done button. Each button runs a per-type close
 * step and then Close, and CloseProccess destroys the container.
 */
using UnityEngine;
using System.Text;
using System.Linq;
using Holoville.HOTween;

/// <summary>
/// The inherited UIContainerBase supplies Open, Close, _name, _hotweenList, _UnloadPathKeyParticle
/// and the back-input flag used below.
/// </summary>
public class UIEquipUpgradeResult : UIContainerBase
{
    #region enum
    /// <summary>
    /// Selects which SetResultType branch runs and which click-handler cases apply. None and Count
    /// have no branch, so a panel set up with either gets no type-specific layout.
    /// </summary>
    public enum ResultType
    {
        None,
        Compose,
        Evolution,
        ReinforceSuccess,
        ReinforceFail,
        Alchemy,
        Craft,
        Awaken,
        PieceProduced,
        Count,
    }
    /// <summary>
    /// Prev and Result are 0 and 1, matching the "_prev"/"_result" groups in SetChild and the order
    /// of the equipments array in SetComposeText; Max equals the array size of 2.
    /// </summary>
    public enum ComposeValue
    {
        Prev = 0,
        Result,
        Max = 2
    }
    #endregion

    #region Field
    private ResultType _resultType = ResultType.None;
    /// <summary>
    /// Both arrays are sized 2 in SetChild, with index 0 for the previous item and 1 for the
    /// result. They stay null when the panel has no _imgComposeBg.
    /// </summary>
    private SpriteText[] _txtComposeLevel;
    private SpriteText[] _txtComposeValue;

    protected UIButton _btnOutRange;
    protected BTButton _btnBg;

    protected UIButton _btnDone;
    protected SpriteText _txtDone;

    protected PackedSprite _imgTitleBg;
	protected PackedSprite _imgTitle;
    protected PackedSprite _imgStamp;

    protected SpriteText _txtItemName;
    protected PackedSprite _imgItemSlotBg;
    private UIItem _uiItem;
    protected PackedSprite _imgFailCover;
    protected PackedSprite _imgGrade;

    protected PackedSprite _imgEvolveBg;
    protected PackedSprite[] _imgEvolveGrade;
    protected UIProgressBar _barCompose;
    /// <summary>
    /// Sets how many grade sprites CreateImgEvolve looks up; 3 yields children named
    /// _imgEvolveGrade1 through _imgEvolveGrade3.
    /// </summary>
    protected int _evolveCount = 3;

    protected SpriteText _txtResult;

    protected PackedSprite _imgComposeBg;
    protected UIProgressBar _barCurCompose;
    protected UIProgressBar _barPrevCompose;
    protected PackedSprite _imgKnob;
    protected SpriteText _txtCurComposeValue;
    protected PackedSprite _imgMaxCompose;
    protected PackedSprite _imgBonusBubble;
    protected SpriteText _txtBonus;
    protected SpriteText _txtBonusRate;

    protected UIButton _btnCancel;
    protected SpriteText _txtCancel;
    protected UIButton _btnOk;
    protected SpriteText _txtOk;

    protected PackedSprite _imgChangeBg;
    protected PackedSprite _imgResultOptionBg;
    protected SpriteText _txtResultOption;
    protected PackedSprite _imgTargetOptionBg;
    protected SpriteText _txtTargetOption;
    protected SpriteText _txtChangeTip;

    protected PackedSprite _imgNameBg;
    protected SpriteText _txtName;

    /// <summary>
    /// Passed to UICharacterState.Create when Cancel is pressed for Alchemy, Craft or Awaken.
    /// SetItemInfo resets it to empty when there is no target.
    /// </summary>
    string targetSerial;
    EquipmentItem _target;
    EquipmentItem _prevItem;
    /// <summary>
    /// Substituted into the reinforce success message. A negative value selects a separate failure
    /// message in SetReinforceFailText.
    /// </summary>
    int _reinforceValue = 0;
    /// <summary>
    /// Drives the fail cover in SetItemInfo. For reinforce results it also suppresses the item data
    /// and the item name.
    /// </summary>
    bool _isBroked = false;
    bool _isProtect = false;
    #endregion

    #region AnimField
    /// <summary>
    /// These three values use one unit: whole level plus the fraction of progress toward the next
    /// level, clamped to the item's MaxLevel.
    /// </summary>
    protected float _targetValue;
    protected float _originalValue;
    /// <summary>
    /// HOTween finds this field by the string "_currentValue" in SetComposeText, so renaming it
    /// silently breaks the compose tween.
    /// </summary>
    public float _currentValue;
    /// <summary>
    /// Holds the last whole level pushed to the item slot. UpdateComposeLevel compares it with the
    /// tweened value to detect each level crossing.
    /// </summary>
    private int _currentComposingLevel;

    /// <summary>
    /// Each controller is created lazily the first time its effect is shown, then reused and only
    /// toggled active afterwards.
    /// </summary>
    protected UIParticleController _effect;
    protected UIParticleController _combine;
    protected UIParticleController _up;
    protected UIParticleController _down;

    /// <summary>
    /// Holds the handle of the compose sound that is playing, so it can be stopped before the next
    /// one starts.
    /// </summary>
    protected OBTARIX.Audio _composeAudio = null;
    /// <summary>
    /// Set in SetComposeText to the number of whole levels the target gained over the previous
    /// item.
    /// </summary>
    private int _composeDeltaLevel;
    #endregion

    #region Create
    /// <summary>
    /// This container name is used by all three Create overloads.
    /// </summary>
    public static string GetDefaultName()
    {
        return "UIEquipUpgradeResult";
    }

    /// <summary>
    /// Used for Compose and Evolution. If either item is null, Setup returns before SetResultType,
    /// and the panel opens with no type-specific layout applied.
    /// </summary>
    public static UIEquipUpgradeResult Create(ResultType resultType, EquipmentItem target, EquipmentItem prev)
    {
        UIEquipUpgradeResult cs = UIContainerBase.Create<UIEquipUpgradeResult>(UIEquipUpgradeResult.GetDefaultName(), 351112, false, null);
        cs.Setup(resultType, target, prev);
        return cs;
    }

    /// <summary>
    /// Alchemy, Craft
    /// </summary>
    public static UIEquipUpgradeResult Create(ResultType resultType, string targetSerial)
    {
        // The serial is resolved through ItemManager for the current hero. An empty serial gives a
        // null target, which SetItemInfo treats as "no item".
        UIEquipUpgradeResult cs = Create<UIEquipUpgradeResult>(UIEquipUpgradeResult.GetDefaultName(), 351112, false, null);
        cs.Setup(resultType, targetSerial);
        return cs;
    }

    /// <summary>
    /// Reinforce
    /// </summary>
    public static UIEquipUpgradeResult Create(ResultType resultType, EquipmentItem equip, int enchantVal = 0, bool isProtect = false)
    {
        // Used for reinforce results. enchantVal defaults to 0 and isProtect to false.
        UIEquipUpgradeResult cs = Create<UIEquipUpgradeResult>(UIEquipUpgradeResult.GetDefaultName(), 351112, false, null);
        cs.Setup(resultType, equip, enchantVal, isProtect);
        return cs;
    }
    #endregion

    protected override void SetActivatedInputBack()
    {
        // Turns on the inherited back-input flag; OnInputBack below handles the back key for this
        // panel.
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        // The back key acts as the first visible button, checked in the order Done, Cancel, Ok.
        // For Alchemy, Craft and Awaken, Done is hidden and Cancel is checked before Ok, so back
        // behaves as Cancel. During the compose tween all three are hidden, so back does nothing.
        if (_btnDone.gameObject.activeInHierarchy)
        {
            OnClickDone();
        }
        else if(_btnCancel.gameObject.activeInHierarchy)
        {
            OnClickCancel();
        }
        else if (_btnOk.gameObject.activeInHierarchy)
        {
            OnClickOk();
        }
    }


    protected override void _Awake()
    {
        // Opens the panel from the awake hook instead of waiting for a Setup call.
        Open();
    }

    /// <summary>
    /// 화면이 닫히는 기본 프로세서 이외 추가 프로세서 구현.
    /// </summary>
    protected override void CloseProccess()
    {
        // For a produced piece, the open UIPieceProducedItem screen refreshes its alarm image
        // before this panel goes away. Nothing happens if that screen is not open.
        if (_resultType == ResultType.PieceProduced)
        {
            UIPieceProducedItem uiPieceProducedItem = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIPieceProducedItem>(UIPieceProducedItem.GetDefaultName());
            if (uiPieceProducedItem != null)
            {
                uiPieceProducedItem.SetAlarmImg();
            }
        }

        base.CloseProccess();

        // Destroys the container by name after the base close work, so every Create builds a fresh
        // instance.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

    #region SetChild
    protected override void SetChild()
    {
        // Widgets are found by child name. Every lookup sits under the _btnBg check, so without
        // _btnBg every widget field stays null.
        base.SetChild();
        _btnOutRange = UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnOutRange");
        _btnBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnBg");
        if (_btnBg != null)
        {
            // Binds the ref POINTER_INFO handlers below. Those handlers forward only taps to the
            // parameterless versions.
            _btnCancel = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnCancel", OnClickCancel);
            _txtCancel = UIContainerRoot.FindChildComponent<SpriteText>(_btnCancel.transform, "_txtCancel");

            _btnDone = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnDone", OnClickDone);
            _txtDone = UIContainerRoot.FindChildComponent<SpriteText>(_btnDone.transform, "_txtDone");
			
			_btnOk = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnOk", OnClickOk);
            _txtOk = UIContainerRoot.FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
			
			_imgTitleBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgTitleBg");
			_imgTitle = UIContainerRoot.FindChildComponent<PackedSprite>(_imgTitleBg.transform, "_imgTitle");
            _imgStamp = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgStamp");
            _txtItemName = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtItemName");
            _imgItemSlotBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgItemSlotBg");
            Transform trItem = UIContainerRoot.FindChildComponent<Transform>(_imgItemSlotBg.transform, "_itemSlot");
            // The item slot widget is created at the slot's origin with a 1.2 scale.
            _uiItem = UIItem.Create(trItem, Vector3.zero, 1.2f);
            _imgFailCover = UIContainerRoot.FindChildComponent<PackedSprite>(_imgItemSlotBg.transform, "_imgFailCover");
            
            _txtResult = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtResult");

            _imgComposeBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgComposeBg");

            // The progress bars, knob and value text are looked up only when the compose
            // background exists, and _barCurCompose must exist for its children to be found.
            if (_imgComposeBg != null)
            {
                _barCurCompose = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgComposeBg.transform, "_barCurCompose");

                if (_barCurCompose != null)
                {
                    _barPrevCompose = UIContainerRoot.FindChildComponent<UIProgressBar>(_barCurCompose.transform, "_barPrevCompose");
                    _imgKnob = UIContainerRoot.FindChildComponent<PackedSprite>(_barCurCompose.transform, "_imgKnob");
                    _txtCurComposeValue = UIContainerRoot.FindChildComponent<SpriteText>(_barCurCompose.transform, "_txtCurComposeValue");
                    _imgMaxCompose = UIContainerRoot.FindChildComponent<PackedSprite>(_barCurCompose.transform, "_imgMaxCompose");
                }

                _imgBonusBubble = UIContainerRoot.FindChildComponent<PackedSprite>(_imgComposeBg.transform, "_imgBonusBubble");
                _txtBonus = UIContainerRoot.FindChildComponent<SpriteText>(_imgBonusBubble.transform, "_txtBonus");
                _txtBonusRate = UIContainerRoot.FindChildComponent<SpriteText>(_imgBonusBubble.transform, "_txtBonusRate");

                // Child group names are built by concatenation. For example, "_group" + "_prev"
                // gives "_group_prev", which holds the previous item's value and level texts.
                string[] parentStr = new string[] { "_prev", "_result" };
                _txtComposeValue = new SpriteText[2];
                _txtComposeLevel = new SpriteText[2];

                for (int i = 0; i < parentStr.Length; ++i)
                {
                    Transform parent = UIContainerRoot.FindChildComponent<Transform>(_imgComposeBg.transform, "_group" + parentStr[i]);
                    _txtComposeValue[i] = UIContainerRoot.FindChildComponent<SpriteText>(parent, "_txtValue");
                    _txtComposeLevel[i] = UIContainerRoot.FindChildComponent<SpriteText>(parent, "_txtLevel");
                }
            }

            _imgChangeBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgChangeBg");

            if (_imgChangeBg != null)
            {
                _imgResultOptionBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgChangeBg.transform, "_imgResultOptionBg");
                _txtResultOption = UIContainerRoot.FindChildComponent<SpriteText>(_imgResultOptionBg.transform, "_txtResultOption");
                _imgTargetOptionBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgChangeBg.transform, "_imgTargetOptionBg");
                _txtTargetOption = UIContainerRoot.FindChildComponent<SpriteText>(_imgTargetOptionBg.transform, "_txtTargetOption");
                _txtChangeTip = UIContainerRoot.FindChildComponent<SpriteText>(_imgChangeBg.transform, "_txtChangeTip");
            }

            _imgNameBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgNameBg");
            _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtName");
        }
    }
    #endregion

    #region Setup
    public void Setup(ResultType resultType, EquipmentItem target, EquipmentItem prev)
    {
        // Both items are required. A null item leaves every field unchanged and skips the layout.
        if (target == null || prev == null) return;
        _resultType = resultType;
        _target = target;
        _prevItem = prev;
        _reinforceValue = 0;
        _isBroked = false;
        _isProtect = false;

        SetResultType();
    }

    public void Setup(ResultType resultType, string itemSerial)
    {
        _resultType = resultType;
        targetSerial = itemSerial;
        _reinforceValue = 0;
        _isBroked = false;
        _isProtect = false;

        if (targetSerial != string.Empty)
        {
            // The lookup result is cast with "as", so a serial that resolves to a non-equipment
            // item also leaves _target null.
            _target = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, targetSerial) as EquipmentItem;
        }
        else
        {
            _target = null;
        }

        SetResultType();
    }

    /// <summary>
    /// Reads equip._ItemSerialCode, so equip must not be null. The item is then fetched again from
    /// ItemManager by that serial, so the panel shows the manager's copy rather than the passed
    /// object. _isBroked is not reset here.
    /// </summary>
    public void Setup(ResultType resultType, EquipmentItem equip, int enchantVal, bool isProtect)
    {
        _resultType = resultType;
        targetSerial = equip._ItemSerialCode;
        _isProtect = isProtect;

        _reinforceValue = enchantVal;

        if (targetSerial != string.Empty)
        {
            _target = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, targetSerial) as EquipmentItem;
        }
        else
        {
            _target = null;
        }

        SetResultType();
    }
    #endregion

    #region Sound
    private void ClearComposeSound()
    {
        if (_composeAudio != null)
        {
            // Stops the tracked sound and forgets its handle, so StartComposeSound can begin a new
            // one.
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_composeAudio);
            _composeAudio = null;
        }
    }

    private void StartComposeSound()
    {
        // Starts a sound only when none is tracked. UpdateComposeLevel clears first, so each level
        // crossing restarts the sound.
        if (_composeAudio == null)
        {
            _composeAudio = UIContainerRoot.PlayUISound(UIConstants.UISound.effect_compose);
        }
    }
    #endregion

    #region Event
    private void OnClickDone(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Releases pointer targets held by other controls, keeping only this pointer, before
            // acting on the tap.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickDone();
        }
    }

    private void OnClickDone()
    {
        UIContainerRoot.PlayClickAction(_btnDone.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // Runs the per-type close step first. Types without a case here, such as the reinforce
        // results and PieceProduced, simply close.
        switch (_resultType)
        {
            case ResultType.Compose:
                CloseCompose();
                break;
            case ResultType.Evolution:
                CloseEvolve();
                break;
            case ResultType.Alchemy:
                CloseAlchemy();
                break;
            case ResultType.Craft:
                CloseCraft();
                break;
            case ResultType.Awaken:
                CloseAwaken();
                break;
        }

        Close();
    }

    private void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickOk();
        }
    }

    private void OnClickOk()
    {
        UIContainerRoot.PlayClickAction(_btnOk.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // Ok is shown only for Alchemy, Craft and Awaken, and those are the only types with a
        // close step here.
        switch (_resultType)
        {
            case ResultType.Alchemy:
                CloseAlchemy();
                break;
            case ResultType.Craft:
                CloseCraft();
                break;
            case ResultType.Awaken:
                CloseAwaken();
                break;
        }

        Close();
    }

    private void OnClickCancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickCancel();
        }
    }

    private void OnClickCancel()
    {
        UIContainerRoot.PlayClickAction(_btnCancel.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // Alchemy, Craft and Awaken reopen the character state screen for the same item serial
        // before closing. PieceProduced just closes. Other types only play the click feedback,
        // since Cancel is hidden for them.
        switch (_resultType)
        {
            case ResultType.Alchemy:
            case ResultType.Craft:
            case ResultType.Awaken:
                UICharacterState.Create(targetSerial);
                Close();
                break;

            case ResultType.PieceProduced:
                Close();
                break;
        }
    }
    #endregion

    #region ResultType
    private void SetResultType()
    {
        switch (_resultType)
        {
            case ResultType.Compose:
                ClearComposeSound();
                SetItemInfo();
                // The title animation name comes from the enum name in lower case, so Compose
                // plays "compose".
                _imgTitle.PlayAnim(_resultType.ToString().ToLower());

                _imgChangeBg.gameObject.SetActive(false);
                _btnOk.gameObject.SetActive(false);
                _btnCancel.gameObject.SetActive(false);
                _imgStamp.gameObject.SetActive(false);
                _txtResult.gameObject.SetActive(false);
                _imgNameBg.gameObject.SetActive(false);
                // Only Compose binds a tap on the outer area, which lets OnClickUI skip a long
                // level-up animation.
                _btnOutRange.SetInputDelegate(OnClickUI);

                // Compose text and effects wait for the asset bundle with this key. If it is not
                // loaded, both run in the load callback, so the tween starts only after loading
                // finishes.
                if (SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.HasAssetBundle(454550))
                {
                    SetComposeText();
                    DisplayEffect(true, false, false, false);
                }
                else
                {
                    SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(454550, delegate()
                    {
                        SetComposeText();
                        DisplayEffect(true, false, false, false);
                    });
                }
                break;

            //진화
            case ResultType.Evolution:
                SetItemInfo();
                // This plays "evolution", taken from the enum name the same way as for Compose.
                _imgTitle.PlayAnim(_resultType.ToString().ToLower());

                _imgStamp.gameObject.SetActive(false);
                _imgComposeBg.gameObject.SetActive(false);
                _imgChangeBg.gameObject.SetActive(false);
                _btnOk.gameObject.SetActive(false);
                _btnCancel.gameObject.SetActive(false);
                _imgNameBg.gameObject.SetActive(false);

                UIContainerRoot.PlayUISound(UIConstants.UISound.effect_success);
                SetEvolutionText();
                DisplayEffect(true, false, false, false);
                break;

            //강화 성공
            case ResultType.ReinforceSuccess:
                SetItemInfo();
                // Both reinforce results share one title animation, stopped on a fixed frame: 0
                // here for success and 1 for failure.
                _imgTitle.PlayAnim("reinforce");
                _imgTitle.StopAnim();
                _imgTitle.SetCurFrame(0);

                _imgStamp.gameObject.SetActive(false);
                _imgComposeBg.gameObject.SetActive(false);
                _imgChangeBg.gameObject.SetActive(false);
                _btnOk.gameObject.SetActive(false);
                _btnCancel.gameObject.SetActive(false);
                _imgNameBg.gameObject.SetActive(false);

                UIContainerRoot.PlayUISound(UIConstants.UISound.effect_success);
                SetReinforceSuccessText();
                // Success shows the default and up effects. Failure, below, shows only the down
                // effect.
                DisplayEffect(true, false, true, false);
                break;

            //강화 실패
            case ResultType.ReinforceFail:
                SetItemInfo();
                _imgTitle.PlayAnim("reinforce");
                _imgTitle.StopAnim();
                _imgTitle.SetCurFrame(1);

                _imgStamp.gameObject.SetActive(false);
                _imgComposeBg.gameObject.SetActive(false);
                _imgChangeBg.gameObject.SetActive(false);
                _btnOk.gameObject.SetActive(false);
                _btnCancel.gameObject.SetActive(false);
                _imgNameBg.gameObject.SetActive(false);

                UIContainerRoot.PlayUISound(UIConstants.UISound.effect_fail);
                SetReinforceFailText();
                DisplayEffect(false, false, false, true);
                break;

            //원석 가공
            case ResultType.Alchemy:
                SetItemInfo();
                _imgTitle.PlayAnim("alchemy");

                _imgStamp.gameObject.SetActive(false);
                _imgComposeBg.gameObject.SetActive(false);
                _imgItemSlotBg.gameObject.SetActive(true);
                _imgChangeBg.gameObject.SetActive(false);
                _btnOk.gameObject.SetActive(true);
                _btnCancel.gameObject.SetActive(true);
                _btnDone.gameObject.SetActive(false);
                _imgNameBg.gameObject.SetActive(true);

                if (_target != null)
                {
                    // Grades above 3, that is 4 and up, get the legend sound. No sound plays when
                    // the target is null.
                    if (_target._ItemTableInfo.GradeInt > 3)
                    {
                        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend);
                    }
                    else
                    {
                        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal);
                    }
                }
                SetAlchemyText();
                DisplayEffect(true, false, false, false);
                break;
            
            case ResultType.PieceProduced://문장 제작 완료
                SetItemInfo();
                _imgTitle.PlayAnim("craft");

                _imgStamp.gameObject.SetActive(false);
                _imgComposeBg.gameObject.SetActive(false);
                _imgItemSlotBg.gameObject.SetActive(true);
                _imgChangeBg.gameObject.SetActive(false);
                _btnDone.gameObject.SetActive(true);
                _btnCancel.gameObject.SetActive(false);
                _btnOk.gameObject.SetActive(false);
                _imgNameBg.gameObject.SetActive(true);

                if (_target != null)
                {
                    // Produced pieces use a lower threshold than the other types: grade 3 and up
                    // posts a localized chat announcement carrying the item and plays the legend
                    // sound.
                    if (_target._ItemTableInfo.GradeInt > 2)
                    {
                        System.String pieceProducedMent = LocalizationUtil.GetMent(920248011);
                        SingletonGameObjectBase<ChatManager>.Instance.SendGetItem(pieceProducedMent, _target);
                        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend);
                    }
                    else
                    {
                        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal);
                    }
                }

                SetPieceProducedText();
                DisplayEffect(true, false, false, false);
                break;

            //제작
            case ResultType.Craft:
                SetItemInfo();
                _imgTitle.PlayAnim("craft");

                _imgStamp.gameObject.SetActive(false);
                _imgComposeBg.gameObject.SetActive(false);
                _imgItemSlotBg.gameObject.SetActive(true);
                _imgChangeBg.gameObject.SetActive(false);
                _btnDone.gameObject.SetActive(false);
                _btnCancel.gameObject.SetActive(true);
                _btnOk.gameObject.SetActive(true);
                _imgNameBg.gameObject.SetActive(true);

                if (_target != null)
                {
                    if (_target._ItemTableInfo.GradeInt > 3)
                    {
                        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend);
                    }
                    else
                    {
                        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal);
                    }
                }

                SetCraftText();
                DisplayEffect(true, false, false, false);
                break;

            //각성
            case ResultType.Awaken:
                SetItemInfo();
                _imgTitle.PlayAnim("awaken");

                _imgStamp.gameObject.SetActive(false);
                _imgComposeBg.gameObject.SetActive(false);
                _imgItemSlotBg.gameObject.SetActive(true);
                _imgChangeBg.gameObject.SetActive(false);
                _btnOk.gameObject.SetActive(true);
                _btnCancel.gameObject.SetActive(true);
                _btnDone.gameObject.SetActive(false);
                _imgNameBg.gameObject.SetActive(true);

                if (_target != null)
                {
                    if (_target._ItemTableInfo.GradeInt > 3)
                    {
                        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend);
                    }
                    else
                    {
                        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal);
                    }
                }

                SetAwakenText();
                DisplayEffect(true, false, false, false);
                break;
        }
    }
    #endregion

    #region Text
    private void SetItemInfo()
    {
        if (_target != null)
        {
            _uiItem.gameObject.SetActive(true);
            _imgFailCover.gameObject.SetActive(_isBroked);

            // The item icon is filled unless this is a reinforce failure that broke the item. A
            // broken item keeps the fail cover instead.
            if (_resultType != ResultType.ReinforceFail || !_isBroked)
            {
                _uiItem.SetData(_target);
                if (_resultType == ResultType.Compose && _prevItem != null)
                {
                    // For Compose the slot starts at the previous level, so UpdateComposeLevel can
                    // count it up to the new one during the tween.
                    _uiItem.SetComposeLevel(_prevItem._Level);
                }
            }

            switch (_resultType)
            {
                case ResultType.Alchemy:
                    // Alchemy labels only grades 3 and 4. Any other grade leaves the name empty.
                    switch (_target._ItemTableInfo.GradeInt)
                    {
                        case 3:
                            _txtItemName.Text = LocalizationUtil.GetMent(920209203);	//희귀 원석
                            break;
                        case 4:
                            _txtItemName.Text = LocalizationUtil.GetMent(920209201);	//전설 원석
                            break;
                        default:
                            _txtItemName.Text = string.Empty;
                            break;
                    }
                    _txtItemName.SetColor(new Color(1.0f, 0.8588f, 0.1843f));
                    break;

                case ResultType.Craft:
                    // Craft labels only grades 3 and 6. Other grades leave the name empty.
                    switch (_target._ItemTableInfo.GradeInt)
                    {
                        //희귀 문장
                        case 3:
                            _txtItemName.Text = LocalizationUtil.GetMent(920278706);
                            break;

                        //전설 문장
                        case 6:
                            _txtItemName.Text = LocalizationUtil.GetMent(920278707);
                            break;

                        default:
                            _txtItemName.Text = string.Empty;
                            break;
                    }
                    // Alchemy and Craft use one fixed label colour instead of the grade colour
                    // used in the default branch.
                    _txtItemName.SetColor(new Color(1.0f, 0.8588f, 0.1843f));
                    break;
                
                case ResultType.Awaken:
                    {
                        _txtItemName.Text = string.Empty;
                        break;
                    }

                default:
                    if (_resultType == ResultType.ReinforceSuccess || _resultType == ResultType.ReinforceFail)
                    {
                        if (_isBroked)
                        {
                            _txtItemName.Text = string.Empty;
                        }
                        else
                        {
                            // Reinforce results show the enchant level after the name. For
                            // example, enchant level 7 gives "<name> +7".
                            _txtItemName.Text = _target._ItemTableInfo.ItemName + " +" + _target._EnchantLevel;
                        }
                    }
                    else
                    {
                        _txtItemName.Text = _target._ItemTableInfo.ItemName;
                    }
                    _txtItemName.SetColor(_target._ItemTableInfo.GradeColor(true));
                    break;
            }
        }
        else
        {
            // With no target, the serial is cleared, so a later Cancel passes an empty serial. The
            // evolve background is created only so that it can be hidden.
            targetSerial = string.Empty;

            if (_imgEvolveBg == null)
            {
                CreateImgEvolve();
            }

            _imgEvolveBg.gameObject.SetActive(false);
            _uiItem.gameObject.SetActive(false);
            _imgFailCover.gameObject.SetActive(_isBroked);

            _txtItemName.Text = string.Empty;
        }
    }

    private void SetItemImage(int iconPathKey, SimpleSprite target)
    {
        // Keys of zero or less leave the sprite unchanged. Otherwise it is replaced at 95 by 95.
        if (iconPathKey > 0)
        {
            ChangeSimpleSprite(target, iconPathKey, 95, 95, false);
        }
    }

    //조각 합성
    private void SetComposeText()
    {
        // The Done button stays hidden until CheckMaxCompose runs at the end of the tween or after
        // a skip.
        _txtDone.Text = LocalizationUtil.GetMent(920800001);
        _imgBonusBubble.gameObject.SetActive(false);
        _imgMaxCompose.gameObject.SetActive(false);
        _btnDone.gameObject.SetActive(false);

        _composeDeltaLevel = _target._Level - _prevItem._Level;
        // For example, a previous item at level 3 with ratio 0.4 gives 3.4, and a target at level
        // 5 with ratio 0.25 gives 5.25. Each value is clamped to its own MaxLevel.
        _targetValue = Mathf.Clamp(_target._Level + _target._CurrentLevelNeedExpRatio, 0, _target._ItemTableInfo.MaxLevel);
        _originalValue = Mathf.Clamp(_prevItem._Level + _prevItem._CurrentLevelNeedExpRatio, 0, _prevItem._ItemTableInfo.MaxLevel);
        _currentValue = Mathf.Clamp(_prevItem._Level + _prevItem._CurrentLevelNeedExpRatio, 0, _prevItem._ItemTableInfo.MaxLevel);

        // Both bars start at the target's fraction. The previous-level bar is hidden in
        // UpdateProgressbar once a whole level has been crossed.
        _barPrevCompose.Value = _target._CurrentLevelNeedExpRatio;
        _barCurCompose.Value = _target._CurrentLevelNeedExpRatio;

        _imgKnob.transform.position = CalculateProgressbarPosition(_imgKnob.transform.position.z);
        // The shown level starts at the previous item's whole level, 3 in the example above.
        _currentComposingLevel = (int)_currentValue;

        EquipmentItem[] equipments = new EquipmentItem[2] { _prevItem, _target };

        for (int i = 0; i < 2; ++i)
        {
            _txtComposeLevel[i].Text = string.Format("{0} {1}/{2}", LocalizationUtil.GetMent(920252202), equipments[i]._Level, equipments[i]._ItemTableInfo.MaxLevel);

            // Attack-type items show an offense range as min~max. All others show defense.
            if (_target._ItemTableInfo.StatusCode == Constants.BuffCode.NormalAtk)
            {
                _txtComposeValue[i].Text = LocalizationUtil.GetMent(920248207) + " " + equipments[i]._OffenseMin + "~" + equipments[i]._OffenseMax;
            }
            else
            {
                _txtComposeValue[i].Text = LocalizationUtil.GetMent(920248208) + " " + equipments[i]._Defense;
            }
        }

        // Duration is 0.75 seconds per level unit. The example 5.25 - 3.4 = 1.85 gives about 1.39
        // seconds, and no level change gives 0.
        float tweenTime = (_targetValue - _originalValue) * 0.75f;

        // After a 0.3 second delay, the tween eases _currentValue to the target. It redraws on
        // each update and calls CheckMaxCompose when finished.
        Tweener tweener = HOTween.To(this, tweenTime, new TweenParms()
            .Prop("_currentValue", _targetValue)
            .Delay(0.3f)
            .OnUpdate(UpdateProgressbar)
            .OnComplete(CheckMaxCompose)
            .Ease(EaseType.EaseInSine));

        // Registered in the inherited tween list with the panel's other tweens.
        _hotweenList.Add(tweener);
    }

    void UpdateProgressbar()
    {
        // The previous bar stays visible while the whole level is unchanged. From 3.4, a current
        // value of 3.9 gives 3 - 3 = 0 and stays shown; 4.1 gives 1 and hides it.
        _barPrevCompose.gameObject.SetActive(Mathf.FloorToInt(_currentValue) - Mathf.FloorToInt(_originalValue) < 1);
        // The bar shows only the fractional part, so it wraps to empty at each new level.
        _barCurCompose.Value = _currentValue - Mathf.Floor(_currentValue);

        _imgKnob.transform.position = CalculateProgressbarPosition(_imgKnob.transform.position.z);

        UpdateComposeLevel();
    }

    void UpdateComposeLevel()
    {
        // Acts only when the integer part changes. Each crossing updates the slot level, replays
        // the combine effect and restarts the compose sound.
        if (_currentComposingLevel == (int)_currentValue) return;

        _currentComposingLevel = (int)_currentValue;
        _uiItem.SetComposeLevel(_currentComposingLevel);

        DisplayCombineEffect(true);

        ClearComposeSound();
        StartComposeSound();
    }

    public Vector3 CalculateProgressbarPosition(float positionZ)
    {
        // Treats the bar's world position as its centre, spanning half its scaled width to each
        // side. With width 200 and x scale 0.01 the half span is 1, so a value of 0.25 puts the
        // knob at x - 0.5.
        float knobScale = _barCurCompose.width * 0.5f * _barCurCompose.transform.lossyScale.x;
        Vector3 targetPosition = _barCurCompose.transform.position;
        targetPosition.x = Mathf.Lerp(targetPosition.x - knobScale, targetPosition.x + knobScale, _barCurCompose.Value);
        targetPosition.z = positionZ;

        return targetPosition;
    }

    //진화
    private void SetEvolutionText()
    {
        // Without both items the error is logged and the Done label and result text are left
        // unset.
        if (_prevItem == null || _target == null)
        {
            UnityEngine.Debug.LogError("result item null");
            return;
        }

        StringBuilder sb = new StringBuilder();

        _txtDone.Text = LocalizationUtil.GetMent(920246205);	//닫기

        sb.Append(LocalizationUtil.GetMent(920246201));	//진화 단계
        sb.Append(" ");
        sb.Append(_target._ItemTableInfo.CurrentEvolutionGrade);
        sb.Append("/");
        sb.Append(_target._ItemTableInfo.MaxEvolutionGrade);
        sb.Append("\n");
        // Picks one of two localized messages depending on whether the target's stat is normal
        // attack.
        sb.Append(LocalizationUtil.GetMent(_target._ItemTableInfo.StatusCode == Constants.BuffCode.NormalAtk ? 920246202 : 920246203));    //물리 공격력 증가! , 물리 방어력 증가!

        _txtResult.Text = sb.ToString();
        _txtResult.SetColor(new Color(0.054f, 0.8f, 0.0f, 1.0f));

        sb.Length = 0;
    }

    //강화 성공
    private void SetReinforceSuccessText()
    {
        _txtDone.Text = LocalizationUtil.GetMent(920800001);

        string text = LocalizationUtil.GetMent(920244201);
        // Builds the message from the localized template with _reinforceValue as its single
        // replacement.
        Constants.StringReplace replace = new Constants.StringReplace(text, new string[] { _reinforceValue.ToString() });

        _txtResult.Text = replace._NewText;
        _txtResult.SetColor(new Color(0.47f, 0.8f, 0.0f, 1.0f));
    }

    //강화 실패
    private void SetReinforceFailText()
    {
        _txtDone.Text = LocalizationUtil.GetMent(920800001);

        string text;
        // Messages are checked in priority order: protection first, then enchant level 16, then a
        // negative value, then the generic failure. A protected attempt always gets the protection
        // message.
        if (_isProtect)
        {
            text = LocalizationUtil.GetMent(920244305);
        }
        else if (_target != null && _target._EnchantLevel == 16)
        {
            text = LocalizationUtil.GetMent(920244311);
        }
        else if (_reinforceValue < 0)
        {
            text = LocalizationUtil.GetMent(920244203);
        }
        else
        {
            text = LocalizationUtil.GetMent(920244202);
        }
        
        // Strips surrounding whitespace from the localized text before display.
        _txtResult.Text = text.Trim();
        _txtResult.SetColor(new Color(1.0f, 0.2f, 0.2f, 1.0f));
    }

    //원석 가공
    private void SetAlchemyText()
    {
        _txtOk.Text = LocalizationUtil.GetMent(920800001);
        // The Cancel label belongs to the button that reopens the character state screen.
        _txtCancel.Text = LocalizationUtil.GetMent(920209202);

        if (_target != null)
        {
            _txtName.Text = _target._ItemTableInfo.ItemName;
            _txtName.SetColor(_target._ItemTableInfo.GradeColor(true));
        }
    }
    
    //제작
    private void SetCraftText()
    {
        _txtOk.Text = LocalizationUtil.GetMent(920800001);
        _txtCancel.Text = LocalizationUtil.GetMent(920209202);

        if (_target != null)
        {
            _txtName.Text = _target._ItemTableInfo.ItemName;
            _txtName.SetColor(_target._ItemTableInfo.GradeColor(true));
        }
    }

    //문장 제작 완료
    private void SetPieceProducedText()
    {
        // Produced pieces use only the Done button, so the Ok and Cancel labels are left
        // untouched.
        _txtDone.Text = LocalizationUtil.GetMent(920800001);

        if (_target != null)
        {
            _txtName.Text = _target._ItemTableInfo.ItemName;
            _txtName.SetColor(_target._ItemTableInfo.GradeColor(true));
        }
    }
    
    //각성
    private void SetAwakenText()
    {
        // Awaken relabels Ok and Cancel. The handlers still close the panel, and Cancel reopens
        // the character state screen.
        _txtOk.Text = LocalizationUtil.GetMent(920283010);	//각성하기
        _txtCancel.Text = LocalizationUtil.GetMent(920283009);	//다시고르기

        if (_target != null)
        {
            _txtName.Text = _target._ItemTableInfo.ItemName;
            _txtName.SetColor(_target._ItemTableInfo.GradeColor(true));
        }
    }
    #endregion

    protected void CheckMaxCompose()
    {
        // Always reveals Done. The rest depends on whether the target reached MaxLevel.
        _btnDone.gameObject.SetActive(true);
        if (_target._Level == _target._ItemTableInfo.MaxLevel)
        {
            _imgMaxCompose.gameObject.SetActive(true);
            _txtCurComposeValue.gameObject.SetActive(true);
            _txtCurComposeValue.Text = LocalizationUtil.GetMent(920201002);
            _imgKnob.gameObject.SetActive(false);
        }
        else
        {
            _imgMaxCompose.gameObject.SetActive(false);
            _txtCurComposeValue.gameObject.SetActive(true);
            // Shows the target's progress within its level. For example, 5.25 gives "25.0%".
            _txtCurComposeValue.Text = ((_targetValue - Mathf.Floor(_targetValue)) * 100.0f).ToString("0.0") + "%";
        }
    }

    #region Close
    private void CloseEvolve()
    {
        // If the evolve screen is not open, nothing is done.
        UIEquipEvolve cs = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIEquipEvolve.GetDefaultName()) as UIEquipEvolve;
        if (cs == null) return;

        if (_target == null)
        {
            cs.Close();
            return;
        }

        // The screen closes when the item has no further evolve code. Otherwise it returns to the
        // target-set step for another evolution.
        if (_target == null || _target._ItemTableInfo.GetEvolveItemCode <= 0)
        {
            cs.Close();
            return;
        }

        cs.SetStep(UIEquipEvolve.EvolveStep.TargetSet);
    }

    /// <summary>
    /// These types need no extra work before Close, but the click handlers still call these hooks.
    /// </summary>
    private void CloseCompose()
    {
    }

    private void CloseAlchemy()
    {
    }

    private void CloseCraft()
    {
    }

    private void CloseAwaken()
    {
    }
    #endregion

    #region Effect
    /// <summary>
    /// Each flag independently shows or hides its own effect. Hidden effects that were never
    /// created stay uncreated.
    /// </summary>
    public void DisplayEffect(bool defaultEffect, bool combineEffect, bool upEffect, bool downEffect)
    {
        DisplayDefaultEffect(defaultEffect);
        DisplayCombineEffect(combineEffect);
        DisplayUpEffect(upEffect);
        DisplayDownEffect(downEffect);
    }

    public void DisplayDefaultEffect(bool isShow)
    {
        if (isShow)
        {
            if (_effect == null)
            {
                CreateDefaultEffect();
            }

            // Every effect is reset to the same rotation each time it is shown, then activated and
            // played.
            _effect.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
            _effect.gameObject.SetActive(true);
            _effect.Play();
        }
        else
        {
            if (_effect != null)
            {
                _effect.gameObject.SetActive(false);
            }
        }
    }

    public void CreateDefaultEffect()
    {
        if (_effect == null)
        {
            // Created under _btnBg at a fixed local offset. The default and up effects use z -10,
            // combine uses -80 and down uses -130.
            _effect = UIContainerRoot.CreateChild<UIParticleController>(_btnBg.transform, 567712, "UIEquipUpgradeResultEffect", new Vector3(0f, 50f, -10f));
        }

        if (_effect != null)
        {
            // Registers the controller with its resource key in the inherited unload map.
            _UnloadPathKeyParticle.Add(_effect, 567712);
        }
    }

    public void DisplayCombineEffect(bool isShow)
    {
        if (isShow)
        {
            if (_combine == null)
            {
                CreateCombineEffect();
            }

            _combine.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
            _combine.gameObject.SetActive(true);
            // Stopping before Play makes each level crossing restart the combine effect from its
            // beginning, even if it is still running.
            _combine.Stop();
            _combine.Play();
        }
        else
        {
            if (_combine != null)
            {
                _combine.gameObject.SetActive(false);
            }
        }
    }

    public void CreateCombineEffect()
    {
        if (_combine == null)
        {
            _combine = UIContainerRoot.CreateChild<UIParticleController>(_btnBg.transform, 567713, "UIEquipUpgradeResultEffectCombine", new Vector3(0f, 50f, -80f));
        }

        if (_combine != null)
        {
            _UnloadPathKeyParticle.Add(_combine, 567713);
        }
    }

    public void DisplayUpEffect(bool isShow)
    {
        if (isShow)
        {
            if (_up == null)
            {
                CreateUpEffect();
            }

            _up.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
            _up.gameObject.SetActive(true);
            _up.Play();
        }
        else
        {
            if (_up != null)
            {
                _up.gameObject.SetActive(false);
            }
        }
    }

    public void CreateUpEffect()
    {
        if (_up == null)
        {
            _up = UIContainerRoot.CreateChild<UIParticleController>(_btnBg.transform, 567715, "UIEquipUpgradeResultEffectUp", new Vector3(0f, 50f, -10f));
        }

        if (_up != null)
        {
            _UnloadPathKeyParticle.Add(_up, 567715);
        }
    }

    public void DisplayDownEffect(bool isShow)
    {
        if (isShow)
        {
            if (_down == null)
            {
                CreateDownEffect();
            }

            _down.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
            _down.gameObject.SetActive(true);
            _down.Play();
        }
        else
        {
            if (_down != null)
            {
                _down.gameObject.SetActive(false);
            }
        }
    }

    public void CreateDownEffect()
    {
        if (_down == null)
        {
            _down = UIContainerRoot.CreateChild<UIParticleController>(_btnBg.transform, 567714, "UIEquipUpgradeResultEffectDown", new Vector3(0f, 50f, -130f));
        }

        if (_down != null)
        {
            _UnloadPathKeyParticle.Add(_down, 567714);
        }
    }
    #endregion

    #region CreateChild
    public void CreateImgEvolve()
    {
        if (_imgEvolveBg == null)
        {
            // Builds the evolve background under the item slot and sizes it to 108 by 15.
            _imgEvolveBg = UIContainerRoot.CreateChild<PackedSprite>(_imgItemSlotBg.transform, 351007, "UIBtnBagImgEvolveBg", new Vector3(0, -45, -60));
            _imgEvolveBg.SetSize(108, 15);

            StringBuilder name = new StringBuilder();
            _imgEvolveGrade = new PackedSprite[_evolveCount];
            for (int i = 0; i < _evolveCount; ++i)
            {
                name.Append("_imgEvolveGrade");
                name.Append(i + 1);
                _imgEvolveGrade[i] = UIContainerRoot.FindChildComponent<PackedSprite>(_imgEvolveBg.transform, name.ToString());
                // The builder is cleared after each lookup, so each iteration builds a single name
                // such as "_imgEvolveGrade2".
                name.Length = 0;
                _imgEvolveGrade[i].SetSize(25, 24);
            }

            _barCompose = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgEvolveBg.transform, "_barCompose");
            // The progress bar is a child of the created background and is sized to 80 by 6.
            _barCompose.SetSize(80, 6);
        }
    }
    public void CreateImgGrade()
    {
        if (_imgGrade == null)
        {
            // Created at most once under the item slot and sized to 116 by 116.
            _imgGrade = UIContainerRoot.CreateChild<PackedSprite>(_imgItemSlotBg.transform, 351008, "UIBtnBagImgGrade", new Vector3(0, 0, -10));
            _imgGrade.SetSize(116, 116);
        }
    }
    #endregion

    private void OnClickUI(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        if (_resultType != ResultType.Compose) return;
        if (_target == null || _prevItem == null) return;

        int deltaLevel = _target._Level - _prevItem._Level;
        // Skipping is allowed only when at least two levels were gained. Going from level 3 to
        // level 4 gives a delta of 1, so the animation plays out.
        if (deltaLevel < 2) return;

        // Jumps straight to the end value, stops the tweens, then redraws the bar and slot level.
        // CheckMaxCompose is called here directly so the Done button appears without waiting on
        // the tween.
        _currentValue = _targetValue;
        KillHotwen();
        UpdateProgressbar();
        UpdateComposeLevel();
        CheckMaxCompose();
    }
}
