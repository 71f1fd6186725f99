/*
 * Shows one day of the attendance reward calendar: the day number, the reward amount and its icon,
 * and a stamp that can be shown directly or brought in with a scale animation. Setup hides the
 * stamp, builds AttendInfo from the attendance code and then fills the reward, so SetStamp or
 * PlayStampAni is meant to run afterwards.
 */
using System.Text;
using FlatBuffer;
using OBTARIX;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class UIBtnDailyLogin : UIContainerRoot
{
	protected BTButton _btnBg;
	
	protected SpriteText _txtReward;
	protected SimpleSprite _imgItem;
	protected PackedSprite _imgStamp;
	protected PackedSprite _imgDayBg;
	protected SpriteText _txtDay;

	public AttendInfo _attendInfo;

	public new static string GetDefaultName()
	{
		string defaultName = "UIBtnDailyLogin";
		return defaultName;
	}

	public static UIBtnDailyLogin Create(Transform parent, Vector3 pos, int attendCode)
	{
		UIBtnDailyLogin go = UIContainerRoot.CreateChild<UIBtnDailyLogin>(parent, 4007, GetDefaultName(), pos);
		go.Setup(attendCode);
		
		return go;
	}

	protected void Awake()
	{
		SetChild();
	}
	
	protected void SetChild()
	{
		_btnBg = FindChildComponent<BTButton>(transform, "_btnBg");
		_txtReward = FindChildComponent<SpriteText>(_btnBg.transform, "_txtReward");
		_imgItem = FindChildComponent<SimpleSprite>(_btnBg.transform, "_imgItem");
		_imgStamp = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgStamp");
		_imgDayBg = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgDayBg");
		_txtDay = FindChildComponent<SpriteText>(_imgDayBg.transform, "_txtDay");
	}
	public void Setup(int attendCode)
	{
		SetStamp(false);
		_attendInfo = AttendInfo.Create(attendCode);
		
		// The day label is the last decimal digit of the code, e.g. 1007 gives "7".
		_txtDay.Text = (attendCode % 10).ToString();
		
		SetReward();
	}

	public void SetReward()
	{
		// Currencies use fixed sprite keys and show a plain amount; items show the amount after an
		// "X", e.g. 5 gives "X5". Reward types not listed leave the text and icon unchanged.
		switch(_attendInfo._RewardType)
		{
		case AttendInfo.RewardType.Gold:
			ChangeSimpleSprite(_imgItem, 160000, -1, 60);
			_txtReward.Text = _attendInfo._RewardAmount.ToString();
			break;
		case AttendInfo.RewardType.Gem:
			_txtReward.Text = _attendInfo._RewardAmount.ToString();
			ChangeSimpleSprite(_imgItem, 160001, -1, 60);
			break;
		case AttendInfo.RewardType.HeroCoin:
			ChangeSimpleSprite(_imgItem, 150026, -1, 60);
			_txtReward.Text = _attendInfo._RewardAmount.ToString();
			break;
		case AttendInfo.RewardType.BattleTicket:
			ChangeSimpleSprite(_imgItem, 150025, -1, 60);
			_txtReward.Text = _attendInfo._RewardAmount.ToString();
			break;
		case AttendInfo.RewardType.Cash_Item:
		case AttendInfo.RewardType.Item:
			StringBuilder strBuilder = new StringBuilder();
			strBuilder.Append("X");
			strBuilder.Append(_attendInfo._RewardAmount);

			_txtReward.Text = strBuilder.ToString();
			strBuilder.Length = 0;

			int img = 0;
			if(_attendInfo._RewardType == AttendInfo.RewardType.Cash_Item)
			{
				// Cash items take their image key from the table's attendance_img column, while
				// other items use the shared item-image lookup.
				img = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_attendInfo._RewardCode, "attendance_img");
			}
			else
			{
				img = UIConstants.UIConst.GetItemImagePathKey(_attendInfo._RewardCode);
			}
			
			if (img > 0)
			{
				ChangeSimpleSprite(_imgItem, img, -1, 60);
			}
			break;
		}	
	}
	
	public void SetStamp(bool isActive)
	{
		_imgStamp.gameObject.SetActive(isActive);
	}
	
	public void PlayStampAni()
	{
		// Stops any running tween on the stamp and resets its scale, because a From tween ends at
		// the current scale and a cut-off run would leave a partial size.
		HOTween.Kill(_imgStamp.transform);
		
		_imgStamp.transform.localScale = new Vector3(1f, 1f, 1f);
		
		// The stamp scales from twice its size down to normal over 0.2 s after a 0.3 s delay, and
		// OnStart shows it and plays the sound only when the delay is over.
		Tweener t = HOTween.From(_imgStamp.transform, 0.2f, new TweenParms()
		                 .Prop("localScale", new PlugVector3( _imgStamp.transform.localScale * 2f, false))
		                 .Ease(EaseType.EaseOutBack)
		                 .Delay(0.3f)
		                 .OnStart(() =>
		                          {
			_imgStamp.gameObject.SetActive(true);
			PlayUISound(UIConstants.UISound.effect_grade);
		})
		         );
		_hotweenList.Add(t);
	}
}
