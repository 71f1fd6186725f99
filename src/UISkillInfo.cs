using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skill list of the skill window: one row per skill of the hero's class (its learned form,
/// else its first form), the skill bar's slots, and the detail popup of one skill with its learn,
/// practice and evolve buttons. In change mode a learned skill is being put on the skill bar: the
/// bar's slots light up and the pick is handed to the callback as (done, slot number).
/// </summary>
public class UISkillInfo : UIContainerBase
{
    public const int SkillSlotCount = 4;

    /// <summary>
    /// Whether a skill is being put on the bar.
    /// </summary>
    public bool _isChangeMode;

    private Action<bool, int> _changeCallback;

    /// <summary>
    /// Lit state of each bar slot while in change mode.
    /// </summary>
    public bool[] _skillSlotStates = new bool[SkillSlotCount];

    /// <summary>
    /// Skill whose detail popup is showing; 0 while none is.
    /// </summary>
    public int _popupSkillCode;

    protected UIScrollList _scrList;
    protected UIButton[] _btnSkillSlots = new UIButton[SkillSlotCount];
    protected GameObject _skillInfoPopup;
    protected SpriteText _txtPopupName;
    protected SpriteText _txtPopupDesc;
    protected UIButton _btnLearn;
    protected UIButton _btnLevelUp;
    protected UIButton _btnEvolve;

    public static string GetDefaultName()
    {
        return "UISkillInfo";
    }

    public static UISkillInfo Create()
    {
        UISkillInfo ui = Create<UISkillInfo>(GetDefaultName(), 351178, false);
        ui.Setup();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _scrList = FindChildComponent<UIScrollList>(transform, "_scrList");
        for (int i = 0; i < SkillSlotCount; ++i)
        {
            _btnSkillSlots[i] = AddInputDelegate<UIButton>(transform, "_btnSkillSlot" + (i + 1), OnClickSkillSlot);
        }
        _skillInfoPopup = transform.Find("_skillInfoPopup").gameObject;
        _txtPopupName = FindChildComponent<SpriteText>(_skillInfoPopup.transform, "_txtSkillName");
        _txtPopupDesc = FindChildComponent<SpriteText>(_skillInfoPopup.transform, "_txtSkillDesc");
        _btnLearn = AddInputDelegate<UIButton>(_skillInfoPopup.transform, "_btnLearn", OnClickPopupButton);
        _btnLevelUp = AddInputDelegate<UIButton>(_skillInfoPopup.transform, "_btnLevelUp", OnClickPopupButton);
        _btnEvolve = AddInputDelegate<UIButton>(_skillInfoPopup.transform, "_btnEvolve", OnClickPopupButton);
        AddInputDelegate<UIButton>(_skillInfoPopup.transform, "_btnClose", OnClickPopupButton);
    }

    public void Setup()
    {
        Open();
        _skillInfoPopup.SetActive(false);
        FillList();
    }

    private static CharacterSkillController HeroSkills
    {
        get { return SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController; }
    }

    /// <summary>
    /// One row per class skill (skill type 2; type 1 is the plain attack), then the bar's slots.
    /// </summary>
    private void FillList()
    {
        int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
        List<int> classSkills = GameUtil.GetClassBasicSkills(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode);
        int idx = 0;
        for (int i = 0; i < classSkills.Count; ++i)
        {
            if (GameUtil.ReadInt(classSkills[i], "skill_type") != 2)
            {
                continue;
            }
            CharacterSkill learned = HeroSkills.FindOrizinSkill(classSkills[i]);
            UISkillInfoSlotRoot root = UISkillInfoSlotRoot.Create(_scrList);
            root.GetEmptySlot().InsertItem(learned != null ? learned._Code : classSkills[i], learned != null ? learned._Sequence : 0, idx++, learned != null, this);
        }
        for (int i = 0; i < SkillSlotCount; ++i)
        {
            CharacterSkill equiped = HeroSkills.GetEquipSkill(i + 1);
            FindChildComponent<SpriteText>(_btnSkillSlots[i].transform, "_txtSkillName").Text = equiped != null ? LocalizationUtil.FindName(equiped._Code) : string.Empty;
        }
    }

