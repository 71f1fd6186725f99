/*
 * Drives one row of a ranking scroll list. Each slot takes its UICommonModeSlot prefab from the
 * PrefabPoolManager pool, finds its named child widgets, and fills them from the rank record it
 * was given. Callers pick an InsertItem or InsertPVPRankerItem overload, which stores the record
 * and mode, sets _isInit and calls EnableChildObject. SetChildObject binds the widgets and clears
 * them. Initialize goes through SetBtnState to SetGuildRankUI when a guild record is set, and to
 * SetRankUI otherwise; SetRankUI branches on the Infinity, BossRelay and Pvp modes. Both fill
 * paths share SetRank and ChangeThumbnail, and tapping the info button requests another player's
 * data.
 */
using UnityEngine;
using System.Text;
using System.Linq;


/// <summary>
/// Overrides the pooled child hooks of UILItemChildContainerBase for the UICommonModeSlot prefab.
/// </summary>
public class UICommonModeSlotBase : UILItemChildContainerBase
{
	/// <summary>
	/// Item UI Root prefab
	/// </summary>
	/// <value><c>_uiRoot</c>.</value>
	protected UICommonModeSlot	_uiRoot;
	
	/// <summary>
	/// Widget references are bound by name in SetChildObject and stay null until a child prefab is
	/// attached. Every one except _btnSlotBg is looked up beneath _btnSlotBg, either directly or
	/// through another widget.
	/// </summary>
	protected UIButton 		_btnSlotBg;
	protected PackedSprite	_imgRank;
	protected PackedSprite 	_imgThumbnailBg;
	protected SimpleSprite 	_imgThumbnail;
	protected PackedSprite 	_imgVip;
	protected SpriteText   	_txtVip;
	protected SpriteText	_txtRank;
	protected UIButton		_btnInfo;
	protected SpriteText 	_txtInfo;
	protected SpriteText 	_txtName;
	protected SpriteText	_txtScore;
	protected PackedSprite	_imgPoint;
	protected PackedSprite	_imgCandidate;
    protected PackedSprite _imgSpecialRank;
    protected SpriteText   _txtSpecialRank;
    protected PackedSprite  _imgLeague;
    
	/// <summary>
	/// Infinity and BossRelay rows read _curRankInfo. A non-null _curGuildRankInfo takes priority
	/// in SetBtnState.
	/// </summary>
	public	ModeRankInfo		_curRankInfo;
	public	ModeGuildRankInfo	_curGuildRankInfo;
	public	ModeInfoManager.ModeType	_modeType;
	
	/// <summary>
	/// The value Special makes SetRankUI use the special-ranker layout for Pvp, and makes the other
	/// modes skip SetRank.
	/// </summary>
	public UICommonMode.RankState _curRankState;
	public int _rewardCode;
	//parentUI Reference, PVPMode에서만 사용
	protected UICommonMode _uiParent;
	
	
	/// <summary>
	/// Only InsertPVPRankerItem sets this field. For Special rows, SetRankUI reads it as a
	/// PVPSystem.Info.SpecialRanker through an as-cast.
	/// </summary>
	protected PVPSystem.Info.Ranker _pvpRankerInfo;
    /// <summary>
    /// Guild rows use sizes 27 and 34 for name and score. Other rows set both back to 30, which
    /// overwrites any sizes left by an earlier guild fill.
    /// </summary>
    private const float GuildNameTextSize = 27;
    private const float GuildScoreTextSize = 34;
    private const float NormalNameTextSize = 30;
    private const float NormalScoreTextSize = 30;
	//--------------------------------------------------------------------------
	// Constructor / Destructor
	//--------------------------------------------------------------------------
	public	UICommonModeSlotBase( string name, UILItemRoot itemRoot, Vector3 position) : 
	base( name, itemRoot, position)
	{
	}
	
