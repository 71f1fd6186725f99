/*
 * Virtual joystick: a press or drag on the move area shows a knob under the pointer, clamped to a
 * radius around its parent, and exposes the knob's local offset as _JoystickMoveDelta. ClickMoveBG
 * routes pointer events: a press starts, drags update, and any other unhandled event ends. Input
 * is also ended whenever the InputController's allowed-input flags lack Move. MoveStart shows the
 * knob and restarts a glow particle at its position; MoveEnd zeroes the delta and hides and
 * recentres the knob.
 */
using UnityEngine;
public class UICtnMoveController : UIContainerBase
{
	#region Field
	UIButton							_uiBtnMove;
	UIButton							_uiBtnMoveCenter;
	
	/// <summary>
	/// Radius limit for the knob's local offset; _Awake sets it to 150 regardless of this
	/// initializer.
	/// </summary>
	public float						maxMoveDistance					= 65f;

	ParticleSystem						_particleInput;
		
	/// <summary>
	/// The knob's local x and y within the clamp radius; zero while no input is active.
	/// </summary>
	public Vector2						_JoystickMoveDelta				{ get; private set; }
	#endregion Field
	#region Container
	public static string GetDefaultName()
	{
		return "UICtnMoveController";
	}

	public static UICtnMoveController Create()
	{
		UICtnMoveController container = UIContainerBase.Create<UICtnMoveController>(GetDefaultName(), 351097, false, "AssetBundleCacheNoDelete");
		return container;
	}
	#endregion Container
	
	#region Override

	#region Container
	protected override void SetActivatedInputBack()
	{
		// default가 http닫기.
		_IsActivatedInputBack		= false;
	}

	protected override void _Awake()
	{
		base._Awake();
		
		maxMoveDistance				= 150f;
	}

	protected override void SetChild()
	{
		_particleInput				= UIContainerRoot.FindChildComponent<ParticleSystem>(transform, "Particle_button_glow_blue");
		
		_uiBtnMove					= UIContainerRoot.AddInputDelegate<UIButton>(transform, "UIBtnMove", ClickMoveBG);
		_uiBtnMoveCenter			= UIContainerRoot.FindChildComponent<UIButton>(_uiBtnMove.transform, "UIBtnMoveCenter");
		_uiBtnMoveCenter.gameObject.SetActive(false);
		
		_uiBtnMoveCenter.gameObject.AddComponent<BoxCollider>();
		// The knob gets a BoxCollider that starts disabled.
		_uiBtnMoveCenter.collider.enabled					= false;
	}
	#endregion Container
	#endregion Override

	#region Event
	protected void ClickMoveBG(ref POINTER_INFO ptr)
	{
		// Move not allowed: any active drag is cancelled and this event is not processed.
		if( !GameUtil.IsMarked( (int)InputController.Instance._allowInputType, (int)AllowInputType.Move ) )
		{
			MoveEnd();
			return ;
		}
		
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.PRESS:
			MoveStart(ptr.devicePos);
			break;
		case POINTER_INFO.INPUT_EVENT.NO_CHANGE:
		case POINTER_INFO.INPUT_EVENT.DRAG:
			
			// A drag with the knob hidden is treated as a new press, so input starting elsewhere
			// still picks up the joystick.
			if(!_uiBtnMoveCenter.gameObject.activeInHierarchy)
			{
				MoveStart(ptr.devicePos);
			}
			else
			{
				MoveUpdate(ptr.devicePos);
			}
			break;
		case POINTER_INFO.INPUT_EVENT.MOVE:
			break;
		default:
			// Every event not listed above (for example a release) ends the move.
			MoveEnd();
			break;
		}
	}
	#endregion Event
	
	#region Process
	protected void MoveStart(Vector3 curPos)
	{
		_uiBtnMoveCenter.gameObject.SetActive(true);
		MoveUpdate(curPos);
		
		if(_particleInput != null)
		{
			// Keeps the particle's own z and only moves it to the knob's x and y.
			_particleInput.transform.position = new Vector3(_uiBtnMoveCenter.transform.position.x, _uiBtnMoveCenter.transform.position.y,_particleInput.transform.position.z);
			_particleInput.time				= 0f;
			_particleInput.Play();
		}
	}
	
	protected void MoveUpdate(Vector3 curPos)
	{
		curPos						= UIControlManager.Instance._uiCamera.ScreenToWorldPoint(curPos);
		// Forces the knob's world z to its parent's z before clamping.
		curPos.z					= _uiBtnMove.transform.position.z;
		
		_uiBtnMoveCenter.transform.position					= curPos;
		// Compares squared lengths to avoid a square root; e.g. a local offset of (300, 0) with
		// radius 150 becomes (150, 0).
		if(_uiBtnMoveCenter.transform.localPosition.sqrMagnitude > maxMoveDistance * maxMoveDistance)
		{
			_uiBtnMoveCenter.transform.localPosition				= _uiBtnMoveCenter.transform.localPosition.normalized * maxMoveDistance;
		}

		// Shifts the knob 10 units towards negative z after the clamp.
		_uiBtnMoveCenter.transform.localPosition				+= new Vector3(0f,0f,-10f);
		// Converting to Vector2 drops the z offset, so the delta holds only x and y.
		_JoystickMoveDelta						= _uiBtnMoveCenter.transform.localPosition;
	}
	
	protected void MoveEnd()
	{
		_JoystickMoveDelta							= new Vector2(0f, 0f);
		_uiBtnMoveCenter.gameObject.SetActive(false);
		// Recentres x and y but keeps the current z.
		_uiBtnMoveCenter.transform.localPosition				= new Vector3(0f, 0f, _uiBtnMoveCenter.transform.localPosition.z);
	}
	#endregion Process
}
