/*
 * Shows a popup for one rune, with its icon, grade, name, option and sell price, plus up to three
 * coloured action buttons. Create closes any open instance, builds the container and calls Setup.
 * Setup stores the rune, the popup type and the close callback, fills the view and opens it. The
 * popup type decides which buttons and which background are shown. Every way of closing ends in
 * CloseProccess, which reports the stored CloseType to the callback. A button tap sets that value
 * first, so the caller can tell which action was picked.
 */
using UnityEngine;

public class UIRuneInvenPopup : UIContainerBase
{
	//==================================================
	// Inspector
	//==================================================

	protected	UIButton		_btnBg;
	protected	BTButton		_btnBg0;
	protected	BTButton		_btnBg1;
	protected	UIButton		_btnYellow;
	protected	SpriteText		_txtYellow;
	protected	UIButton		_btnBlue;
	protected	SpriteText		_txtBlue;
	protected	UIButton		_btnRed;
	protected	SpriteText		_txtRed;
	protected	PackedSprite	_imgRuneSlot;
	protected	PackedSprite	_imgGrade;
	protected	SpriteText		_txtTitle;
	protected	SpriteText		_txtOption;
	protected	SpriteText		_txtOptionValue;
	protected	SpriteText		_txtPrice;
	protected	SpriteText		_txtPriceValue;
	protected	PackedSprite	_imgPrice;

	//==================================================
	// Variables
	//==================================================
	
	private Rune _rune;
	
	/// <summary>
	/// Rune icon built by UIRune.Create in SetRune and parented under the grade image;
	/// CloseProccess closes it on its own, so it does not outlive the popup.
	/// </summary>
	private UIRune _uiRune;
	
	/// <summary>
	/// Set once in Setup and read by SetPopupType; callers read it back through _PopupType or
	/// GetPopupType.
	/// </summary>
	private PopupType _popupType;
	public PopupType _PopupType { get { return _popupType; } }

	public enum PopupType
	{
		ClickUnEquipRune,
		CancelEquip,
		AskEquip,
		ClickEquipRune,
		ClickComposeRune,
	}
	
	/// <summary>
	/// Caller's callback, invoked at most once from CloseProccess with the reason for closing; may
	/// be null.
	/// </summary>
	private System.Action<CloseType> _closeAction;
	
	/// <summary>
	/// Left at its default External unless a button handler sets it before Close, so closing by
	/// back input or by a newer Create reports External.
	/// </summary>
	private CloseType _closeType;
	public enum CloseType
	{
		External,
		BtnBlue,
		BtnYellow,
		BtnRed,
		BtnClose,
	}
	

	//==================================================
	// Default
	//==================================================
	
	static public string GetDefaultName()
	{
		return "UIRuneInvenPopup";
	}

	/// <summary>
	/// Runs the base close, destroys this container by name, closes the rune icon and only then
	/// calls the callback. By that time the popup is torn down, so the callback can open a new
	/// popup under the same name.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	
		if(_uiRune != null)
		{
			_uiRune.Close();
		}
		
