/*
 * Builds a snapshot of a guild join offer from a positional list of at least ten entries. It
 * parses the last-login string with Korean culture formats and stores both that time and the time
 * elapsed since it.
 */
using System.Collections;
using System;
using System.Globalization;

public class OfferedGuildMemberInfo
{
    public OfferedGuildMemberInfo(ArrayList offerGuildMemberInfoArray)
    {
        // A null or short list returns early, leaving every property at its default, including a
        // null name.
        if (offerGuildMemberInfoArray == null || offerGuildMemberInfoArray.Count < 10)
            return;

        _OfferSeq               =  Convert.ToInt32(offerGuildMemberInfoArray[0]);
        _UserSeq                = Convert.ToInt32(offerGuildMemberInfoArray[1]);
        _CharSeq                = Convert.ToInt32(offerGuildMemberInfoArray[2]);
        _CharName               = Convert.ToString(offerGuildMemberInfoArray[3]);
        // The int is cast straight to the enum, so any value is accepted.
        _HeroClassCode          = (Constants.HeroClassCode)Convert.ToInt32(offerGuildMemberInfoArray[4]);
        _NormalLevel            = Convert.ToInt32(offerGuildMemberInfoArray[5]);
        _ParagonLevle           = Convert.ToInt32(offerGuildMemberInfoArray[6]);
        _VipGrade               = Convert.ToInt32(offerGuildMemberInfoArray[7]);
        _HS                     = Convert.ToInt32(offerGuildMemberInfoArray[8]);

        string lastLoginDateStr = Convert.ToString(offerGuildMemberInfoArray[9]);
        IFormatProvider format = new CultureInfo("ko-KR");

        DateTime lastLoginDate;
        // A failed parse leaves DateTime.MinValue, which makes the elapsed time span from year 1.
        // Unlike FriendInfo, the time is kept as parsed and compared with local DateTime.Now, not
        // UTC.
        DateTime.TryParse(lastLoginDateStr, format, DateTimeStyles.None, out lastLoginDate);

        _LastLoginDate = lastLoginDate;
        _PassedLoginDate = DateTime.Now - _LastLoginDate;
    }

    public int _OfferSeq { get; protected set; }
    public int _UserSeq { get; protected set; }
    public int _CharSeq { get; protected set; }
    public string _CharName { get; protected set; }
    public Constants.HeroClassCode _HeroClassCode { get; protected set; }
    public int _NormalLevel { get; protected set; }
    public int _ParagonLevle { get; protected set; }
    public int _VipGrade { get; protected set; }
    public int _HS { get; protected set; }
    public DateTime _LastLoginDate { get; protected set; }
    public TimeSpan _PassedLoginDate { get; protected set; }
}
