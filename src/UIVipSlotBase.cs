/*
 * Builds one row of the VIP benefits list from a pooled UIVipSlot prefab, filling its texts and
 * two reward panels from a VIP code. InsertItem stores the parent UIVip and the code, then enables
 * the child. SetChildObject wires the prefab's parts and creates a DailyReward and a SpecialReward
 * panel, each holding numbered RewardSlot icons. Panel contents come from DataTable reward boxes
 * and VipBenefitInfo state. A tapped icon calls back into SetSelectSlot, which opens the UIVip
 * tooltip and moves the highlight. Pool lookup and return share the UIVipSlot type name as the
 * key.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class UIVipSlotBase : UILItemChildContainerBase
{
	protected UIVipSlot 				_uiRoot;
	protected BTButton					_btnSlotBg;
	protected PackedSprite				_imgVipLvBg;
	protected SpriteText				_txtVipLv;
	protected PackedSprite				_imgVipBenefitBg;
	protected SpriteText				_txtVipLvBenefit;
	protected SpriteText				_txtVipLvBenefitDescription;
	protected SpriteText				_txtTip;

	/// <summary>
	/// Both panels are created in SetChildObject and stay null until then, which is why
	/// SetCloseSelectSlot and Update test them before use.
	/// </summary>
	protected DailyReward				_dailyReward;
	protected SpecialReward				_specialReward;
	/// <summary>
	/// Set only by InsertItem; SetSelectSlot and the panels' click handlers call it without a null
	/// check, so taps must not reach them before InsertItem has run.
	/// </summary>
	protected UIVip						_UIVIP;
	/// <summary>
	/// Every level comparison in this file uses _curVipCode % 100, the last two decimal digits, so
	/// a code of 1005 is compared as level 5 against VipBenefitInfo._VipLevel.
	/// </summary>
	public int							_curVipCode;

	public UIVipSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position) 
	{
    }
    /// <summary>
    /// Returns the UIVipSlot component to PrefabPoolManager under its type-name key, so
    /// GetChildResource can hand it out again. If SetChildObject never cached the component, it is
    /// looked up from _child first.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UIVipSlot>();
        }

        if (null != _uiRoot)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIVipSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIVipSlot.GetPrefabPathKey();
    }

    /// <summary>
    /// Takes a pooled UIVipSlot by the same key that DetachChildObject stores under. It returns
    /// null when the pool yields nothing or the pooled object is not a UIVipSlot, because the as
    /// cast then gives null.
    /// </summary>
    protected override GameObject GetChildResource()
    {
        UIVipSlot newObj = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIVipSlot).ToString()) as UIVipSlot;

        if (null == newObj)
        {

            return null;
        }
        else
        {

            return newObj.gameObject;
        }
    }

    /// <summary>
    /// The lookups are chained: each search starts from the transform found just before it. The
    /// prefab must keep the hierarchy _btnSlotBg &gt; _imgVipBenefitBg &gt; _imgVipLvBg, and these
    /// lines must keep their order, or a later line dereferences null.
    /// </summary>
    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

		_uiRoot						= _child.GetComponent<UIVipSlot>();

		
		_btnSlotBg 					= UIContainerRoot.FindChildComponent<BTButton>(_child.transform, "_btnSlotBg");

		
		_imgVipBenefitBg				= UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgVipBenefitBg");
		_txtVipLvBenefit				= UIContainerRoot.FindChildComponent<SpriteText>(_imgVipBenefitBg.transform, "_txtVipLvBenefit");
		_txtVipLvBenefitDescription		= UIContainerRoot.FindChildComponent<SpriteText>(_imgVipBenefitBg.transform, "_txtVipLvBenefitDescription");
		
		_imgVipLvBg					= UIContainerRoot.FindChildComponent<PackedSprite>(_imgVipBenefitBg.transform, "_imgVipLvBg");
		_txtVipLv						= UIContainerRoot.FindChildComponent<SpriteText>(_imgVipLvBg.transform, "_txtVipLv");

		_txtTip							= UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtTip");


		// Each panel searches only under its own background transform, so both can use the same
		// child names, such as _btnReward and _btnSlot1, without clashing.
		_dailyReward					= new DailyReward(this, _btnSlotBg.transform.FindChild("_imgDailyRewardBg"));
		_specialReward					= new SpecialReward(this, _btnSlotBg.transform.FindChild("_imgSpecialRewardBg"));

	


		ResetBtnState();
		


	}

	/// <summary>
	/// A code of zero or less means InsertItem has not yet given this slot a level, so the texts
	/// and panels are left as the prefab has them.
	/// </summary>
	protected override void Initialize()
	{
		if(_curVipCode>0)
			SetBtnState();
	}
	/// <summary>
	/// Must run before anything reads _UIVIP or _curVipCode. After storing them, it enables the
	/// child object and asks the list root to recompute clipping for the row.
	/// </summary>
	public void InsertItem(UIVip uiVip, int vipCode)
	{


		_UIVIP = uiVip;
		_curVipCode = vipCode;

		_isInit = true;

		EnableChildObject();
		
		
		_uiLitemRoot.RefreshClipedRect();
	}

	
	void SetBtnState()
	{
		if(_child == null)
			return;

		
		if (_curVipCode > 0)
		{
			_txtTip.Text = LocalizationUtil.GetMent(920264014);

			string tempStr = LocalizationUtil.GetMent(920264003);
			List<string> tempList = new List<string>();
			// One single-element argument list, the level from _curVipCode % 100, fills both
			// localized templates; for code 1005 both receive "5".
			tempList.Add((_curVipCode%100).ToString());
			Constants.StringReplace tempStrReplace = new Constants.StringReplace(tempStr, tempList.ToArray());
			_txtVipLvBenefit.Text = tempStrReplace._NewText;


			string tempStr2 = LocalizationUtil.GetMent(920264002);
			Constants.StringReplace tempStrReplace2 = new Constants.StringReplace(tempStr2, tempList.ToArray());
			_txtVipLv.Text = tempStrReplace2._NewText;
			// The description is looked up with the full VIP code as its key, not with the level.
			_txtVipLvBenefitDescription.Text = LocalizationUtil.FindMent(_curVipCode);

			
			_dailyReward.SetDailyRewardBox(_curVipCode);
			_specialReward.SetSpecialRewardBox(_curVipCode);
		}
	}
	
	



	/// <summary>
	/// Rebuilds every text and both reward panels from _curVipCode and the current VipBenefitInfo
	/// and DataTable values.
	/// </summary>
	public override void Refresh()
	{


		ResetBtnState();
		SetBtnState();
	}
	public void ResetBtnState()
	{
		if(_child == null)
			return;
		

		

	}
	



	/// <summary>
	/// Passing isDirect true makes each panel clear every active highlight, whatever the other two
	/// arguments are.
	/// </summary>
	public void SetCloseSelectSlot()
	{
		


		if(_dailyReward != null)
			_dailyReward.SetSelectSlot(false, 0, true);

		if(_specialReward != null)
			_specialReward.SetSelectSlot(false, 0, true);


	}

	/// <summary>
	/// Called by a tapped RewardSlot. The tapped panel receives true and lights only the icon at
	/// index; the other panel receives false and clears all of its highlights. For example, tapping
	/// special slot 2 sends (false, 2) to daily and (true, 2) to special.
	/// </summary>
	public void SetSelectSlot(bool isDaily, int index, int itemCode, int itemEquipInfo, int itemCount)
	{
		
		_UIVIP.SetToolTip(itemCode, itemEquipInfo, itemCount);

		_dailyReward.SetSelectSlot(isDaily, index);
		_specialReward.SetSelectSlot(!isDaily, index);

	}

	/// <summary>
	/// Only the daily panel needs per-frame work, for its countdown text; UIVipSlotRoot forwards
	/// its update here.
	/// </summary>
	public override void Update()
	{
		if(_dailyReward != null)
			_dailyReward.Update();
	}
	
	public void SetEquipSlot(int index)
	{
		
	}
	
	public void SetItemSlot(int index)
	{
		
	}
	
	public void SetGemSlot(int index)
	{
		
	}

    /// <summary>
    /// Shared base of the two reward panels. It finds the claim button, state image, texts and
    /// basic-slot icon under the given parent, and holds the RewardSlot array that subclasses fill.
    /// slotCount sets both the array size and the numbered names, _btnSlot1 to _btnSlot4 and item1
    /// to item4 with the default of 4.
    /// </summary>
    public class VipReward
    {
		protected UIVipSlotBase				_UIVipSlotBase;

		protected UIButton					_btnBasicSlot;
        private UIItem                      _uiItem;
        protected UIButton					_btnReward;
        protected SpriteText				_txtReward;
        protected PackedSprite				_imgRewardState;
        protected SpriteText				_txtRewardState;
		
		protected SpriteText				_txtRewardDescription;
		protected SpriteText				_txtRewardType;
		

		public int slotCount = 4;

		protected RewardSlot[]				_rewardSlot;


		public int							_vipCode;

        /// <summary>
        /// Number of leading slots the selection loops visit. The box setups set it to one past the
        /// last slot they filled with an item.
        /// </summary>
        public int _activeSlotCount;

		public VipReward(UIVipSlotBase slotBase, Transform parent)
		{
			_UIVipSlotBase = slotBase;
			SetChild(parent);
		}
		/// <summary>
		/// Runs from the base constructor as a virtual call, so a subclass override executes before
		/// the subclass constructor body. If parent is null, no fields are found and all stay null.
		/// The basic slot reuses any existing UIItem, including inactive ones, and creates one at
		/// scale 0.8 only when none exists.
		/// </summary>
		protected virtual void SetChild(Transform parent)
		{
			if(parent != null)
			{

				_btnBasicSlot				= UIContainerRoot.FindChildComponent<UIButton>(parent, "_btnBasicSlot");
                _uiItem                     = _btnBasicSlot.GetComponentInChildren<UIItem>(true);
                if(_uiItem == null)
                {
                    _uiItem                 = UIItem.Create(_btnBasicSlot.transform, Vector2.zero, 0.8f);
                }
                _btnReward                  = UIContainerRoot.FindChildComponent<UIButton>(parent, "_btnReward");
                _txtReward                  = UIContainerRoot.FindChildComponent<SpriteText>(_btnReward.transform, "_txtReward");
                _imgRewardState             = UIContainerRoot.FindChildComponent<PackedSprite>(parent, "_imgRewardState");
                _txtRewardState             = UIContainerRoot.FindChildComponent<SpriteText>(_imgRewardState.transform, "_txtRewardState");

				_txtRewardDescription		= UIContainerRoot.FindChildComponent<SpriteText>(parent, "_txtRewardDescription");
				_txtRewardType				= UIContainerRoot.FindChildComponent<SpriteText>(parent, "_txtRewardType");

			}

		}

		/// <summary>
		/// Puts a fixed item code on the basic slot icon; both box setups call this at their end.
		/// </summary>
		public void SetImg()
		{
            _uiItem.SetData(99995, 0, 0, null);

		}

		/// <summary>
		/// With isDirect, every active slot is cleared. Otherwise, isDaily true lights only the
		/// slot at index, and isDaily false clears all slots and ignores index. Only the first
		/// _activeSlotCount slots are touched.
		/// </summary>
		public void SetSelectSlot(bool isDaily, int index, bool isDirect = false)
		{

           if(isDirect)
           {
                for(int i=0; i<_activeSlotCount;i++)
                {
                    _rewardSlot[i].SetSelect(false);
                }

           }
           else
           {

                for(int i=0; i<_activeSlotCount;i++)
                {
                    if(isDaily)
                    {
                        if(i == index)
                        {
                            _rewardSlot[i].SetSelect(true);
                        }
                        else
                        {
                            _rewardSlot[i].SetSelect(false);
                        }
                    }
                    else
                    {
                        _rewardSlot[i].SetSelect(false);
                    }

                }
           }
			

		}


		
    }

	/// <summary>
	/// Panel for the daily reward box. It builds RewardSlots flagged as daily and wires the claim
	/// button. While today's reward is already taken, it shows a countdown from
	/// DailyInitManager._RemainTime.
	/// </summary>
	public class DailyReward : VipReward
    {
		public DailyReward(UIVipSlotBase slotBase, Transform parent) : base(slotBase, parent)
		{
			_UIVipSlotBase = slotBase;
			SetChild(parent);
		}

		protected override void SetChild(Transform parent)
		{
			base.SetChild(parent);
			

			StringBuilder sb = new StringBuilder();
			_rewardSlot = new RewardSlot[slotCount];
			
			// Slot i is bound to the child named _btnSlot(i+1), so i = 0 finds _btnSlot1. The
			// builder is cleared after each name, and RewardSlot needs that child to exist.
			for(int i=0; i<slotCount; ++i)
			{
				
				sb.Append("_btnSlot");
				sb.Append(i+1);
				_rewardSlot[i] = new RewardSlot(_UIVipSlotBase, parent.FindChild(sb.ToString()), i, true);
				sb.Length = 0;
			}


			_btnReward.SetInputDelegate(OnClickDailyReward);

			
		}

		/// <summary>
		/// A tap leads to a claim only when three things hold: this row's level equals the player's
		/// VIP level, today's reward is not yet taken, and ItemManager knows the row's reward_box.
		/// Otherwise the tap only clears targets, closes the tooltip and plays feedback.
		/// </summary>
		protected void OnClickDailyReward(ref POINTER_INFO ptr)
    	{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
				_UIVipSlotBase._UIVIP.CloseToolTip();
				UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
				UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

				bool isRewarded = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetDailyRewardState();
				if((_UIVipSlotBase._curVipCode%100) == SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel)
				{
					if(!isRewarded)
					{
						if(SingletonBase<ItemManager>.Instance.IsExistVipReward((int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_UIVipSlotBase._curVipCode, "reward_box")))
						{
							// The acceptability code picks the response. 1 confirms and sends the
							// claim request with the level; 2 shows a warning. 3 to 5 offer to
							// open the character screen on the inventory tab named in each case,
							// and any other value does nothing.
							int stateCode = SingletonBase<ItemManager>.Instance.CheckVipRewardAcceptable((int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_UIVipSlotBase._curVipCode, "reward_box"));

							switch(stateCode)
							{
								case 1: // OK
									{
										UISystemPopUp.Show(new SystemPopupInfo(920864001, null, UISystemPopUp.ButtonTextCode.OK), false);
										SingletonGameObjectBase<VipBenefitInfo>.Instance.RequestApplyDailyReward(_UIVipSlotBase._curVipCode%100);
									}
									break;

								case 2:
									{
										UISystemFadeOutPopUp.Warning(920864004, null, new string[0]);
									}
									break;

								case 3: // Equiped Slot Lack
									{
										UISystemPopUp.Show(new SystemPopupInfo(920864003, delegate()
										{
											UICharacterState.Create(UICharacterState.LeftState.None, InventoryCategory.Equip);
										}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
									}
									break;

								case 4:// Normal Slot Lack
									{
										UISystemPopUp.Show(new SystemPopupInfo(920864003, delegate()
										{
											UICharacterState.Create(UICharacterState.LeftState.None, InventoryCategory.Normal);
										}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
									}
									break;

								case 5: // Consumble Slot Lack
									{
										UISystemPopUp.Show(new SystemPopupInfo(920864003, delegate()
										{
											UICharacterState.Create(UICharacterState.LeftState.None, InventoryCategory.Consumable);
										}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
									}
									break;

								default:
									break;

							}

							



						}
					}
				}

			}
			else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
			{
				// A release closes the tooltip without any claim.
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
				_UIVipSlotBase._UIVIP.CloseToolTip();
			}
    	}


		/// <summary>
		/// isTimeCheck is true only while the row shows the taken-reward countdown. prevTime holds
		/// the last second drawn, so the text is rebuilt only when that value changes.
		/// </summary>
		public bool isTimeCheck = false;
		public int prevTime;
		public int curTime;
		/// <summary>
		/// Polls the remaining time on each call while the countdown is active; an unchanged value
		/// causes no redraw.
		/// </summary>
		public void Update()
		{
			if(isTimeCheck)
			{
				curTime = Convert.ToInt32(SingletonGameObjectBase<DailyInitManager>.Instance._RemainTime);
				
				if(curTime != prevTime)
				{
					UpdateTimeTxt();
				}
			}

		}
		/// <summary>
		/// Formats prevTime seconds as hours : minutes : seconds with two-digit padding; 3725 gives
		/// "01 : 02 : 05". Hours are not wrapped, so 360000 gives "100 : 00 : 00".
		/// </summary>
		void UpdateTimeTxt()
		{
			StringBuilder tempSB = new StringBuilder();
			
			// Recording the drawn value here is what lets Update skip redraws until the second
			// changes.
			prevTime = curTime;
			
			tempSB.Append((prevTime/3600).ToString("00"));
			tempSB.Append(" : ");
			tempSB.Append((prevTime%3600/60).ToString("00"));
			tempSB.Append(" : ");
			tempSB.Append((prevTime%60).ToString("00"));
			
			
			_txtRewardState.Text = tempSB.ToString();
			
			tempSB.Length = 0;
			
			
			
		}



		/// <summary>
		/// Picks one of three states by comparing the row's level with the player's. Equal shows
		/// the claim button, or, if the reward was already taken, the state image with a countdown.
		/// A lower row hides both. A higher row plays the state image's other animation with empty
		/// text. The box items then fill the slots.
		/// </summary>
		public void SetDailyRewardBox(int vipCode)
		{
			_vipCode = vipCode;
			int rewardBoxID = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_vipCode, "reward_box");


			bool isRewarded = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetDailyRewardState();

			if((_vipCode%100) == SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel)
			{
				if(isRewarded)
				{
					_btnReward.gameObject.SetActive(false);
					_imgRewardState.gameObject.SetActive(true);
					_imgRewardState.PlayAnim("0");

					
					// Both times are seeded with the same value, so the first draw happens now and
					// Update redraws only at the next change.
					prevTime = curTime = Convert.ToInt32(SingletonGameObjectBase<DailyInitManager>.Instance._RemainTime);
					UpdateTimeTxt();
					isTimeCheck = true;
					
				}
				else
				{
					_imgRewardState.gameObject.SetActive(false);
					_btnReward.gameObject.SetActive(true);
					_txtReward.Text = LocalizationUtil.GetMent(920264009);
					isTimeCheck = false;
				}


			}
			else if((_UIVipSlotBase._curVipCode%100) < SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel)
			{
				_btnReward.gameObject.SetActive(false);
				_imgRewardState.gameObject.SetActive(false);

				isTimeCheck = false;
			}
			else if((_UIVipSlotBase._curVipCode%100) > SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel)
			{
				_btnReward.gameObject.SetActive(false);
					_imgRewardState.gameObject.SetActive(true);
					_imgRewardState.PlayAnim("1");
					_txtRewardState.Text = string.Empty;
				isTimeCheck = false;
			}

			_txtRewardType.Text = LocalizationUtil.GetMent(920264005);
			_txtRewardDescription.Text = LocalizationUtil.GetMent(920264006);

			StringBuilder sb = new StringBuilder();

			
			
			
			// One builder makes each slot's keys by appending and trimming: for i = 0 it reads
			// item1, then item1_equip_info, then trims that suffix to make item1_count. A slot is
			// shown only when its code is positive and the count key exists. When the count key is
			// missing, the slot's visibility is left as it was.
			for(int i=0; i<slotCount; ++i)
			{
				
				sb.Append("item");
				sb.Append(i+1);
				
				if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(rewardBoxID, sb.ToString()))
				{

					int itemCode = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardBoxID, sb.ToString());
					
					
					sb.Append("_equip_info");

					int itemEquipInfo = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardBoxID, sb.ToString());
					
					if(itemCode > 0)
					{
						sb.Length -= "_equip_info".Length;
						sb.Append("_count");
						
						if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(rewardBoxID, sb.ToString()))
						{
							int itemCount = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardBoxID, sb.ToString());
							_rewardSlot[i]._btnSlot.gameObject.SetActive(true);
							_rewardSlot[i].Setup(itemCode, itemEquipInfo, itemCount);
							// Slots are visited in order, so this ends one past the last slot
							// shown; if only item1 and item3 are filled, it ends at 3.
							_activeSlotCount = i + 1;
						}
						else
						{
						}
					}
					else
					{
						_rewardSlot[i]._btnSlot.gameObject.SetActive(false);
					}
					
				}
				else
				{
					_rewardSlot[i]._btnSlot.gameObject.SetActive(false);
				}
				
				sb.Length = 0;
			}

			SetImg();

		}
    }

	/// <summary>
	/// Panel for the one-time unique_reward_box. It adds a got-reward button and takes its state
	/// from VipBenefitInfo.GetRewardState. An optional gem amount takes slot 0 and shifts the items
	/// one slot right.
	/// </summary>
	public class SpecialReward : VipReward
    {
		protected UIButton                   _btnGotReward;
        protected SpriteText                _txtGotReward;

		public SpecialReward(UIVipSlotBase slotBase, Transform parent) : base(slotBase, parent)
		{
			_UIVipSlotBase = slotBase;
			SetChild(parent);
		}

		protected override void SetChild(Transform parent)
		{
			base.SetChild(parent);

			_btnGotReward                  = UIContainerRoot.FindChildComponent<UIButton>(parent, "_btnGotReward");
            _txtGotReward                  = UIContainerRoot.FindChildComponent<SpriteText>(_btnGotReward.transform, "_txtGotReward");

			

			StringBuilder sb = new StringBuilder();
			_rewardSlot = new RewardSlot[slotCount];
			
			for(int i=0; i<slotCount; ++i)
			{
				
				sb.Append("_btnSlot");
				sb.Append(i+1);
				_rewardSlot[i] = new RewardSlot(_UIVipSlotBase, parent.FindChild(sb.ToString()), i, false);
				sb.Length = 0;
			}
			// The got-reward button reacts only to release, closing the tooltip; claiming goes
			// through _btnReward.
			_btnGotReward.SetInputDelegate(OnClickGotReward);
			_btnReward.SetInputDelegate(OnClickSpecialReward);

		}


		/// <summary>
		/// Unlike the daily handler, this one checks no level or reward state before looking up the
		/// box; it relies on ItemManager's acceptability code alone. A code of 1 requests the claim
		/// for the row's level.
		/// </summary>
		protected void OnClickSpecialReward(ref POINTER_INFO ptr)
    	{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);	
				_UIVipSlotBase._UIVIP.CloseToolTip();	
				UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
				UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

				
				if(SingletonBase<ItemManager>.Instance.IsExistVipReward((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_UIVipSlotBase._curVipCode, "unique_reward_box")))
				{
					int stateCode = SingletonBase<ItemManager>.Instance.CheckVipRewardAcceptable((int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_UIVipSlotBase._curVipCode, "unique_reward_box"));

					switch(stateCode)
					{
						case 1: // OK
							{
								UISystemPopUp.Show(new SystemPopupInfo(920864002, null, UISystemPopUp.ButtonTextCode.OK), false);
								SingletonGameObjectBase<VipBenefitInfo>.Instance.RequestApplyReward(_UIVipSlotBase._curVipCode%100);
								
							}
							break;
						case 2:
							{
								UISystemFadeOutPopUp.Warning(920864004, null, new string[0]);
							}
							break;

						case 3: // Equiped Slot Lack
							{
								UISystemPopUp.Show(new SystemPopupInfo(920864003, delegate()
								{
									UICharacterState.Create(UICharacterState.LeftState.None, InventoryCategory.Equip);
								}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
							}
							break;

						case 4:// Normal Slot Lack
							{
								UISystemPopUp.Show(new SystemPopupInfo(920864003, delegate()
								{
									UICharacterState.Create(UICharacterState.LeftState.None, InventoryCategory.Normal);
								}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
							}
							break;

						case 5: // Consumble Slot Lack
							{
								UISystemPopUp.Show(new SystemPopupInfo(920864003, delegate()
								{
									UICharacterState.Create(UICharacterState.LeftState.None, InventoryCategory.Consumable);
								}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
							}
							break;

						default:
							break;

					}

					

				}

			}
			else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);	
				_UIVipSlotBase._UIVIP.CloseToolTip();
			}

    	}
		protected void OnClickGotReward(ref POINTER_INFO ptr)
    	{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);	
				_UIVipSlotBase._UIVIP.CloseToolTip();
			}

    	}

		/// <summary>
		/// rewardState 0 shows only the state image, and 1 shows only the claim button. 2, or any
		/// other value, shows both the got-reward and claim buttons.
		/// </summary>
		public void SetSpecialRewardBox(int vipCode)
		{
			_vipCode = vipCode;
			int rewardBoxID = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_vipCode, "unique_reward_box");

			int rewardState = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetRewardState(_UIVipSlotBase._curVipCode%100);

			

			switch(rewardState)
			{
				case 0:
					_btnGotReward.gameObject.SetActive(false);
					_btnReward.gameObject.SetActive(false);
					_imgRewardState.gameObject.SetActive(true);
					break;
				case 1:
					_btnGotReward.gameObject.SetActive(false);
					_btnReward.gameObject.SetActive(true);
					_imgRewardState.gameObject.SetActive(false);
					_txtReward.Text = LocalizationUtil.GetMent(920264009);
					break;
				case 2:
				default:
					_btnGotReward.gameObject.SetActive(true);
					_txtGotReward.Text = LocalizationUtil.GetMent(920264012);
					_btnReward.gameObject.SetActive(true);
					_imgRewardState.gameObject.SetActive(false);
					_txtReward.Text = LocalizationUtil.GetMent(920264009);
					break;
			}
			
			

			_txtRewardType.Text = LocalizationUtil.GetMent(920264007);
			_txtRewardDescription.Text = LocalizationUtil.GetMent(920264008);

			StringBuilder sb = new StringBuilder();

			bool isGem = false;

			


			// A positive gem value occupies slot 0, which shifts every following item by one slot.
			int gemCount = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardBoxID, "gem");

			if(gemCount>0)
			{
				isGem = true;
				_rewardSlot[0].Setup(gemCount);
			}

			
			
			// With a gem, item i goes to slot i+1, and the last item gets no slot because (i+1) <
			// slotCount fails at i = 3. Example: with a gem and items 1 to 3, slots 1 to 3 are
			// filled and _activeSlotCount becomes 4, so the selection loops also cover the gem
			// slot.
			for(int i=0; i<slotCount; ++i)
			{
				
				sb.Append("item");
				sb.Append(i+1);

				string itemIndex = sb.ToString();
				
				if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(rewardBoxID, itemIndex))
				{

					int itemCode = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardBoxID, itemIndex);
					
					
					sb.Append("_equip_info");

					int itemEquipInfo = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardBoxID, sb.ToString());
					
					if(itemCode > 0)
					{
						sb.Length -= "_equip_info".Length;
						sb.Append("_count");
						
						if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(rewardBoxID, sb.ToString()))
						{
							if(!isGem || (i+1)<slotCount)
							{
								int itemCount = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardBoxID, sb.ToString());
								_activeSlotCount = i + (isGem ? 2 : 1);
								_rewardSlot[isGem ? i+1 : i]._btnSlot.gameObject.SetActive(true);
								_rewardSlot[isGem ? i+1 : i].Setup(itemCode, itemEquipInfo, itemCount);
							}
						}
						else
						{
						}
					}
					else
					{
						// Hiding follows the same shift, so an empty item never hides slot 0,
						// which holds the gem.
						if(isGem)
						{
							if((i+1)<slotCount)
							{
								_rewardSlot[i+1]._btnSlot.gameObject.SetActive(false);
							}

						}
						else
						{
							_rewardSlot[i]._btnSlot.gameObject.SetActive(false);
						}
					}
					
				}
				else
				{
					if(isGem)
					{
						if((i+1)<slotCount)
						{
							_rewardSlot[i+1]._btnSlot.gameObject.SetActive(false);
						}
					}
					else
					{
						_rewardSlot[i]._btnSlot.gameObject.SetActive(false);
					}
				}
				
				sb.Length = 0;
			}

			SetImg();

		}

    }




	/// <summary>
	/// One reward icon, bound to an existing _btnSlotN button. It keeps the item values it was
	/// given, so a tap can pass them to UIVipSlotBase.SetSelectSlot for the tooltip, and it shows a
	/// selection image.
	/// </summary>
	public class RewardSlot
	{
		protected UIVipSlotBase				_UIVipSlotBase;
		
		public UIButton						_btnSlot;
		private UIItem						_uiItem;
		protected PackedSprite				_imgSelect;

		protected int						_index;
		protected bool						_isDaily;
		protected int						_itemCode;
		protected int						_itemEquipInfo;
		protected int						_itemCount;

		protected int						_RewardGem;

		public RewardSlot(UIVipSlotBase uiVipSlotBase, Transform parent, int index, bool isDaily)
		{
			_UIVipSlotBase		= uiVipSlotBase;

			_index = index;
			_isDaily = isDaily;

			SetChild(parent);

		}

		/// <summary>
		/// parent must be non-null and carry a UIButton. The icon reuses a child named UIItem, or
		/// creates one at scale 0.8 if there is none.
		/// </summary>
		protected void SetChild(Transform parent)
		{
			_btnSlot						= parent.GetComponent<UIButton>();
			_btnSlot.SetInputDelegate(OnClickRewardSlot);

			_imgSelect						= UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlot.transform, "_imgSelect");
			_uiItem							= UIContainerRoot.FindChildComponent<UIItem>(_btnSlot.transform, "UIItem");
			if(_uiItem == null)
			{
				_uiItem						= UIItem.Create(_btnSlot.transform, Vector2.zero, 0.8f);
			}

		}

		/// <summary>
		/// Stores the values for the tooltip and clears any highlight left from an earlier
		/// selection.
		/// </summary>
		public void Setup(int itemCode, int itemEquipInfo, int itemCount)
		{
			_itemCode = itemCode;
			_itemEquipInfo = itemEquipInfo;
			_itemCount = itemCount;
			_imgSelect.gameObject.SetActive(false);
		
				
			_uiItem.SetData(itemCode, _itemCount);
	
		}
		/// <summary>
		/// Shows a fixed item code with the gem amount as its value, and clears the highlight.
		/// </summary>
		public void Setup(int gemCount)
		{
			_RewardGem = gemCount;
			_imgSelect.gameObject.SetActive(false);
			
			_uiItem.SetData(150022, _RewardGem, 1, null);
		}


		public void SetSelect(bool isOn)
		{
			_imgSelect.gameObject.SetActive(isOn);
		}

		/// <summary>
		/// A tap reports this slot's panel flag, index and stored item values to the owning row,
		/// which opens the tooltip and moves the highlight. A release only closes the tooltip.
		/// </summary>
		protected void OnClickRewardSlot(ref POINTER_INFO ptr)
    	{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);	
				UIContainerRoot.PlayUISound(UIConstants.UISound.select_item);

				_UIVipSlotBase.SetSelectSlot(_isDaily, _index, _itemCode, _itemEquipInfo, _itemCount);

			}
			else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
				_UIVipSlotBase._UIVIP.CloseToolTip();
			
			}

    	}

	}
}
