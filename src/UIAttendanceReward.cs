/*
 * AttendInfo reduces one attendance table row to a reward type, code and amount. GetPostInfo turns
 * that into a localized name and a numeric item type. UIAttendanceReward is a popup that shows
 * such a reward. Create builds the info from a code for the normal message, while Daily takes a
 * ready AttendInfo plus week and day numbers for the daily message. Both setups fill the reward
 * before positioning its text, and OK, close or back closes the popup and calls _afterAction with
 * true once.
 */
using UnityEngine;
using System;
using Constants;
using System.Text;

public class AttendInfo
{
	/// <summary>
	/// The type is chosen as column index plus one, so gold gives Gold (1) and item gives Item (6);
	/// this order must match columnNames.
	/// </summary>
	public enum RewardType : int
	{
		None = 0,
		Gold,
		Gem,
		HeroCoin,
		BattleTicket,
		Cash_Item,
		Item,
		Count
	}
	
	public int _Code;
	public RewardType _RewardType;
	public int _RewardCode;
	public int _RewardAmount;
	
	public AttendInfo (int attendCode)
	{
		_Code = attendCode;
		
		// 지정된 코드가 테이블에 있는지 확인
		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_Code))
		{
			StringBuilder attendType = new StringBuilder();
			// Columns are tried in this order, and the first with a positive code or amount wins;
			// a row with both gold and item reports only Gold.
			string[] columnNames = { "gold", "gem", "herocoin", "battleticket", "cash_item", "item" };	
			for (int i=0; i < columnNames.Length; i++)
			{
				// 보상의 이름을 가진 컬럼이 존재할 경우 보상값으로 이용
				if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_Code, columnNames[i]))
				{
					_RewardCode = 0;
					_RewardAmount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, columnNames[i]);
				}
				else
				{
					attendType.Length = 0;
					attendType.AppendFormat("{0}_code", columnNames[i]);
					// 보상의 이름 뒤에 _code를 붙인 컬럼이 존재할 경우 보상 코드로 이용 후 개수를 구한다.
					if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_Code, attendType.ToString()))
					{
						_RewardCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, attendType.ToString());
						
						attendType.Length = 0;
						attendType.AppendFormat("{0}_count", columnNames[i]);
						_RewardAmount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, attendType.ToString());
					}
					else
					{
						_RewardCode = 0;
						_RewardAmount = 0;
					}
				}
				
				// If no column yields a positive value, the type keeps its default None.
				if (_RewardCode > 0 || _RewardAmount > 0)
				{
					_RewardType = (RewardType)(i+1);
					break;
				}
			} 
		}
		else
		{
			// A code missing from the table gives None with zero code and amount.
			_RewardType = RewardType.None;
			_RewardCode = 0;
			_RewardAmount = 0;
		}
	}
	
	public static AttendInfo Create(int attendCategory, int attendCount)
	{
		// Counts above 28 map to 29: 35 gives 29, while 28 stays 28.
		int _attendCount = attendCount > 28 ? 29 : attendCount;
		
		return Create(Constans.GetCode(23, attendCategory, _attendCount));
	}
	
	public static AttendInfo Create(int attendCode)
	{
		AttendInfo attendInfo = new AttendInfo(attendCode);
	
		return attendInfo;
	}
	
	/// <summary>
	/// Gold, Gem and HeroCoin carry only an amount, with item types 2, 1 and 3. Both item kinds use
	/// type 12 with the reward code and take their name from the item table. Every other type, None
	/// and BattleTicket included, returns an empty name and zeros.
	/// </summary>
	public void GetPostInfo(out string itemName, out int itemType, out int itemCode, out int itemAmount)
	{
		switch (_RewardType)
		{
		case RewardType.Gold:
			itemName = LocalizationUtil.GetMent(920254102);
			itemType = 2;
			itemCode = 0;
			itemAmount = _RewardAmount;
			break;
		case RewardType.Gem:
			itemName = LocalizationUtil.GetMent(920254101);
			itemType = 1;
			itemCode = 0;
			itemAmount = _RewardAmount;
			break;
		case RewardType.HeroCoin:
			itemName = LocalizationUtil.GetMent(920254107);
			itemType = 3;
			itemCode = 0;
			itemAmount = _RewardAmount;
			break;
		case RewardType.Cash_Item:
		case RewardType.Item:
			itemType = 12;
			itemCode = _RewardCode;
			itemAmount = _RewardAmount;
			itemName = ItemTableInfo.GetItemInfo(itemCode).ItemName;
			break;
		default:
			itemName = string.Empty;
			itemType = 0;
			itemCode = 0;
			itemAmount = 0;
			break;
		}
	}
}

