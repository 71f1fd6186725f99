/*
 * The guild chat page: the base layout with the input centered horizontally, sending lines through
 * ChatManager.SendChatGuild, with the same three-slash command route as the world page.
 */
using UnityEngine;

public class UIChatLargeGuild : UIChatLargeBase
{
	public static string GetDefaultName()
	{
		return "UIChatLargeGuild";
	}

	public static UIChatLargeGuild Create(Transform parent)
	{
		UIChatLargeGuild ptr = Create<UIChatLargeGuild>(GetDefaultName(), 351072, false, null);

		ptr.Setup(parent);

		return ptr;
	}

	public override void Setup(Transform parent)
	{
		base.Setup(parent);

		Vector3 localPos = _imgInputBg.transform.localPosition;

		// The base Setup shifted the input by -500 from its lower-right anchor; setting x to 0
		// replaces that horizontal shift and keeps the vertical one.
		localPos.x = 0;

		_imgInputBg.transform.localPosition = localPos;
	}

	public override void Refresh()
	{
		base.Refresh();
	}

	protected override void OnClickEnter()
	{
		if (false == string.IsNullOrEmpty(_txtFieldInput.Text))
		{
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

			SendChatGuild();
		}

		base.OnClickEnter();
	}

	private void SendChatGuild()
	{
		SingletonGameObjectBase<ChatManager>.Instance.SendChatGuild(_txtFieldInput.Text);
	}
}
