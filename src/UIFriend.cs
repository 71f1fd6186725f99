/*
 * Runs the friend management screen: three tabs that each show a sub-panel under the outer board,
 * plus a shared title bar. Create builds the container, and Setup labels and positions the tabs,
 * then asks the server for a batch change check. Only when that check succeeds does it select the
 * requested tab, through the static CallSetFromState lookup. SetFromState switches tabs by calling
 * TapSetup for every index, turning one on and the rest off. Refresh forwards to every panel
 * created so far, or, while the object is inactive, sets a flag that OnEnable consumes. Closing
 * reports the friend count to achievements, closes the title bar, destroys the container and shows
 * the village meshes again.
 */
using UnityEngine;
using System.Text;
using Constants;

/// <summary>
/// UIFriend
/// [친구관리] UI
/// </summary>

public class UIFriend : UIContainerBase
{
    /// <summary>
    /// 친구 UI 상태
    /// </summary>
    public enum FriendState
    {
        /// <summary>
        /// Enum values double as tab indices: TapSetup casts the index to FriendState, and
        /// OnClickTabBg maps the button-name suffixes 1 to 3 onto values 0 to 2.
        /// </summary>
        Friend = 0,             // [나의 친구]
        FriendWaitConfirm,      // [나에게 온 요청]
        FriendFind,             // [친구 찾기] 이 3개는 각각 다른 탭에 구의되어 있으니, 절대 수정 불가!!!!

        /// <summary>
        /// Count is not a tab; Setup uses it as a starting state that differs from every real tab,
        /// so the first SetFromState call always applies.
        /// </summary>
        Count,                  // [총 갯수]
    }

    #region type define
    /// <summary>
    /// FriendTab
    /// </summary>
    public class FriendTab
    {
        public UIButton _btnTabBg;                  // [탭 클릭 버튼]
        public PackedSprite _imgTab;                // [탭 이미지]
        public SpriteText _txtTab;                  // [탭 텍스트]
    }
    #endregion

    // member
    //=========================================================================================================
    protected int _tabCount;                // [탭 갯수]
    /// <summary>
    /// SetChild fills one entry each for the children _btnTabBg1 to _btnTabBg3.
    /// </summary>
    protected FriendTab[] _uiTab;           // [탭]
    protected BTButton _btnOutBg;           // [탭 외각 판]
    [System.NonSerialized]
    public FriendState _curState;           // [현재 상태]
    protected UIBtnFriendList _btnFriendList;                           // [나의 친구]
    protected UIBtnFriendWaitConfirm _btnFriendWaitConfirm;             // [수락 대기 리스트]
    protected UIBtnFriendFind _btnFriendFind;                           // [친구 찾기]
    public UIBtnFriendRecommended _btnFriendRecommended;                // [레벨업 추천]
    public UICommonBase _uiTitle;                                       // [타이틀바]
    public bool _isRefresh;                                              // [리프레시를 해야하나? (최초 비활성 상태에서의 갱신방지)]
    public int _maxFriendCount = 50;                                    // [최대 친구 수]
    public int _maxSlotCount = 20;                                      // [친구 슬롯 갯수]

    /// <summary>
    /// Tab i is placed at x = -520 + 190 * i, giving -520, -330 and -140, all at y 235.
    /// </summary>
    protected float _startPosX = -520.0f;                                // [시작 x]
    protected float _startPosY = 235.0f;                                 // [시작 y]
    protected float _deltaX = 190.0f;                                    // [x 좌표 보정떄 Delta 값]

