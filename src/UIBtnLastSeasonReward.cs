/*
 * Builds one row of a last-season ranking list. The four static factories create the same child
 * object under a parent at a position, then fill it from one kind of ranking record: mode ranker,
 * guild ranker, raid ranker or async PvP ranker. Every setup method uses the component fields that
 * SetChild resolves in Awake. Each one plays a rank animation named after the rank, turns a
 * data-table key into a thumbnail, and writes the name and a grouped score with a localized
 * suffix. It then decides which grade images are visible and where the score text sits.
 */
using UnityEngine;
using System.Text;

public class UIBtnLastSeasonReward : UIContainerRoot
{
	protected BTButton _btnBg;

	protected PackedSprite _imgRank;
	protected SimpleSprite _imgGrade;

	protected PackedSprite _imgThumbnailBg;
	protected SimpleSprite _imgThumbnail;

	protected SpriteText _txtName;
	protected SpriteText _txtScore;

	protected PackedSprite _imgBattleGrade;
	protected SpriteText _txtGrade;

	/// <summary>
	/// The overloads differ only in the record type, which is forwarded to the matching Setup
	/// overload.
	/// </summary>
	public static UIBtnLastSeasonReward Create(Transform parent, Vector3 position, ModeRankInfo rankInfo, ModeInfoManager.ModeType modeType)
	{
		UIBtnLastSeasonReward rewardBtn = CreateChild<UIBtnLastSeasonReward>(parent,
			567775,
			"UIBtnLastSeasonReward",
			position);

		rewardBtn.Setup(rankInfo, modeType);

		return rewardBtn;
	}

	public static UIBtnLastSeasonReward Create(Transform parent, Vector3 position, ModeGuildRankInfo rankInfo, ModeInfoManager.ModeType modeType)
	{
		UIBtnLastSeasonReward rewardBtn = CreateChild<UIBtnLastSeasonReward>(parent,
			567775,
			"UIBtnLastSeasonReward",
			position);

		rewardBtn.Setup(rankInfo, modeType);

		return rewardBtn;
	}

	/// <summary>
	/// Creates the same object as Create, filled from a raid ranker record whose score also carries
	/// a unit string.
	/// </summary>
	public static UIBtnLastSeasonReward Raid(Transform parent, Vector3 position, RaidRankerInfo rankInfo)
	{
		UIBtnLastSeasonReward rewardBtn = CreateChild<UIBtnLastSeasonReward>(parent,
			567775,
			"UIBtnLastSeasonReward",
			position);

		rewardBtn.Setup(rankInfo);

		return rewardBtn;
	}

	public static UIBtnLastSeasonReward AsyncRanker(Transform parent, Vector3 position, AsyncPvpInfo pvpInfo)
	{
		UIBtnLastSeasonReward rewardBtn = CreateChild<UIBtnLastSeasonReward>(parent,
			567775,
			"UIBtnLastSeasonReward",
			position);

		rewardBtn.AsyncPvpSetup(pvpInfo);

		return rewardBtn;
	}

	protected void Awake()
	{
		SetChild();
	}

	/// <summary>
	/// The thumbnail is found under _imgThumbnailBg rather than _btnBg, so moving the background
	/// (as AsyncPvpSetup does) carries the thumbnail with it.
	/// </summary>
	protected void SetChild()
	{
		_btnBg = FindChildComponent<BTButton>(transform, "_btnBg");

		_imgRank = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgRank");
		_imgGrade = FindChildComponent<SimpleSprite>(_btnBg.transform, "_imgGrade");

		_imgThumbnailBg = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgThumbnailBg");
		_imgThumbnail = FindChildComponent<SimpleSprite>(_imgThumbnailBg.transform, "_imgThumbnail");

		_txtName = FindChildComponent<SpriteText>(_btnBg.transform, "_txtName");
		_txtScore = FindChildComponent<SpriteText>(_btnBg.transform, "_txtScore");

		_imgBattleGrade = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgBattleGrade");
		_txtGrade = FindChildComponent<SpriteText>(_btnBg.transform, "_txtGrade");
	}

	public void Setup(ModeRankInfo rankInfo, ModeInfoManager.ModeType modeType)
	{
		StringBuilder sb = new StringBuilder();

		// The rank animation is chosen by name, so the sprite needs an animation whose name is the
		// rank's decimal text; rank 3 plays "3".
		_imgRank.PlayAnim(rankInfo._rank.ToString());

		// The character's thumbnail_key value from the data table is cast to int and used as the
		// sprite key, drawn at 70 by 70.
		ChangeSimpleSprite(_imgThumbnail,
			(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rankInfo._charCode, "thumbnail_key"),
			70, 70,
			false, null, true);

		_txtName.Text = rankInfo._name;

		// N0 groups thousands and drops decimals, so 1234567 becomes "1,234,567" under a
		// comma-grouping culture; the localized suffix is appended after it.
		sb.Append(rankInfo._score.ToString("N0"));
		sb.Append(LocalizationUtil.GetMent(920234007));
		_txtScore.Text = sb.ToString();
		sb.Length = 0;

		// Only PvP shows the battle grade, and it shifts the score right to x=30 to make room.
		// Infinity and BossRelay hide the grade and put the score at x=-10. Any other mode leaves
		// both untouched.
		switch (modeType)
		{
		case ModeInfoManager.ModeType.Infinity:
			_imgBattleGrade.gameObject.SetActive(false);
			_txtScore.transform.localPosition = new Vector3(-10.0f, -15.0f, -10.0f);
			break;
		case ModeInfoManager.ModeType.Pvp:
			_imgBattleGrade.gameObject.SetActive(true);
			_imgBattleGrade.transform.localPosition = new Vector3(-20.0f, -15.0f, -10.0f);
			// GameUtil.ELOIndex turns the score into an index, whose text names the grade
			// animation to play.
			_imgBattleGrade.PlayAnim(GameUtil.ELOIndex(rankInfo._score).ToString());

			_txtScore.transform.localPosition = new Vector3(30.0f, -15.0f, -10.0f);
			break;
		case ModeInfoManager.ModeType.BossRelay:
			_imgBattleGrade.gameObject.SetActive(false);
			_txtScore.transform.localPosition = new Vector3(-10.0f, -15.0f, -10.0f);
			break;
		}

		// Every Setup overload hides the tier image; only AsyncPvpSetup shows it.
		_imgGrade.gameObject.SetActive(false);
	}

