using UnityEngine;
using System.Text;
using Constants;

/// <summary>
/// UIFishLog.
/// 
/// 낚시 게이지 및 획득한 물고기/아이템 정보 표기.
/// </summary>
public class UIFishingLog : UIContainerBase
{
    /// <summary> 일괄입수 글씨 </summary>
    protected SpriteText _txtAccumulate;

    /// <summary> 다음 버튼 </summary>
    protected UIButton _btnNext;

    /// <summary> 확인 버튼 </summary>
    protected UIButton _btnConfirm;

    /// <summary> 다음 텍스트 </summary>
    protected SpriteText _txtNext;

    /// <summary> 확인 텍스트 </summary>
    protected SpriteText _txtConfirm;

    /// <summary> 획득한 아이템 BG(받침, 확인 버튼 버튼이 있는곳) </summary>
    protected BTButton _btnBG;

    /// <summary> 획득한 아이템 BG2(디자인 구성용, 입력 받지 않음) </summary>
    protected BTButton _btnBG2;

    /// <summary> 획득아이템 이름</summary>
    protected SpriteText _txtFishName;

    /// <summary> 획득아이템 설명 텍스트</summary>
    protected SpriteText _txtFishDesc;

    /// <summary> 획득한 아이템 이미지 </summary>
    protected SimpleSprite _imgGetItem;

    /// <summary> 적용중인 낚시대 아이템 등급 </summary>
    protected PackedSprite _imgFish;

    /// <summary> 낚시대 이미지 </summary>
    protected SimpleSprite _imgFishRod;

    /// <summary> 낚시대 명 </summary>
    protected SpriteText _txtFishRod;

    /// <summary> 낚시대 버프 남은시간 </summary>
    protected SpriteText _txtRemainTime;

    /// <summary> 보유중인 미끼 정보 </summary>
    protected PackedSprite _imgBait;

    /// <summary> 보유중인 미끼 이미지 </summary>
    protected SimpleSprite _imgBaitImg;

    /// <summary> 보유중인 미끼 수량 </summary>
    protected SpriteText _txtBaitCount;

    /// <summary> 보유중인 미끼명 </summary>
    protected SpriteText _txtBaitText;

    /// <summary> 우측하단 컨테이너 </summary>
    protected Transform _lowerRightContainer;

    /// <summary> 게이지 바 </summary>
    protected UIProgressBar _gaugeBar;

    /// <summary> 게이지바 아이콘 (fishing_bar) </summary>
    protected PackedSprite _iconFishingBar;
    /// <summary>
    /// Starting local position of the gauge icon, recorded in SetChild; every gauge update offsets
    /// from this point rather than from the icon's current position.
    /// </summary>
    protected Vector3 _fishingBarOriPos;

    /// <summary> 나가기 버튼 </summary>
    protected UIButton _btnBack;

    /// <summary> 텍스트 </summary>
    protected SpriteText _txtBack;

    /// <summary> 좌측상단 컨테이너 </summary>
    protected Transform _topLeftContainer;

    /// <summary> 획득한 아이템 코드 </summary>
    protected int _itemCode;

    public static string GetDefaultName()
    {
        return "UIFishLog";
    }

    public static UIFishingLog Create()
    {
        UIFishingLog uiFishingLog = UIContainerBase.Create<UIFishingLog>( GetDefaultName(), 567916, false, null );
        uiFishingLog.Setup();

        return uiFishingLog;
    }

    #region -------- UIContainerBase 재정의 함수 --------

    override protected void SetActivatedInputBack()
    {
        // back버튼 활성화
        _IsActivatedInputBack = true;
    }

    /// <summary>
    /// The hardware back key pauses fishing, just like the on-screen back button, instead of
    /// closing this screen.
    /// </summary>
    public override void OnInputBack()
    {
        SingletonBase<FishingManager>.Instance.FishingPause();
    }

