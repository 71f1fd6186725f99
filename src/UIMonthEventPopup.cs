/*
 * Shows a monthly event shop popup with up to three packages read from a data table; each package
 * has a thumbnail, a price text and a buy button. Create checks that the cash shop container
 * exists, a month event is running, the hero's level is high enough and the event is active before
 * building it. Setup fills the package array from the table, places the slots by how many were
 * found and starts thumbnail loads. Refresh then sets buyable state, texts and buttons. A buy goes
 * through a confirm popup and a purchase request; the result either marks the package unbuyable
 * and passes Refresh on, or closes the popup.
 */
using Holoville.HOTween;
using System;
using System.Collections.Generic;
using System.Text;

public class UIMonthEventPopup : UIContainerBase
{
	/// <summary>
	/// The scene needs _imgPackage0..2 and _btnBuy0..2. OnClickBuy reads the index from the last
	/// character of a button name, which works only for single-digit indexes.
	/// </summary>
	private const int PackageCount = 3;			// 패키지 수. 
	private const int PackageImageHeight = 461;	// 패키지 이미지 높이.

	private BTButton _imgBg;					// 배경 버튼. 닫기.
	private SpriteText _txtTitle;				// 타이틀 텍스트.
	private UIButton _btnClose;					// 닫기 버튼.
	private UIButton _btnTodayContinue;			// 오늘 더이상 보고싶지 않습니다 버튼.
	private PackedSprite _imgTodayContinueCheck;// 체크 이미지.
	private SpriteText _txtTodayContinue;		// 오늘 더이상 보고싶지 않습니다 텍스트.
	private SpriteText _txtAttention;			// 주의사항 텍스트.
	private UIButton _btnLink;					// 공지사항 버튼.

	private Package[] _package;					// 패키지 데이터 배열.

	private Action _closeAction;				// 닫기 함수.
	/// <summary>
	/// Set from the tapped button and read by the purchase callbacks when they run; set to -1 after
	/// a successful purchase.
	/// </summary>
	private int _buyingIndex;					// 구매하려는 패키지 인덱스.
	protected int _targetShopCode;				// 샵 코드.
	/// <summary>
	/// Counts the item keys found in the table; it drives slot placement and thumbnail width.
	/// </summary>
	protected int _layOutCount;					// 배치되는 패키지 개수.

	public static string GetDefaultName()
	{
		return "UIMonthEventPopup";
	}

