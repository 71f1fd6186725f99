using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the server list the sign-in connection sends, the recommended servers among them, the
/// server the player last logged in to and the one chosen now.
/// </summary>
public class ServerListManager : SingletonBase<ServerListManager>
{
    private const string _lastLoginKey = "LastLoginServerID";

    public List<ServerInfo> _serverInfoList = new List<ServerInfo>();
    public List<ServerInfo> _serverInfoRecommendList = new List<ServerInfo>();

    /// <summary>
    /// The server the player last chose, or, when that one is not in the list, the first
    /// recommended server, else the first server.
    /// </summary>
    public ServerInfo LastLoginInfo { get; private set; }

    private ServerInfo _curSelectInfo;

    /// <summary>
    /// The server chosen now. A choice is remembered as the last login server for the next start.
    /// </summary>
    public ServerInfo CurSelectInfo
    {
        get { return _curSelectInfo; }
        set
        {
            _curSelectInfo = value;
            if (value != null)
            {
                PlayerPrefs.SetInt(_lastLoginKey, (int)value.server_id);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Takes the list in the order the server sends it; the recommended list holds the servers
    /// flagged is_recommend, and the current choice starts at the last login server.
    /// </summary>
    public void SetServerList(List<ServerInfo> list)
    {
        _serverInfoList = list ?? new List<ServerInfo>();
        _serverInfoRecommendList = new List<ServerInfo>();
        for (int i = 0; i < _serverInfoList.Count; i++)
        {
            if (_serverInfoList[i].is_recommend != 0)
            {
                _serverInfoRecommendList.Add(_serverInfoList[i]);
            }
        }

        LastLoginInfo = null;
        if (PlayerPrefs.HasKey(_lastLoginKey))
        {
            uint lastID = (uint)PlayerPrefs.GetInt(_lastLoginKey);
            LastLoginInfo = _serverInfoList.Find(s => s.server_id == lastID);
        }
        if (LastLoginInfo == null && _serverInfoRecommendList.Count > 0)
        {
            LastLoginInfo = _serverInfoRecommendList[0];
        }
        if (LastLoginInfo == null && _serverInfoList.Count > 0)
        {
            LastLoginInfo = _serverInfoList[0];
        }

        _curSelectInfo = LastLoginInfo;
    }
}
