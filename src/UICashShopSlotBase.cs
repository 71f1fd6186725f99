/*
 * Builds one cash shop entry. It finds the slot's UI parts in a pooled UICashShopSlot prefab,
 * fills them from DataTable columns keyed by _tableCode, and checks on each tap whether the player
 * can afford the price before handing the purchase to a subclass. InsertSlot stores the code and
 * enables the child object, and SetChildObject caches the widgets and calls Reset. Initialize then
 * calls SetInfo, which sets image, description, badge, title, price and band text in turn. Virtual
 * hooks (SetPrice, SetDescription, doClickAction, doCheckEnough, OnClickBuy) let subclasses change
 * these steps.
 */
using System;
using UnityEngine;
using OBTARIX;

public class UICashShopSlotBase : UILItemChildContainerBase
{
    private enum DescBgType
    {
        Normal,
        Event
    }


    public enum PriceType
    {
        None,
        Gem,
        Gold,
        HeroCoin,
        Red_Ticket,
        Consumable_Gacha_Coin,
        Cash,
        
    }
    /// <summary>
    /// Order matters: column i maps to PriceType i + 1, so price_gem gives Gem (1) and
    /// price_cash_aos gives Cash (6). Adding or moving a column needs a matching change to
    /// PriceType.
    /// </summary>
    private static readonly string[] PRICE_COLUMNS = { "price_gem", "price_gold", "price_herocoin", "price_red_ticket", "price_consumable_gacha_coin", "price_cash_aos" };


    /// <summary>
    /// Local x of _txtPrice in each price state. Cash and free text sit at 0, and text beside a
    /// currency icon sits at 19.
    /// </summary>
    private static readonly float PRICE_CASH_X = 0f;
    private static readonly float PRICE_FREE_X = 0f;
    private static readonly float PRICE_DEFAULT_X = 19f;

    private static readonly Color DESC_NORMAL_COLOR = new Color(1f, 1f, 1f);
    private static readonly Color DESC_EVENT_COLOR = new Color(1f, 1f, 1f);
    
    /// <summary>
    /// Character sizes for one-line and two-line ribbon and band text. SetDescription and
    /// setBandText use the smaller size when the text contains a newline.
    /// </summary>
    private static readonly float DESC1_LINE_ONE_SIZE = 25f;
    private static readonly float DESC1_LINE_TWO_SIZE = 22f;

    /// <summary>
    /// Component on the pooled child object. It loads sprites and tracks particle path keys for
    /// unloading.
    /// </summary>
    protected UICashShopSlot _uiRoot = null;

	protected UIButton _btnSlotBg = null;
    protected UnityEngine.Transform _buyContainer = null;
    protected UIButton _btnBuy = null;
	protected UIButton _btnFree = null;
	protected PackedSprite _imgPrice = null;
	protected SpriteText _txtPrice = null;
	protected PackedSprite _imgEvent = null;
	protected SpriteText _txtEvent = null;
	protected SimpleSprite _imgItem = null;
	protected SpriteText _txtTitle = null;
    protected SpriteText _txtRemainTime = null;
	protected PackedSprite _imgDescBg = null;
	protected SpriteText _txtDesc1 = null;
	protected SpriteText _txtDesc2 = null;
    protected SpriteText _txtDesc3 = null;
    protected SpriteText _txtTitle_hint = null;
    protected UIParticleController _particleFlare = null;

	protected int _tableCode = 0;
    protected int _buyCount = 0;
	/// <summary>
	/// Convert.ToInt32 rounds the float price to the nearest integer rather than truncating it.
	/// </summary>
	protected int _intPrice
	{
		get
		{
			return Convert.ToInt32(_price);
		}
	}
    /// <summary>
    /// Read from the relay_discount column in Initialize before SetInfo runs.
    /// </summary>
    protected int relay_discount = 0;
    protected float _discount = 1f;

	public int _TableCode{get{return _tableCode;}}
	protected float _price = 0f;
    protected string _texturePath = null;
    /// <summary>
    /// DataTable column read from the VIP band row by setBandText in SetInfo.
    /// </summary>
    protected string vipKey = "limit_buy_gold";
	protected PriceType _priceType = PriceType.None;
    
