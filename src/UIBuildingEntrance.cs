using System;

/// <summary>
/// The menu of a village building the hero has entered: up to four action buttons, each labelled
/// from the building's row (action1_name_code ...), and the exit button, each running the
/// building's action. Buttons are enabled one by one (a mode that is
/// closed ...); the dungeon shows its raid state on the second button.
/// </summary>
public class UIBuildingEntrance : UIContainerBase
{
    public const int ButtonCount = 4;

    protected UIButton[] _btnActions = new UIButton[ButtonCount];
    protected SpriteText[] _txtActions = new SpriteText[ButtonCount];
    protected UIButton _btnExit;
    protected PackedSprite _imgRaidState;

    private Action[] _actions = new Action[ButtonCount];
    private Action _exitAction;

    public int _buildingCode;

    /// <summary>
    /// 0 none, 1 a raid is about to start, 2 a raid is running.
    /// </summary>
    public int _raidState;

    public static string GetDefaultName()
    {
        return "UIBuildingEntrance";
    }

    public static UIBuildingEntrance Create()
    {
        return Create<UIBuildingEntrance>(GetDefaultName(), 351061, false);
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        OnClickExit();
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected override void SetChild()
    {
        for (int i = 0; i < ButtonCount; ++i)
        {
            int index = i;
            _btnActions[i] = FindChildComponent<UIButton>(transform, "_btnAction" + (i + 1));
            _txtActions[i] = FindChildComponent<SpriteText>(_btnActions[i].transform, "_txtAction");
            _btnActions[i].AddInputDelegate((ref POINTER_INFO ptr) =>
            {
                if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
                {
                    PlayClickAction(ptr.targetObj.transform, null);
                    PlayUISound(UIConstants.UISound.button_basic);
                    OnClickAction(index);
                }
            });
        }
        _imgRaidState = FindChildComponent<PackedSprite>(_btnActions[1].transform, "_imgRaidState");
        _btnExit = AddInputDelegate<UIButton>(transform, "_btnExit", OnClickExitButton);
    }

    public void Setup(int buildingCode, Action action1, Action action2, Action action3, Action action4, Action exitAction)
    {
        _buildingCode = buildingCode;
        _actions[0] = action1;
        _actions[1] = action2;
        _actions[2] = action3;
        _actions[3] = action4;
        _exitAction = exitAction;
        // The building the hero entered is the village's interaction object by now.
        ObjectBase building = SingletonGameObjectBase<VillageManager>.Instance._InterectionObject;
        for (int i = 0; i < ButtonCount; ++i)
        {
            int nameCode = building == null ? 0 : GameUtil.ReadInt(building._ObjectCode, "action" + (i + 1) + "_name_code");
            _txtActions[i].Text = LocalizationUtil.GetMent(nameCode);
            // Up to four: a button whose action the row does not name (the pet shop's, the
            // church's last three) is not shown.
            _btnActions[i].gameObject.SetActive(nameCode > 0);
        }

        SetRaidState(0);
        Open();
        // The hero stands in the building now: the village turns to the building (the entrance
        // mode), and its exit turns it back to the active mode.
        SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.BuildingEntrance);
    }

    public void SetButtonControllEnable(int index, bool isEnable)
    {
        if (index < 0 || index >= ButtonCount)
        {
            return;
        }
        _btnActions[index].controlIsEnabled = isEnable;
    }

    public void SetRaidState(int raidState)
    {
        _raidState = raidState;
        _imgRaidState.gameObject.SetActive(raidState > 0);
        if (raidState > 0)
        {
            _imgRaidState.PlayAnim(raidState - 1);
        }
    }

    private void OnClickAction(int index)
    {
        if (_actions[index] != null)
        {
            _actions[index]();
        }
    }

    private void OnClickExitButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_basic);
            OnClickExit();
        }
    }

    private void OnClickExit()
    {
        if (_exitAction != null)
        {
            _exitAction();
        }
    }
}
