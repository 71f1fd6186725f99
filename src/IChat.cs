/// <summary>
/// Chat view contract: insert a message into a tab, show or hide the view, toggle the secret and
/// guild flags, and destroy it.
/// </summary>
public interface IChat
{
	void InsertChat(Chat.ChatTab tab, ChatInfo info);

	void Destroy();

	void SetActive(bool active);

	void SetEnableNewSecret(bool isEnable);

	void SetEnableNewGuild(bool isEnable);
}