    override protected void SetChild()
    {
        base.SetChild();

        _lowerRightContainer = UIContainerRoot.FindChildComponent<Transform>( transform, "_lowerRightContainer" );

        _btnBG = UIContainerRoot.FindChildComponent<BTButton>( _lowerRightContainer, "_btnBG" );
        _btnBG2 = UIContainerRoot.FindChildComponent<BTButton>( _btnBG.transform, "_btnBG2" );
        _txtFishName = UIContainerRoot.FindChildComponent<SpriteText>( _btnBG2.transform, "_txtFishName" );
        _txtFishDesc = UIContainerRoot.FindChildComponent<SpriteText>( _btnBG2.transform, "_txtFishDesc" );
        _imgGetItem = UIContainerRoot.FindChildComponent<SimpleSprite>( _btnBG2.transform, "_imgGetItem" );

        _txtAccumulate = UIContainerRoot.FindChildComponent<SpriteText>( _btnBG.transform, "_txtAccumulate" );
        _btnNext = UIContainerRoot.AddInputDelegate<UIButton>( _btnBG.transform, "_btnLogNext", OnClickLogNext );
        _btnConfirm = UIContainerRoot.AddInputDelegate<UIButton>( _btnBG.transform, "_btnConfirm", OnClickConfirm );
        _txtNext = UIContainerRoot.FindChildComponent<SpriteText>( _btnNext.transform, "_txtNext" );
        _txtConfirm = UIContainerRoot.FindChildComponent<SpriteText>( _btnConfirm.transform, "_txtConfirm" );

        _imgBait = UIContainerRoot.FindChildComponent<PackedSprite>( _lowerRightContainer, "_imgBait" );
        _txtBaitCount = UIContainerRoot.FindChildComponent<SpriteText>( _imgBait.transform, "_txtBaitCount" );
        _txtBaitText = UIContainerRoot.FindChildComponent<SpriteText>( _imgBait.transform, "_txtBaitText" );
        _imgBaitImg = UIContainerRoot.FindChildComponent<SimpleSprite>( _imgBait.transform, "_imgBaitImg" );

        _imgFish = UIContainerRoot.FindChildComponent<PackedSprite>( _lowerRightContainer, "_imgFish" );
        _txtFishRod = UIContainerRoot.FindChildComponent<SpriteText>( _imgFish.transform, "_txtFishRod" );
        _txtRemainTime = UIContainerRoot.FindChildComponent<SpriteText>( _imgFish.transform, "_txtRemainTime" );
        _imgFishRod = UIContainerRoot.FindChildComponent<SimpleSprite>( _imgFish.transform, "_imgFishRod" );

        // 좌측 상단
        _topLeftContainer = UIContainerRoot.FindChildComponent<Transform>( transform, "_topLeftContainer" );
        _btnBack = UIContainerRoot.AddInputDelegate<UIButton>( _topLeftContainer, "_btnBack", OnClickBack );
        _txtBack = UIContainerRoot.FindChildComponent<SpriteText>( _btnBack.transform, "_txtBack" );

        _gaugeBar = UIContainerRoot.FindChildComponent<UIProgressBar>( _topLeftContainer.transform, "_gaugeBar" );
        _iconFishingBar = UIContainerRoot.FindChildComponent<PackedSprite>( _topLeftContainer.transform, "_icon_fishing_bar" );
        // Must be read before any UpdateGaugeBar call moves the icon, or the offsets would build
        // on each other.
        _fishingBarOriPos = _iconFishingBar.transform.localPosition;	// 게이지 아이콘 원위치
    }

    #endregion

    /// <summary>
    /// 초기화.
    /// </summary>
    public void Setup()
    {
        _txtAccumulate.Text = LocalizationUtil.GetMent( 920277004 );
        _txtNext.Text = LocalizationUtil.GetMent( 920277005 );
        _txtConfirm.Text = LocalizationUtil.GetMent( 920277006 );

        _txtBaitText.Text = LocalizationUtil.FindName( 110720001 );    // 밑밥 텍스트
        SetAnchorPosition( _lowerRightContainer, UIConstants.Anchor.Lower_Right );

        _txtBack.Text = LocalizationUtil.GetMent( 920201001 );
        SetAnchorPosition( _topLeftContainer, UIConstants.Anchor.Upper_Left );
    }

