/*
 * Shows the premium purchase banner for the product code that matches the user's premium level,
 * inside a given parent. Setup parents the container, and Refresh then reads the price and name,
 * loads the banner image asynchronously, and sets the buy text and button. The background stays
 * hidden until the image arrives. Image failures switch an open cash shop to its gem tab.
 */
using UnityEngine;

public class UIPremiumShop : UIContainerBase
{
	/// <summary>
	/// There is one product code per premium level index.
	/// </summary>
	private static readonly int[] PREMIUM_CODES = new int[]{ 250010001, 250010002, 250010003, 250010004, 250010005 };

	private SimpleSprite _imgBg = null;
	private UIButton _btnBuy = null;
	private SpriteText _txtBuy = null;

	private string _itemname = null;
	private float _price = 0;

	private static Color PRICE_COLOR = new Color(255 / 255f, 210 / 255f, 1 / 255f);

	public static string GetDefaultName()
	{
		return ( "UIPremiumShop" );
	}

	public static UIPremiumShop Create( Transform parent )
	{
		UIPremiumShop ui = Create<UIPremiumShop>( GetDefaultName(), 351241, false, null );
		ui.Setup( parent );
		
		return ( ui );
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( _name, null );
	}
	
	protected override void SetChild()
	{
		base.SetChild();
		
		_imgBg = UIContainerRoot.FindChildComponent<SimpleSprite>( transform, "_imgBg" );
		_btnBuy = UIContainerRoot.AddInputDelegate<UIButton>( _imgBg.transform, "_btnBuy", OnClickBuy );
		_txtBuy = UIContainerRoot.FindChildComponent<SpriteText>( _btnBuy.transform, "_txtBuy" );
	}

	public override void Refresh()
	{
		_imgBg.gameObject.SetActive( false );

		SetInfo();
		SetImage();
		SetText();
		SetButton();
	}

	/// <summary>
	/// Clamps the level to a valid index: level 2 gives 2 and level 7 gives 4.
	/// </summary>
	private int GetPremiumLevelIndex()
	{
		int level = SingletonBase<GameInfo>.Instance._userInfo._PremiumLevel;
		if( PREMIUM_CODES.Length <= level )
		{
			level = PREMIUM_CODES.Length - 1;
		}

		return ( level );
	}

	public void Setup( Transform parent )
	{
		SetTransform( parent );

		Refresh();

		this.Open();
	}

	private void SetTransform( Transform parent )
	{
		transform.parent = parent;
		transform.localPosition = new Vector3( 0, 0, -10f );
	}

	private void SetInfo()
	{
		int level = GetPremiumLevelIndex();
		_price = (float)SingletonGameObjectBase<PurchaseManager>.Instance.GetPrice( PREMIUM_CODES[ level ] );
		_itemname = LocalizationUtil.FindName( PREMIUM_CODES[ level ] );
	}

	private void SetImage()
	{
		int level = GetPremiumLevelIndex();
		// At level 5 or above, the image falls back to the first code, while the text and button
		// show the maxed state.
		if( 5 <= SingletonBase<GameInfo>.Instance._userInfo._PremiumLevel )
		{
			level = 0;
		}
		
		int code = PREMIUM_CODES[ level ];
		if( !OBTARIX.DataTable.Instance.HasCode( code ) )
		{
			Debug.LogError( code + " is not has code" );
			ExceptionProcess();
			return;
		}

		if( !OBTARIX.DataTable.Instance.HasData( code, "item_img1_url" ) )
		{
			Debug.LogError( code + " item_img2 not has data" );
			ExceptionProcess();
			return;
		}

		string path = OBTARIX.DataTable.Instance.GetData( code, "item_img1_url" ).ToString();
		if( string.IsNullOrEmpty( path ) )
		{
			Debug.LogError( code + "path is null or empty" );
			ExceptionProcess();
			return;
		}

		// The callback may run after the container is destroyed, so it checks this and _imgBg
		// before touching the sprite. A thumbnail that the loader reports missing is only logged.
		SingletonGameObjectBase<ThumbnailLoader>.Instance.LoadThumbnail( path, delegate() {
			if( this == null || _imgBg == null )
			{
				return;
			}

			if( !SingletonGameObjectBase<ThumbnailLoader>.Instance.IsExistThumbnail( path ) )
			{
				Debug.LogError( code + "is not exist thumbnail path : " + path );
				return;
			}

			Texture2D tex2d = SingletonGameObjectBase<ThumbnailLoader>.Instance.GetThumbnail( path );
			if( tex2d == null )
			{
				Debug.LogError( code + "tex2d is null" );
				ExceptionProcess();
				return;
			}

			_imgBg.gameObject.SetActive(true);
			UIContainerRoot.SetSpriteTexture( _imgBg, tex2d, 1238, 447 );
		});
	}

