/*
 * Displays raid reward tables in three tabs (rank, damage and season), each with its own scroll
 * list of reward slots. Setup reads the current raid monster code from ModeInfoManager, builds
 * each tab's code list from the data table and selects the rank tab. ChangeTab switches the tab
 * visuals and lists, and TabSetup fills a tab's scroll list the first time it is shown.
 * CallSetMyRank lets other code reach an open popup by its default name and refresh the current
 * tab's slots through SetMyRank.
 */
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween;
using UnityEngine;
using System.Text;

/// <summary>
/// 보상 랭킹보는 팝업.
/// </summary>
public class UIRaidRewardPopup : UIContainerBase
{
    protected UIButton          _btnOutRange;           // 버튼: 팝업 범위 벗어났을 때.
    protected BTButton          _btnPopupBg;            // 버튼: 프레임 아웃라인.
    protected BTButton          _btnInBg;               // 버튼: 프레임 인라인.
    protected SpriteText        _txtTip;                // 텍스트: 팁메세지.
    protected SpriteText        _txtTitle;              // 텍스트: 제목.
    protected UIButton          _btnClose;              // 버튼: 백버튼.

    /// <summary>
    /// Indexed by TabState value. SetChild creates _tabCount entries, matching the three tabs
    /// TabState lists before Count.
    /// </summary>
    protected UITab[]           _uiTab;                 // 탭 버튼 배열.
    protected int               _tabCount = 3;          // 탭 버튼 개수.
    /// <summary>
    /// Starts at Count, which matches no tab, so SetMyRank changes nothing until ChangeTab selects
    /// a tab.
    /// </summary>
    protected TabState          _curState = TabState.Count; // 탭 버튼 상태.

    // 리스트 관련.
    protected List<int>         _rankCodeList;          // 보상 랭킹 코드 리스트.
    protected List<int>         _damageCodeList;        // 보상 데미지 코드 리스트.
    protected List<int>         _seasonList;            // 보상 시즌 코드 리스트.

    /// <summary>
    /// 디폴트 이름 반환.
    /// </summary>
    public static string GetDefaultName()
    {
        return "UIRaidRewardPopup";
    }

    /// <summary>
    /// 생성 함수.
    /// </summary>
    public static UIRaidRewardPopup Create()
    {
        UIRaidRewardPopup ui = UIContainerBase.Create<UIRaidRewardPopup>(
            GetDefaultName(),                   // 컨테이너 이름
            4485);    // 컨테이너 리소스 경로

        ui.Setup();

        return ui;
    }

