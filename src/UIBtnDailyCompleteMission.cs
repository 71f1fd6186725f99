/*
 * Builds one daily-mission row from an AchievementInfo: it locks the row when the hero's level is
 * below the table's required level, fills title and description, shows the reward amount with its
 * icon, and styles the progress bar, labels and action button by the achievement state. Awake
 * binds every child widget once, so Setup can be called again on the same row. SetBtnState records
 * the state that OnClickBtn later reads, so only a row set up as Complete sends a reward request
 * when tapped.
 */
using System;
using System.Text;
using UnityEngine;
using OBTARIX;

public class UIBtnDailyCompleteMission : UIContainerRoot
{
	protected UIButton _btnBg;
	protected PackedSprite _imgRewardBg;
	protected SpriteText _txtReward;
	protected SpriteText _txtRewardValue;
	protected PackedSprite _imgReward;
	protected PackedSprite _imgBarBg;
	protected UIProgressBar _bar;
	protected PackedSprite _imgMax;
	protected SpriteText _txtBar;
	
	protected UIButton _btn;
	protected PackedSprite _imgBtn;
	protected SpriteText _txtBtn;
	
	protected SpriteText _txtTitle;
	protected SpriteText _txtDescription;

	/// <summary>
	/// Written only by SetBtnState and read by OnClickBtn to decide whether a tap sends the reward
	/// request.
	/// </summary>
	protected UIDailyMission.DailyMissionState _curState;
	/// <summary>
	/// Created on the first locked Setup and then reused, so repeated Setup calls never stack a
	/// second lock overlay.
	/// </summary>
	protected UIBtnDailyMissionLock _missionLock;
	
	
	public AchievementInfo _curAchieve;
	public int _curTableCode;

	public new static string GetDefaultName()
	{
		string defaultName = "UIBtnDailyCompleteMission";
		return defaultName;
	}

	public static UIBtnDailyCompleteMission Create(Transform parent, Vector3 position)
	{
		UIBtnDailyCompleteMission go = UIContainerRoot.CreateChild<UIBtnDailyCompleteMission>(parent, 567788, GetDefaultName(), position);

		return go;
	}

	protected void Awake()
	{
		SetChild();
	}
	
