using UnityEngine;

/// <summary>
/// 타이머 UI
/// </summary>
public class UITimer : UIContainerBase
{
	// 자릿수 이름
	private enum eNUMBER_POS
	{
		/// <summary>
		/// Digit slots run from the lowest to the highest, and slot i uses the child named
		/// "_imgNum" plus i.
		/// </summary>
		SEC_1 = 0,		// 초 - 1 ★
		SEC_10,			// 초 - 10
		MIN_1,			// 분 - 1
		MIN_10,			// 분 - 10

		MAX,
	}

	// ====================================================================================
	#region < Member_Var >

	private const float	_fSecPerOneMinute = 60;		// 1분 = 60 초

	private Transform		_Container;				// 내 컨테이너
	private PackedSprite[]	_imgNumber;				// 숫자 보여주기용

	private CommandPattern	_cmdAction;				// 타이머 끝나고 실행 되는 액션
	private float			_fTime;					// 실제 타이머 시간
	private bool			_IsCounting;			// 시간을 갱신 해주고 있는지 확인

	#endregion
	// ====================================================================================
	#region < Property >

	public bool _IsPlaying { get; private set; }	// 타이머가 동작 중인지 확인

	#endregion
	// ====================================================================================
	#region < static >

	public static string GetDefaultName()
	{
		return "UITimer";
	}

	/// <summary>
	/// 생성함수
	/// </summary>
	/// <param name="fTimeSec">초(Sec)</param>
	/// <param name="Cmd">타이머 끝난 때 실행될 액션</param>
	public static UITimer Create(float fTimeSec, CommandPattern Cmd = null)
	{
		UITimer ui = Create<UITimer>(GetDefaultName(), 351255);
		ui.SetUp(fTimeSec, Cmd);

		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_Container = transform.FindChild("_upperRightContainer");

		// 숫자 세팅
		if (_Container != null && _imgNumber == null)
		{
			int iCount = (int)eNUMBER_POS.MAX;
			_imgNumber = new PackedSprite[iCount];
			for (int i = 0; i < iCount; ++i)
			{
				_imgNumber[i] = UIContainerRoot.FindChildComponent<PackedSprite>(_Container, "_imgNum" + i);
			}
		}
	}

	// 내부 설정에 들어가는 부분
	private void SetUp(float fTime, CommandPattern cmd = null)
	{
		SetAnchorPosition(_Container, UIConstants.Anchor.Upper_Right);
		_cmdAction = cmd;

		_fTime = fTime;
	}

	/// <summary>
	/// 타이머 시작
	/// </summary>
	public void TimerStart()
	{
		// The timer stays still after Create until TimerStart is called.
		_IsPlaying = true;
		_IsCounting = true;
	}

	/// <summary>
	/// 타이머 종료
	/// </summary>
	/// <param name="bUseEndAction">타이머 종료에 따른 엑션을 실행 시키는가</param>
	public void CloseUI(bool bUseEndAction = false)
	{
		if (_cmdAction != null && bUseEndAction)
		{
			_cmdAction.execute();
		}

		DestroyContainer();
	}

	#endregion
	// ====================================================================================
	#region < Timer >

	// 시간 체크
	private void CalcTimer()
	{
		// Time does not count down while the field manager says time is paused.
		if (SingletonGameObjectBase<FieldPlayManager>.Instance.IsUpdateTime() == false)
			return;

		_fTime -= Time.deltaTime;

		// 0초 이하일 경우 카운팅을 멈추어 준다.
		if (_fTime <= 0f)
		{
			_fTime = 0;
			_IsCounting = false;
		}

		// 위치에 맞는 숫자 바꾸어 주기
		for (int i = 0; i < (int)eNUMBER_POS.MAX; ++i)
		{
			CalcNumber((eNUMBER_POS)i, _fTime);
		}
	}

	// 각 숫자의 의치에 맞는 계산
	private void CalcNumber(eNUMBER_POS eNumPos, float time)
	{
		float fResult = 0;
		switch (eNumPos)
		{
			case eNUMBER_POS.SEC_1:
				// Worked example for 754.3 seconds: the seconds ones digit is 4, the seconds tens
				// digit is 5, the minutes ones digit is 2, and the minutes tens digit is 1, shown
				// as 12:34.
				fResult = time % 10;
				break;

			case eNUMBER_POS.SEC_10:
				fResult = (time % _fSecPerOneMinute) / 10;
				break;

			case eNUMBER_POS.MIN_1:
				fResult = time / _fSecPerOneMinute % 10;
				break;

			case eNUMBER_POS.MIN_10:
				fResult =  time / (_fSecPerOneMinute * 10);
				break;

			default:
				return;
		}
		
		SetNumber(eNumPos, (int)fResult);
	}

	// 숫자 설정
	private void SetNumber(eNUMBER_POS eNumPos, int time)
	{
		if (_imgNumber[(int)eNumPos] != null)
		{
			// Digits are clamped to 0 through 9, so 600 seconds or more shows 9 in the minutes
			// tens slot.
			if (time > 9)
				time = 9;
			else if (time < 0)
				time = 0;

			_imgNumber[(int)eNumPos].PlayAnim(time.ToString());
		}
	}

	private void EndAction()
	{
		if (_cmdAction != null)
		{
			_cmdAction.execute();
		}

		// The end action runs once, because the timer stops playing right after it.
		_IsPlaying = false;
	}

	/// <summary>
	/// ★ 업데이트
	/// </summary>
	private void LateUpdate()
	{
		if (_IsPlaying)
		{
			if (_IsCounting)
			{
				// 시간 갱신 중
				CalcTimer();
			}
			else
			{
				// 시간 갱신 종료
				EndAction();
			}
		}
	}

	#endregion
}
