/*
 * Keeps an arrow sprite over a target GameObject, rotated and offset, bobbing in an endless tween,
 * and removes it after an optional lifetime. Create names the container after a sequence name, so
 * several arrows can coexist. Setup then stores the target, offset, rotation and lifetime, applies
 * rotation and position, and starts the tween. Update advances the lifetime, and LateUpdate snaps
 * the container back onto the target every frame.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// Class for making guide arrow.
/// </summary>
public class UIGuideArrow : UIContainerBase
{
    protected Transform   _container;
    protected PackedSprite _imgGuideArrow;

    protected GameObject   _targetObject;
    protected float        _rotate;
    protected Vector3       _offSet;
    protected float        _aliveTime;
    protected float        _currentAliveTime;

    public static string GetDefaultName()
    {
        return "UIGuideArrow";
    }

    /// <summary>
    /// For example, seqName "step1" gives "UIGuideArrow_step1"; TimeUpdate destroys the arrow by
    /// this same name.
    /// </summary>
    public static string GetName( string seqName )
    {
        return GetDefaultName() + "_" + seqName;
    }

    public static UIGuideArrow Create( string seqName, GameObject targetObject, Vector3 offset, float rotate, float aliveTime )
    {
        UIGuideArrow guideArrow = UIContainerBase.Create<UIGuideArrow>( GetName( seqName ), 351121 );
        guideArrow.Setup( targetObject, offset, rotate, aliveTime );

        return guideArrow;
    }

    protected override void SetActivatedInputBack()
    {
        // 뒤로가기 정보 삽입하지 않음.
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _container  = this.transform.FindChild("_container");
        _imgGuideArrow = UIContainerRoot.FindChildComponent< PackedSprite >( _container, "_imgGuideArrow" );
    }

    protected void Setup( GameObject targetObject, Vector3 offset, float rotate, float aliveTime)
    {
        this._targetObject = targetObject;
        this._offSet   = offset;
        this._rotate   = rotate;
        this._aliveTime = aliveTime;

        RotateArrow();
        UpdatePosition();

        /// tween.
        Tweener tw = HOTween.To( _imgGuideArrow.transform, 0.5f,
                                 new TweenParms().Prop("localPosition", new Vector3( 0.0f, -5.0f, 0.0f ) ).Ease(EaseType.EaseInCubic).Loops( -1, LoopType.Yoyo ) );
        // The arrow's local position yoyos between its start and (0, -5, 0) every 0.5 seconds and
        // loops forever (-1); it is moved inside the rotated container, so the bob follows the
        // arrow's rotation.
        _hotweenList.Add( tw );
    }

    protected void RotateArrow()
    {
        Quaternion rot;
        rot = new Quaternion();
        // Rotation is applied only around Z, in degrees, and to _container rather than the sprite.
        rot.eulerAngles = new Vector3( 0, 0, this._rotate );

        _container.rotation = rot;
    }

    protected void Update()
    {
        TimeUpdate();
    }

    protected void TimeUpdate()
    {
        // A negative aliveTime turns off expiry. With aliveTime 3, the container is destroyed
        // through the manager, without calling Close, on the first frame after 3 seconds have
        // accumulated.
        if ( _aliveTime >= 0.0f )
        {
            if ( _currentAliveTime < _aliveTime )
            {
                _currentAliveTime += Time.deltaTime;
            }
            else
            {
                // close.
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( this._name );
            }
        }
    }

    protected void LateUpdate()
    {
        UpdatePosition();
    }

    protected void UpdatePosition()
    {
        // Without a target, the container stays where it was last placed.
        if ( _targetObject == null )
        {
            return;
        }

        // World position is copied first, then the offset is added in local space, so the offset
        // is in the parent's local units.
        _container.transform.position = _targetObject.transform.position;
        _container.transform.localPosition += _offSet;
    }

}