		if (_closeAction != null)
		{
			_closeAction(_closeType);
		}
	}


	//==================================================
	// Member
	//==================================================
	
	static public UIRuneInvenPopup Create(Rune rune, PopupType popupType, System.Action<CloseType> closeAction)
	{
		// Only one popup of this name is kept; an open one is closed before the new one is
		// created.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()).Close();
		}
		
		UIRuneInvenPopup temp = Create<UIRuneInvenPopup>(GetDefaultName(), 351175, false);
		temp.Setup(rune, popupType, closeAction);
		return temp;	
	}
	
	/// <summary>
	/// Opts this popup into back input, which OnInputBack answers by closing without setting a
	/// CloseType.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack()
	{
		Close();
	}
	
	protected override void SetChild()
	{
		base.SetChild();

		// All other widgets are looked up under _btnBg, so none are bound if it is missing, and
		// the Set methods below dereference them without checks.
		_btnBg		= UIContainerRoot.AddInputDelegate<UIButton>(transform, "_btnBg", OnClickBg);
		
		if (_btnBg != null)
		{
			_btnBg1 = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform, "_btnBg1");
			_btnBg0 = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform, "_btnBg0");

			_btnYellow	= UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnYellow"	, OnClickYellow);
			_txtYellow	= UIContainerRoot.FindChildComponent<SpriteText>(_btnYellow.transform, "_txtYellow");

			_btnBlue	= UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnBlue", OnClickBlue);
			_txtBlue	= UIContainerRoot.FindChildComponent<SpriteText>(_btnBlue.transform, "_txtBlue");
			
			_btnRed		= UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnRed", OnClickRed);
			_txtRed		= UIContainerRoot.FindChildComponent<SpriteText>(_btnRed.transform, "_txtRed");
			
			_imgRuneSlot		= UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgRuneSlot");
			
			_imgGrade			= UIContainerRoot.FindChildComponent<PackedSprite>(_imgRuneSlot.transform, "_imgGrade");
			
			_txtTitle			= UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtTitle");
			
			_txtOption			= UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtOption");
			_txtOptionValue		= UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtOptionValue");
			
			_txtPrice			= UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtPrice");
			_txtPriceValue		= UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtPriceValue");
			_imgPrice			= UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgPrice");
		}
	}

	/// <summary>
	/// The order matters: SetPopupType hides buttons and picks the background before the content is
	/// filled. Open runs last, so the popup is complete when it appears.
	/// </summary>
	public void Setup(Rune rune, PopupType popupType, System.Action<CloseType> closeAction)
	{
		_rune = rune;
		_popupType  = popupType;
		_closeAction = closeAction;
		
		SetPopupType();
		SetRune();
		SetPrice();
		SetOption();

		Open();
	} 

	/// <summary>
	/// Each type shows either blue and yellow over background 0, or red (with yellow unless
	/// CancelEquip) over background 1. Only ClickUnEquipRune and ClickEquipRune choose a price
	/// icon; the other types leave _imgPrice as the prefab has it.
	/// </summary>
	private void SetPopupType()
	{
		bool isLowerRight = true;
		
		switch(_popupType)
		{
		case PopupType.ClickUnEquipRune:
			_txtBlue.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.rune_inventory_sell);
			_txtYellow.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.rune_inventory_adjust);
		
			_btnRed.gameObject.SetActive(false);
			
			_btnBg0.gameObject.SetActive(true);
			_btnBg1.gameObject.SetActive(false);
			
			_imgPrice.PlayAnim("gold");
			break;
		
		case PopupType.CancelEquip:
			_btnBlue.gameObject.SetActive(false);
			_btnYellow.gameObject.SetActive(false);
			
			_txtRed.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.rune_inventory_unequip);
			
			_btnBg0.gameObject.SetActive(false);
			_btnBg1.gameObject.SetActive(true);
			break;
		
		case PopupType.AskEquip:
			_btnBlue.gameObject.SetActive(false);
			
			_txtYellow.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.rune_inventory_opencloth);
			_txtRed.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.rune_inventory_unequip);
			
			_btnBg0.gameObject.SetActive(false);
			_btnBg1.gameObject.SetActive(true);
			break;
		
		case PopupType.ClickEquipRune:
			_btnBlue.gameObject.SetActive(false);
			
			_txtYellow.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.rune_inventory_previewequip);
			_txtRed.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.rune_inventory_equip);
			
			_btnBg0.gameObject.SetActive(false);
			_btnBg1.gameObject.SetActive(true);
			
			_imgPrice.PlayAnim("herocoin");
			
			isLowerRight = false;
			break;
		case PopupType.ClickComposeRune:
			_txtBlue.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.rune_inventory_sell);
			_txtYellow.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.rune_inventory_fusion);
			_btnRed.gameObject.SetActive(false);
			_btnBg0.gameObject.SetActive(true);
			_btnBg1.gameObject.SetActive(false);
			break;
		}
	
		SetAnchor(isLowerRight);
	}
	
	/// <summary>
	/// Anchors the popup at lower centre, then shifts the panel using ratios of the current screen
	/// size to the standard width and a 720 height.
	/// </summary>
	private void SetAnchor(bool isLowerRight)
	{
		SetAnchorPosition(transform, UIConstants.Anchor.Lower_Center);
		
		float screenWRatio = (SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth / _standardScreenWidth);
		float screenHRatio = (SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight / 720f);

		// The panel moves 75 units left, scaled by width, and up by half its height, scaled by
		// height, plus 5. For example, a 200-high panel on a 1440-high screen has a height ratio
		// of 2 and rises 200*0.5*2+5 = 205.
		_btnBg.transform.Translate(-75.0f * screenWRatio, ((float)_btnBg.height) * 0.5f * screenHRatio + 5, 0);
	}
	
	private void SetRune()
	{
		// Grade animations are indexed from zero, so rank 1 plays animation 0.
		_imgGrade.PlayAnim(_rune._Rank - 1);
		
		_uiRune = UIRune.Create(_rune, new Vector2(0.3f, 0.3f), "_popup");
		
		// Setting transform.parent keeps the world position and changes the local one. The local
		// position is saved first and written back afterwards, with z forced to -10 under the
		// grade image.
		var temppos = _uiRune.transform.localPosition;
		
		_uiRune.transform.parent = _imgGrade.transform;
		
		temppos.z = -10;
		_uiRune.transform.localPosition = temppos;
	}
	
	private void SetPrice()
	{
		int price = _rune.GetSellPrice();
		
		string resultPriceString = price.ToString();
		
		// Inserts thousands separators from the right; each insert lies left of the previous one,
		// so earlier indices stay valid. For 1234567 (length 7): i=4 gives "1234,567", i=1 gives
		// "1,234,567", and i=-2 ends the loop.
		for(int i = resultPriceString.Length - 3; 0 < i; i -= 3 )
		{
			resultPriceString = resultPriceString.Insert(i, ",");
		}
		
		_txtPriceValue.Text = resultPriceString;
		
		float screenWRatio = (SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth / _standardScreenWidth);
		
		float priceValueWidth = _txtPriceValue.TotalWidth;

		// Moves the label left by the value's rendered width, scaled to the screen, plus a 3-unit
		// gap. Translate is relative, so the shift adds up if Setup runs again on this instance.
		_txtPrice.transform.Translate(-priceValueWidth * screenWRatio - 3.0f, 0, 0);
		
		_txtPrice.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.rune_inventory_price);
	}
	

	
	private void SetOption()
	{
		string title = _rune.GetRuneName();
		_txtTitle.Text = title;

		string option = _rune.GetOptionMent();
		_txtOption.Text = option;

		float screenWRatio = (SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth / _standardScreenWidth);
		
		float optionWidth = _txtOption.TotalWidth;
		
		// Places the value just right of the option text, mirroring the price layout; it also adds
		// up on repeated calls.
		_txtOptionValue.transform.Translate(optionWidth * screenWRatio + 3.0f, 0, 0);
		
		// If the type is neither Plus nor Percent, the value text keeps its prefab content.
		if(_rune.GetOptionValueType() == (int)RuneConstant.OptionValueType.Plus)
		{
			float optionValue = _rune.GetOptionValue();
			_txtOptionValue.Text = "+" + optionValue;
		}
		else if(_rune.GetOptionValueType() == (int)RuneConstant.OptionValueType.Percent)
		{
			// Converts the fraction to a percent cut to two decimals. For 0.1234: 12.34, then 1234
			// as an int, then 12.34. For 0.05678: 5.678, then 567, then 5.67 (truncated, not
			// rounded).
			float optionValue = _rune.GetOptionValue() * 100;
			
			int tempSocket = (int)(optionValue * 100);
			optionValue = tempSocket * 0.01f;
			
			_txtOptionValue.Text = "+" + optionValue + "%";
		}
	}
	
	
	//==================================================
	// Public
	//==================================================
	
	public void SetYellowButtonEnable(bool isEnable)
	{
		_btnYellow.controlIsEnabled = isEnable;
	}
	
	/// <summary>
	/// Overrides the background chosen by SetPopupType: true shows background 0, false shows
	/// background 1.
	/// </summary>
	public void SetBgColor(bool isBlue)
	{
		_btnBg0.gameObject.SetActive(isBlue);
		_btnBg1.gameObject.SetActive(!isBlue);
	}
	
	public PopupType GetPopupType()
	{
		return _popupType;
	}
	
	//==================================================
	// UI Event Delegate
	//==================================================
	
	protected void OnClickYellow(ref POINTER_INFO ptr)
	{
		// Only taps act. Other targets are detargeted so no second widget reacts, and the
		// CloseType is stored before Close so CloseProccess hands it to the callback.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
	   	{
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			_closeType = CloseType.BtnYellow;
			
			Close();
		}	
	}
	
	protected void OnClickBlue(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
	   	{
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			_closeType = CloseType.BtnBlue;
			
			Close();
		}	
	}

	protected void OnClickRed(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
	   	{
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			_closeType = CloseType.BtnRed;
			
			Close();
		}	
	}
	
	protected void OnClickBg(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
	   	{
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			// A tap on the backdrop counts as a close, which callers see as BtnClose rather than
			// External.
			_closeType = CloseType.BtnClose;
			
			Close();
		}	
	}
}
