/*
 * Draws a full-screen overlay whose alpha pulses like a heartbeat. Setup sizes the sprite to the
 * screen plus 20 in each dimension, stores its colour and starts at full opacity. Update then
 * moves _calTime between 170 and 255 at 150 per second and sets alpha to _calTime / 255.
 */
using UnityEngine;

public class UIWarningScreen : UIContainerBase
{
	const float bloodAlphaMax = 255f;
	const float bloodAlphaMin = 170f;
	const float bloodAlphaHeartbeat = 150f;

	private SimpleSprite _imgBg;

	private bool _isInit = false;
	private Color _imgColor;

	private bool _reverse = true;
	private float _calTime = bloodAlphaMax;

	public static string GetDefaultName()
	{
		string name = "UIWarningScreen";
		return name;
	}

	public static UIWarningScreen Create()
	{
		UIWarningScreen thisClass = UIContainerBase.Create<UIWarningScreen>(UIWarningScreen.GetDefaultName(), 351200, false);

		return thisClass;
	}

	protected override void SetActivatedInputBack()
	{
		// Back input is turned off for this screen.
		this._IsActivatedInputBack = false;
	}

	protected override void _Awake()
	{
		Open();
	}

	protected override void _Start()
	{
		Setup();
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();
		this._imgBg = FindChildComponent<SimpleSprite>(this.transform, "_imgBg");
	}

	public void Setup()
	{
		ChangeSimpleSprite(this._imgBg, 99994, SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth + 20, SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight + 20);
		_imgColor = this._imgBg.Color;
		_isInit = true;

		_imgBg.SetColor(new Color(_imgColor.r, _imgColor.g, _imgColor.b, 1f));
	}

	void Update()
	{
		// Nothing runs until Setup, called from _Start, has stored the base colour.
		if(_isInit)
		{
			// Example: falling from 255 to 170 takes 85/150, about 0.57 s. Alpha therefore swings
			// between about 0.67 and 1 over a cycle of about 1.13 s.
			if(!_reverse)
			{
				_calTime += Time.deltaTime * bloodAlphaHeartbeat;
				if(_calTime > bloodAlphaMax)
				{
					_calTime = bloodAlphaMax;
					_reverse = true;
				}

				this._imgBg.SetColor(new Color(_imgColor.r, _imgColor.g, _imgColor.b, _calTime / bloodAlphaMax));
			}
			else
			{
				_calTime -= Time.deltaTime * bloodAlphaHeartbeat;
				if(_calTime < bloodAlphaMin)
				{
					_calTime = bloodAlphaMin;
					_reverse = false;
				}

				this._imgBg.SetColor(new Color(_imgColor.r, _imgColor.g, _imgColor.b, _calTime / bloodAlphaMax));
			}
		}
	}
	
}
