using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The day's state of the asynchronous arena from the "daily" field of its replies: the entry
/// tickets (used, limit, seconds until they refill, counted from when the reply came), whether
/// the season is being settled (0 is open) and the settlement's start and end.
/// </summary>
public class AsyncPvpDailyInfo
{
    public class Ticket
    {
        public int _Target;
        public int _TargetLimit;
        public float _TargetRemain;
    }

    public Ticket _Ticket = new Ticket();
    public int _Settlement;
    public string _Start;
    public string _End;

    /// <summary>
    /// Time.realtimeSinceStartup when the reply came; _TargetRemain counts from it.
    /// </summary>
    public float _RecordTime;

    /// <summary>
    /// Keys that are absent leave their fields at the defaults.
    /// </summary>
    public AsyncPvpDailyInfo(Dictionary<string, object> daily)
    {
        _RecordTime = Time.realtimeSinceStartup;

        if (daily.ContainsKey("ticket"))
        {
            _Ticket._Target = System.Convert.ToInt32(daily["ticket"]);
        }
        if (daily.ContainsKey("ticket_limit"))
        {
            _Ticket._TargetLimit = System.Convert.ToInt32(daily["ticket_limit"]);
        }
        if (daily.ContainsKey("refresh_remain"))
        {
            _Ticket._TargetRemain = System.Convert.ToSingle(daily["refresh_remain"]);
        }
        if (daily.ContainsKey("settlement"))
        {
            _Settlement = System.Convert.ToInt32(daily["settlement"]);
        }
        if (daily.ContainsKey("settlement_time"))
        {
            Dictionary<string, object> settlementTime = daily["settlement_time"] as Dictionary<string, object>;
            if (settlementTime != null)
            {
                if (settlementTime.ContainsKey("start"))
                {
                    _Start = System.Convert.ToString(settlementTime["start"]);
                }
                if (settlementTime.ContainsKey("end"))
                {
                    _End = System.Convert.ToString(settlementTime["end"]);
                }
            }
        }
    }
}
