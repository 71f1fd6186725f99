/*
 * Shows one reward slot of a level-up event: the required level, an optional caption, the reward
 * icon with a grade frame, and a completion stamp. Create builds the slot at the parent's origin
 * and calls Setup. Setup fills it and records completion in _prevCompleteState. UpdateState
 * compares against that value, so only a change from incomplete to complete plays the stamp's
 * scale-in tween; other updates just toggle the stamp. The grade sprite is created lazily the
 * first time SetEquip or SetCash needs it.
 */
using UnityEngine;
using Holoville.HOTween;
using Constants;
using OBTARIX;

public class UIBtnLevelUpEvent : UIContainerRoot
{
	protected UIButton _btnBg;

	protected PackedSprite _imgSlotBg;
	protected SimpleSprite _imgItem;
	protected PackedSprite _imgStamp;

	protected SpriteText _txtRewardText;
	protected SpriteText _txtLevel;

	protected PackedSprite _imgGrade;

	/// <summary>
	/// Completion state as last shown; Setup sets it and UpdateState overwrites it at the end of
	/// each call.
	/// </summary>
	private bool _prevCompleteState;

	public static string GetDefaultName()
	{
		return "UIBtnLevelUpEvent";
	}

	public static UIBtnLevelUpEvent Create(Transform parent, LevelUpEventInfo.LevelUpRewardInfo info)
	{
		UIBtnLevelUpEvent eventButton = CreateChild<UIBtnLevelUpEvent>(parent,
			4009,
			GetDefaultName(),
			new Vector3(0.0f, 0.0f, 0.0f));

		eventButton.Setup(info);

		return eventButton;
	}

	protected void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_btnBg = AddInputDelegate<UIButton>(transform, "_btnBg", OnClickBg);
		_imgSlotBg = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgSlotBg");
		_imgItem = FindChildComponent<SimpleSprite>(_imgSlotBg.transform, "_imgItem");

		_txtRewardText = FindChildComponent<SpriteText>(_imgSlotBg.transform, "_txtRewardText");

		_imgStamp = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgStamp");

		_txtLevel = FindChildComponent<SpriteText>(_btnBg.transform, "_txtLevel");
	}

	public void Setup(LevelUpEventInfo.LevelUpRewardInfo info)
	{
		string lvTxt = LocalizationUtil.GetMent(920223004);
		_txtLevel.Text = lvTxt + info._checkLevel.ToString();

		// The caption is replaced only when the text child exists, the code is positive and a name
		// is found; otherwise the prefab's text stays.
		if (_txtRewardText != null &&
			info._rewardTextCode > 0)
		{
			string rewardText = LocalizationUtil.GetName(info._rewardTextCode);
			if (rewardText != null)
			{
				_txtRewardText.Text = rewardText;
			}
		}

		// A completed reward leaves the stamp as the prefab has it; an incomplete one hides it.
		_prevCompleteState = true;
		if (false == info._isComplete)
		{
			_imgStamp.gameObject.SetActive(false);
			_prevCompleteState = false;
		}

		// Codes in the ShopItem category take the cash path; every other category is treated as
		// equipment.
		CodeTableCategory itemCategory = Constants.Constans.GetCategory(info._rewardCode);

		if (itemCategory == CodeTableCategory.ShopItem)
		{
			SetCash(info._rewardCode);
		}
		else
		{
			SetEquip(info._rewardCode);
		}
	}

	public void SetEquip(int itemCode)
	{
		ItemTableInfo itemInfo = new ItemTableInfo(itemCode);

		if (_imgGrade == null)
		{
			CreateImgGrade();
		}

		_imgGrade.gameObject.SetActive(true);
		// The frame animation is named by the item's grade number.
		_imgGrade.PlayAnim(itemInfo.GradeInt.ToString());

		// The icon is changed only for a positive key, so a zero key keeps whatever sprite was
		// there before.
		if (itemInfo.IconPathKey > 0)
		{
			ChangeSimpleSprite(_imgItem, itemInfo.IconPathKey, 75, 75, false, null, true);
		}
	}

	public void SetCash(int itemCode)
	{
		if (_imgGrade == null)
		{
			CreateImgGrade();
		}

		_imgGrade.gameObject.SetActive(true);
		// Shop items always use grade frame "1", whatever the item is.
		_imgGrade.PlayAnim("1");

		int itemKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(itemCode, "item_img_key");
		if (itemKey > 0)
		{
			ChangeSimpleSprite(_imgItem, itemKey, 75, 75, false, null, true);
		}
	}

	public void UpdateState(LevelUpEventInfo.LevelUpRewardInfo info)
	{
		if (!_prevCompleteState &&
			info._isComplete)
		{
			// Stopping any running tween and resetting the scale to 1 makes the From target
			// exactly 2.01 times the base scale, not a value taken mid-tween.
			HOTween.Kill(_imgStamp.transform);
			_imgStamp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			// The tween scales from 2.01x down to the current scale over 0.2 s, after a 0.2 s
			// delay. The stamp is switched on in OnStart, so it appears only when shrinking
			// begins.
			Tweener th = HOTween.From(_imgStamp.transform, 0.2f
				, new TweenParms()
				.Prop("localScale", new Vector3(_imgStamp.transform.localScale.x * 2.01f, _imgStamp.transform.localScale.y * 2.01f, _imgStamp.transform.localScale.z * 2.01f))
				.Delay(0.2f)
				.OnStart(delegate()
				{
					_imgStamp.gameObject.SetActive(true);
					return;
				})
				.OnComplete(delegate()
				{
					return;
				}));

			// The tween is kept in the inherited _hotweenList.
			_hotweenList.Add(th);
		}
		else
		{
			_imgStamp.gameObject.SetActive(info._isComplete);
		}

		_prevCompleteState = info._isComplete;
	}

	protected void OnClickBg(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
		}
	}

	/// <summary>
	/// The null check makes repeated direct calls create at most one grade sprite.
	/// </summary>
	public void CreateImgGrade()
	{
		if (_imgGrade == null)
		{
			_imgGrade = CreateChild<PackedSprite>(_imgSlotBg.transform,
				351008,
				"UIBtnBagImgGrade",
				new Vector3(0.0f, 0.0f, -10.0f));
		}
	}
}
