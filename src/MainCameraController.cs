using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the main camera. In the follow modes it keeps behind and above the followed object,
/// easing towards it (and ahead of it along its facing while it runs); the scripted modes
/// (CameraModeBase) drive it themselves. Shakes are added on top of whatever the mode does.
/// </summary>
public class MainCameraController : MonoBehaviour
{
	/// <summary>
	/// Where the camera stands from the followed object, and how fast it catches up.
	/// </summary>
	private static readonly Vector3 _followOffset = new Vector3(0f, 0.12f, -0.1f);

	private const float _followSmooth = 8f;

	private Dictionary<Constants.CameraModeState, CameraModeBase> _modes = new Dictionary<Constants.CameraModeState, CameraModeBase>();

	private GameObject _followObject;

	private float _shakeTime;

	private float _shakeTotalTime;

	private float _shakeAmplitude = 0.001f;

	private float _shakeFrequency = 0.01f;

	private float _shakeTick;

	private ShakeOption _shakeOption;

	private ShakeAmpOption _shakeAmpOption;

	private Vector3 _shakeOffset;

	public Camera _camera { get; private set; }

	public Constants.CameraModeState _CurrentMode { get; private set; }

	public bool _isShake { get; private set; }

	/// <summary>
	/// How fast the camera moves ahead of a running object, and how fast that lead builds up.
	/// </summary>
	public float _ForwardMoveSpeed;

	public float _ForwardAccelerationMoveSpeed;

	/// <summary>
	/// How far ahead of the followed object the camera looks.
	/// </summary>
	public float _LookAtDistance;

	public Vector3 _FlolowObjectPrevFoward;

	private float _forwardLead;

	public new Camera camera
	{
		get { return _camera; }
	}

