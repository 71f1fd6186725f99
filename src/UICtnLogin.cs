/*
 * Login screen that reads an ID and password, sends them through ProtocolManager and reports
 * success through a callback. Create always builds a new container, and Setup sets the background,
 * localized labels and empty fields. LateUpdate enables the login button only while the name field
 * has text. A tap copies both fields into cached values and calls RequestLogin.
 * ReceiveLoginComplete either runs the success callback or clears everything. CallGetInfo lets
 * other code read the cached values through the container registry.
 */
using System;
using UnityEngine;

/// <summary>
/// UICtnLogin
/// </summary>
public class UICtnLogin : UIContainerBase
{
	#region Field
	UIButton			_uiBtnLogin;
	SpriteText			_txtLogin;
	UITextField			_uiTextFieldName;
	UITextField			_uiTextFieldPassword;
	SimpleSprite		_uiSimpleSpriteLoginBg;
	SpriteText			_uiSpriteTextName;
	SpriteText			_uiSpriteTextPassword;

	/// <summary>
	/// Set on the first Update.
	/// </summary>
	bool				_bInit;
	
	/// <summary>
	/// Cached copies taken at the last tap; GetInfo and CallGetInfo return these, not the live
	/// field text.
	/// </summary>
	private string		_loginId;
	private string		_loginPassword;
	
	// UTIlogin
	Transform			_transUIlogin;
		
	/// <summary>
	/// Invoked only on a successful login; may be null.
	/// </summary>
	System.Action		_requestSuccessEvent;
	#endregion Field
	
	#region Container
	public static string GetDefaultName()
	{
		return "UICtnLogin";
	}

	/// <summary>
	/// 로그인 띄우기
	/// 계속 띄워놓다가 사라진다.
	/// </summary>
	public static UICtnLogin Create(System.Action requestSuccessEvent = null)
	{
		// No existence check: each call creates a container under the default name.
		UICtnLogin container = UIContainerBase.Create<UICtnLogin>(GetDefaultName(), 351096);
		
		container.Setup(requestSuccessEvent);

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

	protected override void SetChild()
	{
		_transUIlogin = transform.FindChild("UILogin");
		_uiSimpleSpriteLoginBg				= UIContainerRoot.FindChildComponent<SimpleSprite>(transform, "UISimpleSpriteLoginBg");
		_uiBtnLogin							= UIContainerRoot.AddInputDelegate<UIButton>(_transUIlogin, "UIBtnLogin", OnClickLogin);
		_txtLogin							= UIContainerRoot.FindChildComponent<SpriteText>(_uiBtnLogin.transform, "_txtLogin");
		_uiTextFieldName					= UIContainerRoot.FindChildComponent<UITextField>(_transUIlogin, "UITextFieldName");
		_uiTextFieldPassword				= UIContainerRoot.FindChildComponent<UITextField>(_transUIlogin, "UITextFieldPassword");
		_uiSpriteTextName					= UIContainerRoot.FindChildComponent<SpriteText>(_transUIlogin, "UISpriteTextName");
		_uiSpriteTextPassword				= UIContainerRoot.FindChildComponent<SpriteText>(_transUIlogin, "UISpriteTextPassword");
		// When the name field gains focus the login panel moves up by 11.25% of screen height,
		// e.g. 88 units on an 800-high screen; it returns to the origin when focus leaves.
		_uiTextFieldName.RegisterFocusOnCallBack(() => { 
			_transUIlogin.localPosition = new Vector3(0f, ClientInfo.Instance._ScreenHeight * 0.1125f, 0f);
		});
		_uiTextFieldName.RegisterFocusOffCallBack(() => { 
			_transUIlogin.localPosition = new Vector3(0f, 0f, 0f);
		});
	}
	#endregion Container
	#region Setup
	public void Setup(System.Action requestSuccessEvent)
	{
		_requestSuccessEvent	= requestSuccessEvent;
		
		ChangeSimpleSprite(_uiSimpleSpriteLoginBg, 150050, 1280, 800, false, null, true);
		
		_uiSpriteTextName.Text		= LocalizationUtil.GetMent(920901001);
		_uiSpriteTextPassword.Text	= LocalizationUtil.GetMent(920901002);
		_txtLogin.Text				= LocalizationUtil.GetMent(920901003);

		// Both values are cleared here, so the check below falls through to the branch that
		// empties the input fields.
		_loginId = string.Empty;
		_loginPassword = string.Empty;
		
		if(!string.IsNullOrEmpty(_loginId) && !string.IsNullOrEmpty(_loginPassword))
		{
			_uiTextFieldName.Text		= _loginId;
			_uiTextFieldPassword.Text	= _loginPassword;
		}
		else
		{
			_loginId					= string.Empty;
			_loginPassword				= string.Empty;
			_uiTextFieldName.Text					= string.Empty;
			_uiTextFieldPassword.Text					= string.Empty;
		}
	}
	#endregion Setup
	#endregion Override
	
	private void Update()
	{
		if(!_bInit)
		{
			_bInit = true;
		}
	}
	
	private void LateUpdate()
	{
		if(_uiBtnLogin != null)
		{
			// Runs every frame, so the button follows the name field's content; the password may
			// be empty.
			_uiBtnLogin.controlIsEnabled = !string.IsNullOrEmpty(_uiTextFieldName.Text);		
		}
	}

	
	#region Event
	private void OnClickLogin(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			// Cached before RequestLogin, whose empty-ID check reads _loginId.
			_loginId		= _uiTextFieldName.Text;
			_loginPassword	= _uiTextFieldPassword.Text;
			RequestLogin();
			break;
		default:
			break;
		}
	}
	#endregion Event

