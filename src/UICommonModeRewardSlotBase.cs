/*
 * Shows one reward row of a mode reward popup, using a pooled UICommonModeRewardSlot prefab.
 * InsertItem stores the popup, reward code, mode and tab, then enables the child. SetChildObject
 * binds the widgets and builds the reward item slots. Initialize and Refresh both run SetBtnState,
 * which picks a layout by mode and, for Pvp, by tab. Each layout reads values from
 * OBTARIX.DataTable keyed by _rewardCode and toggles which widgets show. The my-rank highlight is
 * kept in _isMyRanking and applied by SetRankReward.
 */
using UnityEngine;
using System.Text;

public class UICommonModeRewardSlotBase : UILItemChildContainerBase
{
    protected UICommonModeRewardSlot _uiRoot = null;

	protected UIButton _btnSlotBg;


	/// <summary>
	/// Pairs a reward button with the UIItem icon shown inside it.
	/// </summary>
	public class RewardSlot
	{
		public UIButton _btnRewardSlot;
		public UIItem _uiItem;
	}
	protected RewardSlot[] _rewardSlot;
	protected PackedSprite _imgGotReward;
	protected PackedSprite _imgBattlePoint;
	protected PackedSprite _imgExplainBg;
	protected SpriteText _txtExplain2;
	protected PackedSprite _imgMyRank;
	protected SpriteText _txtMyRank;
	protected PackedSprite _imgRank;
	protected PackedSprite _imgSpecialRank;
	protected SpriteText _txtSpecialRank;

	protected SpriteText _txtExplain1;
	protected SpriteText _txtRank;
	protected SpriteText _txtReward1;
	protected SpriteText _txtReward2;

	protected bool _isMyRanking;

	/// <summary>
	/// Number of RewardSlot entries built. Child names are "_btnRewardSlot1", "_btnRewardSlot2" and
	/// so on. The layout methods index [0] and [1] directly, so this must be at least 2.
	/// </summary>
	protected int _rewardCount = 2;
	protected int _itemCode;

	protected ModeInfoManager.ModeType _curMode;
	protected UICommonModeRewardPopup.TabIndex _curTab;

	protected UICommonModeRewardPopup _parentUI;
	/// <summary>
	/// Stays -1 until InsertItem. SetBtnState lays out the row only when the code is above zero.
	/// </summary>
	public int _rewardCode = -1;
    public UICommonModeRewardSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {

    }

