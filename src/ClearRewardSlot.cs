/*
 * Fills one replay-reward slot from the data table: SetText builds keys such as "replay1_count"
 * and "replay1_gold" from the slot index, marks the slot complete once the replay count reaches
 * the required count, then sets the reward text and icon. Reward types are scanned in a fixed
 * order and each one with a positive value overwrites the text and icon, so the last such type is
 * the one shown. The icon is then placed to the left of the text.
 */
using UnityEngine;
using System.Text;
using OBTARIX;

public class ClearRewardSlot
{
	protected UIWorldmap _uiParent;

	public UIButton _container; // UIButton
	public PackedSprite _imgComplete;
	public SpriteText _txtRepeat;
	public SpriteText _txtRewardValue;
	public SimpleSprite _imgReward;

	public ClearRewardSlot(){}
	public ClearRewardSlot(UIWorldmap uiParent, Transform parent,string name)
	{
		_uiParent = uiParent;
		SetChild(parent, name);
	}

	public void SetChild(Transform parent, string name)
	{
		_container = UIContainerRoot.FindChildComponent<UIButton>(parent,name);
		_imgComplete = UIContainerRoot.FindChildComponent<PackedSprite>(_container.transform,"_imgComplete");
		_txtRepeat = UIContainerRoot.FindChildComponent<SpriteText>(_container.transform,"_txtRepeat");
		_txtRewardValue = UIContainerRoot.FindChildComponent<SpriteText>(_container.transform,"_txtRewardValue");
		_imgReward = UIContainerRoot.FindChildComponent<SimpleSprite>(_txtRewardValue.transform,"_imgReward");
	}

	public void Setup()
	{
		// Sets placeholder text and clears the repeat text before SetText fills the slot.
		_txtRewardValue.Text = LocalizationUtil.GetMent(920202103);
		_txtRepeat.Text = string.Empty;
	}

	public void SetText(int index, int stageCode, int rewardCode, int replay)
	{
		Constants.StringReplace stringReplace;

		StringBuilder builder = new StringBuilder();
		// Index is zero-based and keys are one-based: index 0 reads "replay1_count", and "replay1"
		// is kept as the prefix for the type keys.
		builder.AppendFormat("replay{0}", index + 1);
		string key = builder.ToString();
		builder.Append("_count");
		int count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (rewardCode, builder.ToString ());
		
		// Complete once replay is at or above the required count, e.g. 3 plays of 3.
		bool isReplay = replay >= count ? true : false;
		
		builder.Length = 0;
		
		// The required count is substituted into a localized template.
		stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920202104), new string[]{count.ToString()});
		_txtRepeat.Text = stringReplace._NewText;
		_imgComplete.gameObject.SetActive(isReplay);
		
		string[] typeArray = new string[]{ "gold", "gem", "ticket", "hp", "mp", "cash_item_code"};
		for(int i = 0; i < typeArray.Length; i++)
		{
			builder.Length = 0;
			// Keys join the prefix and type, e.g. "replay1_gem"; types with no data or a value of
			// zero or less are skipped.
			builder.AppendFormat ("{0}_{1}", key, typeArray[i]);
			if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(rewardCode, builder.ToString()))
			{
				int value = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (rewardCode, builder.ToString ());
				if(0 < value)
				{
					switch(i)
					{
					case 0:
						{
							_txtRewardValue.Text = GameUtil.GetRewardString(value);
							
							_uiParent.ChangeSimpleSprite(_imgReward, 160000, 40, 40, false);
						}
						break;
					case 1:
						{
							_txtRewardValue.Text = value.ToString();
							
							_uiParent.ChangeSimpleSprite(_imgReward, 160001, 40, 40, false);
						}
						break;
					case 2:
						{
							_txtRewardValue.Text = value.ToString();
							
							_uiParent.ChangeSimpleSprite(_imgReward, 160002, 40, 40, false);
						}
						break;
					case 3:
						{
							_uiParent.ChangeSimpleSprite(_imgReward, UIConstants.UIConst.GetItemImagePathKey( 100210008 ), 40, 40, false);
							_txtRewardValue.Text = value.ToString();
						}
						break;
					case 4:
						{
							_uiParent.ChangeSimpleSprite(_imgReward, UIConstants.UIConst.GetItemImagePathKey( 100210009 ), 40, 40, false);
							_txtRewardValue.Text = value.ToString();
						}
						break;
					case 5:
						{
							// For this type the value is an item code that picks the icon, while
							// the number shown comes from the separate "_cash_item_count" field.
							builder.Length = 0;
							builder.AppendFormat("{0}_cash_item_count", key);
							int cahsItemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (rewardCode, builder.ToString ());

							_uiParent.ChangeSimpleSprite(_imgReward, UIConstants.UIConst.GetItemImagePathKey( value ), 40, 40, false);
							_txtRewardValue.Text = cahsItemCount.ToString();
						}
						break;
					}
					// Moves the icon left by the text width plus a 30-unit gap, with z at -10.
					_imgReward.transform.localPosition = new Vector3(-(_txtRewardValue.TotalWidth+30.0f),0,-10);
				}
			}
		}
	}
}
