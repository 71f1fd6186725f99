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
        private const int WithdrawalUser = 900;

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
                reply.Top["block_date"] = List(int.Parse(DateTime.UtcNow.AddDays(1).ToString("yyyyMMdd")));
            }
            return reply;
        }
    
        /// <summary>
        /// The user a login names: the SDK's uid ("id"); a login with no id (the one after a
        /// withdrawal's cancel) names its user by the UserSeq it sends.
        /// </summary>
        private State.User SignedInUser(Request request)
        {
            string uid = request.Str("id");
            return string.IsNullOrEmpty(uid) ? _state.FindUser(request.Int("UserSeq")) : _state.UserFor(uid);
        }

        /// <summary>A withdrawn user's login is refused (900) with its sequence, so that the client can cancel the withdrawal.</summary>
        private Reply WithdrawnLogin(State.User user)
        {
            if (user == null)
            {
                return Refuse(Fail);
            }
            Reply reply = Refuse(WithdrawalUser);
            reply.Top["UserSeq"] = user.Seq;
            reply.Top["Seed"] = user.Seq * 7919 % 65536;
            return reply;
        }

        // 10010: the user withdraws; its next login is refused until the withdrawal is cancelled.
        private Reply WithdrawerUser(Request request)
        {
            return SetWithdrawn(request, true);
        }

        // 10011: the withdrawal is cancelled.
        private Reply CancelWithdrawer(Request request)
        {
            return SetWithdrawn(request, false);
        }

        private Reply SetWithdrawn(Request request, bool withdrawn)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            if (user == null)
            {
                return Refuse(Fail);
            }
            user.Withdrawn = withdrawn;
            return Data(Map());
        }

        // 10020 (a failed request), 10021 (a realtime connection's error), 10022 (a crash): the
        // server keeps the report with the user that sent it.
        private Reply ErrorReport(Request request)
        {
            State.ErrorReport report = new State.ErrorReport
            {
                Command = request.Command,
                UserSeq = request.Int("UserSeq"),
                Code = request.Int("error_code"),
                Text = request.Command == 10022 ? request.Str("condition") + "\n" + request.Str("stack_trace") : request.Str("error_text"),
            };
            lock (_state.ErrorReports)
            {
                _state.ErrorReports.Add(report);
            }
            Console.WriteLine("[server] kept the client's report (" + report.Command + ") of user " + report.UserSeq + ": " + report.Code + " " + report.Text);
            return Data(Map());
        }
    }
}
