/*
 * The whisper page. It adds a recipient field beside the input, filled either by SetAttribute or
 * by typing. Only when both the recipient field and the message field hold text does OnClickEnter
 * send through ChatManager.SendChatSecret. Recipient entries are cut to 10 characters, and an
 * empty entry restores the last text.
 */
using UnityEngine;

public class UIChatLargeSecret : UIChatLargeBase
{
	protected UIButton _btnAttribute;
	protected UITextField _txtFieldAttribute;
	protected SpriteText _txtAttribute;

	/// <summary>
	/// Holds the text that an empty recipient commit restores. It starts as the localized
	/// placeholder and is updated on each tap.
	/// </summary>
	private string _emptyFromNick;

	public static string GetDefaultName()
	{
		return "UIChatLargeSecret";
	}

	public static UIChatLargeSecret Create(Transform parent)
	{
		UIChatLargeSecret ptr = Create<UIChatLargeSecret>(GetDefaultName(), 351071, false, null);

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
	}

	public override void Setup(Transform parent)
	{
		base.Setup(parent);

		SetAnchorPosition(_btnAttribute.transform, UIConstants.Anchor.Lower_Left);
		GameUtil.LocalTranslate(_btnAttribute.transform, 140, 60, 0);

		_emptyFromNick = LocalizationUtil.GetMent(920263005);
		_txtAttribute.Text = _emptyFromNick;

		// Committing on loss of focus means that leaving the field also runs
		// OnCommitAttributeField.
		_txtFieldAttribute.commitOnLostFocus = true;
		_txtFieldAttribute.AddInputDelegate(OnClickAttribute);
		_txtFieldAttribute.AddCommitDelegate(OnCommitAttributeField);
		_btnAttribute.enabled = false;
	}

	public override void SetAttribute(string attr)
	{
		base.SetAttribute(attr);

		_txtFieldAttribute.Text = attr;
	}

	protected override void OnClickEnter()
	{
		// If either field is empty, nothing is sent and the input keeps its text.
		if (false == string.IsNullOrEmpty(_txtFieldAttribute.Text) &&
			false == string.IsNullOrEmpty(_txtFieldInput.Text))
		{
			SingletonGameObjectBase<ChatManager>.Instance.SendChatSecret(_txtInput.Text, _txtAttribute.Text);
			base.OnClickEnter();
		}
	}

	private void OnClickAttribute(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		// Saves the current text so that an empty commit can restore it, then clears the field for
		// typing.
		_emptyFromNick = _txtFieldAttribute.Text;

		_txtFieldAttribute.Text = string.Empty;
	}

	private void OnCommitAttributeField(IKeyFocusable field)
	{
		if (null == this)
			return;

		if (null == _txtFieldInput)
			return;

		if (string.IsNullOrEmpty(_txtFieldAttribute.Text))
		{
			_txtFieldAttribute.Text = _emptyFromNick;
		}
		else
		{
			string attrText = _txtFieldAttribute.Text;

			// limit align.
			if (10 < attrText.Length)
			{
				_txtFieldAttribute.Text = attrText.Substring(0, 10);
			}
		}
	}
}
