/*
 * Builds one row of a daily training list: Create instantiates the row under a name carrying the
 * day and passes the day and its TrainingAssignment to Setup. Setup fills the day frame, reward
 * text, reward icon and mission text, places the icon just left of the reward text, and opens the
 * row. Setup depends on the widget fields that SetChild looks up. Afterwards the list can call
 * SetCoverImage and SetMissionState to switch the overlay sprites.
 */
using UnityEngine;
using Constants;

public class UITrainingListItem : UIContainerBase
{
    #region UI 참조
    //이벤트 미션 배경
    private PackedSprite   _imgBg;
    //기간 이미지
    private PackedSprite   _imgDay;
    //기간 텍스트
    private SpriteText     _txtNumOfDay;
    //미션 텍스트
    private SpriteText     _txtMission;
    //보상 이미지
    private SimpleSprite _imgCompensation;
    //보상 텍스트
    private SpriteText     _txtCompensation;
    //완료 체크
    private PackedSprite   _imgTrainingResult;
    //오늘 체크
    private BTButton       _imgToday;
    //커버 이미지
    private BTButton       _imgCover;
    #endregion

    #region UI 컨테이너 기본 함수
    /// <summary>
    /// Create appends the day to this base name, so day 3 gives "UITrainingListItem3" and every row
    /// gets its own container name.
    /// </summary>
    new public static string GetDefaultName()
    {
        return "UITrainingListItem";
    }

    /// <summary>
    /// The back input is switched off for list rows, and OnInputBack does nothing.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    public override void OnInputBack()
    {
    }

    /// <summary>
    /// After the base close step, the manager destroys the container registered under this row's
    /// _name.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( _name );
    }
    #endregion

    #region UI 기본 프리팹 생성,삭제 함수
    /// <summary>
    /// The returned row is already open, because Setup ends with Open.
    /// </summary>
    public static UITrainingListItem Create(int day,TrainingAssignment data)
    {
        UITrainingListItem t = Create<UITrainingListItem>(GetDefaultName() + day, 568204);
        t.Setup(day, data);

        return  t;
    }

    /// <summary>
    /// Size comes from the background sprite, the parent of all other widgets.
    /// </summary>
    public float Width() { return _imgBg.width; }
    public float Height() { return _imgBg.height; }
    #endregion

    #region 초기화 함수
    protected override void SetChild()
    {
        base.SetChild();
        // _imgBg has to be found first, because every other widget is searched under its
        // transform.
        _imgBg  = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg");
        _imgDay = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform , "_imgDay");
        _txtNumOfDay    = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform , "_txtNumOfDay");
        _txtMission     = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform , "_txtMission");
        _txtCompensation= UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform , "_txtCompensation");
        _imgToday       = UIContainerRoot.FindChildComponent<BTButton>(_imgBg.transform,"_imgToday");
        _imgCover       = UIContainerRoot.FindChildComponent<BTButton>(_imgBg.transform,"_imgCover");
        _imgTrainingResult=UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform,"_imgTrainingResult");
        _imgCompensation= UIContainerRoot.FindChildComponent<SimpleSprite>(_imgBg.transform , "_imgCompensation");
    }    
    #endregion

    public void Setup(int day, TrainingAssignment data)
    {
        // The day number is used directly as the animation index of the day sprite.
        _imgDay.PlayAnim(day);

        //기본 비활성화
        _imgTrainingResult.gameObject.SetActive(false);

        // Coin and gem pass index 0, so GetMent_GetItem leaves the item name empty. Item rewards
        // pass their index so the item name is looked up. Any other type leaves the reward text
        // unchanged.
        switch (data._compensationType)
        {
            case TrainingAssignment.CompensationType.coin:
            case TrainingAssignment.CompensationType.gem:
                _txtCompensation.Text = GetMent_GetItem(0, data._compensationItemCount);
                break;
            case TrainingAssignment.CompensationType.item:
                _txtCompensation.Text = GetMent_GetItem(data._compensationItemIndex, data._compensationItemCount);
                break;
        }
        _txtNumOfDay.Text = LocalizationUtil.GetMent(data._dayOfNumPathKey);
        // A positive key loads the reward icon, while zero or a negative key clears it.
        if (data._compensationItemImgPathKey > 0)
        {
            ChangeSimpleSprite(_imgCompensation, data._compensationItemImgPathKey, 35, 38, false);
        }
        else
        {
            ClearSimpleSprite(_imgCompensation);
        }

        // The mission description is passed through FontReplace with a white color tag, and its
        // _NewText is shown.
        FontReplace fr = new FontReplace(data._desc, "[#ffffff]");
        _txtMission.Text = fr._NewText;

        // Treating the text's x as its center, this gives its left edge. For example, x 100 and
        // width 60 give 70, so the icon is placed at 50, which is 20 further left.
        float xPos = _txtCompensation.transform.localPosition.x - (_txtCompensation.TotalWidth / 2);
        Vector3 vec = _imgCompensation.transform.localPosition;
        float space = 20;
        vec.x = xPos - space;
        _imgCompensation.transform.localPosition = vec;

        Open();        
    }

    //투데이 cover이미지를 세팅한다
    public void SetCoverImage(bool bToday)
    {
        // The cover and the today marker are never shown together, so the cover marks every day
        // except today.
        _imgCover.gameObject.SetActive(!bToday);
        _imgToday.gameObject.SetActive(bToday);
    }

    //트레이닝 진행 체크 활성화
    public void SetMissionState(TrainingAssignment.MissionState state)
    {
        // none and ing hide the mark. complete shows animation 0 and failed shows animation 1.
        switch (state)
        {
            case TrainingAssignment.MissionState.none: _imgTrainingResult.gameObject.SetActive(false); break;
            case TrainingAssignment.MissionState.ing: _imgTrainingResult.gameObject.SetActive(false); break;
            case TrainingAssignment.MissionState.complete:
                _imgTrainingResult.gameObject.SetActive(true);
                _imgTrainingResult.PlayAnim(0);
                break;
            case TrainingAssignment.MissionState.failed:
                _imgTrainingResult.gameObject.SetActive(true);
                _imgTrainingResult.PlayAnim(1);
                break;
        }
    }

    // 보상 멘트 만든다
    private string GetMent_GetItem(int item_index, int item_count)
    {
        // The localized template is filled with the item name and the count, in that order. An
        // index of 0 or less leaves the name empty, so a coin reward of 500 fills in "" and "500".
        string ment = LocalizationUtil.GetMent(920282006);
        string str_item_name = string.Empty;
        if (item_index > 0)
        {
            str_item_name = ItemTableInfo.GetItemInfo(item_index).ItemName;
        }
        StringReplace sr = new StringReplace(ment, new string[] { str_item_name, item_count.ToString() });
        return sr._NewText;
    }
}