    /// <summary>
    /// Returns the instance to the pool under its type name, the key GetChildResource reads.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
            _uiRoot = _child.GetComponent<UICommonModeRewardSlot>();

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UICommonModeRewardSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return (int)UICommonModeRewardSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        UICommonModeRewardSlot child = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UICommonModeRewardSlot).ToString()) as UICommonModeRewardSlot;
        if (child == null)
            return null;
        return child.gameObject;
    }

    protected override void SetChildObject()
    {
		if (_child == null)
			return;

		_uiRoot = _child.GetComponent<UICommonModeRewardSlot>();

		// One builder makes each child name and is cleared with Length = 0 after each use. For
		// example, i = 0 gives "_btnRewardSlot1".
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		_btnSlotBg = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnSlotBg");

		_rewardSlot = new RewardSlot[_rewardCount];
		for (int i = 0; i < _rewardCount; i++)
		{
			_rewardSlot[i] = new RewardSlot();

			sb.Append("_btnRewardSlot");
			sb.Append(i + 1);
			_rewardSlot[i]._btnRewardSlot = UIContainerRoot.FindChildComponent<UIButton>(_btnSlotBg.transform, sb.ToString());
			sb.Length = 0;
			_rewardSlot[i]._uiItem = UIContainerRoot.FindChildComponent<UIItem>(_rewardSlot[i]._btnRewardSlot.transform, "UIItem");

			// If the prefab has no UIItem under the button, one is created at scale 0.8 and
			// registered with the list root.
			if (_rewardSlot[i]._uiItem == null)
			{
				_rewardSlot[i]._uiItem = UIItem.Create(_rewardSlot[i]._btnRewardSlot.transform, Vector2.zero, 0.8f);
				_uiLitemRoot.AddChildren(_rewardSlot[i]._uiItem.gameObject);
			}
		}

		// This mark sits under the first reward button, so hiding that button hides the mark too.
		_imgGotReward = UIContainerRoot.FindChildComponent<PackedSprite>(_rewardSlot[0]._btnRewardSlot.transform, "_imgGotReward");
		_imgBattlePoint = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgBattlePoint");
		_imgExplainBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgExplainBg");
		_txtExplain2 = UIContainerRoot.FindChildComponent<SpriteText>(_imgExplainBg.transform, "_txtExplain2");
		_imgMyRank = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgMyRank");
		_txtMyRank = UIContainerRoot.FindChildComponent<SpriteText>(_imgMyRank.transform, "_txtMyRank");
		_imgRank = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgRank");
		_imgSpecialRank = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgSpecialRank");
		_txtSpecialRank = UIContainerRoot.FindChildComponent<SpriteText>(_imgSpecialRank.transform, "_txtSpecialRank");

		_txtExplain1 = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtExplain1");
		_txtRank = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtRank");
		_txtReward1 = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtReward1");
		_txtReward2 = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtReward2");

		
    }

    protected override void Initialize()
    {
		SetBtnState();
    }

	/// <summary>
	/// _isMyRanking is reset here so a reused slot does not keep an old highlight. SetMyRanking
	/// must therefore be called after InsertItem.
	/// </summary>
	public void InsertItem(UICommonModeRewardPopup parentUI
						, int rewardCode
						, ModeInfoManager.ModeType curMode
						, UICommonModeRewardPopup.TabIndex curTab)
    {
		_parentUI = parentUI;

		_curTab = curTab;
		_curMode = curMode;
		_isMyRanking = false;
		_rewardCode = rewardCode;

        _isInit = true;
        EnableChildObject();

		_uiLitemRoot.RefreshClipedRect();
	}
	
    /// <summary>
    /// Optional images are hidden first. Then each mode writes its label and picks a layout. Other
    /// modes, or a code of zero or less, leave the widgets as they are. The clipped rect is
    /// refreshed whenever a child is bound.
    /// </summary>
    void SetBtnState()
    {
        if (_child == null)
            return;

		if (_rewardCode > 0)
		{
			_imgGotReward.gameObject.SetActive(false);
			_imgBattlePoint.gameObject.SetActive(false);
			_imgSpecialRank.gameObject.SetActive(false);
			_imgExplainBg.gameObject.SetActive(false);
			_imgRank.gameObject.SetActive(false);

			switch (_curMode)
			{
				case ModeInfoManager.ModeType.Infinity:
					_txtMyRank.Text = LocalizationUtil.GetMent(920234008);
					SetRankReward();
					break;

				case ModeInfoManager.ModeType.BossRelay:
					_txtMyRank.Text = LocalizationUtil.GetMent(920235008);
					SetRankReward();
					break;

				case ModeInfoManager.ModeType.Pvp:
					_txtMyRank.Text = LocalizationUtil.GetMent(920236008);
					// Reward and Guild tabs share the rank layout. Any other tab value writes
					// nothing beyond the label.
					switch (_curTab)
					{
						case UICommonModeRewardPopup.TabIndex.Reward:
							SetRankReward();
							break;
						case UICommonModeRewardPopup.TabIndex.Special:
							SetSpecialReward();
							break;
						case UICommonModeRewardPopup.TabIndex.Grade:
							SetBattleGradeInfo();
							break;
						case UICommonModeRewardPopup.TabIndex.Guild:
							SetRankReward();
							break;
					}
					break;

				default:
					break;
			}
		}

		_uiLitemRoot.RefreshClipedRect();
	}

	/// <summary>
	/// Rebuilds the layout from the fields stored by InsertItem.
	/// </summary>
	public override void Refresh() 
	{
		ResetBtnState();

		SetBtnState();
	}

	public void ResetBtnState()
    {
        if (_child == null)
            return;
    }

	/// <summary>
	/// Stores the flag so a later SetRankReward still shows the highlight. The image is also shown
	/// at once if the child is bound.
	/// </summary>
	public void SetMyRanking()
	{
		_isMyRanking = true;

		if (_child != null)
		{
			_imgMyRank.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// With a reward item, slot 0 shows the gem with its text in _txtReward2, and slot 1 shows the
	/// item, with name and count in _txtReward1. Without an item, only slot 0 shows, and the gem
	/// text goes to _txtReward1.
	/// </summary>
	public void SetRankReward()
	{
		_txtExplain1.gameObject.SetActive(false);
		_txtReward1.gameObject.SetActive(true);
		_txtReward2.gameObject.SetActive(false);
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		int rewardCoin = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_gem");
		int rewardItemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item1_code");

		// 보상에 아이템이 있을 경우
		if (rewardItemCode > 0)
		{
			int rewordItemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item1_count");
			_txtReward2.gameObject.SetActive(true);
			_rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);
			_rewardSlot[1]._btnRewardSlot.gameObject.SetActive(true);
			sb.Append(LocalizationUtil.GetMent(920239203));
			sb.Append(" ");
			// Appended as a plain integer: 500 gives "500", with no digit grouping.
			sb.Append(rewardCoin);
			sb.Append(LocalizationUtil.GetMent(920239002));
			_txtReward2.Text = sb.ToString();
			sb.Length = 0;

			sb.Append(ItemTableInfo.GetItemInfo(rewardItemCode).ItemName);
			sb.Append(" ");
			sb.Append(rewordItemCount);
			sb.Append(LocalizationUtil.GetMent(920239002));
			_txtReward1.Text = sb.ToString();
			sb.Length = 0;

			_rewardSlot[0]._uiItem.SetData(150022); // 젬 이미지
			_rewardSlot[1]._uiItem.SetData(rewardItemCode);
		}
		// 보상에 아이템이 없을 경우
		else
		{
			_txtReward2.gameObject.SetActive(false);
			_rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);
			_rewardSlot[1]._btnRewardSlot.gameObject.SetActive(false);
			sb.Append(LocalizationUtil.GetMent(920239203));
			sb.Append(" ");
			sb.Append(rewardCoin);
			sb.Append(LocalizationUtil.GetMent(920239002));
			_txtReward1.Text = sb.ToString();
			sb.Length = 0;

			_rewardSlot[0]._uiItem.SetData(150022); // 젬 이미지
		}

		// Grades 1 to 5 play the sprite animation named by the number. Grade 6 or above shows the
		// number plus a suffix, so 7 gives "7" and the suffix. Zero or below shows the text looked
		// up from name_code.
		int imageRank = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "rank_grade");
		if (imageRank > 0)
		{
			if (imageRank >= 6)
			{
				_imgRank.gameObject.SetActive(false);
				_txtRank.gameObject.SetActive(true);
				_txtRank.Text = imageRank + LocalizationUtil.GetMent(920235006);
			}
			else
			{
				_imgRank.gameObject.SetActive(true);
				_txtRank.gameObject.SetActive(false);
				_imgRank.PlayAnim(imageRank.ToString());
			}
		}
		else
		{
			_imgRank.gameObject.SetActive(false);
			_txtRank.gameObject.SetActive(true);

			
			int nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "name_code");
			_txtRank.Text = LocalizationUtil.GetMent(nameCode);
		}

		// The highlight follows _isMyRanking, whatever the layout above did.
		_imgMyRank.gameObject.SetActive(_isMyRanking);
	}

	/// <summary>
	/// Name and description come from LocalizationUtil by reward code. Only the gem slot is shown,
	/// and the my-rank highlight is always hidden.
	/// </summary>
	public void SetSpecialReward()
	{
		_txtRank.gameObject.SetActive(false);
		_imgSpecialRank.gameObject.SetActive(true);
		_imgExplainBg.gameObject.SetActive(true);
		_txtExplain1.gameObject.SetActive(true);
		_txtReward1.gameObject.SetActive(false);
		_txtReward2.gameObject.SetActive(false);
		_rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);
		_txtSpecialRank.Text = LocalizationUtil.FindName(_rewardCode);
        _txtExplain1.Text = LocalizationUtil.FindDescription(_rewardCode);
		string ment = LocalizationUtil.GetMent(920239211);
		int rewardCoin = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_gem");
		// "N0" formats with digit grouping for the current culture, for example 12000 as "12,000",
		// before the value goes into the ment.
		Constants.StringReplace str = new Constants.StringReplace(ment, rewardCoin.ToString("N0"));
		_txtExplain2.Text = str._NewText;
		_rewardSlot[0]._uiItem.SetData(150022); // 젬 이미지
		_rewardSlot[1]._btnRewardSlot.gameObject.SetActive(false);

		_imgMyRank.gameObject.SetActive(false);
	}

	public void SetBattleGradeInfo()
	{
		_txtRank.gameObject.SetActive(false);
		_imgBattlePoint.gameObject.SetActive(true);
		// The last decimal digit of the reward code picks the grade sprite. For example, 3052
		// gives "2".
		_imgBattlePoint.PlayAnim((_rewardCode % 10).ToString());
		_imgExplainBg.gameObject.SetActive(true);
		_txtExplain1.gameObject.SetActive(true);
		_txtReward1.gameObject.SetActive(false);
		_txtReward2.gameObject.SetActive(false);
		bool isRewardComplete = PVPSystem.Self._gradeRewardDic[_rewardCode];
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(LocalizationUtil.FindName(_rewardCode));
		_rewardSlot[1]._btnRewardSlot.gameObject.SetActive(false);
		int rewardCoin = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_gem");
		// With a gem reward, slot 0 shows the gem and its amount is appended to the name.
		if (rewardCoin > 0)
		{
			_rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);
			_rewardSlot[0]._uiItem.SetData(150022); // 젬 이미지
			sb.Append(" ");
			Constants.StringReplace str = new Constants.StringReplace(LocalizationUtil.GetMent(920239207), rewardCoin.ToString("N0"));
			sb.Append(str._NewText);
		}
		else
		{
			// With no gem reward, the got-reward mark stays hidden whatever the stored grade flag
			// says.
			isRewardComplete = false;
			_rewardSlot[0]._btnRewardSlot.gameObject.SetActive(false);
		}
		
		_txtExplain1.Text = sb.ToString();
		// Character sizes are set on every call, so this layout always uses 24 and 22.
		_txtExplain1.SetCharacterSize(24);
		_txtExplain2.SetCharacterSize(22);
		sb.Length = 0;
		sb.Append(LocalizationUtil.GetMent(920239208));
		sb.Append("  ");
		// The second line is a fixed ment, two spaces, then the text looked up from ment_code.
		var nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "ment_code");
		sb.Append(LocalizationUtil.GetMent(nameCode));
		_txtExplain2.Text = sb.ToString();
		sb.Length = 0;
		_imgGotReward.gameObject.SetActive(isRewardComplete);
		_imgMyRank.gameObject.SetActive(false);
	}
}
