/*
 * Shows one mode's row in a lobby status panel, in one of two layouts: a ticket count with entry
 * and recharge countdowns, or a settlement time window. Create loads a resource and hands its
 * component to Setup. Setup parents the row, stacks it by index and calls SetupFromInfo, which can
 * be called again later to replace what is shown. Update counts both timers down by frame time.
 * The entry countdown shows MM:SS and hides its texts at zero. The recharge countdown shows a
 * colored (HH:MM:SS) and stops rewriting at zero.
 */
using UnityEngine;
using System.Text;

public class UIBtnModeCount : UIContainerRoot
{
	protected PackedSprite _imgBg;
	protected SpriteText _txtRechargeTime;		// 	[#FECF3E]회복     (2:32:11)

	protected SpriteText _txtCount;				//	[#FECF3E]10 / 12회

	protected SpriteText _txtMode;				// 	실시간 매칭 대전

	protected SpriteText _txtRemainTime;		//	입장 가능 까지 남은 시간
	protected SpriteText _txtRemainTimeValue;	//	14:32 (초단위 표시까지, 1시간 컷)

	protected SpriteText _txtSettlementDesc;	//	정산시간

	private float _remainTime;					// 입장 가능까지의 남은시간
	private float _remainChargeTime;			// 충전까지 남은 시간

	public UIBtnModeState.ModeState_Info _CurModeStateInfo;

	public UIBtnModeCount()
	{

	}

	protected void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");

		_txtRechargeTime = FindChildComponent<SpriteText>(_imgBg.transform, "_txtRechargeTime");

		_txtCount = FindChildComponent<SpriteText>(_imgBg.transform, "_txtCount");

		_txtMode = FindChildComponent<SpriteText>(transform, "_txtMode");

		_txtRemainTime = FindChildComponent<SpriteText>(_imgBg.transform, "_txtRemainTime");

		_txtRemainTimeValue = FindChildComponent<SpriteText>(_imgBg.transform, "_txtRemainTimeValue");

