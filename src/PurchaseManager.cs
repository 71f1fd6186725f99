/*
 * Runs in-app purchases: it builds a product list from the shop table at startup, launches and
 * consumes purchases through NativeManager, and sends the store's signed receipt to the game
 * server. Native callbacks (OnUncompletedPurchase, OnLaunchFinished, OnConsumeFinished) only store
 * their payload and raise a flag, and Update runs the matching handler on the next frame. A
 * purchase moves through LaunchPurchase, LaunchFinished, GameServerAutho and RequestAuthorized.
 * When ReceivedAuthorized is called, it arms _nativeResultCallback and consumes the item, and
 * ConsumeFinished sends the result through that callback to RequestSuccessedPurchase and then
 * ResultProcessCallback. _purchaseID, _productCode and the two callbacks hold per-purchase state
 * shared by these steps.
 */
using OBTARIX;
using MsgPack;

using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseManager : SingletonGameObjectBase<PurchaseManager>
{
	private const string FAILURE = "failure";
	private const string SUCCESS = "success";
	private const string CANCEL = "cancel";
	private const string OK_CODE = "0000";
	private const string DUPLICATE_CODE = "3211";
	private const string PRODUCT_ID = "productId";
	private const string CURRENCY = "kr";
	private const string OK = "ok";
	private const string PRODUCT_CODE = "productCode";
	private const string SIGNATURE = "signature";
	private const string SIGNED_DATA = "signedData";

	/// <summary>
	/// Outcome passed to completion callbacks: LAUNCH_FAILED and CONSUME_FAILED come from the
	/// native store steps, and SUCCESS_FAILED means the consume succeeded but the server's success
	/// request reported false.
	/// </summary>
	public enum RESULT
	{
		SUCCESS,
		LAUNCH_FAILED,
		CONSUME_FAILED,
		SUCCESS_FAILED,
	}

	private struct ProductInfo
	{
		public int _tableCode;
		public string _pid;
		public double _price;
		public ProductInfo(int tableCode, string pid, double price)
		{
			_tableCode = tableCode;
			_pid = pid;
			_price = price;
		}
	}

	/// <summary>
	/// Filled once in _Awake; every lookup below is a linear scan where the first matching entry
	/// wins.
	/// </summary>
	private List<ProductInfo> _products;
	private string _purchaseID;
	private int _productCode;
	/// <summary>
	/// Set only by ReceivedAuthorized and cleared before it is invoked, so each armed callback runs
	/// at most once.
	/// </summary>
	private Action<RESULT> _nativeResultCallback;
	private Action<RESULT> _completedCallback;

	/// <summary>
	/// Each flag/param pair hands a native callback to Update; a second callback of the same kind
	/// before the next frame overwrites the earlier payload.
	/// </summary>
	private bool _flagOnUncompletedPurchase;
	private string _paramOnUncompletedPurchase;
	private bool _flagOnLaunchFinished;
	private string _paramOnLaunchFinished;
	private bool _flagOnConsumeFinished;
	private string _paramOnConsumeFinished;

	protected override void _Awake()
	{
		base._Awake();

		_products = new List<ProductInfo>();

		// Rows without a purchase_enable field count as exposed, because exposed defaults to 1.
		string exposedField = "purchase_enable";
		string priceCash = string.Empty;
		string pidField = string.Empty;

		// Price and pid are read from the Android/Google columns.
		priceCash = "price_cash_aos";
		pidField = "pid_google";

		List<int> codes = DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ShopItem));
		for(int i = 0; i < codes.Count; i++)
		{
			int exposed = 1;
			if(DataTable.Instance.HasData(codes[i], exposedField))
				exposed = (int)DataTable.Instance.GetData(codes[i], exposedField);

			if(exposed == 0)
				continue;

			// The price is read as a float and widened to double when stored in ProductInfo.
			float price = (float)DataTable.Instance.GetData(codes[i], priceCash);
			string pid = (string)DataTable.Instance.GetData(codes[i], pidField);
			if(string.IsNullOrEmpty(pid))
				continue;
			// A pid of "0" is skipped just like an empty one, so such rows never enter _products.
			if(pid.Equals(0.ToString()))
				continue;

			ProductInfo product = new ProductInfo(codes[i], pid, price);
			_products.Add(product);
		}
	}

	public void QueryPurchaseFinished()
	{
	}

	#region Get - Product Information
	public double GetPrice(string pid)
	{
		for(int i = 0; i < _products.Count; i++)
		{
			if(_products[i]._pid.Equals(pid))
				return _products[i]._price;
		}
		Debug.LogError("GetPrice:: pid is not contains : " + pid);
		// -1 means the pid is not in _products; GameServerAutho passes this value on unchanged.
		return -1d;
	}
	public double GetPrice(int code)
	{
		for(int i = 0; i < _products.Count; i++)
		{
			if(_products[i]._tableCode == code)
				return _products[i]._price;
		}
		Debug.LogError("GetPrice:: code is not contains : " + code);
		return -1d;
	}
	public string GetPID(int code)
	{
		for(int i = 0; i < _products.Count; i++)
		{
			if(_products[i]._tableCode == code)
				return _products[i]._pid;
		}
		// Unlike the other lookups, an unknown code returns an empty string without logging.
		return string.Empty;
	}
	public int GetTableCode(string pid)
	{
		for(int i = 0; i < _products.Count; i++)
		{
			if(_products[i]._pid.Equals(pid))
				return _products[i]._tableCode;
		}
		Debug.LogError("GetTableCode:: pid is not contains : " + pid);
		return -1;
	}
	#endregion // Get - Product Information

	#region ALL - Finished Result
	public void OnUncompletedPurchase(string finishedData)
	{
		_flagOnUncompletedPurchase = true;
		_paramOnUncompletedPurchase = finishedData;
	}
	/// <summary>
	/// "failure" only logs and "ok" means nothing is pending; any other payload is treated as
	/// receipt data and goes to GameServerAutho once the popup is confirmed.
	/// </summary>
	private void UncompletedPurchase(string finishedData)
	{
		UILoadingIndicator.Hide();

		if(string.Equals(finishedData, FAILURE))
		{
			Debug.LogError("OnUncompletedPurchase failed");
			return;
		}

		if(string.Equals(finishedData, OK))
			return;

		UISystemPopUp.Show(new SystemPopupInfo(
			mentCode: 920890018,
			okEvent: () =>
			{
				GameServerAutho(finishedData);
			},
			okTextCode: UISystemPopUp.ButtonTextCode.OK),
			isAbsolute: false);
	}
	#endregion // ALL - Finished Result

	#region Purchase / ConsumePurchase Result
	public void OnLaunchFinished(string finishedData)
	{
		_flagOnLaunchFinished = true;
		_paramOnLaunchFinished = finishedData;
	}
	private void LaunchFinished(string finishedData)
	{
		// With no armed _nativeResultCallback, NativeResultCallback shows the failure popup
		// itself.
		if(finishedData.Equals(FAILURE))
		{
			UILoadingIndicator.AllHide();
			Debug.LogError("OnLaunchFinished failed");
			NativeResultCallback(RESULT.LAUNCH_FAILED);
			return;
		}

		// On cancel, all per-purchase state is cleared so that a later result cannot call this
		// purchase's callbacks.
		if(finishedData.Equals(CANCEL))
		{
			UILoadingIndicator.AllHide();
			_nativeResultCallback = null;
			_completedCallback = null;
			_purchaseID = null;
			_productCode = 0;
			return;
		}

		// Any payload other than failure or cancel is treated as the store receipt.
		GameServerAutho(finishedData);
	}

	public void OnConsumeFinished(string result)
	{
		_flagOnConsumeFinished = true;
		_paramOnConsumeFinished = result;
	}
	private void ConsumeFinished(string result)
	{
		// Any result other than "failure", including null, counts as a successful consume.
		if(string.Equals(result, FAILURE))
		{
			UILoadingIndicator.Hide();
			Debug.LogError("OnConsumeFinished failed");
			NativeResultCallback(RESULT.CONSUME_FAILED);
		}
		else
		{
			NativeResultCallback(RESULT.SUCCESS);
		}
	}
	#endregion // Purchase / ConsumePurchase Result

	/// <summary>
	/// Handlers run in a fixed order within one frame (uncompleted, launch, consume), and each flag
	/// is cleared only after its handler returns.
	/// </summary>
	private void Update()
	{
		if(_flagOnUncompletedPurchase)
		{
			UncompletedPurchase(_paramOnUncompletedPurchase);
			_flagOnUncompletedPurchase = false;
			_paramOnUncompletedPurchase = null;
		}
		if(_flagOnLaunchFinished)
		{
			LaunchFinished(_paramOnLaunchFinished);
			_flagOnLaunchFinished = false;
			_paramOnLaunchFinished = null;
		}
		if(_flagOnConsumeFinished)
		{
			ConsumeFinished(_paramOnConsumeFinished);
			_flagOnConsumeFinished = false;
			_paramOnConsumeFinished = null;
		}
	}
	
	#region Native
	/// <summary>
	/// 상품 소비(구매) 합니다.
	/// </summary>
	/// <param name="pid">구매창에 표시되는 상품 ID.</param>
	public void ConsumePurchase(string pid)
	{
		if(string.IsNullOrEmpty(pid))
		{
			Debug.LogError("pid is null or empty");
			return;
		}
		// The same pid is passed as both arguments of the native consume call.
		NativeManager.Instance.ConsumePurchase(pid, pid);
	}

	/// <summary>
	/// 상품 구매를 요청합니다.
	/// </summary>
	/// <param name="pid">구매창에 표시되는 상품 ID.</param>
	/// <param name="purchaseID">구매창에 사용자 확인용으로 표시되는 문자열.</param>
	public void LaunchPurchase(string pid, string purchaseID, int productCode, Action<RESULT> completedCallback)
	{
		// This indicator is hidden on the cancel and failure paths, or after the server answers
		// the success request.
		UILoadingIndicator.Show(UILoadingIndicator._showIndicatorTime);
		_purchaseID = purchaseID;
		_productCode = productCode;
		_completedCallback = completedCallback;
		NativeManager.Instance.LaunchPurchase(pid: pid, purchaseID: purchaseID);
	}

	public void ReceivedAuthorized(string purchaseID, string pid)
	{
		if(string.IsNullOrEmpty(purchaseID))
		{
			Debug.LogError("purchaseID is null or empty");
			return;
		}
		if(string.IsNullOrEmpty(pid))
		{
			Debug.LogError("pid is null or empty");
			return;
		}

		// On SUCCESS the server is told about the purchase using _productCode as read when the
		// callback runs, not when it is built; every other result goes straight to
		// ResultProcessCallback.
		_nativeResultCallback = new Action<RESULT>(result=>
		{
			if (result == RESULT.SUCCESS)
			{
				ProtocolManager.Instance.purchaseProtocol.RequestSuccessedPurchase(purchaseID, _productCode, new Action<bool>(isSuccess =>
				{
					UILoadingIndicator.Hide();
					if (isSuccess)
						ResultProcessCallback(RESULT.SUCCESS);
					else
						ResultProcessCallback(RESULT.SUCCESS_FAILED);
				}));
			}
			else
			{
				ResultProcessCallback(result);
			}
		});
		// The callback must be armed before consuming, because ConsumeFinished reads it.
		ConsumePurchase(pid);
	}
	#endregion // Native

	#region GameServer
	/// <summary>
	/// Pulls the signature, signed data and product id out of the payload by plain string search on
	/// fixed keys rather than by JSON parsing.
	/// </summary>
	private void GameServerAutho(string finishedData)
	{
		if(string.IsNullOrEmpty(finishedData))
		{
			UILoadingIndicator.AllHide();
			Debug.LogError("signedData is null or empty");
			return;
		}
		if(string.Equals(finishedData, FAILURE))
		{
			UILoadingIndicator.AllHide();
			Debug.LogError("OnLaunchFinished failed");
			return;
		}
		if(string.Equals(finishedData, CANCEL))
		{
			UILoadingIndicator.AllHide();
			Debug.LogError("OnLaunchFinished cancel");
			return;
		}

		string pid = string.Empty;
		string signature = string.Empty;
		string signedData = string.Empty;

		string signatureStartKey = "\"hxh_signature\" : \"";
		string signatureEndKey = "\"hxh_signedData\" : ";


		if(!finishedData.Contains(signatureStartKey))
		{
			Debug.LogError("signature parse : startKey is not contains\nstartKey : " + signatureStartKey);
			return;
		}
		if(!finishedData.Contains(signatureEndKey))
		{
			Debug.LogError("signature parse : endKey is not contains\nendKey : " + signatureEndKey);
			return;
		}
		int signatureStartIndex = finishedData.IndexOf(signatureStartKey) + signatureStartKey.Length;
		// The signature runs from just after the start key to three characters before the end key;
		// for example, a start index of 20 and an end key at 120 give 120-20-3 = 97 characters.
		int signatureLen = finishedData.IndexOf(signatureEndKey) - signatureStartIndex - 3;
		signature = finishedData.Substring(signatureStartIndex, signatureLen);

		string signedDataStartKey = "\"hxh_signedData\" : ";
		int signedDataStartIndex = finishedData.IndexOf(signedDataStartKey) + signedDataStartKey.Length;
		// The signed data runs from after its key to two characters before the end of the payload;
		// for example, a length of 300 and a start of 140 give 158 characters.
		int signedLen = finishedData.Length - signedDataStartIndex - 2;
		signedData = finishedData.Substring(signedDataStartIndex, signedLen);

		string pidStartKey = "\"productId\":\"";
		if(!signedData.Contains(pidStartKey))
		{
			Debug.LogError("signedData parse : startKey is not contains\nstartKey : " + pidStartKey);
			return;
		}
		int pidStartIndex = signedData.IndexOf(pidStartKey) + pidStartKey.Length;
		// The pid is taken as a fixed 19 characters after the productId key.
		int pidLen = 19;
		pid = signedData.Substring(pidStartIndex, pidLen);

		// The price comes from GetPrice and is -1 when the parsed pid is not in _products.
		ProtocolManager.Instance.purchaseProtocol.RequestAuthorized(string.Empty, pid, GetPrice(pid), signedData, signature, null);
	}
	#endregion // GameServer

	#region ResultProcess
	/// <summary>
	/// The field is cleared before the call so that the same callback cannot run twice; with
	/// nothing armed, failures show a popup that closes the cash shop, and SUCCESS does nothing.
	/// </summary>
	private void NativeResultCallback(RESULT result)
	{
		if(_nativeResultCallback != null)
		{
			Action<RESULT> func = _nativeResultCallback;
			_nativeResultCallback = null;
			func(result);
		}
		else
		{
			switch(result)
			{
			case RESULT.LAUNCH_FAILED:
			case RESULT.CONSUME_FAILED:
			case RESULT.SUCCESS_FAILED:
				UISystemPopUp.Show(new SystemPopupInfo(
					mentCode: 920890020,
					okEvent: () =>
					{
						if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
							SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()).Close();
					},
					okTextCode: UISystemPopUp.ButtonTextCode.OK),
					isAbsolute: false);
				break;
			}
		}
	}
	/// <summary>
	/// The failure popup appears for every non-success result; the caller's callback and the UI
	/// refreshes below run only if a completed callback was registered.
	/// </summary>
	private void ResultProcessCallback(RESULT result)
	{
		switch(result)
		{
		case RESULT.LAUNCH_FAILED:
		case RESULT.CONSUME_FAILED:
		case RESULT.SUCCESS_FAILED:
			UISystemPopUp.Show(new SystemPopupInfo(
					mentCode: 920890020,
					okEvent: () =>
					{
						if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
							SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()).Close();
					},
					okTextCode: UISystemPopUp.ButtonTextCode.OK),
					isAbsolute: false);
			break;
		}

		if(_completedCallback == null)
			return;

		// Cleared before the call so that each purchase reports completion once.
		Action<RESULT> func = _completedCallback;
		_completedCallback = null;
		func(result);

		string monthEventPopupName = UIMonthEventPopup.GetDefaultName();
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(monthEventPopupName))
			SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(monthEventPopupName).Refresh();

		string costumeName = UICostume.GetDefaultName();
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(costumeName))
		{
			UICostume costume = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(costumeName) as UICostume;
			costume.PurchaseCompletedCallback(result);
		}

		string dailyBuyName = UIDailyBuy.GetDefaultName();
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(dailyBuyName))
		{
			UIDailyBuy daily = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(dailyBuyName) as UIDailyBuy;
			daily.PurchaseCompletedCallback(result);
		}
	}
	#endregion // ResultProcess
}