    /// <summary>
    /// Activated inputback.
    /// 뒤로가기 버튼 체크.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    /// <summary>
    /// 뒤로가기 버튼 함수.
    /// </summary>
    public override void OnInputBack()
    {
        OnClickClose();
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void _Awake()
    {
        Open();
    }

    /// <summary>
    /// UI를 닫을 때 호출.
    /// </summary>
    protected override void CloseProccess()
    {
        //destroy ui
        base.CloseProccess();
        // The base close step runs first, then the container is destroyed by its name.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    /// <summary>
    /// UI control 초기화.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();
        _btnPopupBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnPopupBg");
        _btnInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnPopupBg.transform, "_btnInBg");
        _txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_btnPopupBg.transform, "_txtTip");
        _txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnPopupBg.transform, "_txtTitle");

        //버튼 생성.
        _btnClose = AddInputDelegate<UIButton>(_btnPopupBg.transform, "_btnClose", OnClickClose);

        // One builder is reused for the child names and reset with Length = 0 after each use. For
        // i = 0 it yields _btnTab1 and _scrList1.
        StringBuilder builder = new StringBuilder();
        _uiTab = new UITab[_tabCount];
        for (int i = 0; i < _tabCount; i++)
        {
            _uiTab[i] = new UITab();

            builder.Append("_btnTab");
            builder.Append(i + 1);
            // Every tab button shares OnClickTab, which recovers the tab index from the last
            // character of this name.
            _uiTab[i]._btnTab = AddInputDelegate<UIButton>(_btnPopupBg.transform, builder.ToString(), OnClickTab);
            builder.Length = 0;

            _uiTab[i]._imgTab = UIContainerRoot.FindChildComponent<PackedSprite>(_uiTab[i]._btnTab.transform, "_imgTab");
            _uiTab[i]._txtTab = UIContainerRoot.FindChildComponent<SpriteText>(_uiTab[i]._imgTab.transform, "_txtTab");

            builder.Append("_scrList");
            builder.Append(i+1);
            _uiTab[i]._scrList = UIContainerRoot.FindChildComponent<UIScrollList>(_btnInBg.transform, builder.ToString());
            builder.Length = 0;
        }
    }

    /// <summary>
    /// UI 열기 Setup.
    /// </summary>
    public void Setup()
    {
        int code = 0;
        // With no raid monster info the code stays 0, so no lists are built and no tab is
        // selected; only the title and tab labels are set.
        if (SingletonGameObjectBase<ModeInfoManager>.Instance._RaidMonsterInfo != null)
        {
            code = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidMonsterInfo._RaidMonsterCode;
        }
        _txtTitle.Text = LocalizationUtil.GetMent(920278301);
        for (int i = 0; i < _tabCount; i++)
        {
            // Tab labels use consecutive localization keys, one per tab index.
            _uiTab[i]._txtTab.Text = LocalizationUtil.GetMent(920278302 + i);
        }

        //보상 리스트 세팅.
        if (code > 0)
        {
            // The rank and damage lists come from category numbers stored on the monster's data
            // row; the season list comes from a fixed category.
            _rankCodeList = GetList((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "reward_grade"));
            _damageCodeList = GetList((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "reward_damage"));
            _seasonList = GetList(895110);
            ChangeTab(TabState.Rank);
        }

        Open();
    }

    protected List<int> GetList(int category)
    {
        // Only a six-digit value is accepted. Its first two digits and next three digits are
        // passed to GetCodes and the last digit is unused, so 123456 queries 12 and 345. Any other
        // length returns null, which leaves that tab's list empty.
        if (category.ToString().Length == 6)
        {
            string value = category.ToString();

            return SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(
                System.Convert.ToInt32(value.Substring(0, 2)),
                System.Convert.ToInt32(value.Substring(2, 3)));
        }
        return null;
    }

    /// <summary>
    /// X버튼을 누른 경우.
    /// </summary>
    protected void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickClose();
        }
    }
    private void OnClickClose()
    {
        PlayClickAction(_btnClose.transform, null);
        PlayUISound(UIConstants.UISound.button_return);

        Close();
    }

    /// <summary>
    /// 탭 클릭.
    /// </summary>
    protected void OnClickTab(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.select_basic);

            // 이름으로 검색하여 몇번째 탭을 눌렀는지 체크.
            TabState tab = (TabState)(System.Convert.ToInt32(ptr.targetObj.name.Substring(ptr.targetObj.name.Length - 1, 1)) - 1);
            ChangeTab(tab);
        }
    }

    /// <summary>
    /// 탭 활성화.
    /// </summary>
    public void ChangeTab(TabState curTab)
    {
        _curState = curTab;
        int tab = (int)_curState;

        // Every tab is visited so that the chosen one is switched on and the rest off. Passing
        // Count switches all of them off.
        for (int i = 0; i < _tabCount; i++)
        {
            if (tab == i)
            {
                TabSetup(i, true);
            }
            else
            {
                TabSetup(i, false);
            }
        }
    }

    /// <summary>
    /// 탭 활성화 설정.
    /// </summary>
    public void TabSetup(int index, bool isOn)
    {
        if (isOn)
        {
            _uiTab[index]._imgTab.PlayAnim("1");
            _uiTab[index]._txtTab.SetColor(UIConstants.UIConst.UITabSelect);
            _uiTab[index]._scrList.gameObject.SetActive(true);
            // The scroll list is filled only the first time the tab is shown; later visits reuse
            // the slots already built.
            if (!_uiTab[index]._isSet)
            {
                SetScrList(index);
                _uiTab[index]._isSet = true;
            }
            // Rank and damage share one tip message, season has its own, and any other index
            // clears the tip.
            switch ((TabState)index)
            {
                case TabState.Rank:
                case TabState.Damage:
                    _txtTip.Text = LocalizationUtil.GetMent(920278308);
                    break;
                case TabState.Season:
                    _txtTip.Text = LocalizationUtil.GetMent(920278309);
                    break;
                default:
                    _txtTip.Text = string.Empty;
                    break;
            }
        }
        else
        {
            _uiTab[index]._imgTab.PlayAnim("0");
            _uiTab[index]._txtTab.SetColor(UIConstants.UIConst.UITabEnable);
            _uiTab[index]._scrList.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 스크롤리스트 만들기.
    /// </summary>
    public void SetScrList(int index)
    {
        switch (index)
        {
            case (int)TabState.Rank:
                SetScrList(0, _rankCodeList);
                break;
            case (int)TabState.Damage:
                SetScrList(1, _damageCodeList);
                break;
            case (int)TabState.Season:
                SetScrList(2, _seasonList);
                break;
        }
    }
    public void SetScrList(int index, List<int> infoList)
    {
        if (_uiTab[index]._scrList != null)
        {
            // Existing items are cleared before refilling, so calling this again does not
            // duplicate slots.
            if(_uiTab[index]._scrList.Count > 0)
            {
                _uiTab[index]._scrList.ClearList(true);
            }

            if (infoList != null && infoList.Count > 0)
            {
                int count = infoList.Count;
                for (int i = 0; i < count; i++)
                {
                    var root = UIRaidRewardSlotRoot.Create(_uiTab[index]._scrList);
                    var slot = root._itemSlot;
                    // If the first slot root has no item slot, one more root is created and its
                    // slot is used instead.
                    if (slot == null)
                    {
                        root = UIRaidRewardSlotRoot.Create(_uiTab[index]._scrList);
                        slot = root._itemSlot;
                    }
                    // Each slot receives its code together with the tab index cast to TabState.
                    slot.InsertItem(infoList[i], (TabState)index);
                }
            }
        }
    }

    public static void CallSetMyRank()
    {
        // Does nothing when the popup is not open or the container found is not a
        // UIRaidRewardPopup.
        if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIRaidRewardPopup ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIRaidRewardPopup;
            if(ui != null)
            {
                ui.SetMyRank();
            }
        }
    }

    public void SetMyRank()
    {
        // Each tab case walks the current tab's scroll list items and calls SetMyRanking(false) on
        // every item that has a UIRaidRewardSlotRoot. Items without one are skipped, and Count
        // matches no case.
        switch(_curState)
        {
            case TabState.Rank:
                int count = _uiTab[(int)_curState]._scrList.Count;
                for(int i = 0; i < count; i++)
                {
                    var root = ((IUIObject)_uiTab[(int)_curState]._scrList.GetItem(i)).gameObject.GetComponent<UIRaidRewardSlotRoot>();
                    if(root != null)
                    {
                        root._itemSlot.SetMyRanking(false);
                    }
                }
                break;
            case TabState.Damage:
                count = _uiTab[(int)_curState]._scrList.Count;
                for(int i = 0; i < count; i++)
                {
                    var root = ((IUIObject)_uiTab[(int)_curState]._scrList.GetItem(i)).gameObject.GetComponent<UIRaidRewardSlotRoot>();
                    if(root != null)
                    {
                        root._itemSlot.SetMyRanking(false);
                    }
                }
                break;
            case TabState.Season:
                count = _uiTab[(int)_curState]._scrList.Count;
                for(int i = 0; i < count; i++)
                {
                    var root = ((IUIObject)_uiTab[(int)_curState]._scrList.GetItem(i)).gameObject.GetComponent<UIRaidRewardSlotRoot>();
                    if(root != null)
                    {
                        root._itemSlot.SetMyRanking(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 탭 UI 클래스.
    /// </summary>
    public class UITab
    {
        public UIButton _btnTab;
        public PackedSprite _imgTab;
        public SpriteText _txtTab;
        public UIScrollList _scrList;
        /// <summary>
        /// Set by TabSetup once the tab's list has been filled, so the list is built only once.
        /// </summary>
        public bool _isSet;
    }

    /// <summary>
    /// 탭 상태.
    /// </summary>
    public enum TabState
    {
        Rank,
        Damage,
        Season,
        /// <summary>
        /// Count is the number of real tabs and also the initial no-selection state.
        /// </summary>
        Count       //탭 개수.
    }
}
