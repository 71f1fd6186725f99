/*
 * Highlights an area with one of three blinking images, follows an optional target and closes
 * after an optional lifetime. Create builds a container named per sequence. Setup stores the
 * target, offset and lifetime; SetSelect hides all three images, then shows and tweens the chosen
 * one; Setup then places and opens the container. Update counts the lifetime and calls Close,
 * whose override destroys the container through the manager. LateUpdate keeps the image positioned
 * every frame.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

/// <summary>
/// Class for making blinking dim including select area.
/// </summary>
public class UIGuideBlink : UIContainerBase
{
    public enum ImgType
    {
        Circle     = 0,
        Rect       = 1,
        RoundButton= 2,
    }

    protected PackedSprite   _imgCircleBlink;
    protected BTButton       _imgRectBlink;
    protected BTButton       _imgRoundButtonBlink;

    /// <summary>
    /// Whichever image SetSelect chose; the tween and UpdatePosition act only on it, through the
    /// AutoSpriteBase type shared by PackedSprite and BTButton.
    /// </summary>
    protected AutoSpriteBase _selectedImg;

    protected GameObject     _targetObject;
    protected Vector3        _offSet;
    protected float          _aliveTime;
    protected float          _currentAliveTime;

    public static string GetDefaultName()
    {
        return "UIGuideBlink";
    }

    public static string GetName( string seqName )
    {
        return GetDefaultName() + "_" + seqName;
    }

    public static UIGuideBlink Create( string seqName,
                                       GameObject targetObject, Vector3 offset, Vector2 size,
                                       float aliveTime, ImgType imgType )
    {
        UIGuideBlink guideBlink = UIContainerBase.Create<UIGuideBlink>( GetName( seqName ), 351122 );
        guideBlink.Setup( targetObject, offset, size, aliveTime, imgType );

        return guideBlink;
    }

    protected override void SetActivatedInputBack()
    {
        // 뒤로가기 정보 삽입하지 않음.
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _imgCircleBlink = UIContainerRoot.FindChildComponent< PackedSprite >( transform, "_imgCircleBlink" );
        _imgRectBlink   = UIContainerRoot.FindChildComponent< BTButton >( transform, "_imgRectBlink" );
        _imgRoundButtonBlink = UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_imgRoundButtonBlink");
    }

    protected void Setup( GameObject targetObject, Vector3 offset, Vector2 size, float aliveTime, ImgType imgType )
    {
        this._targetObject = targetObject;
        this._offSet = offset;
        this._aliveTime = aliveTime;
        // Lifetime counts from zero at setup.
        this._currentAliveTime = 0.0f;

        SetSelect( imgType, size );

        UpdatePosition();
        Open();
    }

    protected void SetSelect( ImgType imgType, Vector2 size )
    {
        // All three images are hidden first, so only the chosen one ends up visible.
        _selectedImg = null;

        _imgCircleBlink.gameObject.SetActive( false );
        _imgRectBlink.gameObject.SetActive( false );
        _imgRoundButtonBlink.gameObject.SetActive(false);

        switch( imgType )
        {
            case ImgType.Circle   : _selectedImg = _imgCircleBlink; break;
            case ImgType.RoundButton : _selectedImg = this._imgRoundButtonBlink; break;
            case ImgType.Rect : _selectedImg = _imgRectBlink; break;
            default:
                return;
        }

        _selectedImg.gameObject.SetActive( true );
        // The size is applied if either dimension is positive; Vector2.zero keeps the prefab size,
        // while (200, 0) still calls SetSize(200, 0). UpdateUVs follows the resize.
        if( ( 0.0f < size.x )||( 0.0f < size.y ) )
        {
            _selectedImg.SetSize( size.x, size.y );
            _selectedImg.UpdateUVs();
        }

        /// tween.
        Tweener tw = HOTween.To( _selectedImg, 0.8f,
                                 new TweenParms().Prop("Color", new PlugColor( new Color( 1.0f, 1.0f, 1.0f, 0.3f ) ) )
                                 .Ease(EaseType.Linear).Loops( -1, LoopType.Restart ) );
        // The colour runs linearly over 0.8 seconds toward white at 0.3 alpha, then jumps back to
        // the start colour and repeats forever, which produces the blink.
        _hotweenList.Add( tw );
    }

    protected void Update()
    {
        TimeUpdate();
    }

    protected void TimeUpdate()
    {
        // A negative aliveTime keeps the highlight until it is closed elsewhere.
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
        // With a target, the image takes the target's world position plus a local offset; without
        // one, the offset is used as the image's local position itself.
        if ( _targetObject != null )
        {
            _selectedImg.transform.position = _targetObject.transform.position;
            _selectedImg.transform.localPosition += _offSet;
        }
        else
        {
            _selectedImg.transform.localPosition = _offSet;
        }
    }

    /// <summary>
    /// Does not call base.CloseProccess; it goes straight to destroying the container.
    /// </summary>
    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( this._name );
    }

}