public class UIAttendanceReward : UIContainerBase
{
	#region Variables
	
	protected BTButton _btnPopUpBg;
	protected UIButton _btnOk;
	protected UIButton _btnClose;
	
	protected SpriteText _txtTitle;
	
	protected BTButton _btnMentBg;
	protected SpriteText _txtMent;
	protected SpriteText _txtReward;
	
	protected SimpleSprite _imgItem;
	protected PackedSprite _imgReward;
	
	AttendInfo _attendInfo;
	
	/// <summary>
	/// Only the code-based Setup sets this, for the normal message.
	/// </summary>
	int _attendCount = 0;
	
	/// <summary>
	/// Called with true once when the popup closes.
	/// </summary>
	public Action<bool> _afterAction;
	
	#endregion
	
	#region Function
	
	public static string GetDefaultName()
	{
		return "UIAttendanceReward";
	}

	public static UIAttendanceReward Create(int attendCode, int attendCount, Action<bool> afterAction = null)
	{
		UIAttendanceReward ui = Create<UIAttendanceReward>(GetDefaultName(), 351055, false, null);
			
		ui.Setup(attendCode, attendCount, afterAction);
		
		return ui;
	}
	
	public static UIAttendanceReward Daily(AttendInfo attendInfo, int weekCount, int dayCount)
	{
		// Daily does not assign _afterAction, so closing runs nothing unless a caller sets the
		// public field.
		UIAttendanceReward ui = Create<UIAttendanceReward>(GetDefaultName(), 351055, false, null);
			
		ui.Setup(attendInfo, weekCount, dayCount);
		
		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack()
	{
		// Back uses the OK button's transform for the click animation.
		OnClickClose(_btnOk.transform);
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
			// OK and close share one handler, so both close the popup identically.
			_btnOk = AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnOk", OnClickClose);
			_btnClose = AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnClose", OnClickClose);
			
			_txtTitle = FindChildComponent<SpriteText>(_btnPopUpBg.transform, "_txtTitle");
			
			_btnMentBg = FindChildComponent<BTButton>(_btnPopUpBg.transform, "_btnMentBg");
			if (_btnMentBg != null)
			{
				_txtMent = FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtMent");
				_txtReward = FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtReward");
				
				if (_txtReward != null)
				{
					// Both icons are children of _txtReward, so repositioning the reward text
					// moves them as well.
					_imgItem = FindChildComponent<SimpleSprite>(_txtReward.transform, "_imgItem");
					_imgReward = FindChildComponent<PackedSprite>(_txtReward.transform, "_imgReward");
				}
			}
		}
	}
	
	public void Setup(int attendCode, int attendCount, Action<bool> afterAction)
	{
		_afterAction = afterAction;
		_attendInfo = AttendInfo.Create(attendCode);
		_attendCount = attendCount;
		
		// SetReward must run before the text setter, because that positions _txtReward from its
		// width.
		SetReward();
		
		_txtTitle.Text = LocalizationUtil.GetMent(920261101);
		
		_btnOk.Text = LocalizationUtil.GetMent(920800001);
		
		SetNormalAttendTxt();
	}
	
