/*
 * Shows one boss-raid ranking entry inside a scrolling list item. A pooled UIBossRaidSlot prefab
 * instance is taken from PrefabPoolManager and later returned to it. SetChildObject caches the
 * named widgets and clears them. InsertItem stores a RaidRankerInfo, and Initialize fills the
 * widgets only once a ranker is set. The info button opens the character view of the ranked
 * player.
 */
using System.Text;
using UnityEngine;

public class UIBossRaidSlotBase : UILItemChildContainerBase
{
    /// <summary>
    /// Component on the pooled child object. It is kept so DetachChildObject can hand it back to
    /// the pool and sprite calls can go through it.
    /// </summary>
    protected UIBossRaidSlot _uiRoot;

    protected UIButton _btnSlotBg;
    protected BTButton _btnBg;
    protected UIButton _btnInfo;
    protected SpriteText _txtInfo;
    protected PackedSprite _imgRank;
    protected SimpleSprite _imgThumbnail;
    protected PackedSprite _imgVip;
    protected SpriteText _txtVip;
    protected SpriteText _txtName;
    protected SpriteText _txtRank;
    protected BTButton _btnDamage;
    protected SpriteText _txtDamage;
    protected SpriteText _txtDamageValue;

    /// <summary>
    /// Ranker shown by this slot. InsertItem sets it, and both the display code and the click
    /// handler read it.
    /// </summary>
    public RaidRankerInfo _curRankInfo;