	/// <summary>
	/// Each lookup searches under a widget found on an earlier line, so this order must hold; _btn
	/// is also registered for input with OnClickBtn.
	/// </summary>
	protected void SetChild()
	{
		_btnBg = FindChildComponent<UIButton>(transform, "_btnBg");
		_imgRewardBg = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgRewardBg");
		_txtReward = FindChildComponent<SpriteText>(_imgRewardBg.transform, "_txtReward");
		_txtRewardValue = FindChildComponent<SpriteText>(_imgRewardBg.transform, "_txtRewardValue");
		_imgReward = FindChildComponent<PackedSprite>(_txtRewardValue.transform, "_imgReward");
		_imgBarBg = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgBarBg");
		_bar = FindChildComponent<UIProgressBar>(_imgBarBg.transform, "_bar");
		_imgMax = FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgMax");
		_txtBar = FindChildComponent<SpriteText>(_imgBarBg.transform, "_txtBar");

		_btn = AddInputDelegate<UIButton>(_btnBg.transform, "_btn", OnClickBtn);
		_imgBtn = FindChildComponent<PackedSprite>(_btn.transform, "_imgBtn");
		_txtBtn = FindChildComponent<SpriteText>(_btn.transform, "_txtBtn");
		
		_txtTitle = FindChildComponent<SpriteText>(_btnBg.transform, "_txtTitle");
		_txtDescription = FindChildComponent<SpriteText>(_btnBg.transform, "_txtDescription");
	}
	public void Setup(AchievementInfo achieveInfo)
	{
		_btnBg.gameObject.SetActive(true);
		
		_curAchieve = achieveInfo;
		_curTableCode = _curAchieve._tableCode;
		StringBuilder strBuilder = new StringBuilder();
		
		#region 0. 레벨 잠금
		int needLevel = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_curTableCode, "need_level");
		// The hero's level is taken from the first entry of _Levels and compared with the table's
		// need_level.
		int heroLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
		if (heroLevel < needLevel)
		{
			if(_missionLock == null)
			{
				_missionLock = UIBtnDailyMissionLock.Create(transform, needLevel, true);
			}
			else
			{
				_missionLock.gameObject.SetActive(true);
				_missionLock.Setup(needLevel, true);
			}
		}
		else
		{
			if(_missionLock != null)
			{
				_missionLock.gameObject.SetActive(false);
			}
		}
		#endregion
		#region 1. 데일리 미션 정보
		int txtCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_curTableCode, "text_code");
		_txtTitle.Text = LocalizationUtil.GetName(txtCode);
		_txtDescription.Text = LocalizationUtil.GetMent(txtCode);
		#endregion
		
		#region 2. 데일리 미션 보상 정보
		StringBuilder strbuilderReward = new StringBuilder();

		_txtReward.Text = LocalizationUtil.GetMent(920227203);
		
		int rewardType;
		int rewardAmount;
		string iconAni;
		// When no reward is found, the amount and the icon name are left out, so the value text
		// holds only the localized suffix and the icon animation name is just the state suffix
		// added below.
		if(SingletonGameObjectBase<AchievementManager>.Instance.GetDailyAchieveReward(_curTableCode, 
			out rewardType, out rewardAmount, out iconAni))
		{
			strBuilder.Append(rewardAmount);
			strbuilderReward.Append(iconAni);
		}
		strBuilder.Append(LocalizationUtil.GetMent(920227204));
		
		_txtRewardValue.Text = strBuilder.ToString();
		// Cleared so the same builder can build the progress percentage text below.
		strBuilder.Length = 0;
		#endregion
		
		#region 3. 데일리 미션 달성 - 완료 상태 정보
		switch (achieveInfo._state)
		{
			case AchieveState.Progress:
				_btnBg.controlIsEnabled = true;
				SetBtnState(UIDailyMission.DailyMissionState.Progress);
				_bar.gameObject.SetActive(true);
				int completeValue = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_curTableCode, "complete_value");
				// The fill fraction is progress over the table's complete_value, e.g. progress 3
				// of 10 gives 0.3, and the text below reads back 0.3 * 100 as "30%".
				_bar.Value = Convert.ToSingle(_curAchieve._progressValue) / Convert.ToSingle(completeValue);
				_imgMax.gameObject.SetActive(false);
				_imgBarBg.PlayAnim("0");
				_imgRewardBg.PlayAnim("0");
				
				strbuilderReward.Append("_normal");
				strBuilder.Append((_bar.Value * 100f).ToString("0.#"));
				strBuilder.Append("%");
				_txtBar.Text = strBuilder.ToString();
				strBuilder.Length = 0;
				
				_txtTitle.SetColor(new Color(153f / 255f, 50f / 255f, 22f / 255f));
				_txtDescription.SetColor(new Color(72f / 255f, 23f / 255f, 12f / 255f));
				_txtBar.SetColor(Color.white);
				break;
			// Goal reached but not yet claimed: the bar is swapped for the max image and the
			// button becomes the claim button.
			case AchieveState.Complete:
				_btnBg.controlIsEnabled = true;
				SetBtnState(UIDailyMission.DailyMissionState.Reward);
				_bar.gameObject.SetActive(false);
				_imgMax.gameObject.SetActive(true);
				_imgBarBg.PlayAnim("0");
				_imgRewardBg.PlayAnim("0");
				
				strbuilderReward.Append("_normal");
				_txtBar.Text = LocalizationUtil.GetMent(920227202);
				_txtTitle.SetColor(new Color(153f / 255f, 50f / 255f, 22f / 255f));
				_txtDescription.SetColor(new Color(72f / 255f, 23f / 255f, 12f / 255f));
				_txtBar.SetColor(Color.white);
				break;
			// Already claimed: the row stops taking input and the texts are greyed out.
			case AchieveState.GotReward:
				_btnBg.controlIsEnabled = false;
				SetBtnState(UIDailyMission.DailyMissionState.Got);
				_bar.gameObject.SetActive(false);
				_imgMax.gameObject.SetActive(false);
				_imgBarBg.PlayAnim("1");
				_imgRewardBg.PlayAnim("1");
				
				strbuilderReward.Append("_disable");
				_txtBar.Text = LocalizationUtil.GetMent(920227202);
				_txtTitle.SetColor(new Color(81f/255f, 80f/255f, 79f/255f));
				_txtDescription.SetColor(new Color(76f/255f, 75f/255f, 75f/255f));
				_txtBar.SetColor(new Color(200f/255f, 200f/255f, 200f/255f));
				break;
		}
		#endregion
		
		#region 4. 데일리 미션 보상 아이콘 에니
		// The animation name is the icon name from the reward lookup plus the state suffix
		// "_normal" or "_disable".
		_imgReward.PlayAnim(strbuilderReward.ToString());
		strbuilderReward.Length = 0;
		// The icon is a child of the value text and is placed to its left by the text's full width
		// plus 5 units, so it follows the amount's length.
		_imgReward.transform.localPosition = new Vector3(-(_txtRewardValue.TotalWidth + 5f), 0, -10);
		#endregion
	}
	
	/// <summary>
	/// Sets the label, the image offset and the button animation; the animation name is the enum's
	/// integer value as text.
	/// </summary>
	public void SetBtnState(UIDailyMission.DailyMissionState missionState)
	{
		_curState = missionState;
		
		switch (_curState)
		{
		case UIDailyMission.DailyMissionState.Progress:
			_imgBtn.transform.localPosition = new Vector3(0, 0, -10);
			_txtBtn.Text = LocalizationUtil.GetMent(920227207);
			break;
		case UIDailyMission.DailyMissionState.Reward:
			_imgBtn.transform.localPosition = new Vector3(0, 0, -10);
			_txtBtn.Text = LocalizationUtil.GetMent(920227205);
			break;
		case UIDailyMission.DailyMissionState.Got:
			// The claimed state has no label, so the image is raised by 15 units.
			_imgBtn.transform.localPosition = new Vector3(0, 15, -10);
			_txtBtn.Text = string.Empty;
			break;
		}
		_imgBtn.PlayAnim(((int)_curState).ToString());
	}
	
	protected void OnClickBtn(ref POINTER_INFO ptr)
	{
		// Only taps count, and only the Reward state acts; the completion sound plays only when
		// the callback reports success.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			switch (_curState)
			{
			case UIDailyMission.DailyMissionState.Progress:
				break;
			case UIDailyMission.DailyMissionState.Reward:
				UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
				PlayUISound(UIConstants.UISound.button_basic);
				ProtocolManager.Instance.achievementProtocol.RequestRewardDaily(_curAchieve, (bool obj) =>
				{
					if(obj)
					{
						PlayUISound(UIConstants.UISound.effect_questcomplete);
					}
				});
				break;
			case UIDailyMission.DailyMissionState.Got:
				break;
			}
		}
	}
}
