/*
 * Provides a single loading indicator that stays across scene loads and is shared by all callers
 * through a reference count. Each Show adds one and resets the elapsed time. Each Hide takes one
 * away, and the indicator closes when the count reaches zero. The spinner stays hidden until
 * _showIndicatorTime seconds have passed since the last Show, so short waits show nothing. Closing
 * runs an optional close action once and destroys the object. Unity's overloaded equality then
 * treats _instance as null, so the next Show creates a new indicator.
 */
using UnityEngine;

public class UILoadingIndicator : UIContainerBase
{
	public static UILoadingIndicator _instance;
	private PackedSprite _uiImgLoadingBar;
	private float _progressTime;
	private int _refCount;
	public System.Action _closeAction;
	public static readonly float _showIndicatorTime = 4f;

	public Vector3 _SpawnPos { get; protected set; }

	public static string GetDefaultName()
	{
		return "UILoadingIndicator";
	}

	private static UILoadingIndicator Create()
	{
		UILoadingIndicator instance = Create<UILoadingIndicator>(GetDefaultName(), 351042);
		DontDestroyOnLoad(instance.gameObject);
		return instance;
	}

	public static UILoadingIndicator Show(float progressTime = 0f)
	{
		if (_instance == null)
		{
			_instance = Create();
		}
		_instance.Init(progressTime);
		return _instance;
	}

	/// <summary>
	/// This moves the whole container to the given x and y and keeps its own z.
	/// </summary>
	public static UILoadingIndicator Show(Vector3 pos, float currentTime = 0f)
	{
		if (_instance == null)
		{
			_instance = Create();
		}
		_instance.Init(currentTime);
		_instance.transform.position = new Vector3(pos.x, pos.y, _instance.transform.position.z);
		return _instance;
	}

	/// <summary>
	/// Both static helpers look up the container by name through the UI manager. With no container,
	/// the first returns the origin and the second does nothing.
	/// </summary>
	public static Vector3 GetSpawnPosition()
	{
		var uILoadingIndicator = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UILoadingIndicator;
		if (uILoadingIndicator == null)
		{
			return new Vector3(0f, 0f, 0f);
		}
		return uILoadingIndicator._SpawnPos;
	}

	public static void SetLoadingBarPosition(Vector3 pos)
	{
		var uILoadingIndicator = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UILoadingIndicator;
		if (uILoadingIndicator != null)
		{
			uILoadingIndicator.SetPosition(pos);
		}
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	public void SetPosition(Vector3 pos, bool add = false)
	{
		if (_uiImgLoadingBar != null)
		{
			_uiImgLoadingBar.transform.position = new Vector3(pos.x, pos.y, _uiImgLoadingBar.transform.position.z);
		}
	}

	/// <summary>
	/// The spinner's starting world position is saved so that Release can put it back there before
	/// closing.
	/// </summary>
	protected override void _Awake()
	{
		if (_uiImgLoadingBar != null)
		{
			_SpawnPos = _uiImgLoadingBar.transform.position;
		}
		Open();
	}

	protected override void SetChild()
	{
		_uiImgLoadingBar = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_uiImgLoadingBar");
		_uiImgLoadingBar.gameObject.SetActive(false);
	}

	private void Init(float progressTime)
	{
		_progressTime = progressTime;
		_refCount++;
	}

	protected void Update()
	{
		// Any call to Init resets this timer. With two Shows one second apart, the spinner appears
		// four seconds after the second one.
		_progressTime += Time.deltaTime;
		if (_uiImgLoadingBar != null)
		{
			if (_uiImgLoadingBar.gameObject.activeInHierarchy)
			{
				// Unscaled time is used, so the spinner turns at 200 degrees per second even when
				// the time scale is 0.
				_uiImgLoadingBar.transform.Rotate(0f, 0f, -200f * Time.unscaledDeltaTime);
			}
			else if (_progressTime >= _showIndicatorTime)
			{
				_uiImgLoadingBar.gameObject.SetActive(true);
			}
		}
	}

	public static void Hide()
	{
		if (_instance == null)
		{
			return;
		}
		_instance.Release();
	}

	public static void AllHide()
	{
		if (_instance == null)
		{
			return;
		}
		// Release is called until it returns 0, so every outstanding Show is undone at once.
		while (true && _instance.Release() > 0)
		{
		}
	}

	public static void SetCloseAction(System.Action closeAction)
	{
		if (_instance == null)
		{
			return;
		}
		_instance.CloseAction(closeAction);
	}

	/// <summary>
	/// Two Shows followed by one Hide leave the count at 1 and the indicator open. An extra Hide
	/// that drives the count below zero sets it back to 0 and closes.
	/// </summary>
	protected int Release()
	{
		_refCount--;
		if (_refCount < 0)
		{
			SetPosition(_SpawnPos);
			_refCount = 0;
			Close();
		}
		else if (_refCount == 0)
		{
			SetPosition(_SpawnPos);
			Close();
		}
		return _refCount;
	}

	protected void CloseAction(System.Action closeAction)
	{
		_closeAction = closeAction;
	}

	protected override void CloseProccess()
	{
		if (_closeAction != null)
		{
			_closeAction();
			_closeAction = null;
		}
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(base.gameObject);
	}
}
