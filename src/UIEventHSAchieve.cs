/*
 * Shows the HS achievement event popup with four reward-tier buttons. Setup fills the fixed texts
 * and computes the hero's HS, writing it back to the hero when the stored Gs differs. It then
 * creates the buttons with that HS and asks EventManager for the event info. On a successful
 * answer, the static CallSetHSBtn finds the open container by name, and SetHSBtn sets each button
 * from the event's reward-state number, one decimal digit per tier; Refresh repeats that step.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using HOTween_v2;
using TagName = Constants.UITag;

public class UIEventHSAchieve : UIContainerBase
{
    protected BTButton _btnOutBg;
    protected SpriteText _txtTitle;
    protected SpriteText _txtDescription;
    protected UIButton _btnOk;
    protected SpriteText _txtOk;
    protected BTButton _btnInBg;
    protected SpriteText _txtTip;
    protected BTButton _btnRewardTxtBg;
    protected SpriteText _txtReward;
    protected PackedSprite _imgHsBg;
    protected SpriteText _txtHs;
    protected SpriteText _txtHsValue;

    /// <summary>
    /// Last event read by SetHSBtn; it stays null until the inform request has answered
    /// successfully.
    /// </summary>
    public HSAchieveEventInfo _curEvent = null;

    /// <summary>
    /// Filled once in Setup. Index i is tier i and reads digit i counted from the right of the
    /// reward state.
    /// </summary>
    protected List<UIBtnEventHSAchieve> _btnList = new List<UIBtnEventHSAchieve>();

    public static string GetDefaultName()
    {
        return "UIEventHSAchieve";
    }

    public static UIEventHSAchieve Create()
    {
        UIEventHSAchieve _container = Create<UIEventHSAchieve>(GetDefaultName(), 4017, false);
        _container.Setup();

        return _container;   
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }



    public override void OnInputBack()
    {
        OnClickOk();
    }
    
    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }
    
    protected override void SetChild()
    {
        base.SetChild();

        _btnOutBg = FindChildComponent<BTButton>(this.transform, "_btnOutBg");
        _txtTitle = FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtTitle");
        _txtDescription = FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtDescription");
        _btnOk = AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnOk", OnClickOk);
        _txtOk = FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
        _btnInBg = FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInBg");
        _txtTip = FindChildComponent<SpriteText>(_btnInBg.transform, "_txtTip");
        _btnRewardTxtBg = FindChildComponent<BTButton>(_btnInBg.transform, "_btnRewardTxtBg");
        _txtReward = FindChildComponent<SpriteText>(_btnRewardTxtBg.transform, "_txtReward");
        _imgHsBg = FindChildComponent<PackedSprite>(_btnInBg.transform, "_imgHsBg");
        _txtHs = FindChildComponent<SpriteText>(_imgHsBg.transform, "_txtHs");
        _txtHsValue = FindChildComponent<SpriteText>(_imgHsBg.transform, "_txtHsValue");
    }

    public void Setup()
    {
        _txtTitle.Text = LocalizationUtil.GetMent(920230001);
        _txtDescription.Text = LocalizationUtil.GetMent(920230002);        
        _txtReward.Text = LocalizationUtil.GetMent(920230003);
        _txtHs.Text = LocalizationUtil.GetMent(920230004);

        // HS is computed from the actor root each time. The stored Gs is updated only when it
        // differs, so the displayed value and the hero's Gs agree.
        int _hs = GameUtil.PlayerHS(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
        CharacterInfo _heroInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
        if (_heroInfo._Gs._Value != _hs)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetGs(_hs);
        }
        _txtHsValue.Text = _hs.ToString("N0");

        _txtTip.Text = LocalizationUtil.GetMent(920230006);
        _txtOk.Text = LocalizationUtil.GetMent(920230007);

        // Four buttons spaced 170 apart at y -45, at x = -255, -85, 85 and 255. Each receives the
        // tier index and the HS computed above.
        for(int i = 0; i < 4; i++)
        {
            _btnList.Add(UIBtnEventHSAchieve.Create(_btnInBg.transform, new UnityEngine.Vector3(-255 + i * 170, -45, 0), i , _hs));
        }

        SingletonGameObjectBase<EventManager>.Instance.RequestInformEventInfo(EventInfo.EventType.HSAchieve, (obj) => 
        {
            if (obj)
            {
                CallSetHSBtn();
            }
        });

        Open();
    }

    /// <summary>
    /// Because the lookup is by name, a server answer that arrives after the popup was destroyed
    /// has no effect.
    /// </summary>
    public static void CallSetHSBtn()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIEventHSAchieve _ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIEventHSAchieve;

            if (_ui != null)
            {
                _ui.SetHSBtn();
            }

        }
    }

    public void SetHSBtn()
    {

        HSAchieveEventInfo _evenetInfo = SingletonGameObjectBase<EventManager>.Instance.GetUsingEventByEventType(EventInfo.EventType.HSAchieve) as HSAchieveEventInfo;

        if (_evenetInfo != null)
        {
            _curEvent = _evenetInfo;

            // Example: state 101 becomes "101". Tier 0 reads '1' and gets false, tier 1 reads '0'
            // and gets true, tier 2 reads '1' and gets false, and tier 3 lies past the length and
            // gets true.
            string _state = _curEvent._RewardState.ToString();

            for (int i = 0; i < _btnList.Count; i++)
            {
                if (string.IsNullOrEmpty(_state))
                {
                    _btnList[i].SetState(false);
                }
                else
                {
                    // Leading zeros vanish when a number becomes a string, so tiers beyond its
                    // length read as '0' and are set true.
                    if(_state.Length - 1 - i >= 0)
                    {
                        _btnList[i].SetState(_state[_state.Length - 1 - i] == '0');
                    }
                    else
                    {
                        _btnList[i].SetState(true);
                    }
                }
            }
        }
    }

    protected void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickOk();
        }
    }
    protected void OnClickOk()
    {
        PlayClickAction(_btnOk.transform);
        PlayUISound(UIConstants.UISound.button_return);
        Close();            
    }



    /// <summary>
    /// Any refresh of this container rereads the event from EventManager and resets all four
    /// buttons.
    /// </summary>
    public override void Refresh()
    {
        SetHSBtn();
    }




}
