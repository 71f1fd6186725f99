/*
 * Holds one friend or character entry, built either from a positional ArrayList or from a keyed
 * dictionary. Both constructors turn a login date string into UTC time plus a whole-day count
 * since that time. Properties can only be set from this class or subclasses; after construction
 * the only change possible is SendedEnergy, which sets the energy-sent flag. _Levels has two
 * slots: 0 holds the normal level and 1 holds the paragon level.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;

public class FriendInfo
{
    /// <summary>
    /// Leaves _Levels null, so the level sorters in FriendListBase would throw on entries built
    /// this way.
    /// </summary>
    public FriendInfo() { }
    public FriendInfo(ArrayList friendArray)
    {
        _Levels = new int[2];

        // Each index fills one field. Null entries are skipped and keep defaults, indices above 13
        // are ignored, and a shorter list leaves later fields unset.
        for (int i = 0; i < friendArray.Count; i++)
        {
            if (friendArray[i] != null)
            {
                switch (i)
                {
                    case 0:
                        _UserSeq = Convert.ToInt32(friendArray[i]);
                        break;
                    case 1:
                        _CharSeq = Convert.ToInt32(friendArray[i]);
                        break;
                    case 2:
                        _ProfileImgae = Convert.ToString(friendArray[i]);
                        break;
                    case 3:
                        _Name = Convert.ToString(friendArray[i]);
                        break;
                    case 4:
                        _ClassCode = Convert.ToInt32(friendArray[i]);
                        break;
                    case 5:
                        _Levels[0] = Convert.ToInt32(friendArray[i]);
                        
                        break;
                    case 6:
                        _Levels[1] = Convert.ToInt32(friendArray[i]);
                        break;
                    case 7:
                        _MaxFriendCount = Convert.ToInt32(friendArray[i]);
                        break;
                    case 8:
                        _CurrentFrindCount = Convert.ToInt32(friendArray[i]);
                        break;
                    case 9:
                        _Vip = Convert.ToInt32(friendArray[i]);
                        break;
                    case 10:
                        _HS = Convert.ToInt32(friendArray[i]);
                        break;
                    case 11:
                        // The first four characters must be a number; a shorter or non-numeric
                        // string throws here. A year of 0 is treated as no login and gives a
                        // default time and 0 days.
                        string dateString = Convert.ToString(friendArray[i]);
                        var year = Convert.ToInt32(dateString.Substring(0,4));
                        if (year != 0)
                        {
                            DateTime loginTime;
                            IFormatProvider format = new CultureInfo("ko-KR");

                            // If the parse fails, _LoginTime keeps DateTime's default, so
                            // _PassedLoginDay becomes the days since year 1.
                            if (DateTime.TryParse(dateString, format, DateTimeStyles.None, out loginTime))
                            {
                                _LoginTime = TimeZoneInfo.ConvertTimeToUtc(loginTime);
                            }

                            var diff = DateTime.UtcNow - _LoginTime;

                            // Days truncates, so 1 day 23 hours counts as 1.
                            _PassedLoginDay = diff.Days;
                        }
                        else
                        {
                            _LoginTime = new DateTime();
                            _PassedLoginDay = 0;
                        }
                        break;
                    case 12:
                        _Online = Convert.ToInt32(friendArray[i]);                        
                        break;
                    case 13:
                        _RestTime = Convert.ToInt32(friendArray[i]);
                        break;
                }
            }
        }
        // Only this constructor records the realtimeSinceStartup value; the dictionary constructor
        // leaves _StartTime at 0.
        _StartTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Every key read here must be present, or the indexer throws. Levels arrive as level codes and
    /// go through GameUtil.Level.GetLevel. User seq, profile image, friend counts, online state and
    /// rest time are left unset.
    /// </summary>
    public FriendInfo(Dictionary<string, object> info)
    {
        _Levels = new int[2];
        _CharSeq = Convert.ToInt32(info[Constants.Networks.ProtocolKey.CharacterSeq]);
        _ClassCode = Convert.ToInt32(info["character_code"]);
        _Name = Convert.ToString(info["character_name"]);
        _Levels[0] = GameUtil.Level.GetLevel(Convert.ToInt32(info["character_level_code"]));
        _Levels[1] = GameUtil.Level.GetLevel(Convert.ToInt32(info["character_paragon_code"]));
        _Vip = Convert.ToInt32(info["vip_code"]);
        _HS = Convert.ToInt32(info["character_gs"]);
        string dateString = Convert.ToString(info["login_date"]);
        var year = Convert.ToInt32(dateString.Substring(0, 4));
        if (year != 0)
        {
            DateTime loginTime;
            IFormatProvider format = new CultureInfo("ko-KR");

            if (DateTime.TryParse(dateString, format, DateTimeStyles.None, out loginTime))
            {
                _LoginTime = TimeZoneInfo.ConvertTimeToUtc(loginTime);
            }

            var diff = DateTime.UtcNow - _LoginTime;

            _PassedLoginDay = diff.Days;
        }
        else
        {
            _LoginTime = new DateTime();
            _PassedLoginDay = 0;
        }
    }

    public int _UserSeq { get; protected set; }
    public int _CharSeq { get; protected set; }
    public string _ProfileImgae { get; protected set; }
    public string _Name { get; protected set; }
    public int _ClassCode { get; protected set; }
    public int[] _Levels { get; protected set; }
    public bool _IsSendEnergy { get; protected set; }
    public DateTime _LoginTime { get; protected set; }
    public long _PassedLoginDay { get; protected set; }
    public int _MaxFriendCount { get; protected set; }
    public int _CurrentFrindCount { get; protected set; }
    public int _Vip { get; protected set; }
    public int _HS { get; protected set; }
    public int _Online { get; protected set; }
    public int _RestTime { get; protected set; }
    public float _StartTime { get; protected set; }    

    /// <summary>
    /// One-way: nothing in this class resets the flag.
    /// </summary>
    public void SendedEnergy()
    {
        _IsSendEnergy = true;
    }
}
