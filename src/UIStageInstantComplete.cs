/*
 * Shows the result popup for an instantly completed stage: obtained items in a scroll list, gold
 * and exp gained, and an animated exp gauge that can roll over into level-ups. Create builds the
 * container and calls Setup, which fills the texts, picks normal or paragon colours, adds one item
 * slot per item and opens the popup. Each frame, Update advances a timer over ExpAnimTime seconds
 * and UpdateProgress moves the gauge from the starting percent toward the starting plus added
 * percent, bumping the shown level whenever the gauge wraps. OK closes the popup, and once more
 * uses an instant-stage ticket for the same stage and then closes.
 */
using OBTARIX;
using Holoville.HOTween;
using System.Collections.Generic;
using UnityEngine;

public class UIStageInstantComplete : UIContainerBase
{
    /// <summary>
    /// Duration in seconds of the exp gauge animation; progress is elapsed time divided by this
    /// value.
    /// </summary>
    private const float ExpAnimTime = 1f;

    private static readonly Color _normalExpColor = new Color(1.0f, 0.8f, 0.0f);
    private static readonly Color _paragonExpColor = new Color(219.0f / 255.0f, 52.0f / 255.0f, 1.0f);
    
    private static readonly Color _normalMentExpTextColor = new Color(1.0f, 251.0f / 255.0f, 146.0f / 255.0f);
    private static readonly Color _paragonMentExpTextColor = new Color(222.0f / 255.0f, 98.0f / 255.0f, 244.0f / 255.0f);

    private static readonly Color _normalGetExpTextColor = new Color(1.0f, 248.0f / 255.0f, 70.0f / 255.0f);
    private static readonly Color _paragonGetExpTextColor = new Color(222.0f / 255.0f, 98.0f / 255.0f, 244.0f / 255.0f);

    private Audio _scoreSound;

    private BTButton _imgPopup;
    private UIText _txtTitle;

    private BTButton _imgGetItemFrame;
    private UIText _txtGetItem;
    private BTButton _imgGetItemBg;
    private UIScrollList _scrList;

    private BTButton _imgResultFrame;
    private UIText _txtResult;
    private BTButton _imgResultBg;

    private UIText _txtMentGold;
    private UIText _txtMentExp;
    private UIText _txtGetGold;
    private UIText _txtGetExp;

    private PackedSprite _imgGold;
    private PackedSprite _imgExp;
    private PackedSprite _imgExpBg;

    private UIProgressBar _progressExp;

    private PackedSprite _imgLevelUp;

    private UIText _txtExp;
    private UIText _txtLevel;

    private UIButton _btnOK;
    private UIButton _btnOnceMore;

    /// <summary>
    /// Only checked for zero in Update, where it skips the gauge animation entirely.
    /// </summary>
    private int _exp;

    private int _beforeLevel;
    /// <summary>
    /// Accumulated scaled frame time since the animation began; once it reaches ExpAnimTime the
    /// animation finishes.
    /// </summary>
    private float _currentAnimTime;
    private int _startExpPercent;
    /// <summary>
    /// Cumulative percent reached so far, counting past 100 for each level gained; starts at 0, so
    /// the first UpdateProgress call always takes the update branch when the target is positive.
    /// </summary>
    private int _currentExpPercent;

    private int _beforeExpPercent;
    private int _addExpPercent;

    private int _currentLevel;

    private int _stageCode;
    /// <summary>
    /// Set once the animation has finished or was skipped, after which Update does nothing.
    /// </summary>
    private bool _end;

    public static string GetDefaultName()
    {
        return "UIStageInstantComplete";
    }

    /// <summary>
    /// Turns off the base class's own back handling; OnInputBack below still routes back to OK.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    public override void OnInputBack()
    {
        OnClickOK();
    }

