using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 레이드 시즌 리스트 UI.
/// </summary>
public class UIRaidList : UIContainerBase
{
    protected BTButton                  _btnOutBg;                  // 배경통짜이미지.
    protected BTButton                  _btnInBg;                   // 배경프레임이미지.
    protected UIScrollList              _scrList;                   // 리스트.
    protected UICommonBase              _uiTitle;                   // 타이틀바.

    protected List<int>                 _SeasonList;                // 시즌리스트.
    public int                          _SeasonCode;                // 시즌시퀀스.

    /// <summary>
    /// Gets the default name.
    /// 디폴트 이름을 반환한다.
    /// </summary>
    /// <returns>The default name.</returns>
    public static string GetDefaultName()
    {
        return "UIRaidList";
    }

    /// <summary>
    /// BackKey를 사용하는지 체크.
    /// </summary>
    protected override void SetActivatedInputBack() { _IsActivatedInputBack = true; }

    /// <summary>
    /// BackKey 이벤트 함수.
    /// </summary>
    public override void OnInputBack()
    {
        Close();
    }

    /// <summary>
    /// 각 Control 익스텐더의 초기화 부분
    /// </summary>
    protected override void _Awake()
    {
        // BackStepUI is called on Awake, before Create calls Setup.
        BackStepUI();
    }

    /// <summary>
    /// UI를 닫을 때 호출.
    /// </summary>
    protected override void CloseProccess()
    {
        //destroy ui
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    /// <summary>
    /// 생성함수.
    /// </summary>
    /// <param name="seasonCode"> 포커싱 시키는 시즌시퀀스 </param>
    public static UIRaidList Create(int seasonCode = 0)
    {
        UIRaidList ui = UIContainerBase.Create<UIRaidList>(
            GetDefaultName(),                   // 컨테이너 이름
            4317);    // 컨테이너 리소스 경로
        ui.Setup(seasonCode);

        return ui;
    }
    
    /// <summary>
    /// 컨트롤 세팅.
    /// </summary>
	protected override void SetChild()
    {
        base.SetChild();
        _btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBg");
        _btnInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInBg");
        _scrList = UIContainerRoot.FindChildComponent<UIScrollList>(_btnInBg.transform, "_scrList");
    }

    /// <summary>
    /// UI를 여는 함수.
    /// </summary>
    public void Setup(int seasonCode)
    {
        // The title bar is created only once, so a repeated Setup reuses it.
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(
                UIConstants.TitleUI.UIRaidList,
                UIConstants.Property.None,
                UIConstants.Property.None,
                UIConstants.Property.None,
                UIConstants.Property.None);
        }

        //시즌 정보 불러오기.
        _SeasonList 
            = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(
            GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeBossRaidSeason), 101);

        // A season code of 0 means no focus, and the list stays at the top.
        _SeasonCode = seasonCode;

        CreateSlots();

        ScrollSlot();

        Open();
    }

    /// <summary>
    /// 리스트 슬롯 생성.
    /// </summary>
    public void CreateSlots()
    {
        // A null or empty season list leaves the scroll list empty without failing.
        if (_SeasonList != null && _SeasonList.Count > 0)
        {
            int index = _SeasonList.Count;
            for (int i = 0; i < index; i++)
            {
                var root = UIRaidListSlotRoot.Create(_scrList);
                var slot = root._itemSlot;
                // If the first slot root has no slot component, one more root is created; a second
                // failure is not checked.
                if (slot == null)
                {
                    root = UIRaidListSlotRoot.Create(_scrList);
                    slot = root._itemSlot;
                }
                int code = _SeasonList[i];
                // A season shows as craft-enabled only when its craft_open value is exactly 1.
                bool craft_on = ((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "craft_open") == 1);
                slot.InsertItem(code, craft_on);
            }
        }
    }

    /// <summary>
    /// 슬롯으로 스크롤 시키는 함수.
    /// </summary>
    public void ScrollSlot()
    {
        int index = 0;
        if (_SeasonList != null && _SeasonList.Count > 0)
        {
            int size = _SeasonList.Count;
            for (int i = 0; i < size; i++)
            {
                if (_SeasonList[i] == _SeasonCode)
                {
                    index = i;
                    break;
                }
            }
        }

        // Index 0 serves both for the first season and for no match, and either way the list does
        // not scroll.
        if (index != 0)
        {
            _scrList.ScrollToItem(index, 0f);
        }
    }
}
