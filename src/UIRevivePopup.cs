/*
 * Runs the in-stage popup that either offers a revive after death or acts as a pause menu, pausing
 * the stage on wake and resuming it when it closes. Create reuses an open instance or builds a new
 * one, and Setup then picks the state and runs ReSetup, which lays out texts, revive limit, price
 * and camera target. Button and back-key handlers end in Close, whose CloseProccess restores the
 * camera, resumes play, and reports whether the player revived and the gem cost to the caller's
 * callback exactly once.
 */
using Proud;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIRevivePopup : UIContainerBase
{
	public enum PopupState
	{
		Revive,
		Pause,
		Count
	}

	public enum eReviveMode
	{
		FreeMode,
		PayMode
	}

	protected Transform _upperRightContainer;

	protected Transform _lowerCenterContainer;

	protected Transform _FreeReviveContainer;

	protected SpriteText _txtEmptyItem;

	protected SpriteText _txtMent;

	protected BTButton _imgScrListBg;

	protected UIScrollList _scrollList;

	protected UIButton _btnRightBg;

	protected UIButton _btnRevive;

	protected PackedSprite _imgPrice;

	protected SpriteText _txtPrice;

	protected SpriteText _txtRevive;

	protected SpriteText _txtFreeReviveCount;

	protected SpriteText _txtFreeReviveLimit;

	protected UIButton _btnLeftBg;

	protected UIButton _btnGiveup;

	protected UIButton _btnBg;

	protected UIBtnTitleGem _gem;

	protected UIBtnTitleGold _gold;

	protected GameObject _parentUIObj;

	protected PackedSprite _imgReviveLimit;

	protected SpriteText _txtReviveLimit;

	/// <summary>
	/// Gem cost of the current revive. ReSetup resets it to 0, so a pause popup or a missing price
	/// entry reports 0 to the close callback.
	/// </summary>
	private int _needCashCount;

	/// <summary>
	/// Outcome passed to the close callback; set just before every Close call in this class.
	/// </summary>
	private bool _revive;

	/// <summary>
	/// Receives (revived, gem cost) once on close, then is cleared. Each Setup replaces it,
	/// including on a reused popup.
	/// </summary>
	private Action<bool, int> _closeEvent;

	protected PopupState _curState;

	private eReviveMode _ReviveMode;

	private int _maxFreeReviveCount;

	/// <summary>
	/// Revives still free on this stage, limited by both the stage's free limit and the VIP
	/// allowance. It is only updated when CheckReviveMode picks FreeMode.
	/// </summary>
	private int _remainFreeReviveCount;

	protected override void _Awake()
	{
		// Matched by StagePlay in CloseProccess, so the stage stays paused for the popup's whole
		// lifetime.
		SingletonGameObjectBase<StageManager>.Instance.StagePause();
	}

	public static string GetDefaultName()
	{
		return "UIRevivePopup";
	}

	public static UIRevivePopup Create(PopupState state, Action<bool, int> closeEvent)
	{
		// No revive or pause popup is shown while a stage-fail popup is open, and callers get null
		// in that case.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIStageFailPopup.GetDefaultName()))
		{
			return null;
		}
		// An open instance is reused: Setup runs again with the new state and callback, dropping
		// the earlier callback without calling it.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			UIRevivePopup uIRevivePopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIRevivePopup;
			uIRevivePopup.Setup(state, closeEvent);
			return uIRevivePopup;
		}
		UIRevivePopup uIRevivePopup2 = UIContainerBase.Create<UIRevivePopup>(GetDefaultName(), 351168, false, null);
		uIRevivePopup2.Setup(state, closeEvent);
		return uIRevivePopup2;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	/// <summary>
	/// Back key resumes play from the pause menu and gives up from the revive screen. Passing true
	/// makes it behave like a real tap, which matters because the revive request is only sent when
	/// click is true.
	/// </summary>
	public override void OnInputBack()
	{
		if (_curState == PopupState.Pause)
		{
			OnClickRevive(true);
		}
		else if (_curState == PopupState.Revive)
		{
			OnClickGiveup();
		}
	}

	protected override void SetChild()
	{
		base.SetChild();
		_upperRightContainer = base.transform.FindChild("_upperRightContainer");
		_lowerCenterContainer = base.transform.FindChild("_lowerCenterContainer");
		_txtEmptyItem = UIContainerRoot.FindChildComponent<SpriteText>(_lowerCenterContainer, "_txtEmptyItem");
		_txtMent = UIContainerRoot.FindChildComponent<SpriteText>(_lowerCenterContainer, "_txtMent");
		_imgScrListBg = UIContainerRoot.FindChildComponent<BTButton>(_lowerCenterContainer, "_imgScrListBg");
		_scrollList = UIContainerRoot.FindChildComponent<UIScrollList>(_imgScrListBg.transform, "_scrollList");
		_btnRightBg = UIContainerRoot.FindChildComponent<UIButton>(_lowerCenterContainer, "_btnRightBg");
		_btnRevive = UIContainerRoot.AddInputDelegate<UIButton>(_lowerCenterContainer, "_btnRevive", OnClickRevive);
		if (_btnRevive != null)
		{
			_FreeReviveContainer = _btnRevive.transform.FindChild("_containerFreeRevive");
			if (_FreeReviveContainer != null)
			{
				_txtFreeReviveCount = UIContainerRoot.FindChildComponent<SpriteText>(_FreeReviveContainer.transform, "_txtFreeReviveCount");
				_txtFreeReviveLimit = UIContainerRoot.FindChildComponent<SpriteText>(_FreeReviveContainer.transform, "_txtFreeReviveLimit");
			}
		}
		// These lookups run even when the free-revive container is missing, because price and
		// limit widgets hang directly off the revive button.
		_imgPrice = UIContainerRoot.FindChildComponent<PackedSprite>(_btnRevive.transform, "_imgPrice");
		_txtPrice = UIContainerRoot.FindChildComponent<SpriteText>(_imgPrice.transform, "_txtPrice");
		_txtRevive = UIContainerRoot.FindChildComponent<SpriteText>(_imgPrice.transform, "_txtRevive");
		_btnLeftBg = UIContainerRoot.FindChildComponent<UIButton>(_lowerCenterContainer, "_btnLeftBg");
		_btnGiveup = UIContainerRoot.AddInputDelegate<UIButton>(_lowerCenterContainer, "_btnGiveup", OnClickGiveup);
		_btnBg = UIContainerRoot.FindChildComponent<UIButton>(base.transform, "_btnBg");
		_imgReviveLimit = UIContainerRoot.FindChildComponent<PackedSprite>(_btnRevive.transform, "_imgReviveLimit");
		_txtReviveLimit = UIContainerRoot.FindChildComponent<SpriteText>(_imgReviveLimit.transform, "_txtReviveLimit");
	}

	public void Setup(PopupState state, Action<bool, int> closeEvent)
	{
		// Every value other than Revive, including Count, is treated as Pause.
		switch (state)
		{
		case PopupState.Revive:
			_curState = PopupState.Revive;
			break;
		default:
			_curState = PopupState.Pause;
			break;
		}
		_closeEvent = closeEvent;
		ReSetup();
	}

	private void ReSetup()
	{
		// Background is stretched 20 units past the screen on each axis, and its scale is set to
		// the inverse of this popup's scale so the two cancel. For example, a popup scale of 2
		// gives the background 0.5, so its net scale stays 1.
		_btnBg.SetSize(Convert.ToInt32(SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth + 20f), Convert.ToInt32(SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight + 20f));
		Transform transform = _btnBg.transform;
		float x = 1f / base.transform.localScale.x;
		float y = 1f / base.transform.localScale.y;
		float z = 1f / base.transform.localScale.z;
		transform.localScale = new Vector3(x, y, z);
		_needCashCount = 0;
		switch (_curState)
		{
		case PopupState.Revive:
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_death);
			_txtMent.Text = LocalizationUtil.GetMent(920303002);
			_btnGiveup.Text = LocalizationUtil.GetMent(920303003);
			// SetReviveLimit runs before SetPrice, so in free mode SetPrice hides the price image
			// that SetReviveLimit just showed.
			SetReviveLimit();
			SetPrice();
			if (!SingletonGameObjectBase<FieldPlayManager>.Instance._IsBossDirection)
			{
				if (SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty)
				{
					SingletonBase<CameraManager>.Instance._mainCamera.SetFollowObject(SingletonGameObjectBase<FieldPlayManager>.Instance._FakePartyHero._ActorRoot.gameObject);
				}
				else
				{
					if (SingletonBase<GameInfo>.Instance._FieldPlayType != FieldPlayType.Party)
					{
						break;
					}
					if (SingletonGameObjectBase<PartyNetManager>.Instance._Puppets == null)
					{
						// With no puppets the camera stays put and the rest of the popup is still
						// built.
						break;
					}
					// Every living puppet is followed in turn, so the camera ends on the last one
					// with HP above 0 in enumeration order. If none is alive, the camera target is
					// left unchanged.
					foreach (KeyValuePair<int, P2PPuppet> puppet in SingletonGameObjectBase<PartyNetManager>.Instance._Puppets)
					{
						if (puppet.Value != null && !(puppet.Value._ActorRoot == null))
						{
							Actor actor = puppet.Value._ActorRoot;
							if (0f < puppet.Value._ActorRoot._CurrentHp)
							{
								SingletonBase<CameraManager>.Instance._mainCamera.SetFollowObject(actor.gameObject);
							}
						}
					}
				}
			}
			break;
		}
		case PopupState.Pause:
			if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party || SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty)
			{
				_txtMent.Text = LocalizationUtil.GetMent(920267502);
			}
			else
			{
				_txtMent.Text = LocalizationUtil.GetMent(920267501);
			}
			_btnGiveup.Text = LocalizationUtil.GetMent(920267503);
			_imgPrice.gameObject.SetActive(false);
			_txtRevive.Text = string.Empty;
			_btnRevive.Text = LocalizationUtil.GetMent(920267504);
			_imgReviveLimit.gameObject.SetActive(false);
			break;
		}
		// Runs for both states: anchors the containers, recreates the gem and gold badges, opens
		// the popup and fills the item list.
		UIContainerBase.SetAnchorPosition(_upperRightContainer, UIConstants.Anchor.Upper_Right);
		UIContainerBase.SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);
		_gem = UIBtnTitleGem.Create(_upperRightContainer, new Vector3(-340f, -35f, -10f), _parentUIObj);
		_gold = UIBtnTitleGold.Create(_upperRightContainer, new Vector3(-120f, -35f, -10f), _parentUIObj);
		RefreshProperty();
		Open();
		// Inventory count decides between the empty-text message and building the list.
		// CreateGetItem checks the inventory again after a frame and may still show the empty
		// text.
		int count = SingletonBase<ItemManager>.Instance.GetInvenItemList().Count;
		_txtEmptyItem.gameObject.SetActive(count == 0);
		if (count == 0)
		{
			_txtEmptyItem.Text = LocalizationUtil.GetMent(920303006);
		}
		else
		{
			StartCoroutine(CreateGetItem());
		}
		_gold.SetEnableCharge(false);
		// Tapping the gem badge opens gem purchase only if a cash shop is already open; otherwise
		// it does nothing.
		_gem.AttachCallback(delegate
		{
			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
			{
				UICashShop uICashShop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;
				uICashShop.CreateForBuyGem();
			}
		});
	}

	/// <summary>
	/// Shows how many revives remain on this stage and disables the revive button when none remain.
	/// A negative limit means no limit is shown. For example, limit 3 with 1 revive used shows "2 /
	/// 3". With 5 used, the remainder clamps to 0, the number turns red, the button is disabled and
	/// the price image plays animation "1".
	/// </summary>
	private void SetReviveLimit()
	{
		int num = SingletonGameObjectBase<FieldPlayManager>.Instance._ReviveLimit;
		if (num < 0)
		{
			_imgReviveLimit.gameObject.SetActive(false);
			return;
		}
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("[#FFFFFF]");
		stringBuilder.Append(LocalizationUtil.GetMent(920303008));
		stringBuilder.Append(" ");
		int revieveCount = SingletonGameObjectBase<FieldPlayManager>.Instance._RevieveCount;
		int num2 = num - revieveCount;
		if (num2 < 0)
		{
			num2 = 0;
		}
		_imgPrice.gameObject.SetActive(true);
		if (num2 == 0)
		{
			stringBuilder.Append("[#FF0000]");
			_btnRevive.controlIsEnabled = false;
			_imgPrice.PlayAnim("1");
		}
		else
		{
			_btnRevive.controlIsEnabled = true;
			_imgPrice.PlayAnim("0");
		}
		stringBuilder.Append(num2);
		stringBuilder.Append(" / ");
		stringBuilder.Append(num);
		_txtReviveLimit.Text = stringBuilder.ToString();
		stringBuilder.Length = 0;
	}

	/// <summary>
	/// Picks free or paid revive. Free needs both stage revives below the stage's free limit and
	/// VIP free revives left. For example, free limit 2, 0 revives used, VIP max 5 with 4 used: VIP
	/// left is 1, stage left is 2, so FreeMode with 1 free revive remaining. If the VIP table has
	/// no entry, the max is 0 and the mode is always PayMode.
	/// </summary>
	private void CheckReviveMode()
	{
		int num = SingletonGameObjectBase<FieldPlayManager>.Instance._FreeReviveLimit;
		int revieveCount = SingletonGameObjectBase<FieldPlayManager>.Instance._RevieveCount;
		int freeReviveCount = SingletonGameObjectBase<VipBenefitInfo>.Instance._FreeReviveCount;
		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(SingletonGameObjectBase<VipBenefitInfo>.Instance._Vipcode, "free_revival"))
		{
			_maxFreeReviveCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<VipBenefitInfo>.Instance._Vipcode, "free_revival");
		}
		else
		{
			_maxFreeReviveCount = 0;
		}
		int num2 = _maxFreeReviveCount - freeReviveCount;
		if (revieveCount < num && num2 > 0)
		{
			_ReviveMode = eReviveMode.FreeMode;
			int num3 = num - revieveCount;
			_remainFreeReviveCount = ((num3 <= num2) ? num3 : num2);
		}
		else
		{
			_ReviveMode = eReviveMode.PayMode;
		}
	}

	/// <summary>
	/// Free mode hides the price and fills the free-revive texts. Paid mode reads a gem price for
	/// the current stage from the data table.
	/// </summary>
	private void SetPrice()
	{
		CheckReviveMode();
		_btnRevive.Text = string.Empty;
		switch (_ReviveMode)
		{
		case eReviveMode.FreeMode:
		{
			_imgPrice.gameObject.SetActive(false);
			if (_FreeReviveContainer == null)
			{
				break;
			}
			_FreeReviveContainer.gameObject.SetActive(true);
			_needCashCount = 0;
			string ment2 = LocalizationUtil.GetMent(920303005);
			// First line shows VIP free revives left over the VIP maximum. The second shows the
			// smaller remaining count over the stage's free limit.
			_txtFreeReviveCount.Text = ment2 + " " + (_maxFreeReviveCount - SingletonGameObjectBase<VipBenefitInfo>.Instance._FreeReviveCount) + " / " + _maxFreeReviveCount;
			ment2 = LocalizationUtil.GetMent(920303009);
			_txtFreeReviveLimit.Text = "(" + ment2 + " " + _remainFreeReviveCount + " / " + SingletonGameObjectBase<FieldPlayManager>.Instance._FreeReviveLimit + ")";
			break;
		}
		case eReviveMode.PayMode:
		{
			_imgPrice.gameObject.SetActive(true);
			_txtRevive.Text = LocalizationUtil.GetMent(920303004);
			// Price tier follows paid revives already used: 0 gives 1, 1 gives 2, and 2 or more
			// stays at 3, so the key becomes "rebirth1_price_gem" through "rebirth3_price_gem".
			int num = ((SingletonGameObjectBase<FieldPlayManager>.Instance._payReviveCount < 2) ? (SingletonGameObjectBase<FieldPlayManager>.Instance._payReviveCount + 1) : 3);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("rebirth" + num + "_price_gem");
			// If the stage has no entry for the key, _needCashCount keeps the 0 set in ReSetup, so
			// the button shows 0 and the revive costs nothing.
			if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, stringBuilder.ToString()))
			{
				_needCashCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, stringBuilder.ToString());
				stringBuilder.Length = 0;
			}
			_txtPrice.Text = _needCashCount.ToString();
			break;
		}
		}
	}

	/// <summary>
	/// Only a tap counts. Other pointer targets are released before the shared give-up logic runs.
	/// </summary>
	private void OnClickGiveup(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickGiveup();
		}
	}

	private void OnClickGiveup()
	{
		UIContainerRoot.PlayClickAction(_btnGiveup.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		// From the pause menu, giving up first asks for confirmation, with one message for solo
		// local play and another for party or fake-party play. On the revive screen it closes
		// right away.
		if (_curState == PopupState.Pause)
		{
			int code = 0;
			if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Local && !SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty)
			{
				code = 920867001;
			}
			else
			{
				code = 920867002;
			}
			UISystemPopUp.Show(new SystemPopupInfo(code, delegate
			{
				_revive = false;
				Close();
			}));
		}
		else
		{
			_revive = false;
			Close();
		}
	}

	private void OnClickRevive(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickRevive(true);
		}
	}

	/// <summary>
	/// Pause state closes with _revive true. In the revive state, a cost above the player's gems
	/// opens the not-enough-gem flow instead of reviving. A call with click false and enough gems
	/// does nothing.
	/// </summary>
	public void OnClickRevive(bool click = false)
	{
		if (click)
		{
			UIContainerRoot.PlayClickAction(_btnRevive.transform);
		}
		if (_curState == PopupState.Pause)
		{
			if (click)
			{
				UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			}
			_revive = true;
			Close();
		}
		else if (_needCashCount > SingletonBase<GameInfo>.Instance._userInfo._Gem._Value)
		{
			UISystemPopUp.ShowNotEnoughGem(delegate
			{
				// After the gem shop closes, Refresh re-runs ReSetup so price and balances are
				// re-read, and any open potion slot is refreshed too.
				UICashShop.CreateAndActiveSelectTabOnly(UICashShop.CashShopTabType.Gem, delegate
				{
					Refresh();
					if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPotionSlot.GetDefaultName()))
					{
						UIPotionSlot uIPotionSlot = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPotionSlot.GetDefaultName()) as UIPotionSlot;
						uIPotionSlot.Refresh();
					}
				});
			});
		}
		else if (click)
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_revive);
			// The popup stays open until the revive request reports back, and Revive closes it
			// with the result.
			SingletonGameObjectBase<StageManager>.Instance.SendRevive(delegate(bool isComplete)
			{
				Revive(isComplete);
			});
		}
	}

	private void Revive(bool IsRevive)
	{
		_revive = IsRevive;
		// Only successful paid revives raise the paid count, which moves the next price to a
		// higher tier in SetPrice.
		if (IsRevive && _ReviveMode == eReviveMode.PayMode)
		{
			SingletonGameObjectBase<FieldPlayManager>.Instance._payReviveCount++;
		}
		Close();
	}

	protected IEnumerator CreateGetItem()
	{
		// Entries from an earlier ReSetup are cleared, then the list is rebuilt one frame later.
		if (_scrollList.Count > 0)
		{
			_scrollList.ClearList(true);
		}
		yield return new WaitForEndOfFrame();
		List<ItemBase> successItems = new List<ItemBase>();
		List<ItemBase> tempItemList = SingletonBase<ItemManager>.Instance.GetInvenItemList();
		// Inventory is read again after the frame wait, so an inventory emptied in the meantime
		// shows the empty text instead of a list.
		if (tempItemList == null || tempItemList.Count == 0)
		{
			_txtEmptyItem.gameObject.SetActive(true);
			yield break;
		}
		_txtEmptyItem.gameObject.SetActive(false);
		tempItemList.Sort(new Constants.GetItemSort());
		for (int l = 0; l < tempItemList.Count; l++)
		{
			successItems.Add(tempItemList[l]);
		}
		UIGetItemInStageRoot createItem = null;
		for (int i = 0; i < successItems.Count; i++)
		{
			// One list entry per item, with the item's code and amount placed in the entry's first
			// slot.
			createItem = UIGetItemInStageRoot.Create(_scrollList);
			if (createItem != null)
			{
				createItem._itemSlots[0].InsertItem(successItems[i]._ItemCode, successItems[i]._Amount);
			}
		}
		_scrollList.ScrollPosition = 0f;
	}

	protected override void CloseProccess()
	{
		// In party play the camera goes back to the local hero, unless a boss sequence is running,
		// reversing the puppet follow done in ReSetup.
		if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && !SingletonGameObjectBase<FieldPlayManager>.Instance._IsBossDirection)
		{
			SingletonBase<CameraManager>.Instance._mainCamera.SetFollowObject(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject);
		}
		SingletonGameObjectBase<StageManager>.Instance.StagePlay();
		if (_closeEvent != null)
		{
			_closeEvent(_revive, _needCashCount);
			_closeEvent = null;
		}
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public override void Refresh()
	{
		ReSetup();
	}

	public void RefreshProperty()
	{
		if (_gem != null)
		{
			_gem.Refresh();
		}
		if (_gold != null)
		{
			_gold.Refresh();
		}
	}

	protected void OnClickCharge(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
			{
				UICashShop uICashShop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;
				uICashShop.CreateForBuyGem();
			}
			else
			{
				UICashShop.CreateAndActiveSelectTabOnly(UICashShop.CashShopTabType.Gem);
			}
		}
	}

	public PopupState GetState()
	{
		return _curState;
	}
}