	/// <summary>
	/// The guild version takes its picture from the emblem's icon_img_key rather than a character
	/// thumbnail, and always uses the non-PvP layout.
	/// </summary>
	public void Setup(ModeGuildRankInfo rankInfo, ModeInfoManager.ModeType modeType)
	{
		StringBuilder sb = new StringBuilder();

		_imgRank.PlayAnim(rankInfo._Rank.ToString());

		ChangeSimpleSprite(_imgThumbnail,
			(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rankInfo._EmblemCode, "icon_img_key"),
			70, 70,
			false, null, true);

		_txtName.Text = rankInfo._Name;

		sb.Append(rankInfo._Score.ToString("N0"));
		sb.Append(LocalizationUtil.GetMent(920234007));
		_txtScore.Text = sb.ToString();
		sb.Length = 0;

		_imgBattleGrade.gameObject.SetActive(false);
		_txtScore.transform.localPosition = new Vector3(-10.0f, -15.0f, -10.0f);

		_imgGrade.gameObject.SetActive(false);
	}

	public void Setup(RaidRankerInfo rankInfo)
	{
		StringBuilder sb = new StringBuilder();

		_imgRank.PlayAnim(rankInfo._Rank.ToString());

		ChangeSimpleSprite(_imgThumbnail,
			(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rankInfo._ClassCode, "thumbnail_key"),
			70, 70,
			false, null, true);

		_txtName.Text = rankInfo._Name;

		// The unit string sits between the number and the localized suffix, for example "1,500"
		// followed by the unit and then the suffix.
		sb.Append(rankInfo._Score.ToString("N0"));
		sb.Append(rankInfo._ScoreUnit);
		sb.Append(LocalizationUtil.GetMent(920234007));
		_txtScore.Text = sb.ToString();
		sb.Length = 0;

		_imgBattleGrade.gameObject.SetActive(false);
		_txtScore.transform.localPosition = new Vector3(-10.0f, -15.0f, -10.0f);

		_imgGrade.gameObject.SetActive(false);
	}

	/// <summary>
	/// Unlike the other setups, this one shows the tier image and moves the thumbnail, name and
	/// score right to x=40 and x=80. It scores by battle point, with its own suffix.
	/// </summary>
	public void AsyncPvpSetup(AsyncPvpInfo pvpInfo)
	{
		StringBuilder sb = new StringBuilder();

		// Because the rank is formatted with N0, ranks of 1000 or more look up an animation name
		// with a group separator, such as "1,000".
		_imgRank.PlayAnim(pvpInfo._Rank.ToString("N0"));

		ChangeSimpleSprite(_imgThumbnail,
			(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(pvpInfo._ClassCode, "thumbnail_key"),
			70, 70,
			false, null, true);

		_txtName.Text = pvpInfo._Name;

		sb.Append(pvpInfo._BattlePoint.ToString("N0"));
		sb.Append(LocalizationUtil.GetMent(920291046));
		_txtScore.Text = sb.ToString();
		sb.Length = 0;

		_imgBattleGrade.gameObject.SetActive(false);

		_imgGrade.gameObject.SetActive(true);

		_imgThumbnailBg.transform.localPosition = new Vector3(40.0f, 0.0f, -10.0f);

		_txtName.transform.localPosition = new Vector3(80.0f, 20.0f, -10.0f);
		_txtScore.transform.localPosition = new Vector3(80.0f, -15.0f, -10.0f);

		// AsyncPvpManager derives the tier from both battle point and rank; a code of zero or less
		// is treated as no tier.
		int tierCode = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetAsyncGradeCode(pvpInfo._BattlePoint, pvpInfo._Rank);

		// There are three outcomes. A tier with a positive image key shows that image at 100 by
		// 100. A tier without a key clears the image. No tier clears the image and writes
		// localized text in _txtGrade, which is set only here.
		if (tierCode > 0)
		{
			int tierImgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tierCode, "tier_img_key");

			if (tierImgKey > 0)
			{
				ChangeSimpleSprite(_imgGrade, tierImgKey,
					100, 100,
					false, null, true);
			}
			else
			{
				ClearSimpleSprite(_imgGrade);
			}
		}
		else
		{
			ClearSimpleSprite(_imgGrade);

			_txtGrade.Text = LocalizationUtil.GetMent(920291013);
			GameUtil.AutoChangeSpriteText(_txtGrade, 100.0f, 24.0f);
		}

		// Text fitting runs last, after the texts and their positions are final.
		GameUtil.AutoChangeSpriteText(_txtName, 120.0f, 26.0f);
		GameUtil.AutoChangeSpriteText(_txtScore, 120.0f, 34.0f);
	}
}
