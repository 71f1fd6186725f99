/*
 * Drives a loading screen with a random background image, rotating tips and a progress bar that
 * closes itself once loading is complete. Create builds the container once, keeps it across scene
 * loads and calls Setup; later calls reuse it through Resetup, which rebases progress so a new
 * load continues from where the bar already is. SetProgress maps each load's 0–1 progress onto the
 * remaining bar range and marks completion at 99%. LateUpdate then calls Close, and Closing runs
 * the close callback, unloads the image bundle, picks the next image key and destroys the
 * container.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using StringConstants;
using OBTARIX;

/// <summary>
/// UICtnLoadingScene3
/// </summary>
public class UICtnLoadingScene3 : UIContainerBase
{
	#region Field
	/// <summary>
	/// Seconds a tip stays on screen before Update swaps it.
	/// </summary>
	const float				ChangeTipTime = 5f;

	protected UIButton		_btnOutRange;
	protected SimpleSprite	_imgLoading;
	protected PackedSprite	_imgTipBg;
	protected SpriteText	_txtTip;
	protected UIButton		_btnChangeTip;
	protected UIProgressBar	_barLoading;
	protected PackedSprite	_imgBarBg;

	System.Action			_closeEvent;
	bool					_isComplete;
	/// <summary>
	/// Static so SelectLoadingImageKey can choose and load the next image while no container
	/// exists; SetLoadingImage shows it on the next Setup.
	/// </summary>
	static int			_loadingImageKey;
	string					_loadingMent;
	
	StringBuilder			_progressTextBuilder;
	/// <summary>
	/// Bar fraction already reached when a new load began; SetProgress maps later input onto the
	/// range from here to 1.
	/// </summary>
	float					_previousProgress;
	/// <summary>
	/// Last raw value accepted by SetProgress; lower or equal values are ignored so the bar never
	/// moves back within one load.
	/// </summary>
	float					_lastProgress;
	SceneType				_sceneType;
	#endregion Field

	#region Container
	static int[]	_LoadigImageKeys =
		new int[] {
			150104,
			150105,
			150106,
		};
	
	public static string GetDefaultName()
	{
		return "UICtnLoadingScene3";
	}

	/// <summary>
	/// 대기실 용
	/// 계속 띄워놓다가 사라진다.
	/// </summary>
	public static UICtnLoadingScene3 Create(SceneType sceneType, System.Action closeEvent = null)
	{
		string containerName	= GetDefaultName();
		UICtnLoadingScene3 container	= null;
		
		if( !UIControlManager.Instance.IsExistUIContainer(containerName) )
		{		
			container = UIContainerBase.Create<UICtnLoadingScene3>(GetDefaultName(), 351095);
			// Kept across scene loads so the same container can span several loads, each joining
			// through Resetup.
			Object.DontDestroyOnLoad(container.gameObject);
			container.Setup(sceneType, closeEvent);
		}
		else
		{
			container = UIControlManager.Instance.GetUIContainerBase(containerName) as UICtnLoadingScene3;
			container.Resetup(sceneType, closeEvent);
		}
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
	
	private void Update()
	{
		// Counts down the tip timer; SetLoadingTip resets it to 5 seconds, so tips rotate every 5
		// seconds unless the tip button is tapped.
		_currChangeTipTime -= Time.deltaTime;
		
		if(_currChangeTipTime < 0f)
		{
			SetLoadingTip();
		}
	}
	
	public void SetProgress(float progress)
	{
		if( _isComplete || _lastProgress >= progress )	{ return; }
		
		_lastProgress = progress;
		
		// Rescales input into the bar's remaining range, e.g. with _previousProgress 0.4 an input
		// of 0.5 gives 0.5 × 0.6 + 0.4 = 0.7.
		progress = Mathf.Clamp01(progress) * (1f - _previousProgress) + _previousProgress;
		
		// At or above 0.99 the screen counts as done; LateUpdate closes it and later calls return
		// at the top.
		_isComplete = (progress >= 0.99f);
		
		// Bar and text stay untouched at or below 1%, so the initial SetProgress(0f) leaves them
		// as Setup cleared them.
		if(progress > 0.01f)
		{
			_progressTextBuilder.Length = 0;
			
			if(string.IsNullOrEmpty(_loadingMent))
			{
				// With no loading text for the scene type, only the whole percentage is shown,
				// e.g. 0.734 displays as 73%.
				_progressTextBuilder.AppendFormat("{0}%", (int)(progress*100));
			}
			else
			{
				_progressTextBuilder.AppendFormat("{0} {1}%", _loadingMent, (int)(progress*100));
			}
			
			_barLoading.Value	= progress;
			_barLoading.Text	= _progressTextBuilder.ToString();
		}
	}
	#endregion Container
	#region UIControl
	protected override void SetChild()
	{
		base.SetChild();

		_btnOutRange				= UIContainerRoot.FindChildComponent<UIButton>( transform, "_btnOutRange" );
		
		// The casts make the comparison use Unity's object equality, so a destroyed component also
		// counts as null; all other parts are looked up under _btnOutRange.
		if((UnityEngine.Object)_btnOutRange != (UnityEngine.Object)null)
		{
			_imgLoading					= UIContainerRoot.FindChildComponent<SimpleSprite>( _btnOutRange.transform, "_imgLoading" );
			
			_imgTipBg					= UIContainerRoot.FindChildComponent<PackedSprite>( _btnOutRange.transform, "_imgTipBg" );
			if((UnityEngine.Object)_imgTipBg != (UnityEngine.Object)null)
			{
				_txtTip						= UIContainerRoot.FindChildComponent<SpriteText>( _imgTipBg.transform, "_txtTip" );
			}
			
			_barLoading					= UIContainerRoot.FindChildComponent<UIProgressBar>( _btnOutRange.transform, "_barLoading" );
			if((UnityEngine.Object)_barLoading != (UnityEngine.Object)null)
			{
				_imgBarBg					= UIContainerRoot.FindChildComponent<PackedSprite>( _barLoading.transform, "_imgBarBg" );
			}

			_btnChangeTip				= UIContainerRoot.AddInputDelegate<UIButton>( _btnOutRange.transform, "_btnChangeTip", OnClickChangeTip );
		}
	}
	#endregion UIControl
	
	#region Setup
	public void Setup(SceneType sceneType, System.Action closeEvent)
	{
		_closeEvent				= closeEvent;
		_sceneType				= sceneType;

		_isComplete				= false;
		_previousProgress		= 0;
		// -1 lets the first SetProgress(0f) pass the "no lower or equal value" check.
		_lastProgress			= -1;
		_progressTextBuilder	= new StringBuilder();
		
		_barLoading.Value		= 0;
		_barLoading.Text		= string.Empty;
		
		SetLoadingMent(sceneType);
		
		SetLoadingImage();
		
		SetLoadingTip();
		
		// Runs before Open so the bar text starts from the fresh state.
		SetProgress(0f);
		
		Open();
	}

	public static void SelectLoadingImageKey(System.Action efterEvent = null)
	{
		if(_LoadigImageKeys != null && _LoadigImageKeys.Length > NumberConst.ZERO)
		{
			// Integer Random.Range excludes the upper bound, so the index is always within the
			// array.
			_loadingImageKey	= _LoadigImageKeys[Random.Range(NumberConst.ZERO, _LoadigImageKeys.Length)];
			if(_loadingImageKey > NumberConst.ZERO)
			{
				// The callback is passed only when a positive key is chosen; otherwise no bundle
				// is loaded and efterEvent is not invoked.
				AssetBundleManager.Instance.LoadAssetBundle( _loadingImageKey, efterEvent );
			}
		}
	}

	private void SetLoadingImage()
	{
		if(_loadingImageKey > NumberConst.ZERO)
		{
			// Runs only for a positive key chosen earlier by SelectLoadingImageKey; otherwise the
			// image is left as it is.
			ChangeSimpleSprite( _imgLoading, _loadingImageKey, 1282, 802, true, null, true);
		}
	}

	private void SetLoadingTip()
	{
		// Random.Range with ints excludes the maximum, so this picks from every tip; the next line
		// clamps anyway.
		int index = Random.Range(0,StringConstants.StringConst.LoadingTips.Length);
		if(StringConstants.StringConst.LoadingTips.Length <= index)
			index = StringConstants.StringConst.LoadingTips.Length - 1;
		Constants.FontReplace tempReplace = 
			new Constants.FontReplace(StringConst.LoadingTips[index],"[#ffffff]");
		_txtTip.Text = tempReplace._NewText;
		SetChangeTipTime(5f);
	}


	public void Resetup(SceneType sceneType, System.Action closeEvent)
	{
		_closeEvent				= closeEvent;
		_sceneType				= sceneType;
		// Continues from the bar's last raw value and resets _lastProgress to 0, so the next
		// load's input is mapped onto the remaining range.
		_previousProgress		= _lastProgress;
		_lastProgress			= 0;
		
		SetLoadingMent(sceneType);
	}
	
	/// <summary>
	/// Field-type scenes and BossRaid share one text, and unlisted scene types get an empty string,
	/// so the bar shows only the percentage.
	/// </summary>
	private void SetLoadingMent(SceneType sceneType)
	{
		switch(sceneType)
		{
		case SceneType.MyVillage:
			_loadingMent = LocalizationUtil.GetMent(920102001);
			break;
		case SceneType.Square:
			_loadingMent = LocalizationUtil.GetMent(920102002);
			break;
		case SceneType.Field:
		case SceneType.ModeInfinity:
		case SceneType.ModeBossRelay:
		case SceneType.TutorialField:
		case SceneType.AsyncPvp:
		case SceneType.PvpField:
			_loadingMent = LocalizationUtil.GetMent(920102003);
			break;
		case SceneType.CharacterSelect:
			_loadingMent = LocalizationUtil.GetMent(920102004);
			break;
		case SceneType.BossRaid:
			_loadingMent = LocalizationUtil.GetMent(920102003);
			break;
		default :
			_loadingMent = string.Empty;
			break;
		}
	}

	private float _currChangeTipTime = 0.0f;

	private void SetChangeTipTime(float time)
	{
		_currChangeTipTime	= time;
	}

	#endregion Setup
	#endregion Override

	#region Called by mono
	private void LateUpdate()
	{
		if( _isComplete && _isOpened )
		{
			Close();
		}
	}

	protected override void CloseProccess()
	{
		StartCoroutine( Closing() );
	}

	/// <summary>
	/// Sends the bar to 100% if it is not already complete, then waits a frame before tearing down.
	/// </summary>
	protected IEnumerator Closing()
	{
		SetProgress(1.0f);
		// 100% 채우는 코드가 동작하도록 한 프레임 대기
		yield return null;
		
		// Cleared after the call so the callback runs at most once per Setup or Resetup.
		if( _closeEvent != null )
		{
			_closeEvent();
			_closeEvent = null;
		}
		
		if(_loadingImageKey > NumberConst.ZERO)
		{
			AssetBundleManager.Instance.Unload( _loadingImageKey, true );
		}
		
		// Picks and loads the next load's image now, while the container is being destroyed.
		SelectLoadingImageKey();

		UIControlManager.Instance.DestroyUIContainer(_name);
	}
	#endregion Called by mono
	
	/// <summary>
	/// Only a tap changes the tip early, which also restarts the 5 second countdown.
	/// </summary>
	protected void OnClickChangeTip(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
			SetLoadingTip();
			break;
		default:
			break;
		}
	}
}