	public static UIMonthEventPopup Create(Action closeAction)
	{
		// With no cash shop container this returns null without calling closeAction, unlike the
		// three checks below.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()) == false)
			return null;

		int tableCode = 0;
		if (SingletonGameObjectBase<EventManager>.Instance.IsMonthEvent(out tableCode) == false)
		{
			if (closeAction != null)
				closeAction();

			return null;
		}

		// A hero below the table's need_level gets closeAction and no popup.
		int needLeval = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableCode, "need_level");
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel(LevelType.Normal) < needLeval)
		{
			if (closeAction != null)
				closeAction();

			return null;
		}

		if (SingletonBase<InGamePurchaseManager>.Instance.IsActiveMonthEvent(tableCode) == false)
		{
			if (closeAction != null)
				closeAction();

			return null;
		}

		UIMonthEventPopup container = Create<UIMonthEventPopup>(GetDefaultName(), 351203, false);
		container.Setup(tableCode, closeAction);
		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		Close();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();

		// closeAction runs before the container is destroyed.
		if (_closeAction != null)
			_closeAction();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_imgBg = FindChildComponent<BTButton>(gameObject.transform, "_imgBg");
		_txtTitle = FindChildComponent<SpriteText>(_imgBg.transform, "_txtTitle");
		_btnClose = AddInputDelegate<UIButton>(_imgBg.transform, "_btnClose", OnClickClose);
		_btnTodayContinue = AddInputDelegate<UIButton>(_imgBg.transform, "_btnTodayContinue", OnClickTodayContinue);
		_imgTodayContinueCheck = FindChildComponent<PackedSprite>(_btnTodayContinue.transform, "_imgTodayContinueCheck");
		_txtTodayContinue = FindChildComponent<SpriteText>(_btnTodayContinue.transform, "_txtTodayContinue");
		_txtAttention = FindChildComponent<SpriteText>(_imgBg.transform, "_txtAttention");
		_btnLink = AddInputDelegate<UIButton>(_imgBg.transform, "_btnLink", OnClickLink);

		// Each buy button sits under its slot image and the price text under its button, so a
		// slot's lookups depend on its parent being found first.
		_package = new Package[PackageCount];

		for (int i = 0; i < _package.Length; ++i)
		{
			_package[i] = new Package();
			_package[i]._img = FindChildComponent<SimpleSprite>(_imgBg.transform, "_imgPackage" + i);
			_package[i]._btn = AddInputDelegate<UIButton>(_package[i]._img.transform, "_btnBuy" + i, OnClickBuy);
			_package[i]._txt = FindChildComponent<SpriteText>(_package[i]._btn.transform, "_txtPrice");
		}
	}

	public void Setup(int tableCode, Action closeAction)
	{
		// Order matters: SetTableCode fills table codes and _layOutCount, which SetPositions, the
		// image width and Refresh all use.
		_closeAction = closeAction;
		_imgTodayContinueCheck.gameObject.SetActive(false);
		_targetShopCode = tableCode;
		// Reset because SetTableCode only ever increments it.
		_layOutCount = 0;

		SetTableCode();
		SetPositions();
		SetImages();
		SetName();
		Refresh();

		Open();
	}

	public override void Refresh()
	{
		base.Refresh();

		SetBuyable();
		SetText();
		SetButtonState();
	}

	private void SetTableCode()
	{
		StringBuilder sb = new StringBuilder();

		for (int i = 0; i < _package.Length; ++i)
		{
			// Keys are item1..item3 for codes and item1_img..item3_img for paths. The builder is
			// cleared after each use so the keys don't run together.
			sb.Append("item");
			sb.Append(i + 1);

			if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_targetShopCode, sb.ToString()) == true)
			{
				_package[i]._tableCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_targetShopCode, sb.ToString());

				sb.Length = 0;

				sb.Append("item");
				sb.Append(i + 1);
				sb.Append("_img");

				_package[i]._imgPath = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_targetShopCode, sb.ToString());

				++_layOutCount;
			}
			else
			{
				// A missing key leaves code 0 and a null image path, so SetImages starts no load
				// for that slot.
				_package[i]._tableCode = 0;
			}

			sb.Length = 0;
		}
	}

	private void SetPositions()
	{
		// Slots are placed by count, not by which keys matched. If only item1 and item3 exist, the
		// count of 2 places slots 0 and 1 and hides slot 2. A count of 0 matches no case and
		// changes nothing.
		switch (_layOutCount)
		{
		case 1:
			_package[0]._img.gameObject.SetActive(true);
			_package[0]._img.transform.localPosition = new UnityEngine.Vector3(0.0f, 12.0f, -10.0f);
			_package[1]._img.gameObject.SetActive(false);
			_package[2]._img.gameObject.SetActive(false);
			break;
		case 2:
			_package[0]._img.gameObject.SetActive(true);
			_package[0]._img.transform.localPosition = new UnityEngine.Vector3(-300.0f, 12.0f, -10.0f);
			_package[1]._img.gameObject.SetActive(true);
			_package[1]._img.transform.localPosition = new UnityEngine.Vector3(300.0f, 12.0f, -10.0f);
			_package[2]._img.gameObject.SetActive(false);
			break;
		case 3:
			_package[0]._img.gameObject.SetActive(true);
			_package[0]._img.transform.localPosition = new UnityEngine.Vector3(-395.0f, 12.0f, -10.0f);
			_package[1]._img.gameObject.SetActive(true);
			_package[1]._img.transform.localPosition = new UnityEngine.Vector3(0.0f, 12.0f, -10.0f);
			_package[2]._img.gameObject.SetActive(true);
			_package[2]._img.transform.localPosition = new UnityEngine.Vector3(395.0f, 12.0f, -10.0f);
			break;
		}
	}

	private void SetImages()
	{
		for (int i = 0; i < _package.Length; ++i)
		{
			if (string.IsNullOrEmpty(_package[i]._imgPath) == false)
			{
				// Copied so each load callback keeps its own index; the for-loop variable is
				// shared by every closure.
				int index = i;

				// The callback goes through the static CallSetImage, which looks the popup up by
				// name. A load that finishes after the popup is gone does nothing.
				SingletonGameObjectBase<ThumbnailLoader>.Instance.LoadThumbnail(_package[i]._imgPath, () => { CallSetImage(index); });
			}
		}
	}

	public static void CallSetImage(int index)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIMonthEventPopup.GetDefaultName()) == true)
		{
			UIMonthEventPopup uiContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIMonthEventPopup.GetDefaultName()) as UIMonthEventPopup;

			if (uiContainer != null)
				uiContainer.SetImage(index);
		}
	}

	public void SetImage(int index)
	{
		// Draws only when the index is in range, the slot has an image and a path, and the loader
		// holds that thumbnail.
		if (_package.Length > index &&
			_package[index]._img != null &&
			string.IsNullOrEmpty(_package[index]._imgPath) == false &&
			SingletonGameObjectBase<ThumbnailLoader>.Instance.IsExistThumbnail(_package[index]._imgPath) == true)
		{
			UnityEngine.Texture2D thumbnail = SingletonGameObjectBase<ThumbnailLoader>.Instance.GetThumbnail(_package[index]._imgPath);

			if (thumbnail != null)
			{
				_package[index]._img.gameObject.SetActive(true);
				// Width comes from the layout count; height is fixed at 461.
				SetSpriteTexture(_package[index]._img, thumbnail, GetWidth(), PackageImageHeight);
			}
		}
	}

	private int GetWidth()
	{
		switch (_layOutCount)
		{
		// Each image gets narrower as more share the row; any other count gives 0.
		case 1:		return 1176;
		case 2:		return 580;
		case 3:		return 378;
		default:	return 0;
		}
	}

	private void SetBuyable()
	{
		Dictionary<int, bool> buyableDict = SingletonBase<InGamePurchaseManager>.Instance.IsBuyablesMonthEvent;

		for (int i = 0; i < _package.Length; ++i)
		{
			// Table codes absent from the manager's dictionary count as buyable, including the
			// code 0 of an empty slot.
			if (buyableDict.ContainsKey(_package[i]._tableCode) == true)
			{
				_package[i]._buyable = buyableDict[_package[i]._tableCode];
			}
			else
			{
				_package[i]._buyable = true;
			}
		}
	}

	private void SetText()
	{
		_txtTitle.Text = LocalizationUtil.FindName(_targetShopCode);
		_txtTodayContinue.Text = LocalizationUtil.GetMent(920231003);

		Constants.FontReplace fontReplace = new Constants.FontReplace(LocalizationUtil.FindMent(_targetShopCode), "[#534741]");
		_txtAttention.Text = fontReplace._NewText;

		string sold = LocalizationUtil.GetMent(920231002);

		for (int i = 0; i < _package.Length; ++i)
		{
			if (_package[i]._buyable == false)
			{
				_package[i]._txt.Text = sold;
			}
			else
			{
				// The price is kept for Buy's confirm popup as well as formatted for the button.
				_package[i]._price = (float)SingletonGameObjectBase<PurchaseManager>.Instance.GetPrice(_package[i]._tableCode);
				_package[i]._txt.Text = GetPriceText(_package[i]._price);
			}
		}
	}

	private void SetName()
	{
		for (int i = 0; i < _package.Length; ++i)
		{
			_package[i]._name = LocalizationUtil.FindName(_package[i]._tableCode);
		}
	}

	private string GetPriceText(float price, int stopIndex = 0)
	{
		string ret = string.Empty;
		// Prefixes a backslash and a space, then inserts commas every three digits from the right
		// while the position is above stopIndex + 2, which keeps commas out of the prefix. E.g.
		// 12000 gives "\ 12000" of length 7; a comma goes in at 4 to make "\ 12,000", then
		// position 1 stops the loop. 100 gives heap 2 and no comma.
		ret = "\\ " + price;
		int heap = ret.Length - 3;

		for (int i = heap; stopIndex + 2 < i; i -= 3)
		{
			ret = ret.Insert(i, ",");
		}

		return ret;
	}

	private void SetButtonState()
	{
		for (int i = 0; i < _package.Length; ++i)
		{
			// Unbuyable packages get a disabled button.
			_package[i]._btn.controlIsEnabled = _package[i]._buyable;
		}
	}

	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			OnClickClose();
		}
	}

	private void OnClickTodayContinue(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.select_basic);

			// True when the check is currently off, so this tap turns it on. The manager receives
			// the opposite of the new check state.
			bool active = _imgTodayContinueCheck.gameObject.activeInHierarchy == false;

			SingletonBase<InGamePurchaseManager>.Instance.SetTodayActiveMonthEvent(!active);
			_imgTodayContinueCheck.gameObject.SetActive(active);
		}
	}

	private void OnClickLink(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		}
	}

	private void OnClickBuy(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.select_basic);

			string targetName = ptr.targetObj.transform.name as string;
			// The index is the last character of the tapped object's name; e.g. _btnBuy2 gives 2.
			int index = Convert.ToInt32(targetName.Substring(targetName.Length - 1, 1));

			_buyingIndex = index;

			Buy();
		}
	}

	private void Buy()
	{
		// The confirm popup gets the raw _price string, not the formatted text.
		UISystemPopUp.ShowPurchasePopup(_package[_buyingIndex]._name, _package[_buyingIndex]._price.ToString(),
										() =>
										{
											UILoadingIndicator.Show();

											ProtocolManager.Instance.purchaseProtocol.RequestPurchaseItem(_package[_buyingIndex]._tableCode, (isSuccess) =>
											{ 
												// The request's bool becomes SUCCESS or
												// LAUNCH_FAILED only, so this call never produces
												// CONSUME_FAILED.
												PurchaseCompletedCallback(isSuccess == true ? PurchaseManager.RESULT.SUCCESS : PurchaseManager.RESULT.LAUNCH_FAILED);
											});
										});
	}

	private void PurchaseCompletedCallback(PurchaseManager.RESULT result)
	{
		UILoadingIndicator.Hide();

		switch (result)
		{
		case PurchaseManager.RESULT.SUCCESS:
			// Both the manager and the local slot are marked unbuyable before _buyingIndex is
			// cleared. Refresh is passed to the result popup.
			SingletonBase<InGamePurchaseManager>.Instance.SetBuyablesMonthEvent(_package[_buyingIndex]._tableCode, false);
			_package[_buyingIndex]._buyable = false;
			_buyingIndex = -1;
			UISystemPopUp.Show(new SystemPopupInfo(920831001, Refresh, UISystemPopUp.ButtonTextCode.OK));
			break;
		case PurchaseManager.RESULT.LAUNCH_FAILED:
			Close();
			break;
		case PurchaseManager.RESULT.CONSUME_FAILED:
			UnityEngine.Debug.LogError("consume failed");
			Close();
			break;
		}
	}

	private void OnClickClose()
	{
		PlayClickAction(_btnClose.transform);
		PlayUISound(UIConstants.UISound.select_basic);

		Close();
	}

	/// <summary>
	/// A struct, so fields are changed through _package[i] directly; copying an element to a local
	/// and editing it would leave the array unchanged.
	/// </summary>
	private struct Package
	{
		public SimpleSprite _img;	// 스프라이트.
		public UIButton _btn;		// 버튼.
		public SpriteText _txt;		// 텍스트.
		public bool _buyable;		// 구매 여부.
		public int _tableCode;		// 구매 코드.
		public string _imgPath;		// 이미지 경로.
		public string _name;		// 패키지 이름.
		public float _price;		// 가격.
	}
}
