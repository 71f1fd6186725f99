/*
 * Holds the identity, class, levels, weapon forge, VIP and HS values of one matched party player.
 * It is filled either from an ArrayList of fields in fixed order or from explicit arguments. Both
 * constructors set _IsHasValue, so a default-constructed instance reads as empty until one of them
 * runs. Reset clears only that flag and leaves the other values readable.
 */
using System;

using System.Collections;

using UnityEngine;
public struct PartyMatchedPlayerInfo
{
    private int _userSeq;
    private int _characterSeq;
    private string _name;
    private int _classCode;
    private int[] _levels;
    private int _weaponForge;
    private int _vip;

    private bool _isHasValue;

    private int _hs;

    /// <summary>
    /// Indices 0 to 7 must be present and convertible, or the ArrayList indexer or Convert throws;
    /// index 4 is the normal level and 5 the paragon level.
    /// </summary>
    public PartyMatchedPlayerInfo(ArrayList info)
    {
        _userSeq        = Convert.ToInt32(info[0]);
        _characterSeq   = Convert.ToInt32(info[1]);
        _name           = Convert.ToString(info[2]);
        _classCode      = Convert.ToInt32(info[3]);
        _levels         = new int[2];
        _levels[0]      = Convert.ToInt32(info[4]);
        _levels[1]      = Convert.ToInt32(info[5]);
        _weaponForge    = Convert.ToInt32(info[6]);
        _vip            = Convert.ToInt32(info[7]);
        // The ninth field is optional, so shorter lists still build, with HS falling back to 0.
        if (info.Count > 8)
            _hs = Convert.ToInt32(info[8]);
        else
            _hs = 0;

        _isHasValue     = true;
    }

    public PartyMatchedPlayerInfo(int userSeq, int charSeq, string name, int classCode, int normalLevel, int paragonLevel, int weaponForge, int vipLevel, int HS)
    {
        _userSeq = userSeq;
        _characterSeq = charSeq;
        _name = name;
        _classCode = classCode;
        _levels = new int[2];
        _levels[0] = normalLevel;
        _levels[1] = paragonLevel;
        _weaponForge = weaponForge;
        _vip = vipLevel;
        _hs = HS;

        _isHasValue = true;
    }

    public int _UserSeq
    {
        get { return _userSeq; }
    }

    public int _CharacterSeq
    {
        get { return _characterSeq; }
    }

    public string _Name
    {
        get { return _name; }
    }

    public int _ClassCode
    {
        get { return _classCode; }
    }

    /// <summary>
    /// Returns the internal array itself, so a caller writing to it changes this value's levels,
    /// and copies of the struct share that array.
    /// </summary>
    public int[] _Levels
    {
        get { return _levels; }
    }

    public int _WeaponForge
    {
        get { return _weaponForge; }
    }

    public int _Vip
    {
        get { return _vip; }
    }

    public bool _IsHasValue
    {
        get { return _isHasValue; }
    }

    public int _HS
    {
        get { return _hs; }
    }
    
    /// <summary>
    /// Marks the value as empty without clearing any field.
    /// </summary>
    public void Reset()
    {
        _isHasValue = false;
    }
}
