/*
 * Runs a purchase popup for the one store item fixed by TableCode. Create builds the container,
 * and Setup resolves the product ID, reads the item name and price, fills the texts, hides the
 * check mark and opens the popup, in that order. Tapping buy sends a purchase request, maps its
 * boolean result to SUCCESS or CONSUME_FAILED and passes it to PurchaseCompletedCallback, which
 * closes the popup. The check box toggles a flag on InGamePurchaseManager. Closing runs the
 * caller's close action, then destroys the container.
 */
using UnityEngine;
using System;

public class UIDailyBuy : UIContainerBase
{
	// Variables
	private const int TableCode = 140910002;

	private BTButton _imgBg;

	private SpriteText _txtTitle;

	private PackedSprite _imgContents;
	private UIButton _btnTerms;

	private UIButton _btnBuy;
	private SpriteText _txtPrev;
	private PackedSprite _imgPrevRedLine;
	private PackedSprite _imgArrow;
	private SpriteText _txtCurr;

	private PackedSprite _imgCheckBg;
	private SpriteText _txtCheck;
	private UIButton _btnCheck;
	private PackedSprite _imgCheck;

	private UIButton _btnClose;

	private string _pid;
	private float _price;
	private string _itemName;
	
	/// <summary>
	/// Caller's callback, run once in CloseProccess and skipped when it is null.
	/// </summary>
	private Action _closeAction;

	// UIContainerBase overriding
	public static string GetDefaultName()
	{
		return "UIDailyBuy";
	}

