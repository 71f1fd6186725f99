using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Character select screen over the hero lineup (CharacterSelectNew): in SELECT mode a list of the
/// player's heroes with a start button, in CREATE mode the creatable classes with a create button
/// that asks for a name (UICharacterNameCheck).
/// </summary>
public class UICharacterSelect : UIContainerBase
{
    public enum SelectType
    {
        SELECT,
        CREATE,
    }

    /// <summary>
    /// The lineup turns through four places, so the list shows at most four slots.
    /// </summary>
    private const int _MaxSlotCount = 4;

    /// <summary>
    /// The slot row (its price_gem) of the account's nth character slot is this plus n.
    /// </summary>
    private const int _SlotCodeBase = 270000000;

    private UIScrollList _scrollSlot;
    private UIButton _btnStart;
    private UIButton _btnCreate;
    private UIButton _btnBack;

    private SelectType _selectType = SelectType.SELECT;
    private int _selectedIndex = -1;
    private List<UICharacterSlotRoot> _slotRoots = new List<UICharacterSlotRoot>();

    public static string GetDefaultName()
    {
        return "UICharacterSelect";
    }

    public static UICharacterSelect Create(SelectType selectType)
    {
        UICharacterSelect ui = UIContainerBase.Create<UICharacterSelect>(GetDefaultName(), 351066, false, null);
        ui.Setup(selectType);
        return ui;
    }

    public static void ChangeType(SelectType selectType)
    {
        UICharacterSelect ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICharacterSelect;
        if (ui != null)
        {
            ui.Setup(selectType);
        }
    }

    /// <summary>
    /// Marks the slot at index and turns the lineup to it.
    /// </summary>
    public static void SelectSlot(int index)
    {
        UICharacterSelect ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICharacterSelect;
        if (ui != null)
        {
            ui.Select(index);
        }
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected override void SetChild()
    {
        base.SetChild();
        _scrollSlot = FindChildComponent<UIScrollList>(transform, "_scrollSlot");
        _btnStart = AddInputDelegate<UIButton>(transform, "_btnStart", OnClickStart);
        _btnCreate = AddInputDelegate<UIButton>(transform, "_btnCreate", OnClickCreate);
        _btnBack = AddInputDelegate<UIButton>(transform, "_btnBack", OnClickBack);
    }

    public override void Refresh()
    {
        Setup(_selectType);
    }

    private void Setup(SelectType selectType)
    {
        _selectType = selectType;
        _selectedIndex = -1;

        _btnStart.gameObject.SetActive(_selectType == SelectType.SELECT);
        _btnCreate.gameObject.SetActive(_selectType == SelectType.CREATE);
        // Going back from creation makes sense only when there is a hero to go back to.
        _btnBack.gameObject.SetActive(_selectType == SelectType.CREATE && SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterCount() > 0);

        _scrollSlot.ClearList(true);
        _slotRoots.Clear();

        if (_selectType == SelectType.SELECT)
        {
            List<Constants.LobbyCharacterInfo> heroes = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterList();
            int heroCount = heroes == null ? 0 : Mathf.Min(heroes.Count, _MaxSlotCount);
            for (int i = 0; i < heroCount; i++)
            {
                AddSlot().SlotSetup(UICharacterSlotBase.SlotType.Select, i, heroes[i]);
            }
            // A free place gets an empty slot that leads to creation; each place not open yet
            // shows its slot row, to be bought.
            int openCount = Mathf.Max(heroCount, SingletonBase<LobbyCharacterManager>.Instance._OpenSlotCount);
            if (heroCount < Mathf.Min(openCount, _MaxSlotCount))
            {
                AddSlot().SlotSetup(UICharacterSlotBase.SlotType.Select, heroCount, 0);
            }
            for (int i = openCount; i < _MaxSlotCount; i++)
            {
                AddSlot().SlotSetup(UICharacterSlotBase.SlotType.Select, _slotRoots.Count, _SlotCodeBase + i + 1);
            }
        }
        else
        {
            List<int> classCodes = GetCreatableClassCodes();
            for (int i = 0; i < classCodes.Count && i < _MaxSlotCount; i++)
            {
                AddSlot().SlotSetup(UICharacterSlotBase.SlotType.Create, i, classCodes[i]);
            }
        }

        Open();
        Select(0);
    }

    private UICharacterSlotBase AddSlot()
    {
        UICharacterSlotRoot root = UICharacterSlotRoot.Create(_scrollSlot);
        _slotRoots.Add(root);
        UICharacterSlotBase slot = root.GetEmptySlot();
        slot.InsertItem();
        return slot;
    }

    /// <summary>
    /// Start equip sets that can be made, in table order: the same classes and order as the
    /// lineup's creatable heroes.
    /// </summary>
    private static List<int> GetCreatableClassCodes()
    {
        List<int> result = new List<int>();
        List<int> codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes((int)HeroesHamburger.TableEnum.TableNameType.StartEquipSet);
        if (codes == null)
        {
            return result;
        }

        for (int i = 0; i < codes.Count; i++)
        {
            if (System.Convert.ToBoolean(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codes[i], "make_able")))
            {
                result.Add(codes[i]);
            }
        }
        return result;
    }

    private void Select(int index)
    {
        if (index < 0 || index >= _slotRoots.Count)
        {
            return;
        }

        _selectedIndex = index;
        for (int i = 0; i < _slotRoots.Count; i++)
        {
            _slotRoots[i]._itemSlots[0].SetSelect(i == index);
        }
        SingletonGameObjectBase<CharacterSelector>.Instance.SelectCharacter(index);
    }

    private UICharacterSlotBase GetSelectedSlot()
    {
        if (_selectedIndex < 0 || _selectedIndex >= _slotRoots.Count)
        {
            return null;
        }
        return _slotRoots[_selectedIndex]._itemSlots[0];
    }

    private void OnClickStart(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            UICharacterSlotBase slot = GetSelectedSlot();
            // Only a slot holding a hero starts the game.
            if (slot != null && slot._charInfo._Sequence > 0)
            {
                SingletonGameObjectBase<CharacterSelector>.Instance.StartCharacter(slot._charInfo._Sequence);
            }
        }
    }

    private void OnClickCreate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            UICharacterSlotBase slot = GetSelectedSlot();
            if (slot != null && slot._slotCode > 0)
            {
                UICharacterNameCheck.Create(slot._slotCode);
            }
        }
    }

    private void OnClickBack(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_return);

            SingletonGameObjectBase<CharacterSelector>.Instance.SetCharacters(true);
        }
    }
}
