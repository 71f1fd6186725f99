/*
 * Shows the player's VIP status and a snapping list of per-level benefit slots built from the VIP
 * codes in the data table. Setup trims the code list at the row flagged vip_max, creates the title
 * bar and calls InformSetup through the static lookup, which draws the progress bar and level text
 * and opens the window. Update then spreads the work over the next two frames, switching on
 * _commnadNum: 1 builds the slots, 2 scrolls and restores culling, and 0 is idle. Later refreshes,
 * scroll-reposition requests and tooltip closing reach the open instance through static Call*
 * helpers keyed by GetDefaultName.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using OBTARIX;

public class UIVip : UIContainerBase
{
	/// <summary>
	/// Base table code for VIP rows. The row for level n is read at _vipDefaultCode + n.
	/// </summary>
	protected const int _vipDefaultCode = (int)TableCode.Vip;
	protected BTButton	_btnOutBg;
	protected UIButton	_btnLeft;
	protected PackedSprite	_imgVipBg;
	protected SpriteText  _txtVip;
	protected PackedSprite	_imgBarBg;
	protected UIProgressBar _barVip;
	protected PackedSprite	_imgMax;
	protected SpriteText  _txtBar;
	protected UIButton	_btnBuy;
	protected SpriteText  _txtBuy;
	protected PackedSprite	_imgGem;
	protected UIButton	_btnRight;
	protected UIScrollList _scrListVip;

	protected UICommonBase _uiTitle;

	/// <summary>
	/// Set by RequestScrollReposition. RefreshSetup acts on it once to snap back to the player's
	/// current level.
	/// </summary>
	protected bool _isScrollRefresh = false;
	/// <summary>
	/// Index in the code list of the last row whose vip_max is 1. Codes after it are dropped, and
	/// the right arrow won't scroll past it.
	/// </summary>
	protected int _maxVip = 0;
	/// <summary>
	/// Codes kept after trimming, in table order. Entry 0 gets no slot, so list item k shows entry
	/// k+1.
	/// </summary>
	protected List<int> _vipCodeList = new List<int>();
	/// <summary>
	/// Per-frame step for Update: 1 builds slots, 2 finishes setup, 0 does nothing.
	/// </summary>
	protected int _commnadNum = 0;
	/// <summary>
	/// Level to show first. Values of 0 or below mean the player's own level.
	/// </summary>
	protected int _showVipLevel = 0;

	private static Dictionary<string, int> bms = null;

	public static string GetDefaultName()
	{
		string name = "UIVip";
		return name;
	}

	public static UIVip Create(int showVipLevel = -1)
	{
		UIVip thisClass = UIContainerBase.Create<UIVip>(UIVip.GetDefaultName(), 351196, false);
		thisClass.Setup(showVipLevel);

		return thisClass;
	}

	protected override void _Awake()
	{
		BackStepUI();

		// 알림 창 표시 제거.
		SingletonGameObjectBase<AlertManager>.Instance.HideAlert(Constants.AlertType.VIPDailyReward);
		SingletonGameObjectBase<AlertManager>.Instance.HideAlert(Constants.AlertType.VIPSpecialReward);
	}

	/// <summary>
	/// Closes the title bar made in Setup and any open tooltip before the container is destroyed.
	/// </summary>
	protected override void CloseProccess()
	{
		if(_uiTitle != null)
			_uiTitle.Close();

		CloseToolTip();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name);
	}

	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		this.Close();
	}

	protected override void SetChild()
	{
		base.SetChild();

		this._btnOutBg = FindChildComponent<BTButton>(this.transform, "_btnOutBg");
		this._btnLeft = AddInputDelegate<UIButton>(this._btnOutBg.transform, "_btnLeft", OnClickLeft);
		this._imgVipBg = FindChildComponent<PackedSprite>(this._btnOutBg.transform, "_imgVipBg");
		this._txtVip = FindChildComponent<SpriteText>(this._imgVipBg.transform, "_txtVip");
		this._imgBarBg = FindChildComponent<PackedSprite>(this._btnOutBg.transform, "_imgBarBg");
		this._barVip= FindChildComponent<UIProgressBar>(this._imgBarBg.transform, "_barVip");
		this._imgMax= FindChildComponent<PackedSprite>(this._barVip.transform, "_imgMax");
		this._txtBar = FindChildComponent<SpriteText>(this._barVip.transform, "_txtBar");

		//---bottom node
		this._btnBuy = AddInputDelegate<UIButton>(this._btnOutBg.transform, "_btnBuy", OnClickBuy);
		this._txtBuy = FindChildComponent<SpriteText>(this._btnBuy.transform, "_txtBuy");
		this._imgGem = FindChildComponent<PackedSprite>(this._btnBuy.transform, "_imgGem");

		this._btnRight = AddInputDelegate<UIButton>(this._btnOutBg.transform, "_btnRight", OnClickRight);
		this._scrListVip = FindChildComponent<UIScrollList>(this._btnOutBg.transform, "_scrListVip");
		// Every snap of the list closes the tooltip and clears the slot selection, through
		// SnapSlotBase.
		this._scrListVip.AddItemSnappedDelegate(SnapSlotBase);
	}

	public void Setup(int showVipLevel)
	{
		UILoadingIndicator.Show();

		// Only the UICONCOM bundle stays visible while loading. SlotCreateComplete adds UISlot
		// back once the slots exist.
		List<string> bundleKeys = new List<string>();
		bundleKeys.Add("UICONCOM");
		SingletonGameObjectBase<UIControlManager>.Instance.SetCullingMask(bundleKeys);

		// The title bar is created once and reused if Setup runs again.
		if(_uiTitle == null)
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIVip, UIConstants.Property.Gold, UIConstants.Property.Gem);
		
		this._txtBuy.Text = LocalizationUtil.GetMent(920264011);

		_maxVip = 0;

		// The loop keeps the last flagged index, so the highest flagged row wins. If no row is
		// flagged, _maxVip stays 0.
		List<int> vipInfoCodeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.VIP));
		for (int i = 0; i < vipInfoCodeList.Count; i++)
		{
			if ((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(vipInfoCodeList[i], "vip_max") == 1)
			{
				_maxVip = i;
			}
		}

		// Walks backwards so RemoveAt doesn't shift indices still to be checked. Example: 16 codes
		// with the flag at index 12 leave 13 codes, indices 0 to 12.
		for (int i = vipInfoCodeList.Count - 1; i >= 0; i--)
		{
			if (i > _maxVip)
			{
				vipInfoCodeList.RemoveAt(i);
			}
		}

		for ( int i = 0; i < vipInfoCodeList.Count; i++)
		{
			_vipCodeList.Add(vipInfoCodeList[i]);
		}

		_showVipLevel = showVipLevel;

		SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
		// Reaches InformSetup only if this container is registered under the default name.
		UIVip.CallInformSetup();
	}

	/// <summary>
	/// Forwards to the open UIVip. Does nothing if none is registered or the registered container
	/// isn't a UIVip.
	/// </summary>
	public static void CallInformSetup()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIVip.GetDefaultName()))
		{
			UIVip wndBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVip.GetDefaultName()) as UIVip;
			if (wndBase != null)
			{
				wndBase.InformSetup();
			}
		}
	}

	/// <summary>
	/// Draws the bar and level text, opens the window, then leaves slot creation to the next
	/// Update.
	/// </summary>
	public void InformSetup()
	{
		SetVipBar();
		SetVipTxt();

		Open();

		_commnadNum = 1;
	}

	/// <summary>
	/// Slots are built one frame after Open, and the scroll happens one frame after that.
	/// </summary>
	private void Update()
	{
		if(_commnadNum == 1)
		{
			OneSlotCreate();
		}
		else if(_commnadNum == 2)
		{
			SlotCreateComplete();
		}
	}

	public void OneSlotCreate()
	{
		// Starts at 1, so N kept codes give N-1 slots and item k holds _vipCodeList[k+1]. For
		// example, 13 codes give 12 items, indices 0 to 11.
		for (int i = 1; i < this._vipCodeList.Count; i++)
		{
			UIVipSlotRoot vipSlot =  UIVipSlotRoot.Create(_scrListVip);
			UIVipSlotBase vipSlotBase = null;

			vipSlotBase = vipSlot._itemSlot;

			// If the new root has no slot component, one more root is created and its slot is
			// used. That second slot is not checked.
			if(vipSlotBase == null)
			{
				vipSlot = UIVipSlotRoot.Create(_scrListVip);
				vipSlotBase = vipSlot._itemSlot;
			}

			vipSlotBase.InsertItem(this, _vipCodeList[i]);
		}

		_commnadNum = 2;
	}

	public void SlotCreateComplete()
	{
		UILoadingIndicator.Hide();

		int vipLevel = -1;

		// A level passed to Create wins. Otherwise the player's level is used, with level 0
		// treated as 1.
		if (_showVipLevel > 0)
		{
			vipLevel = _showVipLevel;
		}
		else
		{
			vipLevel = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel > 0 ? SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel : 1;
		}

		// Level n sits at item n-1. For level 5 this jumps to index 4 with no animation.
		_scrListVip.ScrollToItem(vipLevel - 1, 0f);

		List<string> bundleKeys = new List<string>();
		bundleKeys.Add("UICONCOM");
		bundleKeys.Add("UISlot");
		SingletonGameObjectBase<UIControlManager>.Instance.SetCullingMask(bundleKeys);

		_commnadNum = 0;
	}

	public void SetVipBar()
	{
		// Level 0 is checked against the level 1 row.
		int vipLevel = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel == 0 ? 1 : SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel;

		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode( vipLevel + _vipDefaultCode ))
		{
			int totalGemQuantityValue = SingletonGameObjectBase<VipBenefitInfo>.Instance._BuyGemCount;
			int needGemQuantityValue = 0;
			int accumulateGemValue = 0;
			int setVipLv = 0;
			System.Text.StringBuilder barStr = new System.Text.StringBuilder();

			// Below _maxVip the bar shows progress toward the next level. At _maxVip it shows MAX
			// with the lifetime gem total.
			if (SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel + 1 <= _maxVip)
			{
				setVipLv = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel + 1;

				_imgMax.gameObject.SetActive(false);

				accumulateGemValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(setVipLv + _vipDefaultCode - 1, "accumulate_gem"); // 이전 단계 까지 필요 젬 합계

				needGemQuantityValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(setVipLv + _vipDefaultCode, "need_gem"); // 현재 단계 필요 젬

				barStr.Append((totalGemQuantityValue - accumulateGemValue).ToString("N0")); // Number 3자리 콤마 표기

				barStr.Append(" / ");
				barStr.Append(needGemQuantityValue.ToString("N0"));

				// Example: 1,500 gems bought, with accumulate_gem 1,000 and need_gem 2,000, gives
				// the text 500 / 2,000 and a bar value of 0.25.
				float barValue = (float)(totalGemQuantityValue - accumulateGemValue) / (float)needGemQuantityValue;

				this._barVip.Value = barValue;
			}
			else
			{
				setVipLv = _maxVip;

				_imgMax.gameObject.SetActive(true);

				barStr.Append("MAX ( ");
				barStr.Append(LocalizationUtil.GetMent(920264013));
				barStr.Append(" : ");
				barStr.Append(totalGemQuantityValue);
				barStr.Append(" )");

				// The bar is emptied at max, so only the text and _imgMax mark the top level.
				this._barVip.Value = 0;
			}

			this._txtBar.Text = barStr.ToString();
			barStr.Length = 0;
		}
	}

	/// <summary>
	/// Puts the player's raw level, including 0, into the localized level template.
	/// </summary>
	public void SetVipTxt()
	{
		string vipLevelMent = LocalizationUtil.GetMent(920264010);
		List<string> vipLevelMap = new List<string>();
		vipLevelMap.Add(SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString());

		Constants.StringReplace strReplacer = new Constants.StringReplace(vipLevelMent, vipLevelMap.ToArray());
		this._txtVip.Text = strReplacer._NewText;
	}

	/// <summary>
	/// Moves the snapped item back one step with a 0.3 s linear scroll. Nothing happens if no item
	/// is snapped or it is already at index 0.
	/// </summary>
	private void OnClickLeft(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_arrow);

			IUIListObject snapObejct = this._scrListVip.SnappedItem;

			if(snapObejct == null)
				return;

			int lastGoIndex = snapObejct.Index - 1;

			if(lastGoIndex < 0)
				return;

			this._scrListVip.ScrollToItem(lastGoIndex, 0.3f, EZAnimation.EASING_TYPE.Linear);
		}
	}

	/// <summary>
	/// Moves forward one step the same way. Stops when the next index would be above _maxVip.
	/// </summary>
	private void OnClickRight(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_arrow);

			IUIListObject snapObject = this._scrListVip.SnappedItem;

			if(snapObject == null)
				return;
			
			int nextGoIndex = snapObject.Index + 1;

			if(nextGoIndex > _maxVip)
				return;

			this._scrListVip.ScrollToItem(nextGoIndex, 0.3f, EZAnimation.EASING_TYPE.Linear);

		}
	}

	private void FinishiSnaped(IUIListObject obj)
	{
		if (obj == null)
		{
			return;
		}

		UIVipSlotRoot findSlot = obj.gameObject.GetComponent<UIVipSlotRoot>();

		if (findSlot == null)
		{
			return;
		}

		int currentIdx = obj.Index;

		if(currentIdx == 0)
		{
			this._btnLeft.gameObject.SetActive(false);
			this._btnRight.gameObject.SetActive(true);
		}
		if(currentIdx == this._scrListVip.Count)
		{
			this._btnLeft.gameObject.SetActive(true);
			this._btnRight.gameObject.SetActive(false);
		}
		if(currentIdx > 0 && currentIdx < this._scrListVip.Count)
		{
			this._btnLeft.gameObject.SetActive(true);
			this._btnRight.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Closes any open cash shop, then opens a fresh one through PopupCashShop.
	/// </summary>
	private void OnClickBuy(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
			{
				SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()).Close();
			}

			UICashShop.PopupCashShop();
		}
	}

	/// <summary>
	/// Re-enabling a window that was already opened refreshes it.
	/// </summary>
	void OnEnable()
	{
		if(_isOpened)
			Refresh();
	}

	/// <summary>
	/// Skipped while the object is inactive in the hierarchy.
	/// </summary>
	public override void Refresh()
	{
        if (transform.gameObject.activeInHierarchy)
            UIVip.CallRefreshSetup();
	}

	public static void CallRefreshSetup()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIVip.GetDefaultName()))
		{
			UIVip wndBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVip.GetDefaultName()) as UIVip;
			if (wndBase != null)
			{
				wndBase.RefreshSetup();
			}
		}

	}

	/// <summary>
	/// Redraws the bar, the text and every slot with UISlot culled, then restores it at the end.
	/// </summary>
	public void RefreshSetup()
	{
		List<string> bundleKeys = new List<string>();
		bundleKeys.Add("UICONCOM");
		SingletonGameObjectBase<UIControlManager>.Instance.SetCullingMask(bundleKeys);

		SetVipBar();
		SetVipTxt();

		for(int i = 0; i < _scrListVip.Count; i++)
		{
			UIVipSlotRoot itemSlotRoot = _scrListVip.GetItem(i).gameObject.GetComponent<UIVipSlotRoot>();
			if(itemSlotRoot != null)
			{
				itemSlotRoot._itemSlot.Refresh();
			}
		}

		// A pending request snaps back to the player's level when the snapped item shows another
		// level. If nothing is snapped, the method returns here, before the request is cleared or
		// UISlot is restored.
		if(_isScrollRefresh)
		{
			IUIListObject snapObejct = this._scrListVip.SnappedItem;

			if(snapObejct == null)
				return;

			// Item index k corresponds to level k+1.
			_showVipLevel = snapObejct.Index + 1;

			if (_showVipLevel != SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel && _showVipLevel > 0)
			{
				_showVipLevel = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel;
				this._scrListVip.ScrollToItem(_showVipLevel - 1, 0f);
			}
			
			_isScrollRefresh = false;
		}

		List<string> bundleKeys2 = new List<string>();
		bundleKeys2.Add("UICONCOM");
		bundleKeys2.Add("UISlot");
		SingletonGameObjectBase<UIControlManager>.Instance.SetCullingMask(bundleKeys2);

	}

	/// <summary>
	/// Refreshes all slots, snaps to the player's level (0 treated as 1), then restores UISlot
	/// culling.
	/// </summary>
	public void SetSlotInfo()
	{
		for(int i = 0; i < _scrListVip.Count; i++)
		{
			UIVipSlotRoot itemSlotRoot = _scrListVip.GetItem(i).gameObject.GetComponent<UIVipSlotRoot>();

			if(itemSlotRoot != null)
			{
				itemSlotRoot._itemSlot.Refresh();
			}
		}

		int vipLevel = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel > 0 ? SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel : 1;

		_scrListVip.ScrollToItem( vipLevel - 1, 0f);

		List<string> bundleKeys2 = new List<string>();
		bundleKeys2.Add("UICONCOM");
		bundleKeys2.Add("UISlot");
		SingletonGameObjectBase<UIControlManager>.Instance.SetCullingMask(bundleKeys2);

	}

	/// <summary>
	/// Always closes the current tooltip first. Item code 0 stops there.
	/// </summary>
	public void SetToolTip(int itemCode,int itemEquipInfo, int itemCount)
	{
		CloseToolTip();

		if (itemCode == 0)
			return;

		// Compares the first six characters of the code, and codes starting with 140410 get no
		// tooltip. A code shorter than six characters makes Substring throw.
		switch (itemCode.ToString().Substring(0, 6))
		{
			case "140410":
				break;
			default:
				SingletonGameObjectBase<TooltipManager>.Instance.SetItemTooltip(eUI_TYPE.VIP, itemCode, itemEquipInfo, itemCount);
				break;
		}
	}

	/// <summary>
	/// Also clears the selection on the snapped slot, which must carry a UIVipSlotRoot.
	/// </summary>
	public void CloseToolTip()
	{
		SingletonGameObjectBase<TooltipManager>.Instance.CloseItemTooltip();

		IUIListObject snapObject = this._scrListVip.SnappedItem;
		if(snapObject == null)
			return;

		this._scrListVip.GetItem(snapObject.Index).gameObject.GetComponent<UIVipSlotRoot>()._itemSlot.SetCloseSelectSlot();
	}

	public void SnapSlotBase(IUIListObject obj)
	{
		CloseToolTip();
	}

	/// <summary>
	/// Only records the flag. It is acted on at the next RefreshSetup.
	/// </summary>
	public static void CallRequestScrollReposition(bool isReposition)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIVip.GetDefaultName()))
		{
			UIVip wndBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVip.GetDefaultName()) as UIVip;
			if (wndBase != null)
			{
				wndBase.RequestScrollReposition(isReposition);
			}
		}
	}


	public void RequestScrollReposition(bool isReposition)
	{
		_isScrollRefresh = isReposition;
	}

}