	protected override void SetActivatedInputBack()
	{
		// Turns on back input, which OnInputBack answers by closing the popup the same way the
		// close button does.
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickClose();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();

		if(_closeAction != null)
		{
			// Runs after the base close step and before the container is destroyed.
			_closeAction();
		}

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UIDailyBuy Create(Action closeAction)
	{
		UIDailyBuy uiDailyBuy = UIContainerBase.Create<UIDailyBuy>(GetDefaultName(), 351250);
		uiDailyBuy.Setup(closeAction);
		return uiDailyBuy;
	}

	protected override void SetChild()
	{
		base.SetChild();
		
		_imgBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgBg");

		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtTitle");

		_imgContents = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgContents");
		_btnTerms = UIContainerRoot.AddInputDelegate<UIButton>(_imgContents.transform, "_btnTerms", OnClickTerms);

		_btnBuy = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnBuy", OnClickBuy);
		_txtPrev = UIContainerRoot.FindChildComponent<SpriteText>(_btnBuy.transform, "_txtPrev");
		_imgPrevRedLine = UIContainerRoot.FindChildComponent<PackedSprite>(_txtPrev.transform, "_imgPrevRedLine");
		_imgArrow = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBuy.transform, "_imgArrow");
		_txtCurr = UIContainerRoot.FindChildComponent<SpriteText>(_btnBuy.transform, "_txtCurr");

		_imgCheckBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgCheckBg");
		_txtCheck = UIContainerRoot.FindChildComponent<SpriteText>(_imgCheckBg.transform, "_txtCheck");
		_btnCheck = UIContainerRoot.AddInputDelegate<UIButton>(_imgCheckBg.transform, "_btnCheck", OnClickCheck);
		_imgCheck = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCheckBg.transform, "_imgCheck");

		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnClose", OnClickClose);
	}

	public void Setup(Action closeAction)
	{
		_closeAction = closeAction;

		// The order matters: SetInfo needs _pid from SetPID, and SetText needs _itemName and
		// _price from SetInfo.
		SetPID();
		SetInfo();
		SetText();
		SetDefaultActive();

		Open();
	}

	/// <summary>
	/// Runs each time the popup opens, so the purchase manager is asked about earlier finished
	/// purchases before the user can tap buy.
	/// </summary>
	protected override void OpenProccess()
	{
		// Check Already Happen Purchase Progress.
		SingletonGameObjectBase<PurchaseManager>.Instance.QueryPurchaseFinished();
	}

	private void SetPID()
	{
		// Turns the fixed table code into a product ID; SetInfo then maps that ID back to a table
		// code for the name lookup.
		_pid = SingletonGameObjectBase<PurchaseManager>.Instance.GetPID(UIDailyBuy.TableCode);
	}

	private void SetInfo()
	{
		int tableCode = SingletonGameObjectBase<PurchaseManager>.Instance.GetTableCode(_pid);
		_itemName = LocalizationUtil.FindName(tableCode);
		// Converted to float here; SetText prints it with the default float formatting, so 12000
		// becomes "12000" before commas are inserted.
		_price = System.Convert.ToSingle(SingletonGameObjectBase<PurchaseManager>.Instance.GetPrice(_pid));
	}

	private void SetText()
	{
		_txtTitle.Text = _itemName;
		_txtCheck.Text = LocalizationUtil.GetMent(920284001);
		
		string prevInitPrice = LocalizationUtil.GetMent(920284002);
		// "\\ " is a backslash and a space, length 2. That length is passed as stopIndex so commas
		// go only into the digits after the prefix.
		string prevPrice = "\\ " + prevInitPrice;
		_txtPrev.Text = GetPriceText(prevPrice, "\\ ".Length);

		string currPrice = "\\ " + _price;
		_txtCurr.Text = GetPriceText(currPrice, "\\ ".Length);
	}
	
	private void SetDefaultActive()
	{
		_imgCheck.gameObject.SetActive(false);
	}

	private string GetPriceText(string price, int stopIndex = 0)
	{
		// Inserts commas every three digits from the right and stops at the prefix. For "\ 12000"
		// (length 7) a comma goes in at index 4, giving "\ 12,000". The next index is 1, which is
		// not past stopIndex 2, so the loop ends.
		int start = price.Length - 3;
		for(int index = start; stopIndex < index; index -= 3)
		{
			price = price.Insert(index, ",");
		}

		return price;
	}

	protected void OnClickTerms(ref POINTER_INFO ptr)
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
		}
	}

	protected void OnClickBuy(ref POINTER_INFO ptr)
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			UIContainerRoot.PlayClickAction( _btnBuy.transform, null );
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
						
			// A true result becomes SUCCESS and a false one becomes CONSUME_FAILED, so this path
			// never produces LAUNCH_FAILED.
			ProtocolManager.Instance.purchaseProtocol.RequestPurchaseItem(UIDailyBuy.TableCode, (bool isSuccess) => 
			{
				PurchaseManager.RESULT result = isSuccess ? PurchaseManager.RESULT.SUCCESS : PurchaseManager.RESULT.CONSUME_FAILED;
				PurchaseCompletedCallback(result);
			});
		}
	}

	protected void OnClickCheck(ref POINTER_INFO ptr)
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			UIContainerRoot.PlayClickAction( _imgCheckBg.transform, null );
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			// The value passed on is the visibility from before the toggle: checking the box
			// passes false and unchecking it passes true.
			bool isActive = _imgCheck.gameObject.activeInHierarchy;
			_imgCheck.gameObject.SetActive(!isActive);

			SingletonBase<InGamePurchaseManager>.Instance.SetBuyableDailyPackage(isActive, true);
		}
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			OnClickClose();
		}
	}

	private void OnClickClose()
	{
		UIContainerRoot.PlayClickAction( _btnClose.transform, null );
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		Close();
	}

	public void PurchaseCompletedCallback(PurchaseManager.RESULT result)
	{
		// A result outside the three listed cases leaves the popup open.
		switch(result)
		{
		case PurchaseManager.RESULT.SUCCESS:
			Close();
			// The popup closes first and the success message is shown afterwards.
			UISystemPopUp.Show(new SystemPopupInfo(920874002, null), false);
			break;
		case PurchaseManager.RESULT.LAUNCH_FAILED:
			Close();
			break;
		case PurchaseManager.RESULT.CONSUME_FAILED:
			Debug.LogError("consume failed");
			Close();
			break;
		}
	}
}
