/*
 * Drives the loading screen: a step counter with its own progress bar, a download progress bar,
 * and a tip that changes every ChangeTipTime seconds. Setup anchors the panel to the lower centre
 * and resets both bars. It also makes sure both texts draw above the tip background. Callers
 * supply the progress through SetMent, SetLoading and SetDownloading.
 */
using Constants;
using StringConstants;
using OBTARIX;
using UnityEngine;

public class UILoadingState : UIContainerBase
{
	private static readonly float ChangeTipTime = 5f;
	private PackedSprite _imgLoadingBg;
	private PackedSprite _imgLoading;
	private UIProgressBar _progressLoading;
	private SpriteText _txtLoading;
	private UIProgressBar _progressCurrDownload;
	private PackedSprite _imgTipBg;
	private SpriteText _txtTip;
	private string _ment;
	private int _totalLoading;
	private int _curLoading;
	private int _tipCode;
	private float _curChangeTipTime;

	public static string GetDefaultName()
	{
		return "UILoadingState";
	}

	public static UILoadingState Create()
	{
		UILoadingState uILoadingState = Create<UILoadingState>(GetDefaultName(), 351129);
		uILoadingState.Setup();
		return uILoadingState;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();
		_imgLoadingBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgLoadingBg");
		_imgLoading = UIContainerRoot.FindChildComponent<PackedSprite>(_imgLoadingBg.transform, "_imgLoading");
		_progressLoading = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgLoading.transform, "_progressLoading");
		_txtLoading = UIContainerRoot.FindChildComponent<SpriteText>(_progressLoading.transform, "_txtLoading");
		_progressCurrDownload = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgLoadingBg.transform, "_progressCurrDownload");
		_imgTipBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgLoadingBg.transform, "_imgTipBg");
		_txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_imgTipBg.transform, "_txtTip");
	}

	public void Setup()
	{
		SetAchorPos(_imgLoadingBg.transform, UIConstants.Anchor.Lower_Center);
		_progressCurrDownload.Value = 0f;
		_progressLoading.Value = 0f;
		// Both texts use the render queue just after the tip background's, so they draw on top of
		// it.
		int renderQueue = _imgTipBg.renderer.material.renderQueue + 1;
		_txtLoading.renderer.material.renderQueue = renderQueue;
		_txtTip.renderer.material.renderQueue = renderQueue;
	}

	private void Update()
	{
		// The timer starts at 0, so the first frame already picks a tip. After that a new tip is
		// picked every 5 seconds.
		_curChangeTipTime -= Time.deltaTime;
		if (_curChangeTipTime < 0f)
		{
			SetLoadingTip();
		}
	}

	private void SetAchorPos(Transform target, UIConstants.Anchor anchor)
	{
		// The panel's authored local offset is kept with z set to 0. The panel is anchored and
		// then moved by that offset in its own space.
		Vector3 localPosition = target.localPosition;
		localPosition.z = 0f;
		SetAnchorPosition(target, anchor);
		target.Translate(localPosition);
	}

	private void SetLoadingTip()
	{
		var fontReplace = new FontReplace(StringConst.LoadingTips[Random.Range(0, StringConst.LoadingTips.Length)], "[#ffffff]");
		_txtTip.Text = fontReplace._NewText;
		SetChangeTipTime(ChangeTipTime);
	}

	private void SetChangeTipTime(float time)
	{
		_curChangeTipTime = time;
	}

	/// <summary>
	/// Setting the message alone does not redraw the text. It appears on the next SetLoading call
	/// whose numbers differ from the last ones.
	/// </summary>
	public void SetMent(string ment)
	{
		_ment = ment;
	}

	public void SetLoading(int curNum, int totalNum)
	{
		// The text and bar are redrawn only when a number changes. For example, 3 of 10 shows
		// "(3/10)" after the message and sets the bar to 0.3.
		if (_curLoading != curNum || _totalLoading != totalNum)
		{
			_txtLoading.Text = _ment + " (" + curNum + "/" + totalNum + ")";
			if (_progressLoading.gameObject.activeInHierarchy)
			{
				_progressLoading.Value = curNum / (float)totalNum;
			}
			_curLoading = curNum;
			_totalLoading = totalNum;
		}
	}

	public void SetLoading(int curNum)
	{
		// The total from the last two-argument call is reused. It is 0 if that overload has never
		// been called.
		SetLoading(curNum, _totalLoading);
	}

	public void SetDownloading(int percent)
	{
		if (_progressCurrDownload.gameObject.activeInHierarchy)
		{
			// The percentage is scaled to 0..1, so 45 becomes 0.45. The bar is only updated while
			// it is active in the hierarchy.
			_progressCurrDownload.Value = percent * 0.01f;
		}
	}
}