    /// <summary>
    /// 낚시 결과 표시하기.
    /// </summary>
    public void LogWindowOn()
    {
        _btnBG.gameObject.SetActive( true );
        UIContainerRoot.PlayClickAction( _btnBG.transform, new Vector3( 0.9f, 0.9f, 1.0f ) );
    }

    /// <summary>
    /// 획득 아이템 표시하기 OFF
    /// </summary>
    public void LogWindowOff()
    {
        _btnBG.gameObject.SetActive( false );
    }

    /// <summary>
    /// 미끼 보유 수량.
    /// </summary>
    /// <param name="amount">표시할 미끼수량</param>
    public void SetBaitAmount( string amount )
    {
        _txtBaitCount.Text = amount;
        // 미끼 이미지는 밑밥 이미지로 고정
        UIContainerRoot.PlayClickAction( _imgBait.transform, new Vector3( 0.9f, 0.9f, 1.0f ) );
        // The bait icon always comes from the item_img_key of the same item whose name fills the
        // bait label, whatever amount is shown.
        int iconCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 110720001, "item_img_key" );
        ChangeSimpleSprite( _imgBaitImg, iconCode, 56, 56, false, null, true );
    }

    /// <summary>
    /// 낚시대 버프 남은시간.
    /// </summary>
    /// <param name="restTime"></param>
    public void UpdateBlessInfo( int restTime )
    {
        // Zero or a negative time hides the rod panel and leaves the previous time text unchanged.
        if ( restTime <= 0 )
        {
            _imgFish.gameObject.SetActive( false );
            return;
        }

        // Splits seconds into days, hours, minutes and seconds; for example 90061 becomes 1 day,
        // 01:01:01, shown as the day count, the localized day suffix, then the zero-padded clock.
        int day = restTime / 86400;
        int other = restTime - ( day * 86400 );
        int hour = other / 3600;
        other -= hour * 3600;
        int min = other / 60;
        other -= min * 60;

        StringBuilder sb = new StringBuilder();
        sb.Append( day.ToString() );
        sb.Append( LocalizationUtil.GetMent( 920277001 ) );
        sb.Append( " " );
        sb.Append( hour.ToString( "00" ) );
        sb.Append( ":" );
        sb.Append( min.ToString( "00" ) );
        sb.Append( ":" );
        sb.Append( other.ToString( "00" ) );

        _txtRemainTime.Text = sb.ToString();
    }

    /// <summary>
    /// 게이지바 업데이트.
    /// </summary>
    /// <param name="percent">비율, 0 ~ 1</param>
    public void UpdateGaugeBar( float percent )
    {
        // Values outside 0 to 1 are ignored, so the bar and the icon keep their last position.
        if ( percent < 0.0f || percent > 1.0f )
        {
            return;
        }

        _gaugeBar.Value = percent;

        // fishing_bar캐릭터 위치 이동
        Vector3 pos = _fishingBarOriPos;
        // The icon moves 288 units to the right across the full range; for example 0.5 places it
        // 144 units right of its starting point.
        pos.x = _fishingBarOriPos.x + ( 288.0f * percent );
        _iconFishingBar.transform.localPosition = pos;
    }

    /// <summary>
    /// 게이지바 출력을 조정한다.
    /// </summary>
    /// <param name="show"></param>
    public void ShowGaugeBar( bool show = true )
    {
        _gaugeBar.gameObject.SetActive( show );

        _iconFishingBar.gameObject.SetActive( show );
    }

    /// <summary>
    /// 적용된 낚시대 등급 이미지 표시.
    /// 노말 레어 에픽 등급들 출력
    /// </summary>
    public void SetFishRodBuff( int code )
    {
        // The basic rod hides the panel; other codes not listed here leave the panel as it is.
        if ( code == 280110001 )        // 기본 낚시대
        {
            _imgFish.gameObject.SetActive( false );
        }
        else if ( code == 280110002 )
        {
            _imgFish.gameObject.SetActive( true );
            ChangeSimpleSprite( _imgFishRod, 4244, 56, 56, false, null, true );		// 레어
            _txtFishRod.Text = LocalizationUtil.FindName( code );
        }
        else if ( code == 280110003 )
        {
            _imgFish.gameObject.SetActive( true );
            ChangeSimpleSprite( _imgFishRod, 4245, 56, 56, false, null, true );		// 에픽
            _txtFishRod.Text = LocalizationUtil.FindName( code );
        }
    }

    public void ShowGetFish( int code )
    {
        // 아이템 명, 이미지, 설명
        _itemCode = code;
        _txtFishName.Text = ItemTableInfo.GetItemInfo( _itemCode ).ItemName;
        int fishImgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _itemCode, "item_img_key" );
        ChangeSimpleSprite( _imgGetItem, fishImgKey, 64, 64, false, null, true );

        string desc = LocalizationUtil.FindMent( _itemCode );
        FontReplace convert = new FontReplace( desc, "[#C7B299]" );
        _txtFishDesc.Text = convert._NewText;

        // The shared list is consumed from its last entry; with one item or none left, the next
        // button shows the label for the final step.
        int count = SingletonBase<FishingManager>.Instance._listAccumulatedItemCode.Count;
        if ( count <= 1 )
        {
            _txtNext.Text = LocalizationUtil.GetMent( 920277007 );
        }
        else
        {
            _txtNext.Text = LocalizationUtil.GetMent( 920277005 );
        }
    }

    #region -------- 입력처리 함수 --------

    /// <summary>
    /// 다음 버튼 누르는 경우.
    /// </summary>
    protected void OnClickLogNext( ref POINTER_INFO ptr )
    {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
        {
            UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

            // 1) 리스트 숫자가 1개이하인 경우 리스트 비우고 숨김
            int count = SingletonBase<FishingManager>.Instance._listAccumulatedItemCode.Count;
            // With one item or none, the list is emptied and the result panel is hidden.
            if ( count <= 1 )
            {
                SingletonBase<FishingManager>.Instance._listAccumulatedItemCode.Clear();
                _btnBG.gameObject.SetActive( false );
            }
            else
            {
                UIContainerRoot.PlayClickAction( _btnBG.transform, new Vector3( 0.9f, 0.9f, 1.0f ) );

                // 2) 리스트 숫자가 2개이상인 경우 마지막 항목 제거 후 이전 항목 표시
                SingletonBase<FishingManager>.Instance._listAccumulatedItemCode.RemoveAt( count - 1 );
                // After RemoveAt the list holds count - 1 items, so index count - 2 is its new
                // last entry; for example with 3 items, item 2 is removed and item 1 is shown.
                ShowGetFish( SingletonBase<FishingManager>.Instance._listAccumulatedItemCode[count - 2] );

                // 마지막 항목이면 확인 텍스트로 변경
                if ( count <= 2 )
                {
                    _txtNext.Text = LocalizationUtil.GetMent( 920277007 );
                }
            }
        }
    }

    /// <summary>
    /// 확인 버튼 누르는 경우.
    /// </summary>
    protected void OnClickConfirm( ref POINTER_INFO ptr )
    {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
        {
            UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

            // Clears the press state of every other control before the click effect plays.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
            UIContainerRoot.PlayClickAction( ptr.targetObj.transform );

            // Confirm drops all remaining items at once, unlike the next button, which steps
            // through them one by one.
            SingletonBase<FishingManager>.Instance._listAccumulatedItemCode.Clear();
            _btnBG.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// 돌아가기버튼
    /// </summary>
    /// <param name="ptr"></param>
    protected void OnClickBack( ref POINTER_INFO ptr )
    {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
            UIContainerRoot.PlayClickAction( ptr.targetObj.transform );

            SingletonBase<FishingManager>.Instance.FishingPause();
        }
    }

    #endregion
}