    /// <summary>
    /// When true, doCheckEnough accepts every purchase without checking currency.
    /// </summary>
    protected bool _isFree = false;

	public UICashShopSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
		: base(name, itemRoot, position)
	{
	}

	/// <summary>
	/// Gives the prefab back to the pool under its type-name key, the same key GetChildResource
	/// takes it out with. It then releases its loaded path keys. _uiRoot is looked up again if
	/// SetChildObject never cached it.
	/// </summary>
	protected override void DetachChildObject()
	{
		if (_uiRoot == null)
		{
			_uiRoot = _child.GetComponent<UICashShopSlot>();
		}

		if (_uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UICashShopSlot).ToString(), _uiRoot);

			_uiRoot.TryUnloadPathKey();
		}
	}
 
	protected override int GetChildObjectPathKey()
	{
		return UICashShopSlot.GetPrefabPathKey();
	}

	/// <summary>
	/// Takes a pooled UICashShopSlot if one is available and returns null when the pool has none.
	/// </summary>
	protected override GameObject GetChildResource()
	{
		UICashShopSlot ui = (SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UICashShopSlot).ToString()) as UICashShopSlot);
		if (ui == null)
		{
			return null;
		}
		return ui.gameObject;
	}

	/// <summary>
	/// Caches every widget by name. Lookups are nested: the buy controls are searched under
	/// _buyContainer, _txtEvent under _imgEvent and _txtDesc1 under _imgDescBg, so each parent must
	/// be found first. Reset runs last because it touches nearly every cached widget.
	/// </summary>
	protected override void SetChildObject()
	{
		if (_child != null)
		{
            _uiRoot = _child.GetComponent<UICashShopSlot>();

			_btnSlotBg = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnSlotBg");
            // The slot background and both buttons share one tap handler, so tapping anywhere on
            // the slot starts the purchase check.
            _btnSlotBg.SetInputDelegate(OnClickBuy);

			_buyContainer = UIContainerRoot.FindChildComponent<Transform>(_btnSlotBg.transform, "_buyContainer");
            _btnBuy = UIContainerRoot.FindChildComponent<UIButton>(_buyContainer , "_btnBuy");
            _btnFree = UIContainerRoot.FindChildComponent<UIButton>(_buyContainer , "_btnFree");
            _imgPrice = UIContainerRoot.FindChildComponent<PackedSprite>(_buyContainer , "_imgPrice");
            _txtPrice = UIContainerRoot.FindChildComponent<SpriteText>(_buyContainer , "_txtPrice");
            _btnBuy.SetInputDelegate(OnClickBuy);
            _btnFree.SetInputDelegate(OnClickBuy);

            _imgEvent = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgEvent");
			_txtEvent = UIContainerRoot.FindChildComponent<SpriteText>(_imgEvent.transform, "_txtEvent");

			_imgItem = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnSlotBg.transform, "_imgItem");
			_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtTitle");
            _txtRemainTime = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtRemainTime");

            _imgDescBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgDescBg");
			_txtDesc1 = UIContainerRoot.FindChildComponent<SpriteText>(_imgDescBg.transform, "_txtDesc1");
            _txtDesc2 = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtDesc2");
            _txtDesc3 = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform , "_txtDesc3");
            _txtTitle_hint = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtTitle_hint");

            Reset();
		}
	}
   
	/// <summary>
	/// Returns a reused prefab to its default look, because a pooled object may still show another
	/// slot's texts, offsets or flare. It clears all texts, shows the price icon at the default x,
	/// sets the item image y back to 28, hides the flare, and shows Buy instead of Free.
	/// </summary>
	protected virtual void Reset()
    {
		if (_child != null)
		{
            _txtTitle_hint.Text = _txtTitle.Text = _txtDesc3.Text = _txtDesc2.Text = _txtDesc1.Text= _txtRemainTime.Text = _txtPrice.Text = string.Empty;
			_imgPrice.gameObject.SetActive(true);
			_txtPrice.transform.localPosition = new Vector3(PRICE_DEFAULT_X, _txtPrice.transform.localPosition.y, _txtPrice.transform.localPosition.z);
            if (_imgItem.transform.localPosition.y != 28f)
            {
                _imgItem.transform.localPosition = new Vector3(_imgItem.transform.localPosition.x, 28f, _imgItem.transform.localPosition.z);
            }

            DisplayFlareEffect( false );

            _btnBuy.gameObject.SetActive( true );
            _btnFree.gameObject.SetActive( false );

		}
	}

	/// <summary>
	/// Does nothing until a child exists and a nonzero table code has been set.
	/// </summary>
	protected override void Initialize()
	{
		if (_child == null)
		{
			return;
		}

		if (_tableCode == 0)
		{
			return;
		}

        relay_discount =  (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_tableCode, "relay_discount");
		SetInfo();
	}

	/// <summary>
	/// Stores the table code before enabling the child object, because Initialize returns early
	/// while _tableCode is 0. Setting _isInit is what makes UICashShopSlotRoot.GetEmptySlot treat
	/// this slot as taken.
	/// </summary>
	public virtual void InsertSlot(int tableCode)
	{
		_isInit = true;
		_tableCode = tableCode;
		EnableChildObject();

        _uiLitemRoot.RefreshClipedRect();
	}

	/// <summary>
	/// Enables both buttons again and reads the image key and badge type once. The badge type goes
	/// to both SetDescColor and SetEventBalloon. SetPrice is virtual, so subclasses can replace the
	/// currency display.
	/// </summary>
	protected virtual void SetInfo()
	{

		_btnBuy.controlIsEnabled = true;
		_btnFree.controlIsEnabled = true;
        string title = LocalizationUtil.FindName(_tableCode);
        int itemImgKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_tableCode, "item_img_key");
		int eventBadgeType = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_tableCode, "event_badge_type");

        SetItemImage(itemImgKey);
        
        SetDescColor(eventBadgeType);
        SetDescription();
		SetEventBalloon(eventBadgeType);
        SetTitle(title);
        SetPrice();

        setBandText(vipKey);
	}

    /// <summary>
    /// Loads the item sprite at 206x190. The callback redraws the scroll clipping only when the
    /// load reports success.
    /// </summary>
    protected void SetItemImage(int pathKey)
    {
        _uiRoot.ChangeSimpleSprite(_imgItem, pathKey, 206, 190, false, obj =>
        {
            if (obj == true)
            {
                _uiLitemRoot.RefreshClipedRect();
            }

        });
    }

    /// <summary>
    /// Switches between free and paid looks. Free hides the icon and Buy, shows Free, centers the
    /// text at x 0 and sets the free label. Paid leaves the price text as it is, so the caller must
    /// set it.
    /// </summary>
    protected void SetPriceState(bool isFree)
    {
        _imgPrice.gameObject.SetActive(!isFree);
        _btnBuy.gameObject.SetActive( !isFree );
        _btnFree.gameObject.SetActive( isFree );

        float textPosX = isFree ? PRICE_FREE_X : PRICE_DEFAULT_X;
        _txtPrice.transform.localPosition = new Vector3(textPosX, _txtPrice.transform.localPosition.y, _txtPrice.transform.localPosition.z);

        if ( isFree )
        {
            _txtPrice.Text = LocalizationUtil.GetMent(920254403);
        }
    }

    protected virtual void SetPrice()
	{
        SetMoneyPrice();
    }

    /// <summary>
    /// Fills _priceType and _price, then positions the text by type: no icon for None or Cash (Cash
    /// at x 0), otherwise the icon plus the default offset.
    /// </summary>
    private void SetMoneyPrice()
    {
        GetPriceInfo(_tableCode, ref _priceType, ref _price);

		if (_priceType == PriceType.None)
		{
            _imgPrice.gameObject.SetActive(false);
        } 
		else if (_priceType == PriceType.Cash)
		{
			_imgPrice.gameObject.SetActive(false);
			_txtPrice.transform.localPosition = new Vector3(PRICE_CASH_X, _txtPrice.transform.localPosition.y, _txtPrice.transform.localPosition.z);
		} 
		else
		{
            // Icon frames follow the enum order without None: Gem 0, Gold 1, HeroCoin 2,
            // Red_Ticket 3, Consumable_Gacha_Coin 4.
            _imgPrice.PlayAnim((int)_priceType - 1);
			_txtPrice.transform.localPosition = new Vector3(PRICE_DEFAULT_X, _txtPrice.transform.localPosition.y, _txtPrice.transform.localPosition.z);
		}

		if (_priceType == PriceType.Cash)
		{
				// The stop index equals the prefix length, so the comma loop never reaches the
				// currency symbol, and 12800 shows as "￥ 12,800".
				string price = "￥ " + _price;
				SetPriceText(price, "￥ ".Length);
		}
		else if ( _priceType == PriceType.Red_Ticket)
		{
			// Red tickets show owned against cost, for example "3/5" when the hero holds 3 and the
			// item costs 5.
			CharacterInfo masterInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
			int masterTicket = masterInfo._RedTicket._Value;
			_txtPrice.Text = string.Format("{0}/{1}", masterTicket, _price);
		}
		else
		{
			SetPriceText(_price.ToString());
		}
	}

    /// <summary>
    /// Checks every column, and a later positive column overwrites an earlier one. With price_gem
    /// 100 and price_gold 500 the result is Gold 500. Columns that are missing or not positive are
    /// skipped, and if none qualify the result stays None and 0.
    /// </summary>
    public static void GetPriceInfo(int code, ref PriceType _type, ref float _price)
	{
		_type = PriceType.None;
		_price = 0;

		for (int i = 0; i < PRICE_COLUMNS.Length; i++)
		{
            if (SingletonGameObjectBase<DataTable>.Instance.HasData(code, PRICE_COLUMNS[i]) == false)
			{
				continue;
			}
            float temp = Convert.ToSingle(SingletonGameObjectBase<DataTable>.Instance.GetData(code, PRICE_COLUMNS[i]).ToString());
			if (0f < temp)
			{
				_price = temp;
				_type = (PriceType)(i + 1);
			}
		}
	}

	/// <summary>
	/// Places the price text at x 0 with a middle-center anchor for subclasses that show no
	/// currency icon.
	/// </summary>
	protected void SetTextPriceCenter()
	{
		_txtPrice.transform.localPosition = new Vector3(0f, _txtPrice.transform.localPosition.y, _txtPrice.transform.localPosition.z);
		_txtPrice.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
	}

    /// <summary>
    /// A value of 0 in the column leaves the earlier _buyCount unchanged.
    /// </summary>
    protected void SetBuyCount(string columName)
	{
        int buyCount = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_tableCode, columName);
		if (buyCount != 0)
		{
            _buyCount = buyCount;
		}
	}

    /// <summary>
    /// Ribbon background frame: ribbon_type 2 plays the Event frame (1), and any other value plays
    /// Normal (0). _txtDesc1 is only written when ribbon_text_code is positive, so otherwise it
    /// keeps the empty text from Reset. Gacha text is added at the end.
    /// </summary>
    protected virtual void SetDescription()
	{
        int ribbonType = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_tableCode, "ribbon_type");
		if (ribbonType == 2)
		{
            _imgDescBg.PlayAnim((int)DescBgType.Event);
		}
		else
		{
            _imgDescBg.PlayAnim((int)DescBgType.Normal);
		}

        int ribbonTextCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_tableCode, "ribbon_text_code");
		if (0 < ribbonTextCode)
		{
			_txtDesc1.Text = LocalizationUtil.GetName(ribbonTextCode);
            if (_txtDesc1.Text.Contains("\n") == true)
            {
                _txtDesc1.SetCharacterSize(DESC1_LINE_TWO_SIZE);
            }
            else
            {
                _txtDesc1.SetCharacterSize(DESC1_LINE_ONE_SIZE);
            }
		}

        int descCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_tableCode, "description_code");
		if (0 < descCode)
		{
			_txtDesc2.Text = LocalizationUtil.GetMent(descCode);

            // The description line is hidden when the localized text is empty or the literal "0".
            if ( _txtDesc2.Text == string.Empty || _txtDesc2.Text == "0")
            {
                _txtDesc2.gameObject.SetActive( false );
            }
            else
            {
                _txtDesc2.gameObject.SetActive( true );
            }
		}
        else
        {
            _txtDesc2.gameObject.SetActive( false );
        }

        SetGachaText();
    }

    /// <summary>
    /// Reads the nameKey column from the VIP band row, whose code is the base 390010000 plus the
    /// VIP level. A level of 0 or less counts as 1, so it reads row 390010001. A missing row leaves
    /// the value 0. The value is put into the item's band_text_code text in _txtRemainTime. The
    /// label is hidden when the code is not positive or the text is empty.
    /// </summary>
    protected void setBandText(string nameKey )
    {
        int band_table_code = 390010000;
        int Result = 0;
        int VipLevel = (SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel > 0) ? SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel : 1;
        if (SingletonGameObjectBase<DataTable>.Instance.HasCode(VipLevel + band_table_code))
        {
            Result = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(VipLevel + band_table_code, nameKey);
        }

        int band_text_code = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_tableCode, "band_text_code");
        if (0 < band_text_code)
        {
            string bandMents = LocalizationUtil.GetMent(band_text_code);

            if (bandMents == string.Empty || bandMents == string.Empty)
            {
                _txtRemainTime.gameObject.SetActive(false);
            }
            else
            {
                _txtRemainTime.Text = GameUtil.InsertName( LocalizationUtil.GetMent(band_text_code), new string[] { Result.ToString() });
                _txtRemainTime.gameObject.SetActive(true);

                if (_txtRemainTime.Text.Contains("\n") == true)
                {
                    _txtRemainTime.SetCharacterSize(DESC1_LINE_TWO_SIZE);
                }
                else
                {
                    _txtRemainTime.SetCharacterSize(DESC1_LINE_ONE_SIZE);
                }
            }

        }
        else
        {
            _txtRemainTime.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Only gacha items (gacha_type &gt; 0) show the mileage hint and the free-pull count. For
    /// other items both labels are hidden.
    /// </summary>
    protected void SetGachaText()
    {
        DataTable dt = SingletonGameObjectBase<DataTable>.Instance;

        int gachaType = (int)dt.GetData(_tableCode, "gacha_type");

        if (gachaType > 0)
        {
            int getGachaMileage = (int)dt.GetData(_tableCode, "get_gacha_mileage");
            if (0 < getGachaMileage)
            {
                _txtTitle_hint.gameObject.SetActive( true );
                _txtTitle_hint.Text = GameUtil.InsertName(LocalizationUtil.GetMent(920254409),
                                                          new string[] { getGachaMileage.ToString() });
            }
            else
            {
                _txtTitle_hint.gameObject.SetActive( false );
            }

            // When free_gacha_daily_count is above 1, the label shows count minus 1 over count.
            // For example, 3 shows "(2/3)". A count of 1 or less hides the label.
            int freeDailyCnt = (int)dt.GetData(  _tableCode,  "free_gacha_daily_count" );
            int defaultFreeDailyCnt = 1;

            //無料ガチャが制限なしでなければ
            if ( freeDailyCnt > defaultFreeDailyCnt )
            {
                int remainTime = 0;

                int cooltime = (int)dt.GetData( _tableCode, "free_gacha_cooltime" );
                // The first format adds convertSecToTimeString(remainTime) as argument {3} right
                // after the message, and is used only when both remainTime and cooltime are
                // positive.
                if (remainTime > 0 && cooltime > 0)
                {
                    int ment = 920254402;
                    _txtDesc3.gameObject.SetActive( true );
                    _txtDesc3.Text = string.Format("{0}{3} ({1}/{2})", LocalizationUtil.GetMent(ment), (freeDailyCnt - defaultFreeDailyCnt), freeDailyCnt, convertSecToTimeString(remainTime));
                }
                //クールタイムなし
                else
                {
                     int ment = 920254401;
                     _txtDesc3.gameObject.SetActive( true );
                     _txtDesc3.Text = string.Format("{0} ({1}/{2})", LocalizationUtil.GetMent(ment), (freeDailyCnt - defaultFreeDailyCnt), freeDailyCnt);
                }
            }
            else
            {
                _txtDesc3.gameObject.SetActive( false );
            }
        }
        else
        {
            _txtTitle_hint.gameObject.SetActive( false );
            _txtDesc3.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds without zero padding. For example, 3725
    /// becomes "1:1:5".
    /// </summary>
    private string convertSecToTimeString( int sec )
    {
        int hour = sec / (60 * 60);
        int min = ( sec - hour * (60 * 60) ) / 60;
        int remain_sec = sec - hour * (60 * 60) - 60 * min;

        return string.Format("{0}:{1}:{2}", hour, min, remain_sec );
    }

    /// <summary>
    /// The badge is shown only when the type is 0 or more and event_badge_text_code is positive.
    /// The frame is played with the type in every case, even when the badge is hidden.
    /// </summary>
    protected void SetEventBalloon(int eventBadageType)
	{
		if (eventBadageType >= 0)
		{
            int eventBadgeTextCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_tableCode, "event_badge_text_code");
			if (0 < eventBadgeTextCode)
			{
				_imgEvent.gameObject.SetActive(true);
				_txtEvent.Text = Convert.ToString(LocalizationUtil.GetName(eventBadgeTextCode));
			}
			else
			{
				_imgEvent.gameObject.SetActive(false);
			}
		}
		else
		{
			_imgEvent.gameObject.SetActive(false);
		}

		_imgEvent.PlayAnim(eventBadageType);
	}

	/// <summary>
	/// Unlike SetEventBalloon, a type of exactly 0 counts as normal here. Only positive types get
	/// the event color.
	/// </summary>
	protected void SetDescColor(int eventBadgeType)
	{
        if (_txtDesc1 == null)
        {
            return;
        }

        if (eventBadgeType > 0)
		{
			_txtDesc1.Color = DESC_EVENT_COLOR;
		}
		else
		{
			_txtDesc1.Color = DESC_NORMAL_COLOR;
		}
	}

	protected void SetTitle(string title)
	{
		_txtTitle.Text = title;
	}

    /// <summary>
    /// The flare is created the first time it is shown. Hiding before that creates nothing and does
    /// nothing.
    /// </summary>
    protected void DisplayFlareEffect(bool isShow)
    {
        if (isShow == true)
        {
            if (_particleFlare == null)
            {
                CreateFlareEffect();
            }

            _particleFlare.gameObject.SetActive(true);
            _particleFlare.Play();
        }
        else
        {
            if (_particleFlare != null)
            {
                _particleFlare.gameObject.SetActive(false);
            }
        }
    }

    protected void CreateFlareEffect()
    {
        if (_particleFlare == null)
        {
            _particleFlare = UIContainerRoot.CreateChild<UIParticleController>(_buyContainer, 567725, "UICashShopSlotEffectFlare", new Vector3(0, 175f, -27f));
            // Registering the particle with its path key lets the prefab component release that
            // resource when it unloads.
            _uiRoot._UnloadPathKeyParticle.Add(_particleFlare, 567725);

            _particleFlare.transform.localScale = new Vector3(1, 1, 1);
            _particleFlare.transform.localEulerAngles = new Vector3(90f, -180f, 0f);
        }
    }

	/// <summary>
	/// Inserts a comma every three characters, counting from the right, and stops at stopIndex. For
	/// "1234567" it inserts at 4, then 1, giving "1,234,567". At -2 the loop ends.
	/// </summary>
	protected void SetPriceText(string price, int stopIndex = 0)
	{
		int length = price.Length - (3);
		for (int i = length; stopIndex < i; i -= 3)
		{
			price = price.Insert(i, ",");
		}
		_txtPrice.Text = price;
	}

	/// <summary>
	/// A retry costs 90% of the price. The product is truncated to int, multiplied by count and
	/// compared with the owned gem value. With price 300 and count 3, it needs 900 gems or more.
	/// </summary>
	private bool IsGemAvailable(bool isRetry = false , int count = 1)
	{
		float ratio = isRetry ? 0.9f : 1f;
        return (int)(_price * ratio) * count <= SingletonBase<GameInfo>.Instance._userInfo._Gem._Value;
	}

	private bool IsGoldAvailable(bool isRetry = false, int count = 1)
	{
		float ratio = isRetry ? 0.9f : 1f;
		CharacterInfo masterInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
		int result = (int)(_price * ratio) * count;


		return result <= masterInfo._Gold._Value;
	}

	private bool IsHeroCoinAvailable(bool isRetry = false , int count = 1)
	{
		float ratio = isRetry ? 0.9f : 1f;
		CharacterInfo masterInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;


		return  (int)(_price * ratio) * count <= masterInfo._HeroCoin._Value;
	}

	private bool IsRedTicketAvailable(bool isRetry = false, int count = 1)
    {
        float ratio = isRetry ? 0.9f : 1f;
        CharacterInfo masterInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;

		return  (int)(_price * ratio) * count <= masterInfo._RedTicket._Value;
    }

    private bool IsConsumableGachaCoinAvailable(bool isRetry = false, int count = 1)
    {
        float ratio = isRetry ? 0.9f : 1f;
		return false;
    }

	/// <summary>
	/// Only a TAP continues. The pointer's own control stays targeted while all others are
	/// released, then the button sound plays and the subclass click action runs.
	/// </summary>
	private void OnClickBuy(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
            doClickAction();
		}
	}

    /// <summary>
    /// Checks a single non-retry purchase and, if it can be paid, hands off to the subclass
    /// purchase hook.
    /// </summary>
    protected virtual void doClickAction()
    {
        if ( doCheckEnough(false,1) == true )
        {
            OnClickBuy();
        }
    }

    /// <summary>
    /// Returns true for free items, Cash and None. A shortage of Gem, Gold, Red_Ticket or HeroCoin
    /// shows that currency's popup and returns false. The Gem and Gold popups get a callback that
    /// switches the shop tab. Consumable_Gacha_Coin always returns false.
    /// </summary>
    protected virtual bool doCheckEnough(bool isRetry =false,int count = 1 )
    {
        if( _isFree == true )
        {
            return true;
        }

        if (_priceType == PriceType.Gem && IsGemAvailable(isRetry,count) == false)
        {
            UISystemPopUp.ShowNotEnoughGem(SetCashShopGemTab);
            return false;
        }
        else if (_priceType == PriceType.Gold && IsGoldAvailable(isRetry,count) == false)
        {
            UISystemPopUp.ShowNotEnoughGold(SetCashShopGoldTab);
            return false;
        }
        else if (_priceType == PriceType.Red_Ticket && IsRedTicketAvailable(isRetry, count) == false)
        {
            UISystemFadeOutPopUp.Confirm(920841005, null);
            return false;
        }
        else if (_priceType == PriceType.HeroCoin && IsHeroCoinAvailable(isRetry, count) == false)
        {
            UISystemPopUp.ShowNotEnoughHeroCoin();
            return false;
        }
		else if( _priceType == PriceType.Consumable_Gacha_Coin )
		{
			return false;
		}

        return true;
    }

	protected virtual void OnClickBuy()
	{
		/// call child
	}

    /// <summary>
    /// Asks the open cash shop container to buy. Nothing happens if the shop is not open.
    /// </summary>
    protected void BuyAction()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()) == true)
        {
            UICashShop cashShop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;
            cashShop.BuyCashItem();
        }
    }

    /// <summary>
    /// Closes whichever of the four purchase result popups are open, so the shop tab underneath is
    /// visible after the switch.
    /// </summary>
    private void clearResult()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIResultBuyItem.GetDefaultName()) == true)
        {
            UIResultBuyItem resultItem = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIResultBuyItem.GetDefaultName()) as UIResultBuyItem;
            resultItem.Close();
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIResultBuyRune.GetDefaultName()) == true)
        {
            UIResultBuyRune resultItem = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIResultBuyRune.GetDefaultName()) as UIResultBuyRune;
            resultItem.Close();
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIResultBuyPet.GetDefaultName()) == true)
        {
            UIResultBuyPet resultItem = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIResultBuyPet.GetDefaultName()) as UIResultBuyPet;
            resultItem.Close();
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIResultBuyOneItem.GetDefaultName()) == true)
        {
            UIResultBuyOneItem resultItem = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIResultBuyOneItem.GetDefaultName()) as UIResultBuyOneItem;
            resultItem.Close();
        }
    }

    /// <summary>
    /// Callback for the not-enough-gem popup: closes result popups, then switches an open shop to
    /// the Gem tab. SetCashShopGoldTab does the same for Gold.
    /// </summary>
    protected void SetCashShopGemTab()
    {
        clearResult();

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()) == true)
        {
            UICashShop cashShop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;
            cashShop.SwitchTab(UICashShop.CashShopTabType.Gem, false);
        }
    }

    protected void SetCashShopGoldTab()
    {
        clearResult();

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()) == true)
        {
            UICashShop cashShop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;
            cashShop.SwitchTab(UICashShop.CashShopTabType.Gold, false);
        }
    }
}
