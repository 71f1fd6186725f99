/*
 * Floating number for a normal attack that plays its animation, follows either a tracked object or
 * a fixed spawn point, and fades out manually. Setup chooses the position mode, resets alpha and
 * starts the animation. LateUpdate repositions and fades each frame, and destroys the number once
 * _moveTrans's animation stops while the shared show count is positive. StartAlphaFadeOut arms the
 * fade with the clip's remaining time.
 */
using UnityEngine;
using System.Collections;

public class UICtnNormalAtkValue : UICtnCombatValueBase
{
	#region Field
	protected float		_totalRematinTime;
	protected float		_curRematinTime;
	
	protected Animation	_animation;
	#endregion Field
	
	#region Override

	protected override void Init()
	{
		base.Init();
		
		_totalRematinTime	= 0f;
		_curRematinTime		= 0f;
	}
	
	public override void Setup(float lifeTime, ObjectBase obj, Vector3? offSet, Vector3? spawnPosition, int value, MoveType moveType, float pixelDelta, bool scale, bool shake)
	{
		_moveType	= moveType;
		
		// A non-null object with an offset wins over the spawn position; with neither,
		// _positionType keeps its earlier value.
		if((UnityEngine.Object)obj != (UnityEngine.Object)null && offSet.HasValue)
		{
			_object					= obj;
			_offset					= offSet;
			_positionType			= PositionType.ObjectTrace;
		}
		else if(spawnPosition.HasValue)
		{
			_spawnPosition	= spawnPosition;
			_positionType	= PositionType.SpawnPosition;
		}
		
		SetAlphas(1f);
		
		SetupProcess(value, moveType, scale, shake);
		
		_animation.Play();
	}
	
	/// <summary>
	/// Ignores the move, scale and shake options: it only positions the number and applies the
	/// value's display count.
	/// </summary>
	protected override void SetupProcess(int value, MoveType moveType, bool scale, bool shake)
	{
		UpdatePosition();
		Setting(GetViewCount(value));
	}
	
	protected override void UpdatePosition()
	{
		base.UpdatePosition();
		// Lifts the base position by 35 world units on y.
		transform.position += Vector3.up * 35f;
	}
	
	protected override void SetChild()
	{
		_defaultTrans		= GameUtil.FindTransformByName(transform, "DefaultRoot");
		_moveTrans			= GameUtil.FindTransformByName(transform, "MoveRoot");
		_animationTrans		= GameUtil.FindTransformByName(transform, "Plane001");
		_txtCount			= GameUtil.FindTransformByName(transform, "TxtCount").GetComponent<SpriteText>();
		_numParentTrans		= _animationTrans;
		
		UICombatValueAniEvent uiCombatValueAniEvent	= transform.GetComponentInChildren<UICombatValueAniEvent>();
		if(uiCombatValueAniEvent != null)
		{
			uiCombatValueAniEvent.Init(this);
			_animation		= uiCombatValueAniEvent.animation;
		}
		
		// Stops the animation and rewinds every state to time 0, so Setup's Play starts from the
		// beginning.
		_animation.Stop();
		
		System.Collections.IEnumerator  etor			= _animation.GetEnumerator();
		while(etor.MoveNext())
		{
			AnimationState ani	= (AnimationState)etor.Current;
			ani.time	= NumberConst.ZERO;
		}
		
		Init();
	}

	protected override void LateUpdate()
	{
		if( !_moveTrans.animation.isPlaying && UICtnCombatValueBase._CurShowCount > 0)
		{
			DestroyCombatValue();
		}
		else
		{
			UpdatePosition();
			AlphaManualUpdate();
		}
	}
	#endregion Override
	
	#region Animation Effect
	protected virtual void AlphaManualUpdate()
	{
		if(_totalRematinTime > 0f && _curRematinTime > 0f)
		{
			// Linear fade from 1 to 0, e.g. total 0.5 s with 0.25 s left gives alpha 0.5; it stops
			// once either time reaches 0.
			var alpha = 1f * (Mathf.Max(0, _curRematinTime) / _totalRematinTime);
			SetAlphas(alpha);
			_curRematinTime -= Time.deltaTime;
		}
	}

	public virtual void StartAlphaFadeOut(string str)
	{
		// Sets both timers to the clip's remaining time (length minus current time), so the fade
		// ends with the clip.
		_curRematinTime		= _totalRematinTime = _animation[_animation.clip.name].length - _animation[_animation.clip.name].time;
	}
	#endregion Animation Effect
}
