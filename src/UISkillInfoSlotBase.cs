/*
 * Drives one skill row in a scrolling list. It takes its view from a prefab pool, binds child
 * widgets by name, and fills them from the skill table through SetSkillSlot. InsertItem stores the
 * skill code, sequence, row index, learned flag and parent screen, then enables the child view.
 * The equip button moves between three states. Entering Cancel puts the parent UISkillInfo into a
 * selection mode with a callback; when that callback succeeds, it equips the skill on the chosen
 * slot and refreshes the skill screen. DetachChildObject returns the view to the pool under the
 * same type-name key that GetChildResource reads.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class UISkillInfoSlotBase : UILItemChildContainerBase
{
	/// <summary>
	/// Cancel means the row is waiting for the player to pick a slot on the parent screen, and the
	/// equip button then acts as a cancel button.
	/// </summary>
	public enum EquipButtonState
	{
		Equipable,
		Cancel,
		Disable,
	}

	protected UISkillInfoSlot _uiRoot = null;
	protected BTButton _imgInvenSkillSlotBg = null;

	protected SimpleSprite _imgSkill = null;
	protected PackedSprite _imgSkillGradeBg = null;
	protected PackedSprite _imgSkillLockBg = null;
	protected SpriteText _txtUnLockLevel = null;
	protected SpriteText _txtSkillDesc = null;
	protected SpriteText _txtSkillName = null;
	protected UIButton _uiBtnEquipSkill = null;
	protected SpriteText _txtEquipText = null;
	protected UIButton _uiBtnSkillInfo = null;
	protected PackedSprite _imgAlaram = null;
	protected SpriteText _txtInfoText = null;
	protected PackedSprite _imgBtnState = null;

	protected int _curSkillCode = 0;
	protected int _curSkillSequence = 0;
	protected bool _isLearned = false;
	/// <summary>
	/// Only ChangeButtonState writes this, and OnEquipSkill reads it to choose which way a tap
	/// toggles.
	/// </summary>
	EquipButtonState _state = EquipButtonState.Equipable;
	UISkillInfo _parentUI = null;
	/// <summary>
	/// Row index that is passed back to the parent's ChangeSkillSlotState.
	/// </summary>
	int _slotIdx = 0;

	public UISkillInfoSlotBase(string name, UILItemRoot itemRoot, Vector3 position) 
		: base(name, itemRoot, position) {}

	protected override void DetachChildObject()
	{
		// If SetChildObject has not cached the component yet, it is looked up here so the view can
		// still be returned to the pool.
		if (_uiRoot == null)
			_uiRoot = _child.GetComponent<UISkillInfoSlot>();

		if (_uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UISkillInfoSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}

	protected override int	GetChildObjectPathKey()
	{
		return UISkillInfoSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		// Returns null when the pool yields no UISkillInfoSlot.
		UISkillInfoSlot resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UISkillInfoSlot).ToString()) as UISkillInfoSlot;

		if (resource == null) return null;

		return resource.gameObject;
	}

	public int CurSkillCode
	{
		get
		{
			return _curSkillCode;
		}
	}	

	/// <summary>
	/// The lookups are nested. The skill image sits under the slot background, the grade and lock
	/// sprites sit under the skill image, and the state sprite and label sit under the equip
	/// button. A parent that is not found therefore affects every lookup below it.
	/// </summary>
	protected override void SetChildObject()
	{
		if (_child == null)
			return;

		_uiRoot = _child.GetComponent<UISkillInfoSlot>();
		_imgInvenSkillSlotBg = UIContainerRoot.FindChildComponent<BTButton>(_child.transform, "_btnInvenSkillSlotBg");
		_imgSkill = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgInvenSkillSlotBg.transform, "_imgSkill");
		_imgSkillGradeBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgSkill.transform, "_imgSkillBg2");
		_imgSkillLockBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgSkill.transform, "_imgSkillLockBg");
		if (_imgSkillLockBg)
			_txtUnLockLevel = UIContainerRoot.FindChildComponent<SpriteText>(_imgSkillLockBg.transform, "_txtUnLockLevel");				
		_txtSkillDesc = UIContainerRoot.FindChildComponent<SpriteText>(_imgInvenSkillSlotBg.transform, "_txtSkillDesc");
		_txtSkillName = UIContainerRoot.FindChildComponent<SpriteText>(_imgInvenSkillSlotBg.transform, "_txtSkillName");	
		_uiBtnEquipSkill = UIContainerRoot.FindChildComponent<UIButton>(_imgInvenSkillSlotBg.transform, "_uiBtnEquipSkill");
		_imgBtnState = UIContainerRoot.FindChildComponent<PackedSprite>(_uiBtnEquipSkill.transform, "_imgBtnState");
		_txtEquipText = UIContainerRoot.FindChildComponent<SpriteText>(_uiBtnEquipSkill.transform, "_txtText");
		_uiBtnEquipSkill.SetInputDelegate(OnEquipSkill);
		_uiBtnSkillInfo = UIContainerRoot.FindChildComponent<UIButton>(_imgInvenSkillSlotBg.transform, "_uiBtnSkillInfo");
		if (_uiBtnSkillInfo)
			_imgAlaram = UIContainerRoot.FindChildComponent<PackedSprite>(_uiBtnSkillInfo.transform, "_imgAlaram");
		_txtInfoText = UIContainerRoot.FindChildComponent<SpriteText>(_uiBtnSkillInfo.transform, "_txtText");
		if(_txtInfoText)
			_txtInfoText.Text = LocalizationUtil.GetMent(920250012);
		_uiBtnSkillInfo.SetInputDelegate(OnSkillInfo);
	}

	/// <summary>
	/// ChangeButtonState already plays frame 0 or 2 on the state sprite and, when a parent is set,
	/// takes the parent out of selection mode. The PlayAnim calls after it repeat the same frame.
	/// </summary>
	protected override void Initialize()
	{
		SetSkillSlot();

		if(_isLearned)
		{
			ChangeButtonState(EquipButtonState.Equipable);
			_imgBtnState.PlayAnim(0);			
		}			
		else
		{
			ChangeButtonState(EquipButtonState.Disable);
			_imgBtnState.PlayAnim(2);
		}
	}

	public void SetParent(UISkillInfo parentUI)
	{
		_parentUI = parentUI;

	}


	/// <summary>
	/// The fields are assigned before EnableChildObject because Initialize and SetSkillSlot read
	/// them. Setting _isInit makes the root's GetEmptySlot skip this slot.
	/// </summary>
	public void InsertItem(int skillCode, int skillSequence, int idx, bool isLearned, UISkillInfo parentUI)
	{
		_slotIdx = idx;
		_parentUI = parentUI;
		_curSkillCode = skillCode;
		_curSkillSequence = skillSequence;
		_isLearned = isLearned;

		_isInit = true;
		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}

	public void SetAlaram(bool enable)
	{
		if(_imgAlaram != null)
			_imgAlaram.gameObject.SetActive(enable);		
	}

	/// <summary>
	/// The button is enabled only when both enable and _isLearned are true. For example,
	/// enable=true on an unlearned skill still disables the button and shows frame 2. _state is not
	/// changed.
	/// </summary>
	public void SetButtonState(bool enable)
	{
		if(_uiBtnEquipSkill != null)
		{
			_uiBtnEquipSkill.controlIsEnabled = enable && _isLearned;

			if(enable && _isLearned)
				_imgBtnState.PlayAnim(0);			
			else
				_imgBtnState.PlayAnim(2);			
		}
	}
	
	public void ChangeButtonState(EquipButtonState nextState)
	{
		// Cancel shows frame 1 and a different label, and keeps the button tappable so that a
		// second tap can back out.
		if(nextState == EquipButtonState.Cancel)
		{
			// nowState
			this._state = nextState;

			_uiBtnEquipSkill.controlIsEnabled = true;
			_imgBtnState.PlayAnim(1);
			_txtEquipText.Text = LocalizationUtil.GetMent(920250010);

			if(_parentUI != null)
			{
				// On success, the hero's skill code for this row's code is resolved and equipped
				// at the slot index the parent reports, and the open skill screen is refreshed. On
				// failure, the parent only leaves selection mode.
				Action<bool, int> onCallback = (bool res, int slotIdx) => 
				{
					if(res)	// 장착 버튼 누른 후 성공
					{
						int skillCode = SingletonBase<CharacterSkillManager>.Instance.GetSkillCode(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _curSkillCode);
						// The third argument is true only when GetSkillCode resolved to a nonzero
						// code.
						SingletonBase<CharacterSkillManager>.Instance.EquipSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, skillCode, skillCode != 0, slotIdx);

						// Ref
						if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillInfo.GetDefaultName()))
						{
							UISkillInfo uiRoot = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillInfo.GetDefaultName()) as UISkillInfo;
							uiRoot.Refresh();
						}

						// Returning to Equipable also calls ChangeMode(false, null) on the parent.
						ChangeButtonState(EquipButtonState.Equipable);
					}
					else
					{
						_parentUI.ChangeMode(false, null);
					}
					// This row's slot is re-enabled whether or not the equip succeeded.
					_parentUI.ChangeSkillSlotState(_slotIdx, true);
				};
				// The callback runs only when the parent invokes it with the result and the chosen
				// slot index.
				_parentUI.ChangeMode(true, onCallback);
			}				
		}
		else if(nextState == EquipButtonState.Disable)
		{
			// nowState
			this._state = nextState;
			_imgBtnState.PlayAnim(2);

			_uiBtnEquipSkill.controlIsEnabled = false;
			_txtEquipText.Text = LocalizationUtil.GetMent(920250009);

			if(_parentUI != null)			
				_parentUI.ChangeMode(false, null);
		}
		else
		{
			// nowState
			this._state = nextState;
			_imgBtnState.PlayAnim(0);

			_uiBtnEquipSkill.controlIsEnabled = true;
			_txtEquipText.Text = LocalizationUtil.GetMent(920250009);

			if(_parentUI != null)
				_parentUI.ChangeMode(false, null);
		}
	}

	/// <summary>
	/// Click feedback and sound play on every tap, even in Disable, before the state check returns.
	/// Equipable moves to Cancel and disables this row's slot on the parent. Cancel moves back and
	/// re-enables it.
	/// </summary>
	public void OnEquipSkill(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			if(_state == EquipButtonState.Disable)
				return;

			if(_state == EquipButtonState.Equipable)	// 착용가능		
			{
				ChangeButtonState(EquipButtonState.Cancel);	
				_parentUI.ChangeSkillSlotState(_slotIdx, false);			
			}				
			else
			{
				ChangeButtonState(EquipButtonState.Equipable);	
				_parentUI.ChangeSkillSlotState(_slotIdx, true);			
			}				
		}
	}

	/// <summary>
	/// The skill screen is looked up by its default name rather than through _parentUI, and a popup
	/// opens for this row's skill code.
	/// </summary>
	public void OnSkillInfo(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillInfo.GetDefaultName()))
			{
				UISkillInfo uiParent = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillInfo.GetDefaultName()) as UISkillInfo;
				if(uiParent)
					uiParent.ShowSkillInfoPopup(_curSkillCode);
			}
		}
	}



	/// <summary>
	/// Text, grade frame, lock overlay, alarm and icon are all derived from _curSkillCode, the
	/// learned flag and the hero's level.
	/// </summary>
	public void SetSkillSlot()
	{
		SkillDetailInfo detailInfo = new SkillDetailInfo();
		detailInfo.SetInfo(_curSkillCode);

		//스킬 설명		
		_txtSkillDesc.Text = detailInfo.GetStringValue(SkillDetailInfo.InfoType.SkillDesc);
		//스킬 이름
		_txtSkillName.Text = detailInfo.GetStringValue(SkillDetailInfo.InfoType.SkillName);
		//스킬 등급
		int gradeData = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_curSkillCode, Constants.SkillColum.effect_level);
		// The effect_level grade is 1-based, so grade 1 selects frame 0 and grade 3 selects frame
		// 2.
		_imgSkillGradeBg.PlayAnim(gradeData-1);

		// The hero level is read from the first entry of _Levels.
		int level = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;

		//스킬락 유무 판단
		if(_isLearned)
		{
			_imgSkillLockBg.gameObject.SetActive(false);

			//스킬 강화 , 진화 재료 판단
			if(GameUtil.IsPracticeSkill(_curSkillCode) || GameUtil.IsEvolveSkillMaterialItem(_curSkillCode))
				SetAlaram(true);			
			else
				SetAlaram(false);
		}			
		else
		{
			_imgSkillLockBg.gameObject.SetActive(true);

			// An unlearned skill raises the alarm once the hero level meets the skill's required
			// level.
			if(level >= detailInfo.NeedCharLevel()) {
				SetAlaram(true);
			} else {
				SetAlaram(false);
			}
				
			_txtUnLockLevel.Text = detailInfo.GetStringValue(SkillDetailInfo.InfoType.UnLockLevel);
		}			

		//언락 레벨 맞으면 락을 무조건 품
		if(level >= detailInfo.NeedCharLevel())
			_imgSkillLockBg.gameObject.SetActive(false);

		if(_imgSkill == null)
			Debug.LogError("Simple Sprite Null");
		//스킬 아이콘
		int iconKey = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_curSkillCode, Constants.SkillColum.icon_img_key);
		// A positive key loads the icon at 92 by 92, and the clip rect is refreshed only when the
		// load reports completion. A key of zero or below clears the icon.
		if(iconKey > 0)
		{
			try 
			{
				_uiRoot.ChangeSimpleSprite(_imgSkill, iconKey, 92, 92, false, 
				(isCompleted)=>
				{
					if(isCompleted)
						_uiLitemRoot.RefreshClipedRect();
				}, true);				
			} 
			catch (NullReferenceException e)
			{
				UnityEngine.Debug.LogException(e);
			}
		}			
		else
			_uiRoot.ClearSimpleSprite(_imgSkill);			
	}

	/// <summary>
	/// Nothing happens before a child view exists. Otherwise the icon and both texts are cleared.
	/// </summary>
	public void ResetState()
	{
		if(_child == null)
			return;

		_uiRoot.ClearSimpleSprite(_imgSkill);
		_txtSkillDesc.Text = string.Empty;
		_txtSkillName.Text = string.Empty;
	}
}
