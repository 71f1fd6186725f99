// Stand-in for the game's servers: the commands the village's buildings send on entering (the
// dungeon's and the colosseum's mode tickets).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        // The modes with entry tickets, and the entries each allows a day.
        private static readonly string[] TicketModes = { "infinity", "relay", "pvp_async", "pvp_sync" };
        private const int ModeEntryMax = 5;

        // 162000: the tickets of the modes asked for (all of them when none is named): the
        // entries made today, the day's limit, no settlement running.
        private Reply InformModeTicket(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<string> asked = request.Array("mode").Select(m => m.ToString()).ToList();
            Dictionary<string, object> tickets = Map();
            foreach (string mode in TicketModes.Where(m => asked.Count == 0 || asked.Contains(m)))
            {
                int entries;
                c.ModeEntries.TryGetValue(mode, out entries);
                tickets[mode] = Map("ticket", entries, "ticket_limit", ModeEntryMax, "refresh_remain", 0,
                    "purchase_ticket", 0, "purchase_ticket_limit", 1, "settlement", 0);
            }
            return Data(tickets);
        }
    }
}
