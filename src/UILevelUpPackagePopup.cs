/*
 * Offers the hero a discounted level-up package box that matches the current level band. Create
 * decides whether to show the popup at all. Setup then finds the box code, works out the full and
 * half price, fills in the text and opens it. Buying asks for confirmation and checks the gem
 * balance. It then sends a purchase request, and on success clears the buyable flag and closes.
 * Closing by button or back key first asks for confirmation, and a flag stops a second
 * confirmation popup from stacking.
 */
using System;
using System.Collections.Generic;
using Constants;
using StringConstants;
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class UILevelUpPackagePopup : UIContainerBase
{
	private BTButton _imgPopupBg;
	private SpriteText _txtTitle;
	private UIButton _btnClose;
	private UIButton _btnBuy;
	private SpriteText _txtSrcGem;
	private SpriteText _txtDestGem;
	private int _code;
	private int _minLevel;
	private int _maxLevel;
	private int _srcGem;
	private int _destGem;
	private bool _isShowClosePopup;

	public static string GetDefaultName()
	{
		return "UILevelUpPackagePopup";
	}

	public static UILevelUpPackagePopup Create()
	{
		// Below level 10 nothing is created. A level that is a multiple of 10, such as 20, turns
		// the offer on. At any other level, such as 23, the popup appears only if the flag set
		// earlier is still on.
		int level = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel(LevelType.Normal);
		if (level < 10)
		{
			return null;
		}
		if (level % 10 == 0)
		{
			InGamePurchaseManager.Instance.SetBuyableLevelUpPackage(true);
		}
		if (!InGamePurchaseManager.Instance.IsBuyableLevelUpPackage)
		{
			return null;
		}
		UILevelUpPackagePopup uILevelUpPackagePopup = Create<UILevelUpPackagePopup>(GetDefaultName(), 351243);
		uILevelUpPackagePopup.Setup();
		return uILevelUpPackagePopup;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickClose();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
	}

	protected override void SetChild()
	{
		base.SetChild();
		_imgPopupBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgPopupBg");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_imgPopupBg.transform, "_txtTitle");
		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_imgPopupBg.transform, "_btnClose", OnClickClose);
		_btnBuy = UIContainerRoot.AddInputDelegate<UIButton>(_imgPopupBg.transform, "_btnBuy", OnClickBuy);
		_txtSrcGem = UIContainerRoot.FindChildComponent<SpriteText>(_btnBuy.transform, "_txtSrcGem");
		_txtDestGem = UIContainerRoot.FindChildComponent<SpriteText>(_btnBuy.transform, "_txtDestGem");
	}

	public void Setup()
	{
		SetBoxCode();
		SetGem();
		SetText();
		Open();
	}

	private void SetBoxCode()
	{
		int level = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel(LevelType.Normal);
		var list = new List<int>();
		// Box codes are read as one run of consecutive codes starting here. The scan stops at the
		// first code the table lacks.
		int code = 140510101;
		while (true)
		{
			if (!SingletonGameObjectBase<DataTable>.Instance.HasCode(code))
			{
				break;
			}
			list.Add(code);
			code++;
		}
		for (int i = 0; i < list.Count; i++)
		{
			// The first box whose inclusive min to max range holds the hero's level is used. If
			// none matches, an error is logged and _code, _minLevel and _maxLevel keep their
			// current values.
			int minLevel = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(list[i], "need_min_cha_level");
			int maxLevel = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(list[i], "need_max_cha_level");
			if (minLevel <= level && level <= maxLevel)
			{
				_code = list[i];
				_minLevel = minLevel;
				_maxLevel = maxLevel;
				return;
			}
		}
		Debug.LogError("box find failed");
	}

	private void SetGem()
	{
		_srcGem = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_code, "price_gem");
		// The shown price is half the table price, rounded with Math.Round's default to-even rule.
		// A price of 300 gives 150, 301 gives 150 (from 150.5) and 303 gives 152 (from 151.5).
		_destGem = (int)Math.Round(_srcGem * 0.5f);
	}

	private void SetText()
	{
		_txtTitle.Text = LocalizationUtil.GetMent(920212001);
		// The level range is put into the localized title.
		_txtTitle.Text = GameUtil.InsertName(_txtTitle.Text, _minLevel.ToString(), _maxLevel.ToString());
		_txtSrcGem.Text = _srcGem.ToString();
		_txtDestGem.Text = _destGem.ToString();
	}

	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			OnClickClose();
		}
	}

	private void OnClickClose()
	{
		UIContainerRoot.PlayClickAction(_btnClose.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		// The flag is set until the confirmation is cancelled. Confirming goes to ManualClose,
		// which closes this popup.
		if (!_isShowClosePopup)
		{
			_isShowClosePopup = true;
			UISystemPopUp.Show(new SystemPopupInfo(920812002, ManualClose, delegate
			{
				_isShowClosePopup = false;
			}, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel));
		}
	}

	private void OnClickBuy(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			var systemPopup = new SystemPopupInfo(920812004, delegate
			{
				// The balance is checked against the discounted price, not the table price.
				if (GameInfo.Instance._userInfo._Gem._Value < _destGem)
				{
					UISystemPopUp.Show(new SystemPopupInfo(920801002, delegate
					{
					}, null));
				}
				else
				{
					ProtocolManager.Instance.purchaseProtocol.RequestPurchaseItem(_code, delegate(bool isSuccess)
					{
						if (isSuccess)
						{
							// Clearing the flag means later Create calls return null until a level
							// that is a multiple of 10 turns it back on.
							InGamePurchaseManager.Instance.SetBuyableLevelUpPackage(false);
							UISystemPopUp.Show(new SystemPopupInfo(920812001, ManualClose, UISystemPopUp.ButtonTextCode.OK));
							Close();
						}
					});
					// The buy button is disabled as soon as the request is sent, so it cannot
					// start a second purchase.
					_btnBuy.controlIsEnabled = false;
				}
			}, null);
			UISystemPopUp.Show(systemPopup);
		}
	}

	private void ManualClose()
	{
		Close();
		GameInfo.Instance.ShowAskReviewPopup();
	}
}
