/*
 * Shows a localized guide message on a background sized to the text, optionally following a target
 * transform, and closes it after a lifetime. Create builds a container named from the uid. Init
 * then limits the text width, applies font replacement, chooses and sizes one background, stores
 * the target, offset and lifetime, and opens the container. OpenProccess plays a scale pop-in.
 * Update drives the lifetime, LateUpdate repositions the container, and CloseProccess destroys it
 * through the manager.
 */
using System.Text;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// Class for making guide text.
/// </summary>
public class UIGuideText : UIContainerBase
{
    public enum BGType
    {
        Scroll = 0,
        Speechbubble_r = 1,
        Speechbubble_l = 2,
    }

    private Transform _container;
    
    private BTButton _imgBgScroll;
    private BTButton _imgBgSpeechBubble;
    
    private SpriteText _txtMent;

    private Vector3 _offset;
    private Transform _targetObject;
    protected float      _aliveTime;
    protected float      _currentAliveTime;

    /// <summary>
    /// For example, uid "intro" gives "UIGuideText_intro"; each distinct uid yields its own
    /// container.
    /// </summary>
    public static string GetDefaultName( string uid )
    {
        StringBuilder strBuild = new StringBuilder( "UIGuideText_" );
        strBuild.Append( uid );

        return strBuild.ToString();
    }

    protected override void SetActivatedInputBack()
    {
        // 뒤로가기 정보 삽입하지 않음
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _container  	= transform.FindChild("_container");
        _imgBgScroll 	    = UIContainerRoot.FindChildComponent<BTButton>(_container, "_imgBgScroll");
        _imgBgSpeechBubble 	= UIContainerRoot.FindChildComponent<BTButton>(_container, "_imgBgSpeechBubble");
        _txtMent			= UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtMent");
    }
    
    public static UIGuideText Create( int width, int mentCode, Transform targetObj, Vector3 offset, float aliveTime, string uidName, UIGuideText.BGType bgType = UIGuideText.BGType.Scroll )
    {
        UIGuideText uiGuideText = UIContainerBase.Create< UIGuideText >( GetDefaultName( uidName ), 351123 );
        uiGuideText.Init( width, mentCode, targetObj, offset, aliveTime, bgType );

        return uiGuideText;
    }
    
    public void Init( int width, int mentCode, Transform targetObj, Vector3 offset, float aliveTime, UIGuideText.BGType bgType )
    {
        // Width, text and character size are all set before Size is read below, so the background
        // is sized from the final text.
        _txtMent.SetMaxWidth( width );

        string text = LocalizationUtil.GetMent (mentCode);
        // FontReplace receives the ment and the tag string. Its _NewText is what gets displayed,
        // and a positive _fontSize overrides the character size.
        Constants.FontReplace obj = new Constants.FontReplace( text , "[#593f32]" );
        _txtMent.Text = obj._NewText;
        
        if ( obj._fontSize > 0 )
        {
            _txtMent.SetCharacterSize( obj._fontSize );
        }
        
        // 배경 사이즈 조정
        Vector2 textSize = _txtMent.Size;

        // Scroll pads the text by 120 x 60, so 300 x 40 text gives 420 x 100. The speech bubble
        // pads by 50 on each axis and is mirrored with X scale -1 for the right-side type. Any
        // other value leaves both backgrounds as they are in the prefab.
        switch ( bgType )
        {
            case UIGuideText.BGType.Scroll :
                _imgBgScroll.gameObject.SetActive( true );
                _imgBgSpeechBubble.gameObject.SetActive( false );
                _imgBgScroll.SetSize( textSize.x + 120, textSize.y + 60 );
                break;
            case UIGuideText.BGType.Speechbubble_l :
                _imgBgScroll.gameObject.SetActive( false );
                _imgBgSpeechBubble.gameObject.SetActive( true );
                _imgBgSpeechBubble.transform.localScale = new Vector3( 1, 1, 1 );
                _imgBgSpeechBubble.SetSize( textSize.x + 50, textSize.y + 50 );
                break;
            case UIGuideText.BGType.Speechbubble_r :
                _imgBgScroll.gameObject.SetActive( false );
                _imgBgSpeechBubble.gameObject.SetActive( true );
                _imgBgSpeechBubble.transform.localScale = new Vector3( -1, 1, 1 );
                _imgBgSpeechBubble.SetSize( textSize.x + 50, textSize.y + 50 );
                break;
        }

        this._targetObject            = targetObj;
        this._offset                  = offset;
        this._aliveTime               = aliveTime;
        this._currentAliveTime        = 0.0f;

        Open();
    }

    protected override void OpenProccess()
    {
        // Starts at 80% scale and eases to full size over 0.3 seconds, with EaseOutBack overshoot;
        // base.OpenProccess is not called.
        _container.localScale = new Vector3( 0.8f, 0.8f, 1.0f );
        Tweener tw = HOTween.To( _container, 0.3f,
                                 new TweenParms().Prop( "localScale", new Vector3( 1.0f, 1.0f, 1.0f ) ).Ease( EaseType.EaseOutBack ) );
        _hotweenList.Add( tw );
    }

    protected void Update()
    {
        TimeUpdate();
    }

    protected void TimeUpdate()
    {
        // A negative aliveTime keeps the text until it is closed elsewhere; otherwise Close runs
        // on the first frame after aliveTime seconds.
        if ( _aliveTime >= 0.0f )
        {
            if ( _currentAliveTime < _aliveTime )
            {
                _currentAliveTime += Time.deltaTime;
            }
            else
            {
                // close.
                Close();
            }
        }
    }

    protected void LateUpdate()
    {
        UpdatePosition();
    }

    protected void UpdatePosition()
    {
        // With a target, the world position is copied, then the offset is added locally; without
        // one, the offset becomes the local position.
        if ( _targetObject != null )
        {
            _container.position = _targetObject.position;
            _container.transform.localPosition += _offset;
        }
        else
        {
            _container.transform.localPosition = _offset;
        }
    }
    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( this._name );
    }
}
