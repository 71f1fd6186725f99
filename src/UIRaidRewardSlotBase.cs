/*
 * Keeps one list row's reward code, tab and my-ranking flag, and writes them into the row's view.
 * InsertItem stores the code and tab, marks the slot filled and enables the view. Initialize shows
 * the code's name and sets the marker from the flag. SetMyRanking may be called before or after
 * the view exists.
 */
using UnityEngine;

/// <summary>
/// A row of the raid reward list: the reward (its table code) for a rank, damage or season tier, with the hero's own tier marked.
/// </summary>
public class UIRaidRewardSlotBase : UILItemChildContainerBase
{
    protected SpriteText _txtName;
    protected PackedSprite _imgMyRanking;

    public int _rewardCode;
    public UIRaidRewardPopup.TabState _tab;
    public bool _isMyRanking;

    public UIRaidRewardSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    protected override int GetChildObjectPathKey()
    {
        return UIRaidRewardSlot.GetPrefabPathKey();
    }

    protected override void SetChildObject()
    {
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtName");
        _imgMyRanking = UIContainerRoot.FindChildComponent<PackedSprite>(_child.transform, "_imgMyRanking");
    }

    protected override void Initialize()
    {
        _txtName.Text = LocalizationUtil.GetName(_rewardCode);
        _imgMyRanking.gameObject.SetActive(_isMyRanking);
    }

    public void InsertItem(int rewardCode, UIRaidRewardPopup.TabState tab)
    {
        _rewardCode = rewardCode;
        _tab = tab;
        _isInit = true;
        EnableChildObject();
    }

    public void SetMyRanking(bool isMyRanking)
    {
        _isMyRanking = isMyRanking;
        // Without a child view the flag is only stored; Initialize reads it when it fills the
        // view.
        if (_child != null)
        {
            _imgMyRanking.gameObject.SetActive(isMyRanking);
        }
    }
}
