/*
 * Fills a boss-raid ranking slot with total damage, name, VIP level, class thumbnail, rank and
 * rank percentage. Awake resolves the child widgets through SetChild. Setup loads the localized
 * labels and writes the values from a RaidRankInfo, or calls Reset to blank the slot when the info
 * is null. The name, VIP level and thumbnail come from the current hero and VIP singletons, not
 * from the RaidRankInfo.
 */
using UnityEngine;
using System.Text;

public class UIBtnBossRaid : UIContainerRoot {
    protected UIButton _btnSlotBg;
    protected BTButton _btnBg;
    protected UIButton _btnInfo;
    protected SpriteText _txtInfo;
    protected SimpleSprite _imgThumbnail;
    protected PackedSprite _imgVip;
    protected SpriteText _txtVip;
    protected SpriteText _txtName;
    protected BTButton _btnDamage;
    protected SpriteText _txtDamage;
    protected SpriteText _txtDamageValue;
    protected SpriteText _txtMyRank;
    protected SpriteText _txtMyRankValue;
    protected SpriteText _txtMyRankPercent;

    protected RaidRankInfo _rewardInfo;
    protected string _myRank;
    protected string _rank;
    protected string _allRank;
    protected string _noRank;
    protected string _totalDmg;

    #region STATIC
    public static string GetDefaultName()
    {
        return "UIBtnBossRaid";
    }

    /// <summary>
    /// Creates the slot under parent at local position (0, 225, -10), passing 4324 unchanged to
    /// CreateChild.
    /// </summary>
    public static UIBtnBossRaid Create(Transform parent)
    {
        return CreateChild<UIBtnBossRaid>(parent, 4324, GetDefaultName(), new Vector3(0f, 225f, -10f));
    }
    #endregion

    /// <summary>
    /// Child lookups run in Awake so the fields are resolved when the object wakes, ahead of a
    /// Setup call made after creation.
    /// </summary>
    protected void Awake() {
        SetChild();
    }

    /// <summary>
    /// Lookups chain through parents, so each parent field, such as _btnSlotBg, _btnBg or
    /// _txtDamage, must be found before its children.
    /// </summary>
    protected void SetChild() {
        _btnSlotBg = FindChildComponent<UIButton>(transform, "_btnSlotBg");
        _btnBg = FindChildComponent<BTButton>(_btnSlotBg.transform, "_btnBg");
        _btnInfo = FindChildComponent<UIButton>(_btnBg.transform, "_btnInfo");
        _txtInfo = FindChildComponent<SpriteText>(_btnInfo.transform, "_txtInfo");
        _imgThumbnail = FindChildComponent<SimpleSprite>(_btnBg.transform, "_imgThumbnail");
        _imgVip = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgVip");
        _txtVip = FindChildComponent<SpriteText>(_imgVip.transform, "_txtVip");
        _txtName = FindChildComponent<SpriteText>(_btnBg.transform, "_txtName");
        _btnDamage = FindChildComponent<BTButton>(_btnBg.transform, "_btnDamage");
        _txtDamage = FindChildComponent<SpriteText>(_btnDamage.transform, "_txtDamage");
        _txtDamageValue = FindChildComponent<SpriteText>(_txtDamage.transform, "_txtDamageValue");
        _txtMyRank = FindChildComponent<SpriteText>(_btnBg.transform, "_txtMyRank");
        _txtMyRankValue = FindChildComponent<SpriteText>(_btnBg.transform, "_txtMyRankValue");
        _txtMyRankPercent = FindChildComponent<SpriteText>(_btnBg.transform, "_txtMyRankPercent");
    }

