/*
 * Shows the attendance calendar as three week rows of day buttons, stamps the days already
 * attended, and reports attendance to the server when the player confirms. SetChild finds each
 * row's background, cover and label by numbered names. Setup fills the texts and creates one
 * UIBtnDailyLogin per table code in each row. If a DailyLogin event is in use, Setup turns its
 * count and state into a stamp count and stamps that many days, filling day n at row n / 7, column
 * n % 7. Confirming through the OK button or back input may send a reward request, runs the
 * optional after-action and closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using OBTARIX;

public class UIDailyLogin : UIContainerBase 
{
	// UI
	protected BTButton _btnDailyLoginBg;
	protected UIButton _btnOk;
	protected SpriteText _txtOk;
	protected WeekCtn[] _WeekCtn;
	protected SpriteText _txtDescription;
	protected SpriteText _txtTip;
	protected SpriteText _txtTitle;
	protected BTButton _btnCurWeek;

	/// <summary>
	/// Three rows of seven days give 21, the bound checked by IsEnableReward and the stamp count
	/// used once that bound is reached.
	/// </summary>
	protected int _WeekCount = 3;
	/// <summary>
	/// Button i in a row sits at x = -340 + 130·i, e.g. the seventh button (i = 6) at 440.
	/// </summary>
	protected float _posStartX = -340f;
	protected float _posDeltaX = 130f;

	protected DailyLoginEventInfo _dailyLoginEventInfo;
	/// <summary>
	/// Attend info of the day that plays the stamp animation, set in SetStamp, or looked up in
	/// OnClickOk when still null.
	/// </summary>
	public AttendInfo _attendInfo;

	/// <summary>
	/// Runs after OK or back input, before Close, whatever the reward request returns.
	/// </summary>
	private System.Action _afterAction;

	/// <summary>
	/// References for one week row plus the day buttons created in it.
	/// </summary>
	public class WeekCtn
	{
		public BTButton _btnWeekBg;
		public BTButton _btnWeekBgCover;
		public SpriteText _txtWeek;
		public List<UIBtnDailyLogin> _btnList = new List<UIBtnDailyLogin>();
	}

	public static string GetDefaultName()
	{
		return "UIDailyLogin";
	}

	public static UIDailyLogin Create(System.Action afterAction = null)
	{
		UIDailyLogin uiDailyLogin = UIContainerBase.Create<UIDailyLogin>(GetDefaultName(), 4006);
		uiDailyLogin.Setup(afterAction);

		return uiDailyLogin;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack()
	{
		OnClickOk();
	}

	protected override void _Awake()
	{
		Open();
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	protected override void SetChild()
	{
		base.SetChild();
        
		StringBuilder sb = new StringBuilder();

		_btnDailyLoginBg = UIContainerRoot.FindChildComponent<BTButton>( transform, "_btnDailyLoginBg" );
		_btnOk = UIContainerRoot.AddInputDelegate<UIButton>( _btnDailyLoginBg.transform, "_btnOk", OnClickOk );
		_txtOk = UIContainerRoot.FindChildComponent<SpriteText>( _btnOk.transform, "_txtOk" );
		
		// 0~2까지 있다.
		_WeekCtn = new WeekCtn[_WeekCount];
		for(int weekIndex = 0 ; weekIndex < _WeekCount; weekIndex++)
		{
			_WeekCtn[weekIndex] = new WeekCtn();

			// Builds the names _btnWeekBg1 to _btnWeekBg3 from the zero-based index. The builder
			// is emptied after each lookup so the names do not run together.
			sb.Append("_btnWeekBg");
			sb.Append(weekIndex + 1);
			_WeekCtn[weekIndex]._btnWeekBg = UIContainerRoot.FindChildComponent<BTButton>( _btnDailyLoginBg.transform, sb.ToString() );
			sb.Length = 0;
			_WeekCtn[weekIndex]._btnWeekBgCover = UIContainerRoot.FindChildComponent<BTButton>( _WeekCtn[weekIndex]._btnWeekBg.transform, "_btnWeekBgCover" );
			_WeekCtn[weekIndex]._txtWeek = UIContainerRoot.FindChildComponent<SpriteText>( _WeekCtn[weekIndex]._btnWeekBg.transform, "_txtWeek" );
		}

		_txtDescription = UIContainerRoot.FindChildComponent<SpriteText>( _btnDailyLoginBg.transform, "_txtDescription" );

		_txtTip = UIContainerRoot.FindChildComponent<SpriteText>( _btnDailyLoginBg.transform, "_txtTip" );

		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>( _btnDailyLoginBg.transform, "_txtTitle" );

		_btnCurWeek = UIContainerRoot.FindChildComponent<BTButton>( _btnDailyLoginBg.transform, "_btnCurWeek" );
	}

	public void Setup(System.Action afterAction)
	{
		_afterAction = afterAction;
		_btnCurWeek.gameObject.SetActive(false);
		_txtTitle.Text = LocalizationUtil.GetMent(920224001);
		_txtDescription.Text = LocalizationUtil.GetMent(920224002);

		for(int weekIndex = 0 ; weekIndex < _WeekCount ; weekIndex++)
		{
			_WeekCtn[weekIndex]._txtWeek.Text = LocalizationUtil.GetMent(920224003 + weekIndex);
			// Row w reads the Attendance category codes under 101 + w, and its label uses text
			// code 920224003 + w.
			SetWeekBtnList(weekIndex, SingletonGameObjectBase<DataTable>.Instance.GetCodes(
				GameUtil.GetCategoryCode(Constants.CodeTableCategory.Attendance), 
				101 + weekIndex));
		}
		_txtTip.Text = LocalizationUtil.GetMent(920224006);
		_txtOk.Text = LocalizationUtil.GetMent(920224007);
		
		_dailyLoginEventInfo = SingletonGameObjectBase<EventManager>.Instance.GetUsingEventByEventType(EventInfo.EventType.DailyLogin) as DailyLoginEventInfo;
		// Without a DailyLogin event in use, no day is stamped and the current-week marker stays
		// hidden.
		if(_dailyLoginEventInfo != null)
		{
			SetStamp(GetStampCount());
		}
	}

	public void SetWeekBtnList(int week, List<int> weekCodeList)
	{
		// A null or empty code list leaves the row's button list as it was.
		if(weekCodeList != null && weekCodeList.Count > 0)
		{
			if(_WeekCtn[week]._btnList.Count > 0)
			{
				_WeekCtn[week]._btnList.Clear();
			}
			for(int codeIndex = 0 ; codeIndex < weekCodeList.Count ; codeIndex++)
			{
				_WeekCtn[week]._btnList.Add(UIBtnDailyLogin.Create(_WeekCtn[week]._btnWeekBg.transform, new Vector3(_posStartX + _posDeltaX * codeIndex, 0f, -10f), weekCodeList[codeIndex]));
			}
		}
	}

	public int GetStampCount()
	{
		// Reads _dailyLoginEventInfo without a null check, so callers need one set. From 21 days
		// on, no state is consulted and every day is stamped. For state 2 the count is rounded
		// down to a whole week plus one, e.g. count 9 gives 9 / 7 = 1, then 1 * 7 + 1 = 8.
		if(IsEnableReward(_dailyLoginEventInfo._EventCount))
		{
			switch(_dailyLoginEventInfo._EventState)
			{
			case 0: // 아직 가져가지 않았으면 일수만큼 찍는다.
				return _dailyLoginEventInfo._EventCount;
			case 1:  // 방금 가져갔으면 +1만큼 찍는다.
				return _dailyLoginEventInfo._EventCount + 1;
			case 2: // 24시 지났을 경우에 주 계산을 해서 해당 주수의 첫번째 인덱스를 return해준다.
				int stampCount = _dailyLoginEventInfo._EventCount / 7;
				return stampCount * 7 + 1;
			default:
				return 0;
			}
		}
		return _WeekCount * 7;
	}

	public void SetStamp(int stampCount)
	{
		// Every day before the last gets a static stamp. The last day plays the stamp animation,
		// moves the current-week marker to its row and records its attend info. For example, count
		// 9 fills row 0, stamps row 1 column 0 and animates row 1 column 1. Each row needs a
		// button for every index it reaches, or the list lookup throws; count 0 stamps nothing.
		for(int index = 0 ; index < stampCount ; index++)
		{
			int weekIndex = index / 7;
			int btnIndex = index % 7;
			if(index == stampCount - 1)
			{
				SetSelectWeek(weekIndex);
				_WeekCtn[weekIndex]._btnList[btnIndex].PlayStampAni();
				_attendInfo = _WeekCtn[weekIndex]._btnList[btnIndex]._attendInfo;
			}
			else
			{
				_WeekCtn[weekIndex]._btnList[btnIndex].SetStamp(true);
			}
		}
	}

	public void SetSelectWeek(int week)
	{
		// Reparents the marker into the row, then shows it and hides that row's cover.
		_btnCurWeek.transform.parent = _WeekCtn[week]._btnWeekBg.transform;
		_btnCurWeek.transform.localPosition = new Vector3(0f, 0f, -50f);
		_btnCurWeek.gameObject.SetActive(true);
		_WeekCtn[week]._btnWeekBgCover.gameObject.SetActive(false);
	}

	protected void OnClickOk(ref POINTER_INFO ptr)
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			OnClickOk();
		}
	}
	
	private void OnClickOk()
	{
		UIContainerRoot.PlayClickAction( _btnOk.transform, null );
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		// 보상을 가져갈 수 있을때만 서버에 그날 출석 했다고 전송한다.
		if(_dailyLoginEventInfo != null)
		{
			// Only states 1 and 2 contact the server; state 0 or any other value closes without a
			// request.
			switch(_dailyLoginEventInfo._EventState)
			{
				case 1: // 아직 보지 않고 다른 View를 눌렀을 경우
					if(IsEnableReward(_dailyLoginEventInfo._EventCount))
					{
						// The stamp count itself is used as the day index, so with count 9 it
						// gives row 1, column 2.
						int curBtnIndex = GetStampCount();
						int curWeekIndex = curBtnIndex / 7;
						int curDayIndex = curBtnIndex % 7;
						if(_attendInfo == null)
						{
							_attendInfo = _WeekCtn[curWeekIndex]._btnList[curDayIndex]._attendInfo;
						}

						// GetStampCount is evaluated again for the day number sent. The callback
						// only plays a sound on success, and the popup closes without waiting for
						// it.
						SingletonGameObjectBase<EventManager>.Instance.RequestRewardEventInfo(EventInfo.EventType.DailyLogin, GetStampCount(), (bool isSuccess) => {
							if(isSuccess)
							{
								UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
							}
						});
					}
					break;
				case 2: // 오늘 출석한 상태에서 최종 시간이 24시를 지난 경우 날짜만 갱신해서 보낸다.
				{
					// State 2 sends without the IsEnableReward check, using GetStampCount's
					// week-start value, e.g. count 9 sends 8.
					int curBtnIndex = GetStampCount();
					int curWeekIndex = curBtnIndex / 7;
					int curDayIndex = curBtnIndex % 7;
					if(_attendInfo == null)
					{
						_attendInfo = _WeekCtn[curWeekIndex]._btnList[curDayIndex]._attendInfo;
					}

					SingletonGameObjectBase<EventManager>.Instance.RequestRewardEventInfo(EventInfo.EventType.DailyLogin, GetStampCount(), (bool isSuccess) => {
						if(isSuccess)
						{
							UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
						}
					});
					break;
				}
			}
		}

		if(_afterAction != null)
		{
			_afterAction();
		}

		Close();
	}

	public bool IsEnableReward(int curEventCount)
	{
		// True while fewer than 21 days are counted, e.g. 20 gives true and 21 gives false.
		return curEventCount < _WeekCount * 7;
	}
}
