// Stand-in for the game's servers: the version reply's app version and connect state, the answers
// the servers are set to refuse with (State.Errors), the account's withdrawal and the error reports.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Commands
    {
        // ConnectState as the client numbers it.
        private const int Connect = 1;
        private const int Inspect = 2;
        private const string MarketUrl = "market://details?id=game.client";
        private const int ErrorProblemInspect = 107;
        private const int ErrorBlockChat = 903;

        /// <summary>The version reply's connect state, the store's address and the notice: under inspection while a notice is set.</summary>
        private List<object> ConnectInfo()
        {
            string notice = _state.Inspect;
            return List(notice == null ? Connect : Inspect, MarketUrl, Uri.EscapeDataString(notice ?? string.Empty));
        }

        /// <summary>
        /// The error the command is set to answer with: a maintenance error carries the notice
        /// ("Message"), a chat block the day it ends ("block_date").
        /// </summary>
        private Reply SetError(int code)
        {
            Reply reply = Refuse(code);
            if (code == ErrorProblemInspect)
            {
                reply.Top["Message"] = _state.Inspect ?? string.Empty;
            }
            else if (code == ErrorBlockChat)
            {
                reply.Top["block_date"] = List(DateTime.UtcNow.AddDays(1).ToString("yyyy-MM-dd"));
            }
            return reply;
        }
    }
}