    public UIBossRaidSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    /// <summary>
    /// Returns the child's UIBossRaidSlot to the pool under its type name, which is the same key
    /// GetChildResource reads. The component is looked up first in case SetChildObject never cached
    /// it.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UIBossRaidSlot>();
        }

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIBossRaidSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIBossRaidSlot.GetPrefabPathKey();
    }

    /// <summary>
    /// Takes a pooled UIBossRaidSlot if one is available. Returns null when the pool yields nothing
    /// of that type.
    /// </summary>
    protected override GameObject GetChildResource()
    {
        var slot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIBossRaidSlot).ToString()) as UIBossRaidSlot;
        return (slot == null) ? null : slot.gameObject;
    }

    /// <summary>
    /// Each lookup below searches under a parent found on an earlier line, so these lines follow
    /// the prefab's nesting and must keep their order.
    /// </summary>
    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

        _uiRoot = _child.GetComponent<UIBossRaidSlot>();
        
        _btnSlotBg = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnSlotBg");
        _btnBg = UIContainerRoot.FindChildComponent<BTButton>(_btnSlotBg.transform, "_btnBg");
        _btnInfo = UIContainerRoot.FindChildComponent<UIButton>(_btnBg.transform, "_btnInfo");
        _btnInfo.SetInputDelegate(OnClickInfo);
        _txtInfo = UIContainerRoot.FindChildComponent<SpriteText>(_btnInfo.transform, "_txtInfo");

        _imgRank = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgRank");
        _imgThumbnail = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnBg.transform, "_imgThumbnail");
        _imgVip = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgVip");
        _txtVip = UIContainerRoot.FindChildComponent<SpriteText>(_imgVip.transform, "_txtVip");
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtName");
        _txtRank = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtRank");

        _btnDamage = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform, "_btnDamage");
        _txtDamage = UIContainerRoot.FindChildComponent<SpriteText>(_btnDamage.transform, "_txtDamage");
        _txtDamageValue = UIContainerRoot.FindChildComponent<SpriteText>(_txtDamage.transform, "_txtDamageValue");

        // Clears the rank badge and thumbnail left over from an earlier use of the pooled
        // instance.
        ResetBtnState();
    }

    /// <summary>
    /// Without a stored ranker, the slot stays in the cleared state set by SetChildObject.
    /// </summary>
    protected override void Initialize()
    {
        if (_curRankInfo != null)
        {
            SetBtnState();
        }
    }

    /// <summary>
    /// Stores the ranker, marks the slot initialized and enables the child object. It then has the
    /// list root refresh its clipped rect, because the slot's content changed.
    /// </summary>
    public void InsertItem(RaidRankerInfo rankInfo)
    {
        _curRankInfo = rankInfo;
        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    /// <summary>
    /// Fills every cached widget from _curRankInfo: thumbnail, name, damage caption and value, rank
    /// badge or rank text, info button state and VIP number. It does nothing before the child
    /// object exists.
    /// </summary>
    private void SetBtnState()
    {
        if (_child == null)
        {
            return;
        }

        StringBuilder str = new StringBuilder();

        // A class code of zero or less has no thumbnail, so the sprite is cleared instead.
        if (_curRankInfo != null && _curRankInfo._ClassCode > 0)
        {
            ChangeThumbnail((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curRankInfo._ClassCode, "thumbnail_key"));
        }
        else
        {
            _uiRoot.ClearSimpleSprite(_imgThumbnail);
        }

        _txtName.Text = _curRankInfo._Name;
        _txtInfo.Text = LocalizationUtil.GetMent(920234005);
        str.Append(_curRankInfo._Score);
        str.Append(LocalizationUtil.GetMent(920234007));
        str.Length = 0;

        _txtDamage.Text = LocalizationUtil.GetMent(920278008);
        // The value label sits 20 units right of the caption's measured width, so it follows the
        // caption's length in any language.
        _txtDamageValue.transform.localPosition = new Vector3(_txtDamage.TotalWidth + 20, 0, -10);
        // Group separators and no decimals. For example, 1234567 becomes "1,234,567" in a culture
        // using commas, followed by _ScoreUnit.
        str.Append(_curRankInfo._Score.ToString("N0"));
        str.Append(_curRankInfo._ScoreUnit);
        _txtDamageValue.Text = str.ToString();
        str.Length = 0;

        // Ranks 1 to 5 play a badge animation named after the rank, so rank 3 plays "3". Any other
        // rank hides the badge and shows the number followed by a localized suffix.
        switch (_curRankInfo._Rank)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                _imgRank.gameObject.SetActive(true);
                _imgRank.PlayAnim(_curRankInfo._Rank.ToString());
                _txtRank.gameObject.SetActive(false);
                break;
            default:
                _imgRank.gameObject.SetActive(false);
                _txtRank.gameObject.SetActive(true);
                str.Append(_curRankInfo._Rank);
                str.Append(LocalizationUtil.GetMent(920234006));
                _txtRank.Text = str.ToString();
                str.Length = 0;
                break;
        }

        // The button is disabled when the entry's user sequence equals the local user's, so only
        // other players' entries open a character view.
        _btnInfo.controlIsEnabled = SingletonBase<GameInfo>.Instance._userInfo._Sequence != _curRankInfo._UserSeq;
        // Padded to two digits, so VIP 7 shows "07".
        _txtVip.Text = _curRankInfo._Vip.ToString("00");

        _uiLitemRoot.RefreshClipedRect();
    }

    /// <summary>
    /// Loads the sprite for pathKey into the thumbnail at 70 by 70. Keys of zero or less leave the
    /// current sprite as it is. Clipping is refreshed only when the load callback reports true.
    /// </summary>
    public void ChangeThumbnail(int pathKey)
    {
        if (pathKey > 0)
        {
            _uiRoot.ChangeSimpleSprite(_imgThumbnail, pathKey, 70, 70, false, (obj) =>
            {
                if (obj == true)
                {
                    _uiLitemRoot.RefreshClipedRect();
                }
            });
        }
    }
    public void ResetBtnState()
    {
        if (_child == null)
        {
            return;
        }

        _imgRank.gameObject.SetActive(false);
        _uiRoot.ClearSimpleSprite(_imgThumbnail);
    }

    /// <summary>
    /// Reacts only to a tap. It releases other UI targets, plays the click animation and button
    /// sound, then opens the view for this ranker's user and character sequence.
    /// </summary>
    protected void OnClickInfo(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
            UIOtherPlayerCharactersInfo.Create(_curRankInfo._UserSeq, _curRankInfo._CharSeq);
        }
    }
}
