/*
 * Shows the flying-stone exchange event popup. Create builds the container, and Setup finds the
 * running FlyingStone event and its row in the EventFlyingStone code table. From that row it fills
 * the texts, two thumbnail paths and the stone cost of each tier. Trade buttons stay disabled
 * until EventManager answers RequestInformEventInfo; the static CallSetTradeBtn then finds the
 * open container by name and enables them, and thumbnail loads reach SetEventImg the same way. A
 * tapped trade button is mapped to a tier, and TryTrade checks its cost against the held stones
 * before requesting the reward; on success the container is refreshed.
 */
using System.Collections.Generic;
using System.Text;
using System;
using Holoville.HOTween;
using System.Data;
using HOTween_v2;
using TagName = Constants.UITag;

public class UIEventFlyingStone : UIContainerBase
{
    protected BTButton _btnOutBg;
    protected SpriteText _txtTitle;
    protected SpriteText _txtDescription;
    protected UIButton _btnOk;
    protected SpriteText _txtOk;
    protected SimpleSprite _imgCurFlyingStone;
    protected SpriteText _txtCurFlyingStone;
    protected SimpleSprite _imgRewardListBg;
    protected SpriteText _txtTip;

    /// <summary>
    /// Latest event snapshot, set only by SetTradeBtn. TryTrade reads its stone count, so no trade
    /// is sent until the inform request has answered and SetTradeBtn has run.
    /// </summary>
    protected FlyingStoneEventInfo _curEventInfo = null;
    /// <summary>
    /// Sets the length of _btnTrade and the number of buttons looked up. OnClickTrade reads only
    /// the last character of a button name, so tier numbers must stay single digits.
    /// </summary>
    protected int _tradeBtnCount = 6;
    protected UIButton[] _btnTrade;
    /// <summary>
    /// Stone cost per tier in table order, filled by Setup. RequestCount maps tier n to entry n-1.
    /// </summary>
    protected List<int> _needCountList = new List<int>();

    /// <summary>
    /// This path and _infoPath are read from the "img2" and "img1" columns. They stay null when no
    /// table row matches, and Setup then skips both thumbnail loads.
    /// </summary>
    protected string _rewardPath;
    protected string _infoPath;

    public static string GetDefaultName()
    {
        return "UIEventFlyingStone";
    }

    public static UIEventFlyingStone Create()
    {
        UIEventFlyingStone _container = Create<UIEventFlyingStone>(GetDefaultName(), 4019, false);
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

        // One builder is reused and reset with Length = 0 on each pass, forming the names
        // "_btnTrade1" through "_btnTrade6".
        StringBuilder sb = new StringBuilder();

        _btnOutBg = FindChildComponent<BTButton>(this.transform, "_btnOutBg");
        _txtTitle = FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtTitle");
        _txtDescription = FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtDescription");
        _btnOk = AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnOk", OnClickOk);
        _txtOk = FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
        _imgCurFlyingStone = FindChildComponent<SimpleSprite>(_btnOutBg.transform, "_imgCurFlyingStone");
        _txtCurFlyingStone = FindChildComponent<SpriteText>(_imgCurFlyingStone.transform, "_txtCurFlyingStone");
        _imgRewardListBg = FindChildComponent<SimpleSprite>(_btnOutBg.transform, "_imgRewardListBg");
        _txtTip = FindChildComponent<SpriteText>(_imgRewardListBg.transform, "_txtTip");

        _btnTrade = new UIButton[_tradeBtnCount];
        for(int i = 0; i < _tradeBtnCount; i++)
        {
            sb.Append("_btnTrade");
            sb.Append(i + 1);

            // All six buttons share OnClickTrade; the handler tells them apart by the name of the
            // tapped object.
            _btnTrade[i] = AddInputDelegate<UIButton>(_imgRewardListBg.transform, sb.ToString(),OnClickTrade);

            sb.Length = 0;
        }
    }

