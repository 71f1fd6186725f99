/*
 * Shows one raid reward tile: a title, a value text listing up to two reward items with icons and
 * grade badges, and an explanation line. Create places the tile in a 2x2 grid by index, and Setup
 * only stores the index. The content comes from a later SetInfo call, which picks texts by reward
 * type and hands the item list to SetRewardItems. That method fills the two ItemSlot entries
 * through SetItemInfo or ClearItemInfo; SetItemInfo builds _txtRewardValue line by line, while
 * SetImg and SetGrade update the slot images and create grade badges on first use.
 */
using Holoville.HOTween;
using System;
using System.Text;
using UnityEngine;

public class UIBtnRaidSuccessReward : UIContainerRoot
{
    // components
    protected BTButton _btBg;

    protected SpriteText _txtReward;
    protected SpriteText _txtRewardValue;
    protected SpriteText _txtExplain;

    // etc
    protected int _itemSlotCount = 2;
    protected ItemSlot[] _itemSlots;

    // Index
    public int _Index;
    public RaidInfo.RaidRewardInfo _RaidInfo;
	
	public static UIBtnRaidSuccessReward Create(Transform parent, int index)
	{
        Vector3 position;
        // Indexes 0 and 1 form the top row at Y 55 and 2 and 3 the bottom row at Y -100, left at X
        // -230 and right at X 230; any other index lands at the parent's origin.
        switch (index)
        {
            case 0: position = new Vector3(-230f, 55f, 0f); break;
            case 1: position = new Vector3(230f, 55f, 0f); break;
            case 2: position = new Vector3(-230f, -100f, 0f); break;
            case 3: position = new Vector3(230f, -100f, 0f); break;
            default: position = new Vector3(0f, 0f, 0f); break;
        }

        UIBtnRaidSuccessReward _result = CreateChild<UIBtnRaidSuccessReward>(parent, 4484, "UIBtnRaidSuccessReward", position);		
		_result.Setup(index);
		
		return _result;
	}
	
	// Unity Event
    protected void Awake()
    {
        SetChild();
    }
	
	protected void SetChild()
	{
        StringBuilder sb = new StringBuilder();

		_btBg = FindChildComponent<BTButton>(transform, "_btBg");

        _txtReward = FindChildComponent<SpriteText>(_btBg.transform, "_txtReward");
        _txtRewardValue = FindChildComponent<SpriteText>(_btBg.transform, "_txtRewardValue");
        _txtExplain = FindChildComponent<SpriteText>(_btBg.transform, "_txtExplain");

        // The slot count is fixed at two, so the prefab must hold children named _imgSlotBg1 and
        // _imgSlotBg2, each with an _imgItem child, because the loop builds the names from i + 1
        // and dereferences each found background.
        _itemSlots = new ItemSlot[_itemSlotCount];
        for (int i = 0; i < _itemSlotCount; i++)
        {
            _itemSlots[i] = new ItemSlot();

            sb.Append("_imgSlotBg");
            sb.Append(i + 1);
            _itemSlots[i]._imgSlotBg = FindChildComponent<PackedSprite>(_btBg.transform, sb.ToString());
            // Emptying the builder lets it be reused for the next slot name.
            sb.Length = 0;

            _itemSlots[i]._imgItem = FindChildComponent<SimpleSprite>(_itemSlots[i]._imgSlotBg.transform, "_imgItem");
        }
	}
	
	public void Setup(int index)
	{
        this._Index = index;
	}

