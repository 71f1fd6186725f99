/*
 * Shows the player's mailbox as a scroll list with two tabs and an accept-all button. Setup
 * creates the post map and title bar, then opens the box. The list is filled from outside by
 * ClearPosts, one InsertPost per post and a final CompleteInsert, which refreshes the button, the
 * empty notice and the counter together. RemovePost deletes single entries and keeps _posts and
 * the scroll list in step. Tab and accept-all taps only send requests to PostManager, and
 * SwitchTap redraws the tabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPostBox : UIContainerBase
{
	protected BTButton _imgFrame = null;
	protected BTButton _imgScrListBg = null;
	protected UIScrollList _scrList = null;
	protected PackedSprite _imgPostCountBg = null;
	protected SpriteText _txtPostCount = null;
	protected SpriteText _txtNotice = null;
	protected SpriteText _txtEmptyNotice = null;
	protected UIButton _btnAllGet = null;
	protected SpriteText _txtAllGet = null;

	private Tap[] _taps = null;

	/// <summary>
	/// Maps each inserted post to its slot so RemovePost can find the list item to delete. Its
	/// Count drives the empty notice, while the scroll list's Count drives the button and the
	/// counter.
	/// </summary>
	private Dictionary<PostInfo, UIPostBoxSlotBase> _posts = null;
	private int _maxPostCount = 50;			// 受取り可能数

	private UICommonBase _uiTitle = null;

	/// <summary>
	/// The integer value of this type is also the index into _taps, so _taps[0] must pair with the
	/// list type whose value is 0, and _taps[1] with 1.
	/// </summary>
	public PostProtocol.ListType _CurrListType { get; protected set; }

	private enum TapAnimKey
	{
		Enable = 0,
		Active,
		Disable,
	}

	private struct Tap
	{
		public PackedSprite _img;
		public UIButton _btn;
		public SpriteText _txt;
	}

	public static string GetDefaultName()
	{
		return ( "UIPostBox" );
	}

	public static UIPostBox Create()
	{
		UIPostBox ui = Create<UIPostBox>( GetDefaultName(), 351156, false, null );
		ui.Setup();

		return ( ui );
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		Close();
	}

	protected override void _Awake()
	{
		BackStepUI();
	}

	/// <summary>
	/// Closes the title bar opened in Setup, destroys this container by name, and tells
	/// AlertManager that the new-post content is closed.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();

		if( _uiTitle != null )
		{
			_uiTitle.Close();
		}

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( _name, null );
		SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent( Constants.AlertType.NewPost );
	}

	protected override void SetChild()
	{
		base.SetChild();
		_imgFrame = UIContainerRoot.FindChildComponent<BTButton>( transform, "_imgFrame" );
		_imgScrListBg = UIContainerRoot.FindChildComponent<BTButton>( _imgFrame.transform, "_imgScrListBg" );
		_scrList = UIContainerRoot.FindChildComponent<UIScrollList>( _imgScrListBg.transform, "_scrList" );
		_imgPostCountBg = UIContainerRoot.FindChildComponent<PackedSprite>( _imgFrame.transform, "_imgPostCountBg" );
		_txtPostCount = UIContainerRoot.FindChildComponent<SpriteText>( _imgPostCountBg.transform, "_txtPostCount" );
		_txtNotice = UIContainerRoot.FindChildComponent<SpriteText>( _imgFrame.transform, "_txtNotice" );
		_txtEmptyNotice = UIContainerRoot.FindChildComponent<SpriteText>( _imgFrame.transform, "_txtEmptyNotice" );
		_btnAllGet = UIContainerRoot.AddInputDelegate<UIButton>( _imgFrame.transform, "_btnAllGet", OnClickAllGet );
		_txtAllGet = UIContainerRoot.FindChildComponent<SpriteText>( _btnAllGet.transform, "_txtAllGet" );

		// Tab 0 is the game tab and tab 1 is the stamina tab. This order must match the list type
		// values used by SwitchTap and the consecutive ment codes read in SetText.
		_taps = new Tap[2];
		{
			_taps[0]._img = UIContainerRoot.FindChildComponent<PackedSprite>( _imgFrame.transform, "_imgGame" );
			_taps[0]._btn = UIContainerRoot.AddInputDelegate<UIButton>( _taps[0]._img.transform, "_btnGame", OnClickGame );
			_taps[0]._txt = UIContainerRoot.FindChildComponent<SpriteText>( _taps[0]._img.transform, "_txtGame" );

			_taps[1]._img = UIContainerRoot.FindChildComponent<PackedSprite>( _imgFrame.transform, "_imgStamina" );
			_taps[1]._btn = UIContainerRoot.AddInputDelegate<UIButton>( _taps[1]._img.transform, "_btnStamina", OnClickStamina );
			_taps[1]._txt = UIContainerRoot.FindChildComponent<SpriteText>( _taps[1]._img.transform, "_txtStamina" );
		}
	}

	public void Setup()
	{
		_posts = new Dictionary<PostInfo, UIPostBoxSlotBase>();

		// The title bar is created only once, so a second Setup call reuses it.
		if( _uiTitle == null )
		{
			_uiTitle = UICommonBase.Create(
				UIConstants.TitleUI.UIPostBox,
				UIConstants.Property.Gold,
				UIConstants.Property.Gem,
				UIConstants.Property.HeroCoin,
				UIConstants.Property.Stamina,
				Close
			);
		}

		SetText();
		Open();

		SingletonGameObjectBase<AlertManager>.Instance.HideAlert( Constants.AlertType.NewPost );
	}

	private void SetText()
	{
		_txtAllGet.Text = LocalizationUtil.GetMent( 920262003 );
		_txtNotice.Text = LocalizationUtil.GetMent( 920262004 );

		// Tab labels use consecutive ment codes: tab 0 reads 920262201 and tab 1 reads 920262202.
		int textCode = 920262201;
		for( int i = 0; i < _taps.Length; ++i )
		{
			_taps[i]._txt.Text = LocalizationUtil.GetMent( textCode++ );
		}
	}

	public void ClearPosts()
	{
		_posts.Clear();
		_scrList.ClearList( true );
	}

	/// <summary>
	/// Each post gets its own slot root, 1218 by 118, in the scroll list. Dictionary.Add throws if
	/// the same PostInfo is inserted twice, so a post must be removed or the list cleared before it
	/// is inserted again.
	/// </summary>
	public void InsertPost( PostInfo info )
	{
		UIPostBoxSlotRoot root = UIPostBoxSlotRoot.Create( _scrList, 1218f, 118f );
		UIPostBoxSlotBase slot = root.GetEmptySlot();
		_posts.Add( info, slot );

		slot.InsertSlot( info );
	}

	/// <summary>
	/// Call this once after a batch of InsertPost calls, because inserting does not update the
	/// button, the empty notice or the counter.
	/// </summary>
	public void CompleteInsert()
	{
		SetAllGetEnable();
		CheckEmpty();
		SetPostCountText();
	}

	private void SetAllGetEnable()
	{
		_btnAllGet.controlIsEnabled = false;

		if( 0 < _scrList.Count )
		{
			_btnAllGet.controlIsEnabled = true;
		}
	}

	private void CheckEmpty()
	{
		if( _posts.Count <= 0 )
		{
			// 탭 타입에 관계없이 무조건 ‘받을 수 있는 우편이 없습니다’ 출력
			_txtEmptyNotice.Text = LocalizationUtil.GetMent( 920262009 );
		}
		else
		{
			_txtEmptyNotice.Text = string.Empty;
		}
	}

	private bool IsGachaCode( int code )
	{
		int category = GameUtil.GetCategory( code, 1e-07f );

		if( category == 140 )
		{
			return ( true );
		}

		if( category == 470 )
		{
			return ( true );
		}

		return ( false );
	}

	private void SetPostCountText()
	{
		// For example, 12 list items give "12/50".
		_txtPostCount.Text = _scrList.Count.ToString() + "/" + _maxPostCount.ToString();
	}

	/// <summary>
	/// A post missing from the map is logged and ignored. Otherwise the list item is removed first,
	/// then the map entry, and then the counter and the empty notice are redrawn.
	/// </summary>
	public void RemovePost( PostInfo info )
	{
		UIPostBoxSlotBase slot = null;
		if( _posts.ContainsKey( info ) == true )
		{
			slot = _posts[ info ];
		}

		if( slot == null )
		{
			Debug.LogError( "slot=null" );
			return;
		}

		_scrList.RemoveItem( slot._uiLitemRoot._ListItemContainer, true );
		_posts.Remove( info );
		SetPostCountText();
		CheckEmpty();
	}

	public void RemovePost( PostProtocol.ListType listType, PostInfo info )
	{
		UIPostBoxSlotBase slot = null;
		if( _posts.ContainsKey( info ) == true )
		{
			slot = _posts[ info ];
		}

		if( slot == null )
		{
			Debug.LogError( "slot=null" );
			return;
		}

		_scrList.RemoveItem( slot._uiLitemRoot._ListItemContainer, true );
		_posts.Remove( info );
		SetPostCountText();
		CheckEmpty();
	}

	public void CompleteAllGet()
	{

	}

	/// <summary>
	/// With isCurrTypeContinue true, a call for the tab already shown returns at once. Passing
	/// false forces the redraw even when the type is unchanged.
	/// </summary>
	public void SwitchTap( PostProtocol.ListType listType, bool isCurrTypeContinue = true )
	{
		if( ( isCurrTypeContinue == true ) && ( _CurrListType == listType ) )
		{
			return;
		}

		_CurrListType = listType;
		// The counter is blanked here and rewritten by CompleteInsert at the end of this method.
		_txtPostCount.Text = string.Empty;

		for( int i = 0; i < _taps.Length; ++i )
		{
			// The tab index is compared with the enum's integer value. For a listType of value 1,
			// tab 1 plays Active and tab 0 plays Enable.
			if( i == ( int )listType )
			{
				_taps[i]._img.PlayAnim( ( int )TapAnimKey.Active );
			}
			else
			{
				_taps[i]._img.PlayAnim( ( int )TapAnimKey.Enable );
			}
		}

		// Cleared here, then CheckEmpty inside CompleteInsert sets it again from _posts.
		_txtEmptyNotice.Text = string.Empty;
		CompleteInsert();
	}

	protected void OnClickAllGet( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

			SingletonGameObjectBase<PostManager>.Instance.AcceptAllPosts( null );
		}
	}

	protected void OnClickGame( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			UIContainerRoot.PlayClickAction( _taps[0]._img.transform );
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

			// A tap on the type PostManager already holds plays the click feedback but sends no
			// request.
			if( SingletonGameObjectBase<PostManager>.Instance._CurPostType != PostProtocol.ListType.Game )
			{
				SingletonGameObjectBase<PostManager>.Instance.InformsPost( PostProtocol.ListType.Game );
			}
		}
	}

	protected void OnClickStamina( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			UIContainerRoot.PlayClickAction( _taps[1]._img.transform );
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

			if( SingletonGameObjectBase<PostManager>.Instance._CurPostType != PostProtocol.ListType.Stamina )
			{
				SingletonGameObjectBase<PostManager>.Instance.InformsPost( PostProtocol.ListType.Stamina );
			}
		}
	}
}
