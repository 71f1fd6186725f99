using System.Collections.Generic;

/// <summary>
/// One player of an async PVP list (challenge, league or friend list): rank, name, class and
/// battle points (and level and VIP level, where given); not valid when the server's entry
/// lacks them.
/// </summary>
public class AsyncPvpInfo
{
    public enum InfoType
    {
        Challenge,
        League,
        Friend,
    }

    public InfoType _InfoType;
    public bool _IsValid;
    public int _UserSeq;
    public int _CharSeq;
    public int _Rank;
    public string _Name;
    public int _ClassCode;
    public int _BattlePoint;
    public int _Level = 1;
    public int _VipLevel;

    public AsyncPvpInfo(InfoType infoType, Dictionary<string, object> data)
    {
        _InfoType = infoType;
        if (data == null || !data.ContainsKey("rank") || !data.ContainsKey("character_name") || !data.ContainsKey("character_code") || !data.ContainsKey("battle_point"))
        {
            _IsValid = false;
            return;
        }

        _Rank = System.Convert.ToInt32(data["rank"]);
        _Name = System.Convert.ToString(data["character_name"]);
        _ClassCode = System.Convert.ToInt32(data["character_code"]);
        _BattlePoint = System.Convert.ToInt32(data["battle_point"]);
        if (data.ContainsKey(Constants.Networks.ProtocolKey.UserSeq))
        {
            _UserSeq = System.Convert.ToInt32(data[Constants.Networks.ProtocolKey.UserSeq]);
        }
        if (data.ContainsKey("level"))
        {
            _Level = System.Convert.ToInt32(data["level"]);
        }
        if (data.ContainsKey("vip_code"))
        {
            _VipLevel = GameUtil.VipCode2Level(System.Convert.ToInt32(data["vip_code"]));
        }
        if (data.ContainsKey(Constants.Networks.ProtocolKey.CharacterSeq))
        {
            _CharSeq = System.Convert.ToInt32(data[Constants.Networks.ProtocolKey.CharacterSeq]);
        }
        _IsValid = true;
    }
}