		_txtSettlementDesc = FindChildComponent<SpriteText>(transform, "_txtSettlementDesc");
	}

	/// <summary>
	/// Each timer ticks only while it is positive, so setting it to 0 stops it; the two timers run
	/// independently.
	/// </summary>
	void Update()
	{
		if (_remainTime > 0.0f)
		{
			RemainTimeCounting();
		}

		if (_remainChargeTime > 0.0f)
		{
			RemainChargeTimeCounting();
		}
	}

	private void RemainTimeCounting()
	{
		// Time.deltaTime is scaled frame time, so this countdown follows Time.timeScale.
		_remainTime -= Time.deltaTime;

		if (_remainTime <= 0.0f)
		{
			_remainTime = 0.0f;

			InactiveRemainTimeObj();
		}
		else
		{
			// Values are truncated to whole seconds: 125.7 shows 02:05. Minutes are not capped at
			// 59, so 3725 shows 62:05.
			int minuts = ((int)_remainTime) / 60;
			int seconds = ((int)_remainTime) % 60;

			StringBuilder sb = new StringBuilder();

			sb.Append(minuts.ToString("00"));
			sb.Append(":");
			sb.Append(seconds.ToString("00"));
			_txtRemainTimeValue.Text = sb.ToString();

			sb.Length = 0;
		}
	}

	private void RemainChargeTimeCounting()
	{
		_remainChargeTime -= Time.deltaTime;

		if (_remainChargeTime <= 0.0f)
		{
			// Once the timer reaches zero, the last text written stays, typically (00:00:00),
			// because nothing clears it.
			_remainChargeTime = 0.0f;
		}
		else
		{
			// For 9131 s: 9131/3600 = 2 hours, 1931/60 = 32 minutes, and 9131%60 = 11 seconds,
			// giving (02:32:11).
			int hour = ((int)_remainChargeTime) / 3600;
			int minuts = (((int)_remainChargeTime) % 3600) / 60;
			int seconds = ((int)_remainChargeTime) % 60;

			StringBuilder sb = new StringBuilder();
			sb.Append("[#FECF3E](");
			sb.Append(hour.ToString("00"));
			sb.Append(":");
			sb.Append(minuts.ToString("00"));
			sb.Append(":");
			sb.Append(seconds.ToString("00"));
			sb.Append(")");
			_txtRechargeTime.Text = sb.ToString();

			sb.Length = 0;

			GameUtil.AutoChangeSpriteText(_txtRechargeTime, 100.0f, 26.0f);
		}
	}

	public void InactiveRemainTimeObj()
	{
		_txtRemainTime.gameObject.SetActive(false);
		_txtRemainTimeValue.gameObject.SetActive(false);
	}

	public static UIBtnModeCount Create(UIBtnModeState.ModeState_Info modeStateInfo, int index, Transform parent)
	{
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(349999, null, true) as GameObject;
		UIBtnModeCount modeCount = prefab.GetComponent<UIBtnModeCount>();

		modeCount.Setup(modeStateInfo, index, parent);

		return modeCount;
	}

	public void Setup(UIBtnModeState.ModeState_Info modeStateInfo, int index, Transform parent)
	{
		transform.parent = parent;
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		// Rows stack downward 80 units apart from y=30: index 0 sits at 30, index 1 at -50, index
		// 2 at -130.
		transform.localPosition = new Vector3(0.0f, (30.0f - (80.0f * index)), -10.0f);

		SetupFromInfo(modeStateInfo);
	}

	public void SetupFromInfo(UIBtnModeState.ModeState_Info modeStateInfo)
	{
		// Stored so UIBtnModeState.Refresh can read each row's mode type.
		_CurModeStateInfo = modeStateInfo;

		if (modeStateInfo is UIBtnModeState.Ticket_Info)
		{
			UIBtnModeState.Ticket_Info countInfo = modeStateInfo as UIBtnModeState.Ticket_Info;

			StringBuilder sb = new StringBuilder();

			sb.Append("[#FFFB92]");
			sb.Append(LocalizationUtil.GetMent(countInfo.ModeMentCode));
			_txtMode.Text = sb.ToString();
			sb.Length = 0;

			int remainTicket = countInfo.RemainTicketCount;
			int maxTicket = countInfo.MaxTicketCount;

			// A count of zero or less is shown as a red 0, then the color switches back for the
			// rest, so -2 of 5 reads "0 / 5".
			if (remainTicket > 0)
			{
				sb.Append("[#FECF3E]");
				sb.Append(remainTicket);
			}
			else
			{// 수치를 0으로 조정해준다
				sb.Append("[#ED1C24]");
				sb.Append(0);
				sb.Append("[#FECF3E]");
			}
			sb.Append(" / ");
			sb.Append(maxTicket);
			sb.Append(" ");
			sb.Append(LocalizationUtil.GetMent(920233001));
			_txtCount.Text = sb.ToString();
			sb.Length = 0;

			_txtRemainTime.Text = LocalizationUtil.GetMent(920233509);
			// Zero or less hides the entry countdown texts at once instead of waiting for Update;
			// nothing here shows them again for a later positive value.
			_remainTime = countInfo.RemainEnteringSecond;
			if (_remainTime <= 0.0f)
			{
				InactiveRemainTimeObj();
			}

			// With a recharge timer, the count moves left to x=-50 and the timer sits at x=85.
			// Without one, the count is centered and the timer text is emptied.
			_remainChargeTime = countInfo.RemainTicketRechargeSecond;

			if (_remainChargeTime > 0.0f)
			{// 충전 남은시간 정보가 있으면 텍스트를 조정해주자
				_txtCount.transform.localPosition = new Vector3(-50.0f, 0.0f, -10.0f);
				GameUtil.AutoChangeSpriteText(_txtCount, 160.0f, 36.0f);

				_txtRechargeTime.transform.localPosition = new Vector3(85.0f, -10.0f, -10.0f);
				GameUtil.AutoChangeSpriteText(_txtRechargeTime, 100.0f, 26.0f);
			}
			else
			{
				_txtCount.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
				_txtRechargeTime.Text = string.Empty;
			}
		}
		else if (modeStateInfo is UIBtnModeState.Settlement_Info)
		{ 
			// The mode name is shown in red, and the count line shows the start and end strings
			// exactly as given, joined by "~".
			UIBtnModeState.Settlement_Info settlementInfo = modeStateInfo as UIBtnModeState.Settlement_Info;

			StringBuilder sb = new StringBuilder();

			sb.Append("[#FF0000]");
			sb.Append(LocalizationUtil.GetMent(settlementInfo.ModeMentCode));
			_txtMode.Text = sb.ToString();
			sb.Length = 0;

			sb.Append("[#FECF3E]");
			sb.Append(settlementInfo.StartTime);
			sb.Append("~");
			sb.Append(settlementInfo.EndTime);
			_txtCount.Text = sb.ToString();
			sb.Length = 0;

			// This branch leaves _remainTime and _remainChargeTime unchanged, so countdowns from
			// an earlier ticket info keep running in Update.
			_txtSettlementDesc.Text = LocalizationUtil.GetMent(settlementInfo.SettlementMentCode);
		}

		// This runs after both branches, so it also runs for an info that matches neither.
		GameUtil.AutoChangeSpriteText(_txtMode, 280.0f, 33.0f);
	}
}
