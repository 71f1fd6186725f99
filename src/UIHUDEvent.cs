/*
 * HUD widget showing the current daily event and hot time event icons. Create builds it, and Setup
 * asks EventManager for both event codes and passes each to its setter. A positive code looks up
 * the event's icon key in the data table. SetEventImg shows and loads the icon only for a positive
 * key, and its result enables or disables the matching button. Tapping the daily button opens
 * UIDailyEvent; tapping the hot time button only plays click feedback.
 */
using HS = OBTARIX;
using Holoville.HOTween.Core;

public class UIHUDEvent : UIContainerBase
{
	protected UIButton	_btnDaily;
	protected SpriteText		_txtDaily;
	protected SimpleSprite		_imgDaily;
	protected PackedSprite		_imgDailyTxtBg;
	protected SimpleSprite	_imgHotTime;
	protected UIButton _btnHotTime;

    public static string GetDefaultName()
    {
        return "UIHUDEvent";
    }

    public static UIHUDEvent Create()
    {
		UIHUDEvent ret = UIContainerBase.Create<UIHUDEvent>( GetDefaultName(), 567770 );
		ret.Setup();

        return ret;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        base.SetChild();

        // Lookups are chained, so the order matters: the daily text sits under its background,
        // which sits under _btnDaily, and _btnHotTime sits under _imgHotTime.
        _btnDaily = UIContainerRoot.AddInputDelegate< UIButton >( this.transform, "_btnDaily", OnClickDaily );
        _imgDailyTxtBg = UIContainerRoot.FindChildComponent< PackedSprite>( this._btnDaily.transform, "_imgDailyTxtBg" );
        _txtDaily   = UIContainerRoot.FindChildComponent<SpriteText>( _imgDailyTxtBg.transform, "_txtDaily"	);
        _imgDaily   = UIContainerRoot.FindChildComponent<SimpleSprite>( this._btnDaily.transform, "_imgDaily" );
        
        _imgHotTime = UIContainerRoot.FindChildComponent< SimpleSprite >( transform, "_imgHotTime" );
        _btnHotTime = UIContainerRoot.AddInputDelegate<UIButton>( this._imgHotTime.transform, "_btnHotTime", OnClickHotTime );
    }
            
    public void Setup()
    {
        int eventCode = SingletonGameObjectBase<EventManager>.Instance.GetDailyEventCode();
        SetDailyEvent(eventCode);

        int hotTimeEventCocde = SingletonGameObjectBase<EventManager>.Instance.GetHotTimeEventCode();
        SetHotTimeEvent(hotTimeEventCocde);
    }

    /// <summary>
    /// Code 0 hides the whole daily button. A positive code whose icon key is 0 keeps the button
    /// and its name visible but hides the icon and disables the button.
    /// </summary>
    public void SetDailyEvent( int eventCode )
    {
        if ( eventCode > 0 )
        {
            this._btnDaily.gameObject.SetActive( true );
            this._txtDaily.Text = LocalizationUtil.FindName( eventCode );
            int iconPathKey = (int)SingletonGameObjectBase<HS.DataTable>.Instance.GetData( eventCode, "icon_img_key" );
            // 96 x 51 is the daily icon size passed to ChangeSimpleSprite.
            _btnDaily.controlIsEnabled = SetEventImg( this._imgDaily, iconPathKey, 96, 51 );
        }
        else
        {
            this._btnDaily.gameObject.SetActive( false );
        }
    }
    
    /// <summary>
    /// Hot time has no text. Deactivating _imgHotTime also hides _btnHotTime, because the button is
    /// its child.
    /// </summary>
    public void SetHotTimeEvent( int eventCode )
    {
        if ( eventCode > 0 )
        {
            int iconPathKey = (int)SingletonGameObjectBase<HS.DataTable>.Instance.GetData( eventCode, "icon_img_key" );
            _btnHotTime.controlIsEnabled = SetEventImg( this._imgHotTime, iconPathKey, 85, 78 );
        }
        else
        {
            this._imgHotTime.gameObject.SetActive( false );
        }
    }

	/// <summary>
	/// Returns whether an icon was shown, so callers can reuse the result as the button's enabled
	/// state.
	/// </summary>
	public bool SetEventImg( SimpleSprite img, int pathKey, int width, int height )
	{
		if ( pathKey > 0 )
		{
			img.gameObject.SetActive( true );
			ChangeSimpleSprite( img, pathKey, width, height );
			return true;
		}
		else
		{
			img.gameObject.SetActive( false );
			return false;
		}
	}

    protected void OnClickDaily( ref POINTER_INFO ptr )
    {
        // Only TAP events are handled. Other controls are detargeted for this pointer id before
        // the click animation and sound play.
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            UIControlManager.Instance._uiManager.DetargetAllExcept( ptr.id );

            UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
            UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic, 1.0f );

            UIDailyEvent.Create();
        }
    }
    
    protected void OnClickHotTime( ref POINTER_INFO ptr )
    {
        // Gives the same feedback as the daily button but opens no window.
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            UIControlManager.Instance._uiManager.DetargetAllExcept( ptr.id );

            UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
            UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic, 1.0f );
        }
    }
}
