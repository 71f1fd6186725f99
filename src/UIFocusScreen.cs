/*
 * Dims the screen behind chosen transforms by pinning them to a fixed Z in front of a faded
 * background, and restores them on release. Create reuses a registered container if one exists,
 * otherwise creates one. Setup then releases any previous targets, records the new targets' world
 * positions and fades the background alpha. LateUpdate re-pins each live target's Z every frame.
 * ReleaseFocus closes the container, puts the targets back at their recorded positions, and either
 * fades out and then destroys the container or destroys it at once.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// UIFocusScreen
/// 포커스 화면
/// </summary>
public class UIFocusScreen : UIContainerBase
{
	protected UIButton _btnBlock;						// [Input Block용 버튼]
	protected UIButton _btnBackGround;					// [BackGround Alpha Sprite]
	protected Transform[] _targets;						// [포커스 타겟]
	protected Vector3[] _oriPositions;					// [포커스 타겟 위치값]
	protected float _zPosition;							// [타겟들의 Z 포지션]

	public static string GetDefaultName()
	{
		return "UIFocusScreen";
	}

	public static UIFocusScreen Create( Transform[] targets, float zPosition, float startAlpha, float endAlpha, float fadeTime, bool isInputBlock )
	{
		UIFocusScreen uiFocusScreen = null;

		// Reusing the existing instance lets a new focus request replace the old one, because
		// Setup restores the previous targets before it adopts the new ones.
		if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) )
		{
			uiFocusScreen = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( GetDefaultName() ) as UIFocusScreen;
		}
		else
		{
			uiFocusScreen = Create<UIFocusScreen>( GetDefaultName(), 351118, false, null );
		}
		uiFocusScreen.Setup( targets, zPosition, startAlpha, endAlpha, fadeTime, isInputBlock );

		return uiFocusScreen;
	}


	// UIContainerBase
	//=================================================================================================
	protected override void SetActivatedInputBack()
	{
		// Back버튼이 없는 화면
		_IsActivatedInputBack = false;
	}
	protected override void _Awake()
	{
	}
	protected override void SetChild()
	{
		_btnBlock = UIContainerRoot.FindChildComponent<UIButton>( transform, "_btnBlock" );				// 무조건 Setup에서 _btnBlock.gameObject.SetActive( isInputBlock )를 해줘야 함
		_btnBackGround = UIContainerRoot.FindChildComponent<UIButton>( transform, "_btnBackGround" );
	}

	protected void Setup( Transform[] targets, float zPosition, float startAlpha, float endAlpha, float fadeTime, bool isInputBlock )
	{
		// 세팅
		Open();
		ReleaseOldTarget();
		_btnBlock.gameObject.SetActive( isInputBlock );

		_zPosition = zPosition;
		// The screen is offset 10 units along Z from the targets' depth; for example, zPosition
		// -50 puts it at -40.
		transform.position = new Vector3( 0, 0, _zPosition + 10.0f );
		// Killing earlier tweens first stops a running fade from overwriting the new start alpha.
		HOTween.Kill( _btnBackGround );
		_btnBackGround.SetColor( new Color( 1, 1, 1, startAlpha ) );
		// With a fadeTime of 0 or less, the background stays at startAlpha and endAlpha is
		// ignored.
		if ( fadeTime > 0.0f )
		{
			Tweener t = HOTween.To( _btnBackGround, fadeTime, new TweenParms().Prop( "Color", new Color( 1, 1, 1, endAlpha ) ) );
			_hotweenList.Add( t );
		}

		_targets = targets;
		_oriPositions = new Vector3[_targets.Length];
		for( int i = 0; i < _oriPositions.Length; ++i )
		{
			// Full world positions are saved, not just Z, so ReleaseOldTarget puts each target
			// back exactly where it was at Setup, even if it moved in X or Y since then.
			_oriPositions[i] = _targets[i].position;
		}
		// Called directly so the Z change applies immediately instead of waiting for the next
		// frame's LateUpdate.
		LateUpdate();
	}
	private void LateUpdate()
	{
		if ( _targets == null )
		{
			return;
		}

		Vector3 pos;
		for ( int i = 0; i < _targets.Length; ++i )
		{
			// Entries that are null or destroyed are skipped, both here and in ReleaseOldTarget.
			if ( _targets[i] != null )
			{
				pos = _targets[i].position;
				pos.z = _zPosition;
				_targets[i].position = pos;
			}
		}
	}

	protected void ReleaseOldTarget()
	{
		if ( _targets == null )
		{
			return;
		}

		// 타겟 원위치
		for( int i = 0; i < _targets.Length; ++i )
		{
			if ( _targets[i] != null )
			{
				_targets[i].position = _oriPositions[i];
			}
		}
		// Clearing _targets stops LateUpdate from pinning Z and makes a second release do nothing.
		_targets = null;
	}

	public void ReleaseFocus( float fadeTime, float endAlpha )
	{
		Close();

		ReleaseOldTarget();

		if ( fadeTime > 0.0f )
		{
			HOTween.Kill( _btnBackGround );
			Tweener t = HOTween.To( _btnBackGround, fadeTime, new TweenParms().Prop( "Color", new Color( 1, 1, 1, endAlpha ) ).OnComplete( CompleteRelease ) );
			_hotweenList.Add( t );
		}
		else
		{
			// Without a fade, the container is destroyed at once and endAlpha has no effect.
			CompleteRelease();
		}
	}
	protected void CompleteRelease()
	{
		// Unity's overloaded equality makes this false once the object is destroyed, so a late
		// tween completion skips the destroy call.
		if ( this != null )
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( _name );
		}
	}
}
