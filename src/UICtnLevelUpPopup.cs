/*
 * Shows a level-up popup for each queued LevelupPopupInfo, one at a time, through a single named
 * container. Show adds to a static FIFO list and only calls Popup when no container with the
 * default name exists. Popup takes the next entry, reuses or rebuilds the container, then calls
 * Init and Open. OpenProccess scales the panel up, waits 1.5 seconds and calls Close. The close
 * tween's completion calls Popup again, so the queue drains entry by entry until Popup finds it
 * empty and destroys the container.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;
using OBTARIX;
using Constants;

public class UICtnLevelUpPopup : UIContainerBase {
	#region Field
	SpriteText			_txtMessage;
	SpriteText			_txtLevel;

	PackedSprite		_imgBg;

	protected LevelupPopupInfo	_popupInfo;

	protected Transform			_container;
	
	/// <summary>
	/// Localization code passed to LocalizationUtil.GetMent for the message text shown on every
	/// popup.
	/// </summary>
	readonly int		_levelupMentCode = 920101012;
	#endregion Field

	#region Create
	#region GameLogic
	/// <summary>
	/// Static, so entries pile up across instances; while a popup is on screen, Show only appends
	/// here and the close chain picks the entry up later.
	/// </summary>
	protected static List<LevelupPopupInfo> _gamePopupList = new List<LevelupPopupInfo>();
	/// <summary>
	/// 팝업 띄우기 사용.
	/// 쌓아놨다가 팝업
	/// </summary>
	/// <param name="popupInfo"></param>
	public static void Show(LevelupPopupInfo popupInfo) {
		_gamePopupList.Add( popupInfo );

		// When a container already exists, the running open/close cycle will reach this entry
		// through Popup, so calling Popup here would cut the current one short.
		if(!UIControlManager.Instance.IsExistUIContainer(GetDefaultName()))
		{
			Popup();
		}
	}
	
	/// <summary>
	/// FIFO removal from the front; returns null on an empty list, which Popup treats as the end of
	/// the chain.
	/// </summary>
	protected static LevelupPopupInfo DeQueueGamePopupInfo()
	{
		if( _gamePopupList.Count > 0 )
		{
			var popup = _gamePopupList[0];
			_gamePopupList.RemoveAt(0);
			return popup;
		}
		return null;
	}
	
	protected static void Popup()
	{
		var gamePopupInfo = DeQueueGamePopupInfo();
		if( gamePopupInfo == null )
		{
			UIControlManager.Instance.DestroyUIContainer(GetDefaultName());
			return;
		}

		UICtnLevelUpPopup container = null;
		// An existing container is kept only when its prefab key matches the next entry's
		// _PathKey; otherwise it is destroyed and a container is created from the other key.
		if(UIControlManager.Instance.IsExistUIContainer(GetDefaultName()))
		{
			container = UIControlManager.Instance.GetUIContainerBase(GetDefaultName()) as UICtnLevelUpPopup;
			if(container._popupInfo._PathKey != gamePopupInfo._PathKey)
			{
				UIControlManager.Instance.DestroyUIContainer(GetDefaultName());
				
				container = UIContainerBase.Create<UICtnLevelUpPopup>(
					GetDefaultName(),
					gamePopupInfo._PathKey
				);
			}
		}
		else
		{
			container = UIContainerBase.Create<UICtnLevelUpPopup>(
				GetDefaultName(),
				gamePopupInfo._PathKey
			);
		}
		// _popupInfo must be set before Init, which reads it and destroys the container if it is
		// null.
		container._popupInfo = gamePopupInfo;
		container.Init();
		container.Open();
		
		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_lvup);
	}
	#endregion GameLogic
	
	public static string GetDefaultName()
	{
		return "UICtnLevelUpPopup";
	}
	#endregion Create
	
	
	#region Override

	#region Container
	protected override void SetActivatedInputBack()
	{
		// default가 http닫기.
		_IsActivatedInputBack		= false;
	}

	protected override void SetChild()
	{
		_container				= transform.Find("Container");
		_txtMessage				= UIContainerRoot.FindChildComponent<SpriteText>( _container, "_txtMessage" );
		_txtLevel				= UIContainerRoot.FindChildComponent<SpriteText>( _container, "_txtLevel" );
		_imgBg					= UIContainerRoot.FindChildComponent<PackedSprite>( _container, "_imgBg" );
	}

	protected void Init()
	{
		var current = _popupInfo;
		
		if( current == null )
		{
			UIControlManager.Instance.DestroyUIContainer(_name);
			return ;
		}
		
		_txtMessage.Text = LocalizationUtil.GetMent(_levelupMentCode);
		_txtLevel.Text = _popupInfo._Level;			
		switch(_popupInfo._LevelType)
		{
		// Paragon levels get a fixed RGB tint; every other level type is reset to white, because a
		// reused container keeps its last colour.
		case LevelType.Paragon:
			{
				_txtLevel.SetColor(new Color( 222f/255f, 98f/255f, 244f/255f, 1f));
			}
			break;
		default:
			{
				_txtLevel.SetColor(Color.white);
			}
			break;				
		}
	}
	#endregion Container
	#region Open/Close
	protected override void OpenProccess()
	{
		// Starts at 0.6 scale so the 0.1 second EaseOutBack tween to 1 gives a pop-in; its
		// completion starts the 1.5 second close timer.
		_container.localScale		= new Vector3( 0.6f, 0.6f, 0.6f );
		
		Tweener tween = HOTween.To( _container, 0.1f, new TweenParms()
		                     				.Prop( "localScale", new PlugVector3(Vector3.one))
		                     				.Ease(EaseType.EaseOutBack)
		                            		.OnComplete(() => StartCloseTimer()));
		_hotweenList.Add( tween );
	}
	
	protected void StartCloseTimer()
	{
		StartCoroutine(CloseTimer());		
	}

	protected IEnumerator CloseTimer()
	{
		yield return new WaitForSeconds( 1.5f );		

		Close();
	}
	
	/// <summary>
	/// Shrinks to 0.7 over 0.1 seconds, then Popup shows the next queued entry or, with none left,
	/// destroys the container.
	/// </summary>
	protected override void CloseProccess()
	{
		Tweener tween = HOTween.To( _container, 0.1f, new TweenParms()
		                     				.Prop( "localScale", new PlugVector3(new Vector3(0.7f, 0.7f, 0.7f)))
		                     				.Ease(EaseType.Linear)
		                            		.OnComplete(() =>
											 {
												Popup();
											}));
		_hotweenList.Add( tween );			
	}
	#endregion Open/Close
	#endregion Override
}
