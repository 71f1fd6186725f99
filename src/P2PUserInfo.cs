/*
 * Holds one player's profile as exchanged between P2P peers: character info, user sequence, VIP
 * level, equipped skill and pet codes, and a random seed. Host ID, left flag and spawned flag are
 * the only fields with setters. The skill and pet lists are kept as the references passed in.
 */
using System.Collections.Generic;
using Nettention.Proud;


public class P2PUserInfo
{
    private CharacterInfo _charInfo;
    private int _userSeq;
    private int _vipLevel;
    private List<int> _skillCodes;
    private List<int> _petCodes;
    private int _seed;
    private bool _leave;
    private HostID _hostID;
    private bool _spawned;

    /// <summary>
    /// Leaves every field at its default: null references, zeros and false.
    /// </summary>
    public P2PUserInfo()
    {
    }
    
    public P2PUserInfo(CharacterInfo charInfo, int userSeq, int vipLevel, List<int> skillCodes, List<int> petCodes, int seed)
    {
        _charInfo = charInfo;
        _userSeq = userSeq;
        _vipLevel = vipLevel;
        _skillCodes = skillCodes;
        _petCodes = petCodes;
        _seed = seed;
        _leave = false;
        // Stays 0 until the receiving side calls SetHostID with the sender's host.
        _hostID = 0;
        _spawned = false;
    }

    public void Leave()
    {
        _leave = true;
    }

    public void SetHostID(HostID hostID)
    {
        _hostID = hostID;
    }

    public void SetSpawned( bool isSpawned )
    {
        _spawned = isSpawned;
    }

    public CharacterInfo _CharInfo                  { get { return _charInfo; } }
    public int _UserSeq                             { get { return _userSeq; } }
    public int _VipLevel                            { get { return _vipLevel; } }
    public List<int> _SkillCodes                    { get { return _skillCodes; } }
    public List<int> _PetCodes                      { get { return _petCodes; } }
    public int _Seed                                { get { return _seed; } }
    public bool _Leave                              { get { return _leave; } }
    public HostID _HostID                           { get { return _hostID; } }
    public bool _Spawned                            { get { return _spawned; } }
}
