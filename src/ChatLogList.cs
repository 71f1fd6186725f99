using System.Collections.Generic;

/// <summary>
/// The chat lines kept per tab, so that a chat window opened later shows them. Each tab keeps the
/// last Chat.ChatConstants.LogMaxSize lines.
/// </summary>
public class ChatLogList
{
    private List<ChatInfo>[] _logs = new List<ChatInfo>[(int)Chat.ChatTab.End];

    public void Add(Chat.ChatTab tab, ChatInfo info)
    {
        int index = (int)tab;
        if (index < 0 || index >= _logs.Length || info == null)
        {
            return;
        }

        if (_logs[index] == null)
        {
            _logs[index] = new List<ChatInfo>();
        }
        _logs[index].Add(info);
        while (_logs[index].Count > Chat.ChatConstants.LogMaxSize)
        {
            _logs[index].RemoveAt(0);
        }
    }

    /// <summary>
    /// The lines of the tab, oldest first; null when the tab holds none.
    /// </summary>
    public List<ChatInfo> GetInfoList(Chat.ChatTab tab)
    {
        int index = (int)tab;
        if (index < 0 || index >= _logs.Length)
        {
            return null;
        }
        return _logs[index];
    }

    public void Clear(Chat.ChatTab tab)
    {
        int index = (int)tab;
        if (index >= 0 && index < _logs.Length)
        {
            _logs[index] = null;
        }
    }
}
