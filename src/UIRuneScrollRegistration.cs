/*
 * Opens a centred popup listing design scrolls for one RuneDesignType. Create builds the container
 * and calls Setup, which sets the material caption and the title, clears the scroll list and adds
 * one slot per scroll from RuneManager before opening. Only the close button dismisses it; back
 * input is off, and closing destroys the container.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRuneScrollRegistration : UIContainerBase
{
	//==================================================
	// Variables
	//==================================================
	protected	BTButton	_btnOutBg;
	protected	UIButton	_btnClose;
	protected	BTButton 	_btnScrollBg;
	protected	UIScrollList 	_srcList;
	
	protected	SpriteText	_txtPopup;
	protected	BTButton 	_btnPopup;
	protected	SpriteText 	_txtTitle;
	
	
	//==================================================
	// Default
	//==================================================
	static public string GetDefaultName()
	{
		return "UIRuneScrollRegistration";
	}

	protected override void SetActivatedInputBack()
	{
		// Back input is off, so this popup stays until its close button is tapped.
		_IsActivatedInputBack = false;
	}
	
	//==================================================
	// Member
	//==================================================
	
	static public UIRuneScrollRegistration Create(RuneConstant.RuneDesignType runeDesignType)
	{
		// Each call creates a new container; unlike the rune popup it does not close an open one
		// first.
		UIRuneScrollRegistration temp = Create<UIRuneScrollRegistration>(GetDefaultName(), 351270, false);
		temp.Setup(runeDesignType);
		return temp;	
	}
	
	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBg");
		// Everything else hangs off _btnOutBg, so it must exist for the later lookups and for
		// Setup to work.
		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnClose", OnClickClose);
		_btnScrollBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnScrollBg");
		
		_srcList = UIContainerRoot.FindChildComponent<UIScrollList>(_btnScrollBg.transform, "_srcList");
		
		_btnPopup = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnPopup");
		_txtPopup = UIContainerRoot.FindChildComponent<SpriteText>(_btnPopup.transform, "_txtPopup");
		
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtTitle");
	}

	public void Setup(RuneConstant.RuneDesignType runeDesignType)
	{
		SetAnchorPosition(UIConstants.Anchor.Middle_Center);
		
		// Only these three design types set a caption; any other value leaves _txtPopup as the
		// prefab has it.
		switch(runeDesignType)
		{
			case RuneConstant.RuneDesignType.DesignAdvancement:
			{
				_txtPopup.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.Rune_Advancement_Material);
				break;
			}
			
			case RuneConstant.RuneDesignType.DesignOption:
			{
				_txtPopup.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.Rune_Option_Material);
				break;
			}
			
			case RuneConstant.RuneDesignType.DesignShape:
			{
				_txtPopup.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.Rune_Shape_Material);
				break;
			}
		}
		
		// The title uses the same text code for every design type.
		_txtTitle.Text = LocalizationUtil.GetMent((int)Localize.SystemCode.Rune_Advancement_Scroll);
		
		// Clears old entries so a repeated Setup does not stack slots.
		_srcList.ClearList(true);
		
		List<ItemTableInfo> designScrollList = SingletonBase<RuneManager>.Instance.GetDesignScrollList(runeDesignType);
		
		// Each scroll gets its own slot root (one scroll-list item), whose empty slot is filled
		// with that scroll and the design type. An empty list leaves the scroll list empty.
		for(int i = 0; i < designScrollList.Count; ++i)
		{
			UIRuneScrollSlotRoot uiRuneScrollSlotRoot = UIRuneScrollSlotRoot.Create(_srcList);
			
			UIRuneScrollSlotBase uiRuneScrollSlotBase = uiRuneScrollSlotRoot.GetEmptySlot();
			
			uiRuneScrollSlotBase.InsertSlot(designScrollList[i], runeDesignType);
		}
		
		Open();
	}
	
	
	
	//==================================================
	// UI Event Delegate
	//==================================================
	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1.0f, false);
			
			Close();
		}
	}
	
	/// <summary>
	/// Destroying the container by name means the next Create builds a fresh one.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
}