    public void Setup(RaidRankInfo rewardInfo) {
        _myRank = LocalizationUtil.GetMent(920278005);
        _rank = LocalizationUtil.GetMent(920278006);
        _allRank = LocalizationUtil.GetMent(920278007);
        _totalDmg = LocalizationUtil.GetMent(920278008);
        _noRank = LocalizationUtil.GetMent(920278014);

        _txtInfo.Text = LocalizationUtil.GetMent(920278009);
        // The info button only displays its text; its control is disabled so it takes no input.
        _btnInfo.controlIsEnabled = false;

        _rewardInfo = rewardInfo;

        if (_rewardInfo != null) {
            StringBuilder s_builder = new StringBuilder();

            _txtDamage.Text = _totalDmg;

            // Places the value 20 units to the right of the label's rendered width, so it follows
            // the label's length in any language.
            _txtDamageValue.transform.localPosition = new Vector3(_txtDamage.TotalWidth + 20f, 0, -10f);
            // N0 adds group separators and drops decimals; for example, 1234567 shows as 1,234,567
            // under an English culture, followed by _ScoreUnit.
            s_builder.Append(_rewardInfo._Score.ToString("N0"));
            s_builder.Append(_rewardInfo._ScoreUnit);
            _txtDamageValue.Text = s_builder.ToString();
            s_builder.Length = 0;

            // 기획 요청으로 닉네임 컬러를 임의의 컬러로 처리
            s_builder.Append("[#452E0E]");
            s_builder.Append(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name);
            _txtName.Text = s_builder.ToString();
            s_builder.Length = 0;

            // Format 00 pads the level to two digits, so level 7 shows as 07.
            _txtVip.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString("00");

            // Thumb Set
            int nClassCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
            // The thumbnail id comes from the data table's thumbnail column for the hero's class.
            // A class code of 0 or below, a missing entry, or an id of 0 or below clears the image
            // instead.
            if (nClassCode > 0 && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(nClassCode, "thumbnail")) 
            {
                int classCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(nClassCode, "thumbnail");

                if (classCode > 0) 
                {
                    ChangeSimpleSprite(_imgThumbnail, classCode, 70, 70);
                } 
                else 
                {
                    ClearSimpleSprite(_imgThumbnail);
                }
            } 
            else 
            {
                ClearSimpleSprite(_imgThumbnail);
            }

            _txtMyRank.Text = _myRank;
            // A rank of 0 or below means unranked: the value text is blanked and the percent text
            // shows the no-rank label.
            if (_rewardInfo._Rank > 0)
            {
                s_builder.Append(_rewardInfo._Rank.ToString("N0"));
                s_builder.Append(" ");
                s_builder.Append(_rank);
                _txtMyRankValue.Text = s_builder.ToString();
                s_builder.Length = 0;

                s_builder.Append(_allRank);
                if (_rewardInfo._AllRanker > 0)
                {
                    s_builder.Append("(");
                    // The percentage is rank divided by the ranker count times 100, rounded with
                    // Mathf.Round; for example, rank 1 of 3 gives 33.33 and shows (33%).
                    s_builder.Append(Mathf.Round(System.Convert.ToSingle(_rewardInfo._Rank) / System.Convert.ToSingle(_rewardInfo._AllRanker) * 100f));
                    s_builder.Append("%)");
                }
                else 
                {
                    // With no ranker count, 100% is appended directly to the label, without
                    // parentheses.
                    s_builder.Append("100%");
                }
                _txtMyRankPercent.Text = s_builder.ToString();
                s_builder.Length = 0;
            }
            else 
            {
                _txtMyRankValue.Text = string.Empty;
                _txtMyRankPercent.Text = _noRank;
            }
        }
        else 
        {
            Reset();
        }
    }

    /// <summary>
    /// Blanks every text Setup writes except the info button's label, and clears the thumbnail.
    /// </summary>
    public void Reset() 
    {
        _txtMyRank.Text = string.Empty;
        _txtMyRankValue.Text = string.Empty;
        _txtMyRankPercent.Text = string.Empty;
        _txtDamage.Text = string.Empty;
        _txtDamageValue.Text = string.Empty;
        _txtName.Text = string.Empty;
        _txtVip.Text = string.Empty;

        ClearSimpleSprite(_imgThumbnail);
    }
}