    public void SetInfo(RaidInfo.RaidRewardInfo raidInfo)
	{
        this._RaidInfo = raidInfo;
        // A null reward info is stored but leaves every text and slot as it was.
        if(_RaidInfo == null)
        {
            return;
        }

        switch (raidInfo._Type)
        {
            case 0:
                _txtExplain.SetCharacterSize(26f);
                _txtReward.Text = LocalizationUtil.GetMent(920278405);
                if (_RaidInfo._RewardItemList != null && _RaidInfo._RewardItemList.Count > 0)
                {
                    SetRewardItems();
                    StringBuilder sb = new StringBuilder();
                    // A positive _Value2 gives the percent form, e.g. _Value1 "30" shows "~30%".
                    // Otherwise _Value1 "1" to "3" show without the tilde ("2" plus the localized
                    // suffix), and any other value gets it ("~5" plus the suffix).
                    if(this._RaidInfo._Value2 > 0)
                    {
                        sb.Append("~");
                        sb.Append(this._RaidInfo._Value1);
                        sb.Append("%");
                    }
                    else
                    {
                        switch (this._RaidInfo._Value1)
                        {
                            case "1":
                            case "2":
                            case "3":
                                break;
                            default:
                                sb.Append("~");
                                break;
                        }
                        sb.Append(this._RaidInfo._Value1);
                        sb.Append(LocalizationUtil.GetMent(920234006));
                    }
                    _txtExplain.Text = sb.ToString();
                    sb.Length = 0;

                }
                else
                {
                    _txtRewardValue.Text = LocalizationUtil.GetMent(920278412); // none
                    _txtExplain.Text = string.Empty;
                }
                break;
            case 1:
                _txtExplain.SetCharacterSize(22f);
                _txtReward.Text = LocalizationUtil.GetMent(920278406);
                if (_RaidInfo._RewardItemList != null && _RaidInfo._RewardItemList.Count > 0)
                {
                    SetRewardItems();

                    StringBuilder sb = new StringBuilder();
                    sb.Append(LocalizationUtil.GetMent(920278407));

                    int _temp;
                    string _textOut;
                    // SplitScore splits _Value1 into a number and a trailing text; the number gets
                    // group separators, so 12345 prints as 12,345 under a culture using commas,
                    // and the text follows it.
                    GameUtil.SplitScore(this._RaidInfo._Value1, out _temp, out _textOut);
                    sb.Append(_temp.ToString("N0"));    // #,##0;
                    sb.Append(_textOut);
                    sb.Append(LocalizationUtil.GetMent(920278408));

                    _txtExplain.Text = sb.ToString();
                    sb.Length = 0;
                }
                else
                {
                    _txtRewardValue.Text = LocalizationUtil.GetMent(920278412); // none
                    _txtExplain.Text = string.Empty;
                }
                break;
            // Types 2 and 3 display identically; any other type changes no text.
            case 2: 
            case 3:
                _txtExplain.SetCharacterSize(26f);
                _txtReward.Text = LocalizationUtil.GetMent(920278409); // raid reward
				if (_RaidInfo._RewardItemList != null && _RaidInfo._RewardItemList.Count > 0)
                {					
                    SetRewardItems();
					_txtExplain.Text = LocalizationUtil.GetMent(920278410);	// + random equipment		

				}
				else
				{					
					_txtExplain.Text = string.Empty;
					_txtRewardValue.Text = LocalizationUtil.GetMent(920278412); // none
				}
                break;
        }
	}

    public void SetRewardItems()
    {
        int count = 0;
        if (_RaidInfo._RewardItemList != null)
        {
            count = _RaidInfo._RewardItemList.Count;
        }

        // Only counts of one or two draw items. One item hides the second slot, two show both, and
        // zero or more than two hide the second slot and empty the value text without touching
        // slot 0.
        switch (count)
        {
            case 1: 
                // 아이템 1개
                _itemSlots[1]._imgSlotBg.gameObject.SetActive(false);

                // Emptied before slot 0 is written because SetItemInfo appends to this text for
                // later slots.
                _txtRewardValue.Text = string.Empty;
                // An entry with a non-positive item code or amount is shown as an empty slot
                // instead of being looked up.
                if (this._RaidInfo._RewardItemList[0]._ItemCode > 0 && this._RaidInfo._RewardItemList[0]._Amount > 0)
                {
                    ItemTableInfo _newItem = new ItemTableInfo(this._RaidInfo._RewardItemList[0]._ItemCode);
                    if (_newItem != null)
                    {
                        SetItemInfo(0, _newItem, this._RaidInfo._RewardItemList[0]._Amount);
                    }
                    else
                    {
                        ClearItemInfo(0);
                    }
                }
                else
                {
                    ClearItemInfo(0);
                }
                break;
            case 2:
                // 아이템 2개
                _itemSlots[1]._imgSlotBg.gameObject.SetActive(true);

                _txtRewardValue.Text = string.Empty;

                for (int i = 0; i < count; i++)
                {
                    if (this._RaidInfo._RewardItemList[i]._ItemCode > 0 && this._RaidInfo._RewardItemList[i]._Amount > 0)
                    {
                        ItemTableInfo _newItem = new ItemTableInfo(this._RaidInfo._RewardItemList[i]._ItemCode);
                        if (_newItem != null)
                        {
                            SetItemInfo(i, _newItem, this._RaidInfo._RewardItemList[i]._Amount);
                        }
                        else
                        {
                            ClearItemInfo(i);
                        }
                    }
                    else
                    {
                        ClearItemInfo(i);
                    }
                }
                break;
            default:
                _itemSlots[1]._imgSlotBg.gameObject.SetActive(false);
                _txtRewardValue.Text = string.Empty;
                break;
        }
    }

