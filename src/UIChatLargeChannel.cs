/*
 * The world chat page. It shows the megaphone item count next to the input and sends typed lines
 * through ChatManager.SendChatMegaPhone. Refresh counts the megaphones again from the hero's
 * inventory. OnClickEnter sends text that begins with three slashes to CheatManager instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIChatLargeChannel : UIChatLargeBase
{
	public enum AttributeType
	{
		Megaphone,
		Square,
	}

	protected UIButton _btnAttribute;
	protected UITextField _txtFieldAttribute;
	protected SpriteText _txtAttribute;
	protected PackedSprite _imgMegaPhone;

	protected AttributeType _curAttributeType = AttributeType.Megaphone;
	
	protected int _megaPhoneCount = 0;

	public static string GetDefaultName()
	{
		return "UIChatLargeChannel";
	}

	public static UIChatLargeChannel Create(Transform parent)
	{
		UIChatLargeChannel ptr = Create<UIChatLargeChannel>(GetDefaultName(), 351070, false, null);

		ptr.Setup(parent);

		return ptr;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnAttribute = UIContainerRoot.FindChildComponent<UIButton>(_middleCenterContainer.transform, "_btnAttribute");
		_txtFieldAttribute = UIContainerRoot.FindChildComponent<UITextField>(_btnAttribute.transform, "_txtFieldAttribute");
		_txtFieldAttribute.alert = true;
		_txtAttribute = UIContainerRoot.FindChildComponent<SpriteText>(_txtFieldAttribute.transform, "_txtAttribute");
		_imgMegaPhone = UIContainerRoot.FindChildComponent<PackedSprite>(_btnAttribute.transform, "_imgMegaPhone");
	}

	public override void Setup(Transform parent)
	{
		base.Setup(parent);
 
		SetAnchorPosition(_btnAttribute.transform, UIConstants.Anchor.Lower_Left);
		GameUtil.LocalTranslate(_btnAttribute.transform, 140, 60, 0);
		
		SetMegaPhoneCount();
		// The count field only displays a value and cannot be edited.
		_txtFieldAttribute.controlIsEnabled = false;
		_txtFieldAttribute.Text = _megaPhoneCount.ToString();

		_btnAttribute.AddInputDelegate(OnClickAttribute);
	}

	public override void Refresh()
	{
		SetMegaPhoneCount();
	}
	
	private void SetMegaPhoneCount()
	{
		// Adds up _Amount over every inventory stack that has the megaphone code. For example,
		// stacks of 3 and 2 show "5".
		_megaPhoneCount = 0;

		Inventory inventory = SingletonBase<ItemManager>.Instance.GetInventory(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		List<ItemBase> itemList = inventory.GetItemList();
	
		for (int i = 0; i < itemList.Count; ++i)
		{
			if(ChatManager._MegaPhoneCode == itemList[i]._ItemCode)
			{
				_megaPhoneCount += itemList[i]._Amount;
			}
		}

		SetAttribute(_megaPhoneCount.ToString());
	}

	protected void OnClickAttribute(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
	}

	public override void SetAttribute(string attr)
	{
		base.SetAttribute(attr);

		_txtFieldAttribute.Text = attr;
	}

	protected override void OnClickEnter()
	{
		if (false == string.IsNullOrEmpty(_txtFieldInput.Text))
		{
			// The text must be longer than 3 characters to count as a command, so "///" alone is
			// sent as chat. "///abc" passes "abc" to CheatManager.
			if (3 < _txtFieldInput.Text.Length)
			{
				string command = _txtFieldInput.Text.Substring(0, 3);

				if ("///" == command)
				{
					SingletonGameObjectBase<CheatManager>.Instance.DoCheatFromString(_txtFieldInput.Text.Substring(3));
					base.OnClickEnter();
					return;
				}
			}

			SendChatMegaPhone();
		}

		// Resets the input to the placeholder after sending.
		base.OnClickEnter();
	}

	private void SendChatMegaPhone()
	{
		SingletonGameObjectBase<ChatManager>.Instance.SendChatMegaPhone(_txtFieldInput.Text);
	}
}
