/*
 * Shows an attendance calendar popup. Create builds the container and calls Setup. Setup has
 * SetDays lay out one day button per attendance code of the category, and has SetLastDay fill the
 * separate panel for the highest code. Setup then either selects the current day's button or
 * animates the last-day select mark, and in both paths the OK button only appears when that
 * animation ends. OK or back closes the popup and, when the user's attend state is 0, sends the
 * attendance request, running _afterAction once on success.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Constants;

public class UIAttendance : UIContainerBase
{
	#region Variables

	protected BTButton _btnPopUpBg;
	protected UIButton _btnOk;
	protected SpriteText _txtTitle;
	protected SpriteText _txtMent;
	protected Transform _daysContainer;
	protected BTButton _btnAfterDayBg;
	protected SpriteText _txtDay;
	protected SpriteText _txtReward;
	protected PackedSprite _imgReward;
	protected SimpleSprite _imgItem;
	protected BTButton _btnSelect;
	
	int _attendCategory = 0;
	int _attendCount = 0;
	
	int _currentAttendCode = 0;
	
	/// <summary>
	/// Holds a button for every code but the highest; Setup searches it for the current code.
	/// </summary>
	List<UIBtnAttendance> _days = null;
	
	/// <summary>
	/// Set by SetLastDay from the highest code, so SetDays must run before Setup reads its _Code.
	/// </summary>
	AttendInfo _lastAttendDay;
	
	/// <summary>
	/// Exists only during SetDays, where SetLastDay reuses it, and is nulled afterwards.
	/// </summary>
	StringBuilder _stringBuilder = null;
	
	public Action _afterAction;
	
	#endregion
	
	#region Function
		
	public static string GetDefaultName()
	{
		return "UIAttendance";
	}
	
	public static UIAttendance Create(int attendCategory, int attendCount, Action afterAction = null)
	{
		UIAttendance ui = Create<UIAttendance>(GetDefaultName(), 351054, false, null);
		ui.Setup(attendCategory, attendCount, afterAction);
		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack()
	{
		// Back behaves exactly like tapping OK, including the attendance request.
		OnClickOK();
	}
	
	protected override void _Awake()
	{
		Open();
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
	}
	
	protected override void SetChild()
	{
		base.SetChild();
		
		_btnPopUpBg = FindChildComponent<BTButton>(transform, "_btnPopUpBg");
		if (_btnPopUpBg != null)
		{
			_btnOk = AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnOk", OnClickOk);
			
			_txtTitle = FindChildComponent<SpriteText>(_btnPopUpBg.transform, "_txtTitle");
			_txtMent = FindChildComponent<SpriteText>(_btnPopUpBg.transform, "_txtMent");
			
			_btnAfterDayBg = FindChildComponent<BTButton>(_btnPopUpBg.transform, "_btnAfterDayBg");
			if (_btnAfterDayBg != null)
			{
				_txtDay = FindChildComponent<SpriteText>(_btnAfterDayBg.transform, "_txtDay");
				_txtReward = FindChildComponent<SpriteText>(_btnAfterDayBg.transform, "_txtReward");
				
				_imgReward = FindChildComponent<PackedSprite>(_btnAfterDayBg.transform, "_imgReward");
				_imgItem = FindChildComponent<SimpleSprite>(_btnAfterDayBg.transform, "_imgItem");
				
				_btnSelect = FindChildComponent<BTButton>(_btnAfterDayBg.transform, "_btnSelect");
			}
		}
		
		_daysContainer = transform.FindChild("_days");
	}
	
	public void Setup(int attendCategory, int attendCount, Action afterAction)
	{
		_afterAction = afterAction;
		
		_attendCategory = attendCategory;
		_attendCount = attendCount;
		
		_currentAttendCode = Constans.GetCode(23, _attendCategory, _attendCount);
		
		// SetDays creates _days and _lastAttendDay, so it must run before the comparison below.
		SetDays();
		
		// The codes are sorted ascending, so a current code below the last day's code is an
		// ordinary day; otherwise the last-day reward has been reached.
		if (_currentAttendCode < _lastAttendDay._Code)
		{
			for (int i=0; i < _days.Count; i++)
			{
				if (_days[i]._Attend != null && _days[i]._Attend._Code == _currentAttendCode)
				{
					// OK stays hidden until the day button reports that its selection is done.
					_days[i].SetSelect(
						()=>_btnOk.gameObject.SetActive(true)
					);
					break;
				}
			}
		}
		else
		{
			// Killing earlier tweens and resetting the scale makes the From tween start at 1.01
			// and settle at 1, even if Setup runs again.
			HOTween.Kill(_btnSelect.transform);
			
			_btnSelect.transform.localScale = new Vector3(1f, 1f, 1f);
			// After a 0.5 s delay the mark shrinks from 1.01 to 1 over 0.3 s. It turns itself on
			// with a sound at the start and enables OK at the end.
			Tweener effect = HOTween.From(_btnSelect.transform,
				0.3f,
				new TweenParms()
					.Prop("localScale", new PlugVector3(_btnSelect.transform.localScale*1.01f, false))
					.Delay(0.5f)
					.OnStart(()=>{
						_btnSelect.gameObject.SetActive(true);
						
						UIContainerRoot.PlayUISound(UIConstants.UISound.effect_grade);
					})
					.OnComplete(()=>_btnOk.gameObject.SetActive(true))
				);
				_hotweenList.Add(effect);
		}
	}
	
	void SetDays()
	{
		List<int> codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(23);
		// Walking backwards lets RemoveAt drop other categories without skipping the element that
		// shifts into the freed slot.
		for(int i=codes.Count-1;i>-1;i--)
		{
			if(Constans.GetCategory2(codes[i]) != _attendCategory)
				codes.RemoveAt(i);
		}
		
		// 정렬..
		codes.Sort();
		
		// Rows hold seven buttons 130 units apart, each row 115 lower: indexes 0 to 6 sit at x 0
		// to 780, and index 7 starts at (0, -115).
		int maxDays = 7;
		Vector3 movePos = new Vector3(130f, -115f, 0f);
		Vector3 currentPos = new Vector3(0f, 0f, 0f);
		
		_stringBuilder = new StringBuilder();
		_days = new List<UIBtnAttendance>();
		for (int i=0; i < codes.Count; i++)
		{
			// The highest code gets no button; it fills the last-day panel, whose select mark
			// stays hidden until Setup's tween.
			if (codes[i] == codes[codes.Count-1])
			{
				_btnSelect.gameObject.SetActive(false);
				SetLastDay(codes[i]);
			}
			else
			{
				// The last argument is true for days coded below the current one.
				UIBtnAttendance day = UIBtnAttendance.Create(_daysContainer, currentPos, codes[i], codes[i] < _currentAttendCode); 
				_days.Add(day);
				
				if (i % maxDays == maxDays-1)
				{
					currentPos.x = 0f;
					currentPos.y += movePos.y;
				}
				else
				{
					currentPos.x += movePos.x;
				}
			}
		}
		
		_stringBuilder = null;
	}
	
	/// <summary>
	/// A None reward leaves both images untouched and only sets the day label.
	/// </summary>
	void SetLastDay(int attendCode)
	{
		_lastAttendDay = AttendInfo.Create(attendCode);
		
		switch (_lastAttendDay._RewardType)
		{
			case AttendInfo.RewardType.Gold:
			case AttendInfo.RewardType.Gem:
			case AttendInfo.RewardType.HeroCoin:
			case AttendInfo.RewardType.BattleTicket:
				{
					_imgItem.gameObject.SetActive(false);
					_imgReward.gameObject.SetActive(true);
					
					_txtReward.Text = _lastAttendDay._RewardAmount.ToString();
					// Places the icon 35 units left of the text's start: text at x 100 with width
					// 40 puts it at x 25.
					_imgReward.transform.localPosition = new Vector3(
						_txtReward.transform.localPosition.x-_txtReward.TotalWidth-35f,
						_imgReward.transform.localPosition.y,
						_imgReward.transform.localPosition.z);
					// The animation name is the lowercase enum name, such as gold.
					_imgReward.PlayAnim(_lastAttendDay._RewardType.ToString().ToLower());
				}
				break;
			
			case AttendInfo.RewardType.Cash_Item:
			case AttendInfo.RewardType.Item:
				{ 
					_imgItem.gameObject.SetActive(true);
					_imgReward.gameObject.SetActive(false);
					
					_stringBuilder.Length = 0;
					// The count shows as X plus the amount, e.g. X3.
					_stringBuilder.AppendFormat("X{0}", _lastAttendDay._RewardAmount);
					_txtReward.Text = _stringBuilder.ToString();
					_imgItem.transform.localPosition = new Vector3(
						_txtReward.transform.localPosition.x-_txtReward.TotalWidth-35f,
						_imgItem.transform.localPosition.y,
						_imgItem.transform.localPosition.z);
					
					int itemImage = 0;
					if (_lastAttendDay._RewardType == AttendInfo.RewardType.Cash_Item)
					{
						// Cash items read their picture key from their own attendance_img column,
						// while plain items use the general item image key.
						itemImage = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_lastAttendDay._RewardCode, "attendance_img");
					}
					else
					{
						itemImage = UIConstants.UIConst.GetItemImagePathKey(_lastAttendDay._RewardCode);
					}
					
					ChangeSimpleSprite(_imgItem, itemImage, -1, 60, false, null, true);
				}
				break;
		}
		
		_txtDay.Text = LocalizationUtil.GetMent(920261003);
	}
		
	protected void OnClickOk(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			OnClickOK();
		}
	}
	
	void OnClickOK()
	{
		UIContainerRoot.PlayClickAction(_btnOk.transform);

		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		
		// Close comes first, and the request uses the category and count held in GameInfo, not
		// those given to Setup.
		Close();
		
		// 출석 정보 보낸당
		if(SingletonBase<GameInfo>.Instance._userInfo._AttendState == 0)
		{
			ProtocolManager.Instance.userProtocol.RequestAttendance(
				SingletonBase<GameInfo>.Instance._userInfo._AttendCategory,
				SingletonBase<GameInfo>.Instance._userInfo._AttendCount,
				(obj)=>{
					if(obj)
					{
						UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
						
						if (_afterAction != null)
						{
							_afterAction();
							_afterAction = null;
						}
					}
				});
		}
	}

	#endregion
}