	/// <summary>
	/// The controller outlives level loads; a new one replaces the one before, also one that a
	/// released CameraManager left behind.
	/// </summary>
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		foreach (MainCameraController other in FindObjectsOfType<MainCameraController>())
		{
			if (other != this)
			{
				Destroy(other.gameObject);
			}
		}
		_camera = Camera.main;
		if (_camera != null)
		{
			transform.position = _camera.transform.position;
			transform.rotation = _camera.transform.rotation;
		}
		_modes.Add(Constants.CameraModeState.BossDirectionMode, new BossDirectionMainCameraMode(this));
		_modes.Add(Constants.CameraModeState.ObjectInterection, new ObjectInterectionMainCameraMode(this));
		_CurrentMode = Constants.CameraModeState.None;
	}

	public void ChangeMode(Constants.CameraModeState mode, params object[] args)
	{
		CameraModeBase current = GetCurrentStateAsCameraModeBase();
		if (current != null)
		{
			current.Leave();
		}
		// The controller outlives level loads: it drives the main camera of the level loaded now.
		_camera = Camera.main;
		_CurrentMode = mode;
		current = GetCurrentStateAsCameraModeBase();
		if (current != null)
		{
			current.Enter(args);
		}
	}

	public CameraModeBase GetCurrentStateAsCameraModeBase()
	{
		CameraModeBase mode;
		return _modes.TryGetValue(_CurrentMode, out mode) ? mode : null;
	}

	/// <summary>
	/// The current mode when it is one that controls the camera by itself.
	/// </summary>
	public CameraModeBase GetCurrentStateAsControlCameraModeBase()
	{
		return GetCurrentStateAsCameraModeBase();
	}

	/// <summary>
	/// Follows target; immediately puts the camera in place at once instead of easing there.
	/// </summary>
	public void SetFollowObject(GameObject target, bool immediately = true)
	{
		_followObject = target;
		_forwardLead = 0f;
		if (target != null)
		{
			_FlolowObjectPrevFoward = target.transform.forward;
			if (immediately)
			{
				transform.position = GetFollowPosition();
				ApplyToCamera();
			}
		}
	}

	public bool OnMessage(object sender, BaseEvent evt)
	{
		CameraModeBase current = GetCurrentStateAsCameraModeBase();
		CameraEventBase cameraEvent = evt as CameraEventBase;
		return current != null && cameraEvent != null && current.OnMessage(cameraEvent);
	}

	public void SetCameraShakeOption(float amplitude, float frequency)
	{
		_shakeAmplitude = amplitude;
		_shakeFrequency = frequency;
	}

	public void StartShake(float time, ShakeOption shakeOption, ShakeAmpOption ampOption = ShakeAmpOption.Constant)
	{
		if (shakeOption == ShakeOption.None || time <= 0f)
		{
			return;
		}
		_shakeTotalTime = _shakeTime = time;
		_shakeOption = shakeOption;
		_shakeAmpOption = ampOption;
		_shakeTick = 0f;
		_isShake = true;
	}

	/// <summary>
	/// A hit shake of the given strength.
	/// </summary>
	public void PlayShakeCamera(Constants.ShakeCameraMode shakeMode)
	{
		switch (shakeMode)
		{
		case Constants.ShakeCameraMode.VeryWeak2:
			SetCameraShakeOption(0.0003f, 0.01f);
			StartShake(0.05f, ShakeOption.Randomize, ShakeAmpOption.Decrease);
			break;
		case Constants.ShakeCameraMode.VeryWeak:
			SetCameraShakeOption(0.0005f, 0.01f);
			StartShake(0.05f, ShakeOption.Randomize, ShakeAmpOption.Decrease);
			break;
		case Constants.ShakeCameraMode.Weak:
			SetCameraShakeOption(0.001f, 0.01f);
			StartShake(0.1f, ShakeOption.Randomize, ShakeAmpOption.Decrease);
			break;
		case Constants.ShakeCameraMode.Strong:
			SetCameraShakeOption(0.002f, 0.01f);
			StartShake(0.2f, ShakeOption.Randomize, ShakeAmpOption.Decrease);
			break;
		}
	}

	private void LateUpdate()
	{
		CameraModeBase current = GetCurrentStateAsCameraModeBase();
		if (current != null)
		{
			current.Update();
		}
		else if (_followObject != null && IsFollowMode())
		{
			UpdateForwardLead();
			Vector3 position = GetFollowPosition();
			transform.position = Vector3.Lerp(transform.position, position, Mathf.Clamp01(Time.deltaTime * _followSmooth));
		}
		UpdateShake();
		ApplyToCamera();
	}

	private bool IsFollowMode()
	{
		switch (_CurrentMode)
		{
		case Constants.CameraModeState.VillageFollowObject:
		case Constants.CameraModeState.FieldFollowObject:
		case Constants.CameraModeState.BossRaidPlayer:
		case Constants.CameraModeState.Fishing:
			return true;
		}
		return false;
	}

	/// <summary>
	/// The lead builds up while the followed object keeps facing the same way and drops when it turns.
	/// </summary>
	private void UpdateForwardLead()
	{
		Vector3 forward = _followObject.transform.forward;
		if (Vector3.Dot(forward, _FlolowObjectPrevFoward) > 0.9f)
		{
			_forwardLead = Mathf.Min(_forwardLead + (_ForwardMoveSpeed + _ForwardAccelerationMoveSpeed * Time.deltaTime) * Time.deltaTime, _LookAtDistance);
		}
		else
		{
			_forwardLead = 0f;
		}
		_FlolowObjectPrevFoward = forward;
	}

	private Vector3 GetFollowPosition()
	{
		return _followObject.transform.position + _followOffset + _FlolowObjectPrevFoward * _forwardLead;
	}

	private void UpdateShake()
	{
		_shakeOffset = Vector3.zero;
		if (!_isShake)
		{
			return;
		}
		_shakeTime -= Time.deltaTime;
		if (_shakeTime <= 0f)
		{
			_isShake = false;
			return;
		}
		float amplitude = _shakeAmplitude;
		if (_shakeAmpOption == ShakeAmpOption.Decrease && _shakeTotalTime > 0f)
		{
			amplitude *= _shakeTime / _shakeTotalTime;
		}
		switch (_shakeOption)
		{
		case ShakeOption.UpDown:
			_shakeOffset = new Vector3(0f, Random.Range(-amplitude, amplitude), 0f);
			break;
		case ShakeOption.LeftRight:
			_shakeOffset = new Vector3(Random.Range(-amplitude, amplitude), 0f, 0f);
			break;
		default:
			_shakeOffset = new Vector3(Random.Range(-amplitude, amplitude), Random.Range(-amplitude, amplitude), 0f);
			break;
		}
	}

	private void ApplyToCamera()
	{
		if (_camera == null)
		{
			return;
		}
		_camera.transform.position = transform.position + _shakeOffset;
		if (_followObject != null && GetCurrentStateAsCameraModeBase() == null)
		{
			_camera.transform.LookAt(_followObject.transform.position + _FlolowObjectPrevFoward * _forwardLead);
		}
		else
		{
			_camera.transform.rotation = transform.rotation;
		}
	}
}
