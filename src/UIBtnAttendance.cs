/*
 * Displays one attendance reward entry and animates it being claimed. Create loads the prefab,
 * parents it at the given offset and calls Setup. Setup builds an AttendInfo from the code and
 * lays out the reward icon, amount, day number and stamp. SetSelect then plays a pop-in on the
 * selection marker and, when that completes, chains into SetStamp, whose animation finally invokes
 * the caller's callback. Every tween is added to _hotweenList.
 */
using UnityEngine;
using System.Text;
using Holoville.HOTween;
using System;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

public class UIBtnAttendance : UIContainerRoot
{
	protected BTButton _btnBg;
	protected SpriteText _txtDay;
    protected PackedSprite _imgDayBg;
	protected SpriteText _txtReward;
	protected SimpleSprite _imgItem;
	protected PackedSprite _imgReward;
	protected PackedSprite _imgStamp;
	protected BTButton _btnSelect;

    public AttendInfo _Attend;
    bool _isStamp = false;

    static TweenDelegate.TweenCallback bds;

    public static string GetDefaultName()
    {
        return "UIBtnAttendance";
    }

    public static UIBtnAttendance Create(Transform target, Vector3 offset, int attendCode, bool isStamp)
    {
        GameObject go = ResourceManager.Instance.LoadResource(351002, null, true) as GameObject;
        go.transform.parent = target;
        go.transform.localPosition = offset;
        go.transform.localScale = new Vector3(1, 1, 1);
        // Setup relies on the child widgets that Awake caches, so the prefab must carry this
        // component.
        UIBtnAttendance attendance = go.GetComponent<UIBtnAttendance>();
        attendance.Setup(attendCode, isStamp);
        return attendance;
    }

    void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_btnBg = FindChildComponent<BTButton>(transform, "_btnBg");
		// SetReward later uses every one of these widgets without checking, so Setup needs them
		// all present in the prefab.
		if(_btnBg != null) 
		{
			_txtDay = FindChildComponent<SpriteText>(_btnBg.transform, "_txtDay");
			if(_txtDay != null)
			{
				_imgDayBg = FindChildComponent<PackedSprite>(_txtDay.transform, "_imgDayBg");
			}

			_txtReward = FindChildComponent<SpriteText>(_btnBg.transform, "_txtReward");
			_imgItem = FindChildComponent<SimpleSprite>(_btnBg.transform, "_imgItem");
			_imgReward = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgReward");
			_imgStamp = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgStamp");
			_btnSelect = FindChildComponent<BTButton>(_btnBg.transform, "_btnSelect");
		}
	}

    public void Setup(int attendCode, bool isStamp)
    {
        _Attend = AttendInfo.Create(attendCode);
        _isStamp = isStamp;
        SetReward();
    }

    private void SetReward()
    {
        // Currency-like rewards show an animated icon whose animation name is the enum name in
        // lower case, so Gold plays "gold". Item rewards show a static sprite with an X-prefixed
        // count. Any other reward type leaves both icons and the amount text as they were.
        switch (_Attend._RewardType)
        {
            case AttendInfo.RewardType.Gold:
            case AttendInfo.RewardType.Gem:
            case AttendInfo.RewardType.HeroCoin:
            case AttendInfo.RewardType.BattleTicket:
                {
                    _imgItem.gameObject.SetActive(false);
                    _imgReward.gameObject.SetActive(true);
                    _txtReward.Text = _Attend._RewardAmount.ToString();
                    _imgReward.PlayAnim(_Attend._RewardType.ToString().ToLower());
                    break;
                }
            case AttendInfo.RewardType.Cash_Item:
            case AttendInfo.RewardType.Item:
                {
                    _imgItem.gameObject.SetActive(true);
                    _imgReward.gameObject.SetActive(false);

                    StringBuilder sb = new StringBuilder();
                    sb.Append("X");
                    sb.Append(_Attend._RewardAmount);
                    _txtReward.Text = sb.ToString();
                    sb.Length = 0;

                    int imgKey = 0;
                    // Cash items take their image from the attendance_img column of the reward's
                    // data row, while plain items use the general item image key. A key of 0 or
                    // less leaves the sprite unchanged.
                    if (_Attend._RewardType == AttendInfo.RewardType.Cash_Item)
                        imgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Attend._RewardCode, "attendance_img");
                    else
                        imgKey = UIConstants.UIConst.GetItemImagePathKey(_Attend._RewardCode);

                    if (imgKey > 0)
                    {
                        int width = -1;
                        int height = 60;
                        ChangeSimpleSprite(_imgItem, imgKey, width, height);
                    }
                    break;
                }
        }
        // The selection marker starts hidden and is shown again only when SetStamp's tween starts.
        _btnSelect.gameObject.SetActive(false);
        _imgStamp.gameObject.SetActive(_isStamp);
        // Only the last two decimal digits of the code are shown as the day: code 1207 shows 7,
        // and 1215 shows 15.
        _txtDay.Text = (_Attend._Code % 100).ToString();
    }

    public void SetSelect(Action afterEvent = null)
    {
        // Killing earlier tweens on the marker and resetting its scale to 1 lets a repeated call
        // restart from full size, not from a half-scaled value.
        HOTween.Kill(_btnSelect.transform);
        _btnSelect.transform.localScale = new Vector3(1, 1, 1);

        Tweener tween;
        // A From tween animates from 0.3 times the scale back to the current scale of 1 over 0.2
        // seconds, after a 0.5 second delay, with a slight overshoot from EaseOutBack.
        tween = HOTween.From(_btnSelect.transform, 0.2f,
            new TweenParms()
                .Prop("localScale", _btnSelect.transform.localScale * 0.3f)
                .Ease(EaseType.EaseOutBack)
                .Delay(0.5f)
                .OnStart(() => {
                    PlayUISound(UIConstants.UISound.effect_grade);
                })
                .OnComplete(() =>
                {
                    SetStamp(afterEvent);
                }));
        _hotweenList.Add(tween);

    }

    public void SetStamp(Action afterEvent = null)
    {
        HOTween.Kill(_imgStamp.transform);
        _imgStamp.transform.localScale = new Vector3(1, 1, 1);

        Tweener tween;
        // The stamp shrinks from twice its size to 1 after a 0.3 second delay. The stamp and the
        // marker are activated only when this tween starts, so they stay hidden during the delay.
        tween = HOTween.From(_imgStamp.transform, 0.2f,
        new TweenParms()
            .Prop("localScale", _imgStamp.transform.localScale * 2)
            .Ease(EaseType.EaseOutBack)
            .Delay(0.3f)
            .OnStart(() =>
            {
                _imgStamp.gameObject.SetActive(true);
                _btnSelect.gameObject.SetActive(true);
            })
            .OnComplete(() =>
            {
                if (afterEvent != null)
                {
                    afterEvent();
                }
            }));
        _hotweenList.Add(tween);
    }
}