    // UIContainerBase
    //============================================================================================================
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }
    public override void OnInputBack()
    {
        Close();
    }
    protected override void _Awake()
    {
        BackStepUI();
    }

    protected override void CloseProccess()
    {
        int cnt = SingletonGameObjectBase<FriendManager>.Instance._CurrentMyFriendCount;
        // A count of zero is not reported to the achievement manager.
        if ( 0 < cnt )
        {
            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo( AchieveType.FriendCount, cnt, true );
        }

        if ( _uiTitle != null )
        {
            _uiTitle.Close();
        }

        // The container is destroyed directly here, with no closing tween.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( _name );

        SingletonGameObjectBase<VillageManager>.Instance.SetVisibleVillageObjectMesh( true );
    }
    
    /// <summary>
    /// 생성
    /// </summary>
    public static string GetDefaultName()
    {
        return "UIFriend";
    }
    public static UIFriend Create( FriendState curState = FriendState.Friend )
    {
        UIFriend uiFriend = Create<UIFriend>( GetDefaultName(), 351119, false, null );
        uiFriend.Setup( curState );

        return uiFriend;
    }

    protected override void SetChild()
    {
        base.SetChild();

        // Fixed at 3 to match the three tab values of FriendState; the child names built below
        // depend on it.
        _tabCount = 3;
        _btnOutBg = UIContainerRoot.FindChildComponent<BTButton>( transform, "_btnOutBg" );

        // tab
        _uiTab = new FriendTab[_tabCount];
        StringBuilder sb = new StringBuilder();
        for ( int i = 0; i < _tabCount; ++i )
        {
            _uiTab[i] = new FriendTab();

            // Builds the names _btnTabBg1, _btnTabBg2 and _btnTabBg3 from the one-based index.
            sb.Append( "_btnTabBg" );
            sb.Append( i + 1 );

            _uiTab[i]._btnTabBg = UIContainerRoot.AddInputDelegate<UIButton>( transform, sb.ToString(), OnClickTabBg );
            // Resetting the length reuses the builder, so the next index does not append to the
            // previous name.
            sb.Length = 0;
            _uiTab[i]._imgTab = UIContainerRoot.FindChildComponent<PackedSprite>( _uiTab[i]._btnTabBg.transform, "_imgTab" );
            _uiTab[i]._txtTab = UIContainerRoot.FindChildComponent<SpriteText>( _uiTab[i]._imgTab.transform, "_txtTab" );

        }
    }

    /// <summary>
    /// 셋업
    /// </summary>
    /// <param name="curState"></param>
    public void Setup( FriendState curState )
    {
        // 초기화
        _curState = FriendState.Count;
        // The title bar is created once and kept across Setup calls; CloseProccess is what closes
        // it.
        if ( _uiTitle == null )
        {
            _uiTitle = UICommonBase.Create( UIConstants.TitleUI.UIFriend, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.HeroCoin );
        }

        // 텍스트 세팅
        _uiTab[0]._txtTab.Text = LocalizationUtil.GetMent( 920215004 );
        _uiTab[1]._txtTab.Text = LocalizationUtil.GetMent( 920215005 );
        _uiTab[2]._txtTab.Text = LocalizationUtil.GetMent( 920215014 );

        // 위치 세팅
        for ( int i = 0; i < _tabCount; ++i )
        {

        	// Every tab gets the same Z of -650; only X changes with the index.
        	_uiTab[i]._btnTabBg.transform.localPosition = new Vector3( _startPosX + ( _deltaX * i ), _startPosY, -650.0f );
        }

        // 일괄 갱신
        ProtocolManager.Instance.friendProtocol.RequestCheckChange( ( obj ) =>
        {
            // 일괄 갱신 성공
            if ( obj == true )
            {
                CallSetFromState( curState );
            }
        } );

        // Open runs right away, before the server reply, so panel selection happens later in the
        // callback.
        Open();

        // 알림 끄기
        SingletonGameObjectBase<AlertManager>.Instance.HideAlert( Constants.AlertType.FriendInvite );
    }

    /// <summary>
    /// UI에서 상태 갱신을 시켜주는 함수.. (정적함수)
    /// </summary>
    /// <param name="state">state.</param> 
    public static void CallSetFromState( FriendState state )
    {
        // Static so callers without a reference, such as the server callback, can reach the live
        // instance; it does nothing when no UIFriend container exists.
        if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) )
        {
            UIFriend uiFriend = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( GetDefaultName() ) as UIFriend;
            if ( uiFriend != null )
            {
                uiFriend.SetFromState( state );
            }
        }
    }

    /// <summary>
    /// UI에서 상태 갱신을 시켜주는 함수..여러개 중에 선택따라 바꿔주기위함
    /// </summary>
    /// <param name="state">state.</param>
    public void SetFromState( FriendState state )
    {
        // 선택된 탭만 활성화
        if ( _curState != state )
        {
            // Selecting the tab that is already active does nothing; for example, tapping tab 1
            // while Friend is active skips both TapSetup and the panel's Refresh.
            _curState = state;
            for ( int i = 0; i < _tabCount; ++i )
            {
                if ( i == (int)_curState )
                {
                    TapSetup( true, i );
                }
                else
                {
                    TapSetup( false, i );
                }
            }
        }
    }

    public void TapSetup( bool isOn, int tabIndex )
    {
        if ( isOn == true )
        {
            // play 이미지 play
            _uiTab[tabIndex]._imgTab.PlayAnim( "1" );
            _uiTab[tabIndex]._txtTab.SetColor( UIConstants.UIConst.UITabSelect );

            // tabIndex must be 0 to 2, because this cast relies on the order of FriendState.
            switch ( (FriendState)tabIndex )
            {
                case FriendState.Friend:
                    // Each panel is created the first time its tab is selected and parented under
                    // _btnOutBg; after that it is kept and only hidden when another tab is chosen.
                    if ( _btnFriendList == null )
                    {
                        _btnFriendList = UIBtnFriendList.Create( this, _btnOutBg.transform );
                    }
                    _btnFriendList.gameObject.SetActive( true );
                    _btnFriendList.Refresh();
                    break;
                case FriendState.FriendWaitConfirm:
                    if ( _btnFriendWaitConfirm == null )
                    {
                        _btnFriendWaitConfirm = UIBtnFriendWaitConfirm.Create( this, _btnOutBg.transform );
                    }
                    _btnFriendWaitConfirm.gameObject.SetActive( true );
                    _btnFriendWaitConfirm.Refresh();
                    break;
                case FriendState.FriendFind:
                    if ( _btnFriendFind == null )
                    {
                        _btnFriendFind = UIBtnFriendFind.Create( this, _btnOutBg.transform );
                    }
                    _btnFriendFind.gameObject.SetActive( true );
                    // Only the find panel is Reset before Refresh, so its state is cleared each
                    // time its tab is selected, while the other two panels keep theirs.
                    _btnFriendFind.Reset();
                    _btnFriendFind.Refresh();
                    break;
            }
        }
        else
        {
            // play 이미지 idle
            _uiTab[tabIndex]._imgTab.PlayAnim( "0" );
            _uiTab[tabIndex]._txtTab.SetColor( UIConstants.UIConst.UITabEnable );

            switch ( (FriendState)tabIndex )
            {
                case FriendState.Friend:
                    // Turning a tab off can reach a panel that was never created, which is why
                    // each case checks for null.
                    if ( _btnFriendList != null )
                    {
                        _btnFriendList.gameObject.SetActive( false );
                    }
                    break;
                case FriendState.FriendWaitConfirm:
                    if ( _btnFriendWaitConfirm != null )
                    {
                        _btnFriendWaitConfirm.gameObject.SetActive( false );
                    }
                    break;
                case FriendState.FriendFind:
                    if ( _btnFriendFind != null )
                    {
                        _btnFriendFind.gameObject.SetActive( false );
                    }
                    break;
            }
        }
    }

    #region ----- 입력처리 함수 -----
    /// <summary>
    /// OnClick_TabBg
    /// </summary>
    protected void OnClickTabBg( ref POINTER_INFO ptr )
    {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
            UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
            UIContainerRoot.PlayUISound( UIConstants.UISound.select_basic );

            // Reads the last character of the tapped button's name; for example, _btnTabBg2 gives
            // 2, which maps to state index 1 (FriendWaitConfirm). Only a single-digit suffix is
            // read this way.
            int targetIdx = System.Convert.ToInt32( ptr.targetObj.name[ptr.targetObj.name.Length - 1].ToString() );
            SetFromState( (FriendState)( targetIdx - 1 ) );
        }
    }
    #endregion

    /// <summary>
    /// 다른 스크립트에서 코인 보내기를 호출할 수 있도록 함.
    /// </summary>    
    public static void CallSendCoin( FriendInfo targetFriend )
    {
        if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) )
        {
            UIFriend uiFriend = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( GetDefaultName() ) as UIFriend;
            if ( uiFriend != null )
            {
                uiFriend.SendCoin( targetFriend );
            }
        }
    }

    /// <summary>
    /// 코인 보내기.
    /// </summary>
    /// <param name="targetFriend">보낼 친구 정보</param>
    public void SendCoin( FriendInfo targetFriend )
    {
        // Only the Friend state forwards coin sending; in the other states the call does nothing.
        switch ( _curState )
        {
            case FriendState.Friend:
            {
                if ( _btnFriendList != null )
                {
                    _btnFriendList.SendCoin( targetFriend );
                }
            }
            break;
        }
    }

    /// <summary>
    /// Refreshes every panel created so far, whether visible or hidden, including
    /// _btnFriendRecommended, which this class only reads.
    /// </summary>
    public override void Refresh()
    {
        if ( gameObject.activeInHierarchy == true )
        {
            if ( _btnFriendList != null )
            {
                _btnFriendList.Refresh();
            }

            if ( _btnFriendWaitConfirm != null )
            {
                _btnFriendWaitConfirm.Refresh();
            }

            if ( _btnFriendFind != null )
            {
                _btnFriendFind.Refresh();
            }

            if ( _btnFriendRecommended != null )
            {
                _btnFriendRecommended.Refresh();
            }
        }
        else
        {
            // While the object is inactive the refresh is deferred, and OnEnable runs it once when
            // the object becomes active again.
            _isRefresh = true;
        }
    }

    private void OnEnable()
    {
        if ( _isRefresh == true )
        {
            Refresh();
            // The flag is cleared after Refresh, and Refresh only sets it while inactive, so this
            // cannot loop.
            _isRefresh = false;
        }
    }
}