    public override void Refresh()
    {
        _scrList.ClearList(true);
        FillList();
        if (_popupSkillCode != 0)
        {
            ShowSkillInfoPopup(_popupSkillCode);
        }
    }

    public void ChangeMode(bool isChangeMode, Action<bool, int> callback)
    {
        // Leaving change mode tells the waiting pick that it was not done.
        if (_isChangeMode && !isChangeMode && _changeCallback != null)
        {
            Action<bool, int> waiting = _changeCallback;
            _changeCallback = null;
            _isChangeMode = false;
            waiting(false, -1);
        }
        _isChangeMode = isChangeMode;
        _changeCallback = isChangeMode ? callback : null;
        for (int i = 0; i < _skillSlotStates.Length; ++i)
        {
            _skillSlotStates[i] = isChangeMode;
        }
    }

    public void ChangeSkillSlotState(int slotIndex, bool isOn)
    {
        if (slotIndex < 0 || slotIndex >= _skillSlotStates.Length)
        {
            return;
        }
        _skillSlotStates[slotIndex] = isOn;
    }

    /// <summary>
    /// In change mode a bar slot takes the skill being put on the bar (slot numbers from 1).
    /// </summary>
    private void OnClickSkillSlot(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || !_isChangeMode || _changeCallback == null)
        {
            return;
        }
        Action<bool, int> pick = _changeCallback;
        _changeCallback = null;
        pick(true, Array.IndexOf(_btnSkillSlots, ptr.targetObj as UIButton) + 1);
    }

    /// <summary>
    /// Shows the skill of skillCode's line as the hero has it: its name and level, its text, and
    /// the buttons its state allows, each with its gold.
    /// </summary>
    public void ShowSkillInfoPopup(int skillCode)
    {
        _popupSkillCode = skillCode;
        CharacterSkill learned = HeroSkills.FindOrizinSkill(skillCode);
        int code = learned != null ? learned._Code : skillCode;
        SkillDetailInfo detailInfo = new SkillDetailInfo();
        detailInfo.SetInfo(code);
        _skillInfoPopup.SetActive(true);
        _txtPopupName.Text = detailInfo.GetStringValue(SkillDetailInfo.InfoType.SkillName);
        _txtPopupDesc.Text = detailInfo.GetStringValue(SkillDetailInfo.InfoType.SkillDesc);
        int nextCode = GameUtil.ReadInt(code, "next_skill_code");
        SetPopupButton(_btnLearn, learned == null && SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value >= detailInfo.NeedCharLevel(), GameUtil.ReadInt(code, "price_gold"));
        SetPopupButton(_btnLevelUp, learned != null && learned._Level < GameUtil.ReadInt(code, "evolve_max"), GameUtil.ReadInt(code, "price_gold"));
        SetPopupButton(_btnEvolve, learned != null && nextCode > 0 && learned._Level >= GameUtil.ReadInt(code, "need_skill_level"), GameUtil.ReadInt(code, "evolve_price_gold"));
    }

    private void SetPopupButton(UIButton button, bool enable, int gold)
    {
        button.controlIsEnabled = enable;
        FindChildComponent<SpriteText>(button.transform, "_txtGold").Text = gold.ToString("N0");
    }

    private void OnClickPopupButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        CharacterSkill learned = HeroSkills.FindOrizinSkill(_popupSkillCode);
        int code = learned != null ? learned._Code : _popupSkillCode;
        switch (ptr.targetObj.name)
        {
            case "_btnLearn":
                HeroSkills.LearnSkill(0, code, GameUtil.ReadInt(code, "price_gold"), 0);
                break;
            case "_btnLevelUp":
                HeroSkills.LevelUpSkill(code, SkillPractice.Single, GameUtil.ReadInt(code, "price_gold"), 0);
                break;
            case "_btnEvolve":
                HeroSkills.EvolveSkill(code, GameUtil.ReadInt(code, "evolve_price_gold"), 0);
                break;
            default:
                _popupSkillCode = 0;
                _skillInfoPopup.SetActive(false);
                break;
        }
    }
}