    public void SetItemInfo(int targetIndex, ItemTableInfo tableInfo, int amount)
    {
        StringBuilder sb = new StringBuilder();

        // Later slots append a new line to the existing text, so slots must be filled in order
        // from 0. For example, item A with amount 1500 in slot 0 and item B with 3 in slot 1 give
        // "A 1,500" plus the count word, then a new line with "B 3" plus the count word.
        if (targetIndex > 0)
        {
            sb.Append(_txtRewardValue.Text);
            sb.Append("\n");
        }
        sb.Append(tableInfo.ItemName);
        sb.Append(" ");
        sb.Append(amount.ToString("N0"));
        sb.Append(LocalizationUtil.GetMent(920278411)); // count

        _txtRewardValue.Text = sb.ToString();
        sb.Length = 0;

        SetImg(targetIndex, tableInfo.IconPathKey);
        SetGrade(targetIndex, tableInfo.GradeInt);


    }
    
    public void SetImg(int targetIndex, int pathKey)
    {
        // A non-positive path key clears the icon instead of loading a 64x64 sprite.
        if (pathKey > 0)
        {
            ChangeSimpleSprite(_itemSlots[targetIndex]._imgItem, pathKey, 64, 64);
        }
        else
        {
            ClearSimpleSprite(_itemSlots[targetIndex]._imgItem);
        }
    }

    public void SetGrade(int targetIndex, int gradInt)
    {
        // The badge is created on first use and kept afterwards; its animation is picked by the
        // grade number as text, e.g. grade 3 plays "3".
        if (_itemSlots[targetIndex]._imgGrade == null)
        {
            CreateImgGrade(targetIndex);
        }

        if (_itemSlots[targetIndex]._imgGrade != null)
        {
            _itemSlots[targetIndex]._imgGrade.gameObject.SetActive(true);
            _itemSlots[targetIndex]._imgGrade.PlayAnim(gradInt.ToString());
        }
    }

    /// <summary>
    /// Hides the badge and clears the icon but leaves the slot background visible.
    /// </summary>
    public void ClearItemInfo(int targetIndex)
    {
        if (_itemSlots[targetIndex]._imgGrade != null)
        {
            _itemSlots[targetIndex]._imgGrade.gameObject.SetActive(false);
        }

        ClearSimpleSprite(_itemSlots[targetIndex]._imgItem);
    }

    public void CreateImgGrade(int targetIndex)
    {
        if (_itemSlots[targetIndex]._imgGrade == null)
        {
            // The badge is a child of the slot background, placed 10 units in front, and is sized
            // to 74x74 only when it exists.
            _itemSlots[targetIndex]._imgGrade = CreateChild<PackedSprite>(_itemSlots[targetIndex]._imgSlotBg.transform, 351008, "UIBtnBagImgGrade", new Vector3(0, 0, -10));
        }

        if (_itemSlots[targetIndex]._imgGrade != null)
        {
            _itemSlots[targetIndex]._imgGrade.SetSize(74, 74);
        }
    }

    // etc class
    public class ItemSlot
    {
        /// <summary>
        /// _imgSlotBg and _imgItem are found in SetChild; _imgGrade stays null until CreateImgGrade
        /// runs.
        /// </summary>
        public PackedSprite _imgSlotBg;
        public SimpleSprite _imgItem;
        public PackedSprite _imgGrade;
    }
}
