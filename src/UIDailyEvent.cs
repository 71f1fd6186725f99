/*
 * Shows the daily event list as a column of UIBtnDailyEvent buttons and marks the one that matches
 * the player's current daily event. Setup reads the event codes from the data table, creates one
 * button per code, sets the title and places the selection marker. Refresh repeats only the marker
 * step. The marker is created the first time it is needed, then moved under the matching button,
 * or hidden when none matches. The container opens in _Awake and is destroyed on close.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class UIDailyEvent : UIContainerBase 
{
	// UI
	protected UIButton _btnOutRange;
	protected BTButton _btnOutBg;
	protected UIButton _btnClose;
	protected SpriteText _txtDailyEvent;
	protected BTButton _btnInBg;
	protected BTButton _btnDailySelect;

	/// <summary>
	/// Button i is placed at y = 225 - 75·i, e.g. the third button (i = 2) sits at 75.
	/// </summary>
	protected float _startPosY = 225f;
	protected float _deltaPosY = 75f;

	/// <summary>
	/// Buttons are kept in table order; CheckDisplayDailyCode returns an index into this list.
	/// </summary>
	protected List<UIBtnDailyEvent> _btnList = new List<UIBtnDailyEvent>();

	public static string GetDefaultName()
	{
		return "UIDailyEvent";
	}
	
	public static UIDailyEvent Create()
	{
		UIDailyEvent uiDailyEvent = UIContainerBase.Create<UIDailyEvent>(GetDefaultName(), 567772);
		uiDailyEvent.Setup();

		return uiDailyEvent;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack()
	{
		OnClickClose();
	}

	protected override void _Awake()
	{
		Open();
	}

	protected override void CloseProccess()
	{
		// Destroys the container by its name when it closes.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	protected override void SetChild()
	{
		base.SetChild();

		_btnOutRange = UIContainerRoot.FindChildComponent<UIButton>( transform, "_btnOutRange" );
		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>( transform, "_btnOutBg" );
		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>( _btnOutBg.transform, "_btnClose", OnClickClose );
		_txtDailyEvent = UIContainerRoot.FindChildComponent<SpriteText>( _btnOutBg.transform, "_txtDailyEvent" );
		_btnInBg = UIContainerRoot.FindChildComponent<BTButton>( _btnOutBg.transform, "_btnInBg" );
	}
	
	public void Setup()
	{
		List<int> dailyCodeList = SingletonGameObjectBase<DataTable>.Instance.GetCodes(
			GameUtil.GetCategoryCode(Constants.CodeTableCategory.Event), 
			301);

		for(int codeIndex = 0 ; codeIndex < dailyCodeList.Count ; codeIndex++)
		{
			// Each button also gets a text code that rises with its position, 920210002 for the
			// first and 920210003 for the second, so table order decides which text each button
			// shows.
			_btnList.Add(UIBtnDailyEvent.Create(_btnInBg.transform, new Vector3(0f, _startPosY - codeIndex * _deltaPosY, -10f), dailyCodeList[codeIndex], 920210002 + codeIndex));
		}

		_txtDailyEvent.Text = LocalizationUtil.GetMent(920210001);
		SetDisplayDailyCode();
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			// Clears targeting from every other pointer before closing.
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			OnClickClose();
		}
	}
	
	private void OnClickClose()
	{
		UIContainerRoot.PlayClickAction( _btnClose.transform, null );
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		
		Close();
	}

	public override void Refresh()
	{
		SetDisplayDailyCode();
	}

	// 유저가 플레이 가능한 이벤트 리스트에서 갖고있는 넘버면 눌린 모양을 띄운다.
	public void SetDisplayDailyCode()
	{
		int displayIndex = 0;
		// displayIndex only counts when the check returns true; on false it is 0 and
		// DisplayDailySelect ignores it.
		DisplayDailySelect(CheckDisplayDailyCode(out displayIndex), displayIndex);
	}

	public bool CheckDisplayDailyCode(out int displayIndex)
	{
		int curEventCode = 0;

		// Only the first daily event in use is read, because the loop breaks after one pass. With
		// no event in use, curEventCode stays 0 and matches a button only if that button's code is
		// 0.
		List<EventInfo> dailyEventList = SingletonGameObjectBase<EventManager>.Instance.GetUsingEventListByEventType(EventInfo.EventType.Daily);
		if(dailyEventList.Count > 0)
		{
			for(int eventIndex = 0 ; eventIndex < dailyEventList.Count ; eventIndex++)
			{
				curEventCode = dailyEventList[eventIndex]._EventCode;
				break;
			}
		}

		for(int btnIndex = 0 ; btnIndex < _btnList.Count ; btnIndex++)
		{
			if(curEventCode == _btnList[btnIndex]._dailyEventCode)
			{
				displayIndex = btnIndex;
				return true;
			}
		}

		displayIndex = 0;
		return false;
	}

	public void DisplayDailySelect(bool isShow, int displayIndex)
	{
		if(isShow == true)
		{
			if( _btnDailySelect == null )
			{
				CreateDailySelect();
			}

			_btnDailySelect.gameObject.SetActive(true);
			// Moves the single marker under the matched button's background. Scale and position
			// are reset afterwards because setting parent keeps the world transform, which leaves
			// local values that do not suit the new parent.
			_btnDailySelect.transform.parent = _btnList[displayIndex]._btnOutBg.transform;
			_btnDailySelect.transform.localScale = new Vector3(1f, 1f, 1f);
			_btnDailySelect.transform.localPosition = new Vector3(0f, 0f, -100f);
		}
		else
		{
			if(_btnDailySelect != null)
			{
				_btnDailySelect.gameObject.SetActive(false);
			}
		}
	}

	public void CreateDailySelect()
	{
		if( _btnDailySelect == null)
		{
			// Created under the container at the origin; DisplayDailySelect reparents it right
			// after.
			_btnDailySelect = UIContainerRoot.CreateChild<BTButton>( transform, 567773, string.Empty, new Vector3(0f, 0f, 0f) );
		}
	}
}