	private void ExceptionProcess()
	{
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UICashShop.GetDefaultName() ) )
		{
			UICashShop ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UICashShop.GetDefaultName() ) as UICashShop;
			ui.SwitchTab( UICashShop.CashShopTabType.Gem, false );
		}
	}

	private void SetText()
	{
		if( SingletonBase<GameInfo>.Instance._userInfo._PremiumLevel < 5 )
		{
			// The prefix length is passed as stopIndex so that no comma lands right after the
			// prefix: "\ 123456" becomes "\ 123,456", not "\ ,123,456".
			string price = GetPriceText( _price, "\\ ".Length );
			int length = price.Length;
			string ment = LocalizationUtil.GetMent( 920213001 );
			string mentFormat = GameUtil.InsertName( ment, price );
			// The color string goes 3 characters before the price. This holds when the formatted
			// ment ends with the price followed by exactly three characters.
			string mentFormatRecolor = mentFormat.Insert( mentFormat.Length - length - 3, PRICE_COLOR.ToString() );
			_txtBuy.Text = mentFormatRecolor;
		}
		else
		{
			_txtBuy.Text = LocalizationUtil.GetMent( 920213002 );
		}
	}

	private void SetButton()
	{
		_btnBuy.controlIsEnabled = SingletonBase<GameInfo>.Instance._userInfo._PremiumLevel < 5;
	}

	/// <summary>
	/// Inserts commas every three digits counting back from the end, never at or before
	/// stopIndex. For example, 12000 becomes "\ 12,000".
	/// </summary>
	private string GetPriceText( float price, int stopIndex = 0 )
	{
		string priceText = string.Empty;
		priceText = "\\ " + price.ToString();
		// For example, 1234567 gives "\ 1234567" of length 9, so commas go in at 6 and then at 3,
		// giving "\ 1,234,567". The loop stops at i = 0.
		int k = priceText.Length - 3;
		for( int i = k; stopIndex < i; i -= 3 )
		{
			priceText = priceText.Insert( i, "," );
		}

		return ( priceText );
	}

	private void Buy()
	{
		// The level index is read again when the popup is confirmed, and the request result maps
		// to SUCCESS or SUCCESS_FAILED.
		UISystemPopUp.ShowPurchasePopup( _itemname, _price.ToString(), delegate() {
			int level = GetPremiumLevelIndex();
			ProtocolManager.Instance.purchaseProtocol.RequestPurchaseItem( PREMIUM_CODES[level], delegate( bool isSuccess ) {
				PurchaseCompletedCallback( isSuccess ? PurchaseManager.RESULT.SUCCESS : PurchaseManager.RESULT.SUCCESS_FAILED );
			});
		});
	}

	private void OnClickBuy( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

			Buy();
		}
	}
	
	private void PurchaseCompletedCallback( PurchaseManager.RESULT result )
	{
		// Only SUCCESS shows a confirmation and only CONSUME_FAILED logs. Other results, including
		// SUCCESS_FAILED, do nothing here.
		switch( result )
		{
		case PurchaseManager.RESULT.SUCCESS:
			UISystemFadeOutPopUp.Confirm( 920854203);
			break;
			
		case PurchaseManager.RESULT.CONSUME_FAILED:
			Debug.LogError( "consume failed" );
			break;
		}
	}
}