	public void Setup(AttendInfo attendInfo, int week, int day)
	{
		_attendInfo = attendInfo;
		
		_btnOk.Text = LocalizationUtil.GetMent(920800001);
		
		// The same day and week strings fill both the title and the message.
		string[] replaceTxt = new string[] { day.ToString(), week.ToString() };
		StringReplace ms = new StringReplace(LocalizationUtil.GetMent(920224101), replaceTxt);
		
		_txtTitle.Text = ms._NewText;
		
		SetReward();
		
		SetDailyAttendTxt(replaceTxt);
	}	
	
	void SetReward()
	{
		switch (_attendInfo._RewardType)
		{
		case AttendInfo.RewardType.Gold:
		case AttendInfo.RewardType.Gem:
		case AttendInfo.RewardType.HeroCoin:
		case AttendInfo.RewardType.BattleTicket:
			{
				_imgItem.gameObject.SetActive(false);
				_imgReward.gameObject.SetActive(true);
				
				_txtReward.Text = _attendInfo._RewardAmount.ToString();
				_imgReward.PlayAnim(_attendInfo._RewardType.ToString().ToLower());
			}
			break;
		
		case AttendInfo.RewardType.Cash_Item:
		case AttendInfo.RewardType.Item:
			{ 
				_imgItem.gameObject.SetActive(true);
				_imgReward.gameObject.SetActive(false);
				
				// Items show their table name, with " x " and the count appended only when the
				// count is above one, e.g. x 3.
				if (_attendInfo._RewardAmount > 1)
					_txtReward.Text = ItemTableInfo.GetItemInfo(_attendInfo._RewardCode).ItemName+" x "+_attendInfo._RewardAmount;
				else
					_txtReward.Text = ItemTableInfo.GetItemInfo(_attendInfo._RewardCode).ItemName;
				
				int itemImage = 0;
				if (_attendInfo._RewardType == AttendInfo.RewardType.Cash_Item)
				{
					// Cash items take their picture key from their attendance_img column; plain
					// items use the general image key.
					itemImage = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_attendInfo._RewardCode, "attendance_img");
				}
				else
				{
					itemImage = UIConstants.UIConst.GetItemImagePathKey(_attendInfo._RewardCode);
				}
				// A None reward matches no case, so both images keep their prior state.
				ChangeSimpleSprite(_imgItem, itemImage, -1, 60, false, null, true);
			}
			break;
		}
	}
	
	public void SetNormalAttendTxt()
	{
		// Centers the text, then shifts it 27 units right: a width of 100 gives x -23.
		_txtReward.transform.localPosition = new Vector3(_txtReward.TotalWidth * -0.5f + 27f, 
			_txtReward.transform.localPosition.y,
			_txtReward.transform.localPosition.z);
		
		StringReplace ms = new StringReplace(LocalizationUtil.GetMent(920261102), new string[] { _attendCount.ToString() });
		_txtMent.Text = ms._NewText;
	}
	
	public void SetDailyAttendTxt(string[] replaceTxt)
	{
		// Uses the same centering as the normal message, with a width of 60 giving x -3.
		_txtReward.transform.localPosition = new Vector3(_txtReward.TotalWidth * -0.5f + 27f,
			_txtReward.transform.localPosition.y,
			_txtReward.transform.localPosition.z);
		
		StringReplace ms = new StringReplace(LocalizationUtil.GetMent(920224102), replaceTxt);
		_txtMent.Text = ms._NewText;
	}
	
	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			// The tapped object's transform gets the click animation, so each button animates
			// itself.
			OnClickClose(ptr.targetObj.transform);
		}
	}
	
	void OnClickClose(Transform target)
	{
		UIContainerRoot.PlayClickAction(target);
		
		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
		
		// Close runs before the callback, which always receives true.
		Close();
		
		if (_afterAction != null)
		{
			_afterAction(true);
			// Cleared so that a second close cannot call it again.
			_afterAction = null;
		}
	}
	
	#endregion
}
