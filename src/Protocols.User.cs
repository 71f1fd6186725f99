/*
 * Fixes each account command's number: 10001 to 10011 run without gaps, and the three error
 * reports start again at 10020.
 */
namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Account commands, sent to the login address (10000 to 19999).
    /// </summary>
    public enum User
    {
        Login = 10001,
        InformVip = 10002,
        ChangeVip = 10003,
        InformEvents = 10004,
        InformEvent = 10005,
        RewardEvent = 10006,
        Attendance = 10007,
        AddSlot = 10008,
        ChangeOption = 10009,
        WithdrawerUser = 10010,
        CancelWithdrawer = 10011,
        SendError = 10020,
        SendProudError = 10021,
        CrashError = 10022,
    }
}