	//--------------------------------------------------------------------------
	// Function
	//--------------------------------------------------------------------------
	protected override void DetachChildObject()
	{
		// If SetChildObject never cached the component, it is read from _child here so it can
		// still go back to the pool.
		if( _uiRoot == null)
		{
			_uiRoot = _child.GetComponent< UICommonModeSlot>();
		}
		
		if( _uiRoot != null)
		{
			// Returns the instance to the pool under the UICommonModeSlot type name, which is the
			// same key GetChildResource reads, then calls TryUnloadPathKey on it.
			SingletonGameObjectBase< PrefabPoolManager>.Instance.AddPrefab( typeof(UICommonModeSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}
	
	// OVERRIDE
	protected override int	GetChildObjectPathKey()
	{
		// Uses the prefab class's static key, so the slot and the prefab share one value.
		return UICommonModeSlot.GetPrefabPathKey();
	}
	
	// OVERRIDE
	protected override GameObject	GetChildResource()
	{
		// Gets a pooled instance by type name. A missing entry, or an entry that is not a
		// UICommonModeSlot, gives null through the as-cast, and that null is passed on.
		UICommonModeSlot 	uiPrefab = SingletonGameObjectBase< PrefabPoolManager>.Instance.GetResource( typeof(UICommonModeSlot).ToString()) as UICommonModeSlot;
		if( uiPrefab == null)
		{
			return null;
		}
		
		return uiPrefab.gameObject;
	}
	
	/// OVERRIDE
	protected override void SetChildObject()
	{
		if( _child == null)
		{
			return;
		}
		
		_uiRoot	= _child.GetComponent< UICommonModeSlot>();
		
		// The prefab must contain every named node below. Each lookup uses the transform of a
		// widget found earlier, starting from _btnSlotBg.
		_btnSlotBg = UIContainerRoot.FindChildComponent< UIButton>(_child.transform, "_btnSlotBg");
		_imgRank = UIContainerRoot.FindChildComponent< PackedSprite>(_btnSlotBg.transform, "_imgRank");
		_imgThumbnailBg = UIContainerRoot.FindChildComponent< PackedSprite>(_btnSlotBg.transform, "_imgThumbnailBg");
		_imgThumbnail = UIContainerRoot.FindChildComponent< SimpleSprite>(_imgThumbnailBg.transform, "_imgThumbnail");
		_imgVip = UIContainerRoot.FindChildComponent< PackedSprite>(_btnSlotBg.transform, "_imgVip");
		_txtVip = UIContainerRoot.FindChildComponent< SpriteText>(_imgVip.transform, "_txtVip");
		_txtRank = UIContainerRoot.FindChildComponent< SpriteText>(_btnSlotBg.transform, "_txtRank");
		_btnInfo 	= UIContainerRoot.FindChildComponent< UIButton>(_btnSlotBg.transform, "_btnInfo");
		// Connects the info button to OnClickInfo each time a child is bound.
		_btnInfo.SetInputDelegate( OnClickInfo);
		_txtInfo 	= UIContainerRoot.FindChildComponent< SpriteText>(_btnInfo.transform, "_txtInfo");
		_txtName 	= UIContainerRoot.FindChildComponent< SpriteText>(_btnSlotBg.transform, "_txtName");
		_txtScore	= UIContainerRoot.FindChildComponent< SpriteText>(_btnSlotBg.transform, "_txtScore");
		_imgPoint 	= UIContainerRoot.FindChildComponent< PackedSprite>(_btnSlotBg.transform, "_imgPoint");
		_imgCandidate = UIContainerRoot.FindChildComponent< PackedSprite>(_btnSlotBg.transform, "_imgCandidate");
        _imgSpecialRank = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgSpecialRank");
        _txtSpecialRank = UIContainerRoot.FindChildComponent<SpriteText>(_imgSpecialRank.transform,"_txtSpecialRank");
        _imgLeague = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgLeague");
        
		// Hides the optional badges and clears the thumbnail, so a newly bound prefab starts with
		// no badges shown.
		ResetBtnState();
	}
	
	protected override void Initialize()
	{
		// The UI is filled only once some record exists. The UICommonMode InsertItem overload sets
		// none of these three fields itself.
		if( _curRankInfo != null || _curGuildRankInfo != null || _pvpRankerInfo != null)
		{
			SetBtnState();
		}
	}
	
	/// <summary>
	/// Each Insert overload stores its data and mode, sets _isInit, enables the child and refreshes
	/// the clip rect. It writes only its own record field and leaves the others as they are.
	/// </summary>
	public void InsertItem(ModeRankInfo rankInfo, ModeInfoManager.ModeType modeType)
	{
		_curRankInfo = rankInfo;
		_modeType = modeType;
		
		_isInit = true;	
		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}
	/// <summary>
	/// This Pvp entry carries a parent, a rank state and a reward code but no ranker record, and it
	/// forces _modeType to Pvp.
	/// </summary>
	public void InsertItem(UICommonMode uiParent, UICommonMode.RankState rankState, int rewardCode)
	{
		_uiParent = uiParent;
		_modeType = ModeInfoManager.ModeType.Pvp;
		_curRankState = rankState;
		_rewardCode = rewardCode;
		_isInit = true;	
		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}
	/// <summary>
	/// A guild entry: once _curGuildRankInfo is non-null, SetBtnState takes the guild layout
	/// whatever the mode is.
	/// </summary>
	public void InsertItem(ModeGuildRankInfo guildRankInfo, ModeInfoManager.ModeType modeType)
	{
		_curGuildRankInfo = guildRankInfo;
		_modeType = modeType;
		
		_isInit = true;	
		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}
	/// <summary>
	/// A Pvp ranker entry; rankState decides whether SetRankUI uses the normal layout or the
	/// special-ranker layout.
	/// </summary>
	public void InsertPVPRankerItem(PVPSystem.Info.Ranker pvpRankerInfo,UICommonMode.RankState rankState)
	{
		_pvpRankerInfo = pvpRankerInfo;
		_curRankState = rankState;
		_modeType = ModeInfoManager.ModeType.Pvp;
		_isInit = true;	
		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
		
	}
	private	void	SetBtnState()
	{
		if( _child == null)
		{
			return;
		}
		
		// A guild record wins over the personal records. After either fill, the list root's clip
		// rect is refreshed.
		if (_curGuildRankInfo != null)
		{
			SetGuildRankUI();
		}
		else
		{
			SetRankUI();
		}
		
		_uiLitemRoot.RefreshClipedRect();
    }

    /// <summary>
    /// Re-shows the VIP and score widgets that SetGuildRankUI hides, restores the normal text
    /// sizes, then fills the row by mode. The builder is shared with SetRank, which clears it on
    /// entry, so each branch builds its score text before calling SetRank.
    /// </summary>
    private void SetRankUI()
    {
        _imgVip.gameObject.SetActive(true);
        _txtScore.gameObject.SetActive(true);
        
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        _txtName.SetCharacterSize(NormalNameTextSize);
        _txtScore.SetCharacterSize(NormalScoreTextSize);

        switch (_modeType)
        {
            case ModeInfoManager.ModeType.Infinity:
                if (_curRankInfo != null && _curRankInfo._charCode > 0)
                {
                    // The thumbnail comes from the character table's thumbnail_key column. A char
                    // code of 0 or less leaves the thumbnail unchanged.
                    ChangeThumbnail((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curRankInfo._charCode, "thumbnail_key"));
                }
                _txtName.Text = _curRankInfo._name;
                _txtInfo.Text = LocalizationUtil.GetMent(920234005);
                _imgPoint.gameObject.SetActive(false);

                // Score x positions are fixed per layout: Infinity -140, BossRelay league rows
                // -40, Pvp -105, special rows -160, all at y -20 and z -10.
                _txtScore.transform.localPosition = new Vector3(-140, -20, -10);
                sb.Append(_curRankInfo._score);
                sb.Append(LocalizationUtil.GetMent(920234007));
                _txtScore.Text = sb.ToString();
                sb.Length = 0;

                // Disables the info button on the viewer's own row, found by comparing user
                // sequences.
                _btnInfo.controlIsEnabled = !(SingletonBase<GameInfo>.Instance._userInfo._Sequence == _curRankInfo._userSeq);
                // Pads the VIP level to two digits, so 7 becomes "07".
                _txtVip.Text = _curRankInfo._vip.ToString("00");

                // Special rows get no rank badge or rank text here.
                if (_curRankState != UICommonMode.RankState.Special)
                {
                    SetRank(sb, _curRankInfo._rank);
                }

                break;
            case ModeInfoManager.ModeType.BossRelay:
                if (_curRankInfo != null && _curRankInfo._charCode > 0)
                {
                    ChangeThumbnail((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curRankInfo._charCode, "thumbnail_key"));
                }
                _txtName.Text = _curRankInfo._name;
                _txtInfo.Text = LocalizationUtil.GetMent(920235005);
                _imgPoint.gameObject.SetActive(false);

                _btnInfo.controlIsEnabled = !(SingletonBase<GameInfo>.Instance._userInfo._Sequence == _curRankInfo._userSeq);
                _txtVip.Text = _curRankInfo._vip.ToString("00");

                // The league comes from the viewer's own BossRelay rank info, not from this row's
                // record, so every BossRelay row shows the same league.
                int league = SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController._MyRankInfo._LeagueType;
                // Leagues 1 to 5 show the league sprite, playing the animation named by the
                // number, and get a smaller, recolored score moved to x -40. Any other value hides
                // the sprite and leaves the score's size, color and position as they were.
                switch (league)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        _imgLeague.gameObject.SetActive(true);
                        _imgLeague.PlayAnim(league.ToString());

                        _txtScore.SetCharacterSize(28);
                        _txtScore.SetColor(new Color(174 / 255f, 37 / 255f, 0));
                        _txtScore.transform.localPosition = new Vector3(-40, -20, -10);
                        // N0 adds group separators and drops decimals, so 1234567 shows as
                        // "1,234,567" in cultures that group with commas.
                        sb.Append(_curRankInfo._score.ToString("N0"));
                        sb.Append(LocalizationUtil.GetMent(920235007));
                        _txtScore.Text = sb.ToString();
                        sb.Length = 0;
                        break;
                    default:
                        _imgLeague.gameObject.SetActive(false);
                        _txtScore.Text = _curRankInfo._score.ToString("N0") + LocalizationUtil.GetMent(920235007);
                        break;
                }

                if (_curRankState != UICommonMode.RankState.Special)
                {
                    SetRank(sb, _curRankInfo._rank);
                }
                break;
            case ModeInfoManager.ModeType.Pvp:
                // Pvp rows take their data from _pvpRankerInfo, not from _curRankInfo.
                _txtInfo.Text = LocalizationUtil.GetMent(920236005);
                if (_curRankState != UICommonMode.RankState.Special)
                {
                    if (_pvpRankerInfo != null && _pvpRankerInfo._charCode > 0)
                    {
                        ChangeThumbnail((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_pvpRankerInfo._charCode, "thumbnail_key"));
                    }
                    _txtName.Text = _pvpRankerInfo._name;
                    _imgPoint.gameObject.SetActive(true);
                    // The point badge plays the animation whose name is the string form of
                    // GameUtil.ELOIndex for the score.
                    _imgPoint.PlayAnim(GameUtil.ELOIndex(_pvpRankerInfo._score, 1).ToString());
                    _txtScore.transform.localPosition = new Vector3(-105, -20, -10);
                    sb.Append(_pvpRankerInfo._score);
                    sb.Append(LocalizationUtil.GetMent(920236007));
                    _txtScore.Text = sb.ToString();
                    // The builder is not cleared after the score here, because SetRank clears it
                    // on entry.
                    _txtVip.Text = GameUtil.VipCode2Level(_pvpRankerInfo._vipCode).ToString("00");
                    SetRank(sb, _pvpRankerInfo._rank);
                }
                else
                {
                    var specialRankInfo = _pvpRankerInfo as PVPSystem.Info.SpecialRanker;
                    // A nonzero _charSeq means a character holds this special slot, and that
                    // character's data is shown.
                    if (specialRankInfo._charSeq != 0)
                    {
                        if (specialRankInfo._charCode > 0)
                        {
                            ChangeThumbnail((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(specialRankInfo._charCode, "thumbnail_key"));
                        }
                        _imgSpecialRank.gameObject.SetActive(true);
                        // The special-rank label is the reward code's name. The score suffix is
                        // the localized text for the reward's description2_code column.
                        _txtSpecialRank.Text = LocalizationUtil.FindName(specialRankInfo._rankingRewardCode);
                        _txtName.Text = specialRankInfo._name;
                        _txtScore.transform.localPosition = new Vector3(-160, -20, -10);
                        sb.Append(specialRankInfo._score);
                        var info2 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(specialRankInfo._rankingRewardCode, "description2_code");
                        sb.Append(LocalizationUtil.GetMent(info2));
                        _txtScore.Text = sb.ToString();
                        sb.Length = 0;
                        _imgCandidate.gameObject.SetActive(true);

                        // Puts the candidate marker 5 units past the end of the score text. With
                        // the score at x -160 and a text width of 80, the marker lands at x -75 on
                        // the score's y.
                        _imgCandidate.transform.localPosition = new Vector3(_txtScore.TotalWidth + _txtScore.transform.localPosition.x + 5f, _txtScore.transform.localPosition.y, -10);
                        _txtVip.Text = GameUtil.VipCode2Level(specialRankInfo._vipCode).ToString("00");
                    }
                    else
                    {
                        // An unoccupied special slot shows the local hero instead, with a score of
                        // 0 and the VIP level from VipBenefitInfo without zero padding.
                        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
                        {
                            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode > 0)
                            {
                                ChangeThumbnail((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, "thumbnail_key"));
                            }
                        }
                        _imgSpecialRank.gameObject.SetActive(true);
                        _txtSpecialRank.Text = LocalizationUtil.FindName(specialRankInfo._rankingRewardCode);
                        _txtName.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name;
                        _txtScore.transform.localPosition = new Vector3(-160, -20, -10);
                        sb.Append(0);
                        var info2 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(specialRankInfo._rankingRewardCode, "description2_code");
                        sb.Append(LocalizationUtil.GetMent(info2));
                        _txtScore.Text = sb.ToString();
                        sb.Length = 0;
                        _imgCandidate.gameObject.SetActive(true);

                        _imgCandidate.transform.localPosition = new Vector3(_txtScore.TotalWidth + _txtScore.transform.localPosition.x + 5f, _txtScore.transform.localPosition.y, -10);
                        _txtVip.Text = (SingletonGameObjectBase<VipBenefitInfo>.Instance)._VipLevel.ToString();
                    }
                }
                break;

        }
    }

    /// <summary>
    /// The guild layout hides the point and VIP widgets and moves the score under the name's x. It
    /// then picks localization codes per mode. An unknown mode or a code missing from the data
    /// table logs an error and returns before any text is written.
    /// </summary>
    private void SetGuildRankUI()
    {
        if (_curGuildRankInfo == null)
        {
            Debug.LogError("_curGuildRankInfo is null");
            return;
        }

        _imgPoint.gameObject.SetActive(false);
        _imgVip.gameObject.SetActive(false);
        _txtName.gameObject.SetActive(true);
        _txtScore.gameObject.SetActive(true);

        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        Vector3 scorePos = _txtScore.transform.localPosition;
        // Only x is copied, so the score keeps its own y and z.
        scorePos.x = _txtName.transform.localPosition.x;
        _txtScore.transform.localPosition = scorePos;

        // The codes stay 0 only on the default branch, and that branch returns.
        int scoreCode = 0;
        int infoCode = 0;

        switch (_modeType)
        {
            case ModeInfoManager.ModeType.Infinity:
                scoreCode = 920234021;
                infoCode = 920234022;
                break;
            case ModeInfoManager.ModeType.BossRelay:
                scoreCode = 920235017;
                infoCode = 920235018;
                break;
            case ModeInfoManager.ModeType.Pvp:
                scoreCode = 920236028;
                infoCode = 920236029;
                break;
            default:
                Debug.LogError("unknown case! modeType is " + _modeType);
                return;
        }

        string scoreUnit = string.Empty;
        // Both codes must exist in the data table. If the score code is missing, the info code is
        // never checked.
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(scoreCode))
        {
            scoreUnit = LocalizationUtil.GetMent(scoreCode);
        }
        else
        {
            Debug.LogError("not has code or not has data. scoreCode : " + scoreCode);
            return;
        }

        string infoMent = string.Empty;
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(infoCode))
        {
            infoMent = LocalizationUtil.GetMent(infoCode);
        }
        else
        {
            Debug.LogError("not has code or not has data. infoCode : " + infoCode);
            return;
        }

        _txtName.SetCharacterSize(GuildNameTextSize);
        _txtScore.SetCharacterSize(GuildScoreTextSize);

        _txtName.Text = _curGuildRankInfo._Name;
        _txtScore.Text = _curGuildRankInfo._Score.ToString("N0") + scoreUnit;
        _txtInfo.Text = infoMent;
        SetRank(sb, _curGuildRankInfo._Rank);

        // The guild thumbnail uses the emblem's icon_img_key column. Without a table entry for the
        // emblem, the thumbnail is left as it was.
        if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_curGuildRankInfo._EmblemCode))
        {
            int imagePathKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curGuildRankInfo._EmblemCode, "icon_img_key");
            ChangeThumbnail(imagePathKey);
        }
    }

	/// <summary>
	/// Ranks 1 to 5 show _imgRank playing the animation named by the rank, so rank 3 plays "3".
	/// Every other rank, including 0, shows _txtRank as the number plus a localized suffix, such as
	/// 12 followed by that suffix. The builder is cleared before and after so callers can share it.
	/// </summary>
	private void SetRank(StringBuilder sb, int rank)
	{
		sb.Length = 0;
		switch ( rank)
		{
	        case 1:
	        case 2:
	        case 3:
	        case 4:
	        case 5:
	            _imgRank.gameObject.SetActive(true);
	            _imgRank.PlayAnim(rank.ToString());
	            _txtRank.gameObject.SetActive(false);
	            break;
	        default:
	            _imgRank.gameObject.SetActive(false);
	            _txtRank.gameObject.SetActive(true);
	            sb.Append(rank);
	            sb.Append(LocalizationUtil.GetMent(920235006));
	            _txtRank.Text = sb.ToString();
	            sb.Length = 0;
	            break;
		}
	}
	/// <summary>
	/// change image for pathKey
	/// </summary>
	/// <param name="pathKey">Path key.</param>
	public void ChangeThumbnail(int pathKey)
	{
		// Keys of 0 or less are ignored, and the current thumbnail stays. The sprite is requested
		// at 70 by 70, and the clip rect is refreshed when the load callback's argument tests
		// true.
		if (pathKey > 0)
		{
			_uiRoot.ChangeSimpleSprite(_imgThumbnail, pathKey, 70, 70, false, (obj) =>
				                                   {
				if (obj)
				{
					_uiLitemRoot.RefreshClipedRect();
				}
			}, true);
		}
	}
	
	/// <summary>
	/// Hides only the optional badges and clears the thumbnail. Texts, the VIP badge and the score
	/// are left for the fill methods to set.
	/// </summary>
	public	void	ResetBtnState()
	{
		if( _child == null)
		{
			return;
		}
		
		_imgCandidate.gameObject.SetActive( false);
		_imgPoint.gameObject.SetActive(false);
		_imgRank.gameObject.SetActive(false);
		_imgSpecialRank.gameObject.SetActive(false);
        _imgLeague.gameObject.SetActive(false);
		_uiRoot.ClearSimpleSprite(_imgThumbnail);
	}
	
	protected	void	OnClickInfo(ref POINTER_INFO ptr)
	{
		// Only the RELEASE event acts: other pointers are detargeted, click feedback plays, and
		// then the mode decides which player request is sent.
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			SingletonGameObjectBase< UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction( ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			switch(_modeType)
			{
			case ModeInfoManager.ModeType.Pvp:
                // Pvp rows first search the ranker by name. On success, any channel puppet with
                // that name is set as the other player, and the list is requested with the
                // _SearchNickInfo._charSeq held by OtherPlayerManager.
                if (_curGuildRankInfo == null && _pvpRankerInfo != null)
                {
                    ProtocolManager.Instance.characterProtocol.RequestSearchNick(_pvpRankerInfo._name, (isResult) =>
                    {
                        if (isResult)
                        {
                            Puppet puppet = SingletonGameObjectBase<ChannelActManager>.Instance.GetPuppet(_pvpRankerInfo._name);
                            if (puppet != null)
                                SingletonBase<OtherPlayerManager>.Instance.SetOtherPlayer(puppet._ActorRoot);
                            ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList(SingletonBase<OtherPlayerManager>.Instance._SearchNickInfo._charSeq);
                        }
                    });
                }
				break;
			default:
                // Other modes build the search info directly from _curRankInfo and request the
                // list by its char sequence. Guild rows send nothing in either branch.
                if (_curGuildRankInfo == null)
                {
                    SingletonBase<OtherPlayerManager>.Instance.SetSearchNickInfo(new OtherPlayerManager.SearchNickInfo(_curRankInfo._userSeq, _curRankInfo._charSeq, _curRankInfo._charCode, _curRankInfo._name));
                    ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList(_curRankInfo._charSeq);
                }
				break;
			}
		}
		else
		{
			return;
		}
	}
}
