// Stand-in for the game's servers: the events (10004). Every event row of the game data that may be
// used (table 56, use_able 1) runs today: each comes as [code, start, end], the times in seconds from
// now as EventManager counts them (started a second ago, ending at the day's end, UTC).
using System;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        private Reply InformEvents(Request request)
        {
            double untilMidnight = (DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds;
            return Data(Map("events", _gameData.Codes(56).Where(code => _gameData.Int(code, "use_able") == 1)
                .Select(code => (object)List(code, -1, (int)untilMidnight)).ToList()));
        }
    }
}