    public void Setup()
    {
        // Disabled up front so no tier can be pressed before SetTradeBtn has the stone count from
        // the server answer.
        for (int i = 0; i < _tradeBtnCount; i++)
        {
            _btnTrade[i].controlIsEnabled = false;
        }

        FlyingStoneEventInfo _evenetInfo = SingletonGameObjectBase<EventManager>.Instance.GetUsingEventByEventType(EventInfo.EventType.FlyingStone) as FlyingStoneEventInfo;

        // With no running event the popup is opened and closed at once. Close goes through
        // CloseProccess, which destroys the container, and Create still returns the object.
        if(_evenetInfo == null)
        {
            Open();
            Close();
            return;
        }

        List<int> _tableChache = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.EventFlyingStone));
        // 0 means "no row found". The loop keeps the first code in the category whose "event"
        // column equals the event's code and skips codes without that column.
        int _code = 0;
        for (int i = 0, count = _tableChache.Count; i < count; i++)
        {
            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_tableChache[i], "event"))
            {
                if (_evenetInfo._EventCode == (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableChache[i], "event"))
                {
                    _code = _tableChache[i];
                    break;
                }
            }
        }

        // If no row matched, the title, description, paths and costs are left unset, so later
        // steps see empty paths and an empty cost list.
        if (_code > 0)
        {
            _txtTitle.Text = LocalizationUtil.FindName(_code);
            _txtDescription.Text = LocalizationUtil.FindMent(_code);

            _infoPath = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "img1");
            _rewardPath = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "img2");

            // The list is cleared rather than replaced, so a repeated Setup call does not append a
            // second set of costs.
            if (_needCountList == null)
            {
                _needCountList = new List<int>();
            }
            if (_needCountList.Count > 0)
            {
                _needCountList.Clear();
            }

            StringBuilder sb = new StringBuilder();

            // Reads item1_count through item6_count. A missing column is skipped rather than
            // stored as zero, so later costs shift down: with item2_count absent, item3's cost
            // sits at index 1 and is used by button 2.
            for (int i = 1; i <= 6; i++)
            {
                sb.AppendFormat("item{0}_count", i);
                if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_code, sb.ToString()))
                {
                    _needCountList.Add((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, sb.ToString()));
                }

                sb.Length = 0;
            }
        }



        _txtTip.Text = LocalizationUtil.GetMent(920240003);
        _txtOk.Text = LocalizationUtil.GetMent(920240004);

        // Each load callback goes through the static CallSetEventImg, so it acts only if the popup
        // still exists when the thumbnail arrives.
        if (!string.IsNullOrEmpty(_rewardPath))
        {
            SingletonGameObjectBase<ThumbnailLoader>.Instance.LoadThumbnail(_rewardPath, () =>
            {
                CallSetEventImg(true);
            });
        }

        if(!string.IsNullOrEmpty(_infoPath))
        {
            SingletonGameObjectBase<ThumbnailLoader>.Instance.LoadThumbnail(_infoPath, () =>
            {
                CallSetEventImg(false);
            });
        }

        // Buttons and the stone-count text are set only on a successful answer; on failure every
        // trade button stays disabled.
        SingletonGameObjectBase<EventManager>.Instance.RequestInformEventInfo(EventInfo.EventType.FlyingStone, (obj) => 
        {
            if (obj)
            {
                CallSetTradeBtn();
            }
        });

        Open();
    }

    /// <summary>
    /// Looks the container up by its default name instead of capturing this instance, so a callback
    /// that arrives after the popup was destroyed does nothing.
    /// </summary>
    public static void CallSetEventImg(bool isReward)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIEventFlyingStone _ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIEventFlyingStone;

            if (_ui != null)
            {
                _ui.SetEventImg(isReward);
            }

        }
    }
    public void SetEventImg(bool isReward)
    {
        // The reward image goes on the reward-list background at 494x436, and the info image on
        // the current-stone sprite at 355x436. Each sprite is activated only once its texture is
        // present.
        if (isReward)
        {
            if (_imgRewardListBg != null)
            {
                if (!string.IsNullOrEmpty(_rewardPath) && SingletonGameObjectBase<ThumbnailLoader>.Instance.IsExistThumbnail(_rewardPath))
                {
                    UnityEngine.Texture2D texture = SingletonGameObjectBase<ThumbnailLoader>.Instance.GetThumbnail(_rewardPath);

                    if (texture != null)
                    {
                        _imgRewardListBg.gameObject.SetActive(true);
                        UIContainerRoot.SetSpriteTexture(_imgRewardListBg, texture, 494, 436);                        
                    }
                }
            }
        }
        else
        {
            if(_imgCurFlyingStone != null)
            {
                if(!string.IsNullOrEmpty(_infoPath) && SingletonGameObjectBase<ThumbnailLoader>.Instance.IsExistThumbnail(_infoPath))
                {
                    UnityEngine.Texture2D texture = SingletonGameObjectBase<ThumbnailLoader>.Instance.GetThumbnail(_infoPath);

                    if(texture != null)
                    {
                        _imgCurFlyingStone.gameObject.SetActive(true);
                        UIContainerRoot.SetSpriteTexture(_imgCurFlyingStone, texture, 355, 436);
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
    /// <summary>
    /// Takes the tier from the last character of the tapped object's name: "_btnTrade4" gives "4",
    /// which is tier 4 and button index 3.
    /// </summary>
    protected void OnClickTrade(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayUISound(UIConstants.UISound.button_basic);            

            string _name = ptr.targetObj.name;

            string _strCount = _name.Substring(_name.Length - 1, 1);

            int _count;

            int.TryParse(_strCount, out _count);

            PlayClickAction(_btnTrade[_count - 1].transform);

            TryTrade(_count);
        }
    }
    public static void CallSetTradeBtn()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIEventFlyingStone _ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIEventFlyingStone;

            if (_ui != null)
            {
                _ui.SetTradeBtn();
            }

        }
    }
    /// <summary>
    /// A tier is enabled when the held stones are at least its cost. Tiers with no cost entry get 0
    /// from RequestCount and are enabled for any count of zero or more. Example: 250 stones with
    /// costs 100 and 300 enable button 1 and disable button 2.
    /// </summary>
    public void SetTradeBtn()
    {
        FlyingStoneEventInfo _evenetInfo = SingletonGameObjectBase<EventManager>.Instance.GetUsingEventByEventType(EventInfo.EventType.FlyingStone) as FlyingStoneEventInfo;

        if (_evenetInfo != null)
        {
            _curEventInfo = _evenetInfo;

            for (int i = 0; i < _tradeBtnCount; i++)
            {
                _btnTrade[i].controlIsEnabled = _curEventInfo._FlyingStone >= RequestCount(i + 1);
            }

            // "N0" formats with group separators and no decimals, e.g. 12345 shows as "12,345"
            // under an English culture.
            _txtCurFlyingStone.Text = _curEventInfo._FlyingStone.ToString("N0");
        }
    }

    /// <summary>
    /// Sends the tier's cost as the request amount, not the tier number. A cost of 0, meaning no
    /// table entry, sends nothing.
    /// </summary>
    protected void TryTrade(int tradeIndex)
    {
        int _requestCount = RequestCount(tradeIndex);

        if (
            _requestCount > 0 
            && _curEventInfo != null 
            && _curEventInfo._FlyingStone >= _requestCount 
           )
        {
            SingletonGameObjectBase<EventManager>.Instance.RequestRewardEventInfo(EventInfo.EventType.FlyingStone, _requestCount, (obj) =>
            {
                if (obj)
                {
                    PlayUISound(UIConstants.UISound.effect_questcomplete);

                    // The spent stones are not subtracted here. After a successful trade the
                    // container is refreshed by name, and the count is read again from
                    // EventManager's event data.
                    SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(GetDefaultName());                    
                    UISystemFadeOutPopUp.Confirm(920840001);
                }
            });
        }
    }

    protected void OnClickOk()
    {
        PlayClickAction(_btnOk.transform);
        PlayUISound(UIConstants.UISound.button_return);
        Close();    
    }

    /// <summary>
    /// Reruns SetTradeBtn, so button states and the count text follow the event data EventManager
    /// holds at that moment.
    /// </summary>
    public override void Refresh()
    {
        SetTradeBtn();
    }

	/// <summary>
	/// Maps 1-based tier n to _needCountList[n-1]. Tier 0, negative tiers and tiers past the end of
	/// the list return 0. With six costs, tier 3 returns index 2 and tier 7 returns 0.
	/// </summary>
	private int RequestCount(int tradeIndex)
	{
		if (tradeIndex > 0 && tradeIndex -1 < _needCountList.Count)
		{
			return _needCountList[tradeIndex - 1];
		}
		return 0;
	}
}