    /// <summary>
    /// Destroys the container by name after the base close work, so a later Create builds a fresh
    /// one.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public static UIStageInstantComplete Create(LevelType levelType,
                                                List<ItemBase> items, List<bool> isLocks,
                                                int gold, int exp,
                                                int beforeLevel, int beforeExpPercnet, int addExpPercent,
                                                int stageCode)
    {
        // Setup opens the popup itself, so callers get an already visible container.
        UIStageInstantComplete ui = UIContainerBase.Create<UIStageInstantComplete>(UIStageInstantComplete.GetDefaultName(), 4670, false, null);
        ui.Setup(levelType, items, isLocks, gold, exp, beforeLevel, beforeExpPercnet, addExpPercent, stageCode);

        return ui;
    }

    protected override void SetChild()
    {
        base.SetChild();
            
        _imgPopup       = UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_imgPopup");
        _txtTitle       = UIContainerRoot.FindChildComponent<UIText>(_imgPopup.transform, "_txtTitle");

        _imgGetItemFrame  = UIContainerRoot.FindChildComponent<BTButton>(_imgPopup.transform, "_imgGetItemFrame");
        _txtGetItem     = UIContainerRoot.FindChildComponent<UIText>(_imgGetItemFrame.transform, "_txtGetItem");
        _imgGetItemBg     = UIContainerRoot.FindChildComponent<BTButton>(_imgGetItemFrame.transform, "_imgGetItemBg");
        _scrList = UIContainerRoot.FindChildComponent<UIScrollList>(_imgGetItemBg.transform, "_scrList");
        
        _imgResultFrame   = UIContainerRoot.FindChildComponent<BTButton>(_imgPopup.transform, "_imgResultFrame");
        _txtResult      = UIContainerRoot.FindChildComponent<UIText>(_imgResultFrame.transform, "_txtResult");
        _imgResultBg      = UIContainerRoot.FindChildComponent<BTButton>(_imgResultFrame.transform, "_imgResultBg");

        _txtMentGold    = UIContainerRoot.FindChildComponent<UIText>(_imgResultBg.transform, "_txtMentGold");
        _txtMentExp     = UIContainerRoot.FindChildComponent<UIText>(_imgResultBg.transform, "_txtMentExp");

        _txtGetGold     = UIContainerRoot.FindChildComponent<UIText>(_imgResultBg.transform, "_txtGetGold");
        _txtGetExp      = UIContainerRoot.FindChildComponent<UIText>(_imgResultBg.transform, "_txtGetExp");

        _imgGold        = UIContainerRoot.FindChildComponent<PackedSprite>(_imgResultBg.transform, "_imgGold");
        _imgExp         = UIContainerRoot.FindChildComponent<PackedSprite>(_imgResultBg.transform, "_imgExp");

        _imgExpBg       = UIContainerRoot.FindChildComponent<PackedSprite>(_imgResultBg.transform, "_imgExpBg");

        _progressExp    = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgExpBg.transform, "_progressExp");

        _imgLevelUp     = UIContainerRoot.FindChildComponent<PackedSprite>(_imgExpBg.transform, "_imgLevelUp");

        _txtExp         = UIContainerRoot.FindChildComponent<UIText>(_imgExpBg.transform, "_txtExp");
        _txtLevel       = UIContainerRoot.FindChildComponent<UIText>(_imgResultBg.transform, "_txtLevel");

        // Both buttons are bound to tap handlers here, so they only work after SetChild has run.
        _btnOK          = UIContainerRoot.AddInputDelegate<UIButton>(_imgPopup.transform, "_btnOK", OnClickOK);
        _btnOnceMore    = UIContainerRoot.AddInputDelegate<UIButton>(_imgPopup.transform, "_btnOnceMore", OnClickOnceMore);
    }

    public void Setup(LevelType levelType, List<ItemBase> items, List<bool> isLocks, int gold, int exp, int beforeLevel, int beforeExpPercent, int addExpPercent, int stageCode)
    {
        _exp            = exp;
        _beforeLevel   = beforeLevel;
        _beforeExpPercent = beforeExpPercent;
        _addExpPercent  = addExpPercent;
        _stageCode       = stageCode;

        _txtGetExp.Text = exp.ToString();
        _txtGetGold.Text = gold.ToString();

        // Shows the starting level; UpdateProgress increments from this value on each gauge wrap.
        SetLevel(_beforeLevel);

        // Any level type other than Normal takes the paragon sprite frame and colours.
        if (levelType == LevelType.Normal)
        {
            _imgExp.PlayAnim(0);
            _progressExp.SetColor(_normalExpColor);
            _txtMentExp.SetColor(_normalMentExpTextColor);
            _txtGetExp.SetColor(_normalGetExpTextColor);
        }
        else
        {
            _imgExp.PlayAnim(1);
            _progressExp.SetColor(_paragonExpColor);
            _txtMentExp.SetColor(_paragonMentExpTextColor);
            _txtGetExp.SetColor(_paragonGetExpTextColor);
        }

        {
            // Item List 출력
            if (items != null)
            {
                // Items and lock flags are paired by index, so a size mismatch shows no items at
                // all and only logs an error.
                if (items.Count != isLocks.Count)
                {
                    Debug.LogError("items.Count != isLocks.Count");
                }
                else
                {
                    for (int i = 0; i < items.Count; ++i)
                    {
                        // A new slot root is created in the scroll list for each item, and the
                        // item goes into that root's empty slot.
                        UIStageInstantCompleteItemSlotRoot root = UIStageInstantCompleteItemSlotRoot.Create(_scrList);
                        UIStageInstantCompleteItemSlotBase slot = root.GetEmptySlot();

                        slot.InsertSlot(items[i], isLocks[i]);
                    }
                }
            }
        }

        Open();
    }

    void Update()
    {
        if (_end)
            return;

        // With no exp gained, the gauge is left as it is and any score sound is stopped.
        if (_exp == 0)
        {
            _end = true;

            StopScoreSound();
            return;
        }

        // The last step runs with time at or past ExpAnimTime, so the clamped ratio of 1 lands the
        // gauge exactly on the target percent.
        if (ExpAnimTime <= _currentAnimTime)
        {
            _end = true;

            StopScoreSound();
            UpdateProgress();
            return;
        }

        // The looping score sound starts once and keeps playing until the animation ends.
        if (CheckScoreSound() == false)
            PlayScoreSound();

        _currentAnimTime += Time.deltaTime;

        UpdateProgress();
    }

    void UpdateProgress()
    {
        // Stops touching the gauge once the target percent is reached, even while the timer keeps
        // running.
        if (_currentExpPercent < _beforeExpPercent + _addExpPercent)
        {
            float value = _currentAnimTime / ExpAnimTime;

            if (value > 1.0f)
                value = 1.0f;

            // Example: before 80, add 50, halfway through gives 80 + 25 = 105, and 105 % 100 = 5
            // sets the gauge to 0.05, below the previous 0.8, so the level goes up once.
            _currentExpPercent = _beforeExpPercent + (int)(_addExpPercent * value);

            float exp = _currentExpPercent % 100;
            float beforeValue = _progressExp.Value;

            _progressExp.Value = exp * 0.01f;

            float afterValue = _progressExp.Value;

            // expUI 설정
            _txtExp.Text = (int)exp + "%";

            // 게이지가 줄어들었으면 레벨업 했다는 것이다.
            if (afterValue < beforeValue)
            {
                // Each detected drop raises the shown level by exactly one and replays the
                // level-up badge.
                SetLevel(_currentLevel + 1);
                PlayLevelUpAnim();
            }
        }
    }

    void SetLevel(int level)
    {
        _currentLevel = level;
        _txtLevel.Text = "Lv." + level;
    }

    void PlayLevelUpAnim()
    {
        _imgLevelUp.gameObject.SetActive(true);
        // Starts the badge flattened vertically so the tween can grow it to full height over 0.2
        // seconds.
        _imgLevelUp.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);

        var tween = HOTween.To(_imgLevelUp.transform, 0.2f, new TweenParms()
            .Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)));

        // Registering the tween in the base class list keeps it with this container's other
        // tweens.
        _hotweenList.Add(tween);
    }

    private void OnClickOK()
    {
        PlayClickAction(_btnOK.transform);
        PlayUISound(UIConstants.UISound.button_basic);
        Close();
    }

    /// <summary>
    /// Only a tap acts; other pointer events on the OK button are ignored.
    /// </summary>
    protected void OnClickOK(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            OnClickOK();
        }
    }

    protected void OnClickOnceMore(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Uses the hero's instant-stage ticket for the same stage code this popup was set up
            // with, passing this transform, before the popup closes.
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket.Use(_stageCode, transform);
            PlayUISound(UIConstants.UISound.button_basic);
        
            Close();
        }
    }
    
    /// <summary>
    /// Stops any running score sound first, so only one looping instance is held at a time.
    /// </summary>
    public void PlayScoreSound()
    {
        StopScoreSound();
        _scoreSound = PlayUISound(UIConstants.UISound.effect_score, 1.0f, true);
    }

    /// <summary>
    /// Clears the reference after stopping, which is what CheckScoreSound tests.
    /// </summary>
    public void StopScoreSound()
    {
        if (_scoreSound != null)
        {
            SingletonGameObjectBase<SoundManager>.Instance.Stop(_scoreSound);
            _scoreSound = null;
        }
    }

    private bool CheckScoreSound()
    {
        if (_scoreSound == null)
            return false;

        return true;
    }
}