	#region Process
	/// <summary>
	/// 로그인 요청하기 Protocol Manager호출.
	/// </summary>
	private void RequestLogin()
	{
		if(!string.IsNullOrEmpty(_loginId))
		{
			// Sends the live field text; ReceiveLoginComplete is called with the result.
			ProtocolManager.Instance.userProtocol.RequestLogin(_uiTextFieldName.Text, _uiTextFieldPassword.Text, ReceiveLoginComplete);
		}
		else
		{
			// An empty ID sends nothing and only clears both fields.
			_uiTextFieldName.Text = string.Empty;
			_uiTextFieldPassword.Text = string.Empty;
		}
	}
	/// <summary>
	/// 로그인 결과값 리턴받아오기
	/// </summary>
	/// <returns>
	/// The login complete.
	/// </returns>
	/// <param name='isSuccess'>
	/// Is success.
	/// </param>
	private void ReceiveLoginComplete(bool isSuccess)
	{
		if(isSuccess)
		{
			// The button is disabled only when a callback exists; without one it stays enabled.
			if(_requestSuccessEvent != null)
			{
				_requestSuccessEvent();
				_uiBtnLogin.controlIsEnabled = false;
			}
		}
		else
		{
			// On failure the cached credentials and both fields are wiped, so CallGetInfo then
			// returns empty strings.
			_loginId = string.Empty;
			_loginPassword = string.Empty;
			_uiTextFieldName.Text = string.Empty;
			_uiTextFieldPassword.Text = string.Empty;
		}
	}
	#endregion Process

	#region Service

	/// <summary>
	/// 다른곳에서 아이디/비밀번호 정보 얻어낼때
	/// </summary>
	/// <param name='isId'>아이디 여부</param>
	public static string CallGetInfo( bool isId )
	{
		// Returns an empty string when no login container exists or it is not a UICtnLogin.
		string returnStr = string.Empty;
		if( UIControlManager.Instance.IsExistUIContainer( GetDefaultName() ) )
		{
			UICtnLogin ctnLogin = UIControlManager.Instance.GetUIContainerBase( GetDefaultName() ) as UICtnLogin;
			if( ctnLogin != null )
			{
				returnStr = ctnLogin.GetInfo( isId );
			}
		}
		return returnStr;
	}

	public string GetInfo( bool isId )
	{
		if( isId )
			return _loginId;
		else
			return _loginPassword;
	}

	#endregion Service
}
