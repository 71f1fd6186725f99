using System.Collections.Generic;

/// <summary>
/// The heroes of the account, in the order the server lists them, for the character select
/// screen.
/// </summary>
public class LobbyCharacterManager : SingletonBase<LobbyCharacterManager>
{
    private List<Constants.LobbyCharacterInfo> _lobbyCharacterList = new List<Constants.LobbyCharacterInfo>();

    /// <summary>
    /// The character slots the account has open, as the server keeps them; the list offers the
    /// others for sale.
    /// </summary>
    public int _OpenSlotCount { get; set; }

    public void ClearCharacterList()
    {
        _lobbyCharacterList.Clear();
    }

    /// <summary>
    /// Replaces the whole list with the server's.
    /// </summary>
    public void SetLobbyCharacter(List<Constants.LobbyCharacterInfo> list)
    {
        _lobbyCharacterList = new List<Constants.LobbyCharacterInfo>(list);
    }

    /// <summary>
    /// A hero with a sequence already listed replaces that entry; a new one goes to the end.
    /// </summary>
    public void AddLobbyCharacter(Constants.LobbyCharacterInfo info)
    {
        int index = GetLobbyCharacterIndex(info._Sequence);
        if (index >= 0)
        {
            _lobbyCharacterList[index] = info;
        }
        else
        {
            _lobbyCharacterList.Add(info);
        }
    }

    public void DelCharacter(int sequence)
    {
        int index = GetLobbyCharacterIndex(sequence);
        if (index >= 0)
        {
            _lobbyCharacterList.RemoveAt(index);
        }
    }

    /// <summary>
    /// The hero with this sequence, or an empty info (sequence 0) when there is none.
    /// </summary>
    public Constants.LobbyCharacterInfo GetLobbyCharacter(int sequence)
    {
        int index = GetLobbyCharacterIndex(sequence);
        return index >= 0 ? _lobbyCharacterList[index] : default(Constants.LobbyCharacterInfo);
    }

    public Constants.LobbyCharacterInfo GetLobbyCharacterByIndex(int index)
    {
        return _lobbyCharacterList[index];
    }

    /// <summary>
    /// Position of the hero in the list, or -1.
    /// </summary>
    public int GetLobbyCharacterIndex(int sequence)
    {
        return _lobbyCharacterList.FindIndex(c => c._Sequence == sequence);
    }

    public int GetLobbyCharacterCount()
    {
        return _lobbyCharacterList.Count;
    }

    public List<Constants.LobbyCharacterInfo> GetLobbyCharacterList()
    {
        return _lobbyCharacterList;
    }

    /// <summary>
    /// Turns the character select screen to hero creation.
    /// </summary>
    public void TryChange_CreateCharacterScene()
    {
        SingletonGameObjectBase<CharacterSelector>.Instance.SetCharacters(false);
    }
}
