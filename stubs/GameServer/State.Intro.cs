// Stand-in for the game's servers: the intro's checks (the app version the servers ask for, a
// maintenance notice, the error each command is set to be answered with, the files the CDN does not
// serve), the accounts' withdrawal and the error reports the client sends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class State
    {
        public partial class User
        {
            /// <summary>Set by the user's withdrawal, cleared by its cancel.</summary>
            public bool Withdrawn;
        }

        /// <summary>A report the client sent: its command (10020 error, 10021 realtime, 10022 crash), the user and what it says.</summary>
        public class ErrorReport
        {
            public int Command;
            public int UserSeq;
            public int Code;
            public string Text;
        }

        /// <summary>The app version the version reply asks for.</summary>
        public string AppVersion = Settings.AppVersion;

        /// <summary>The maintenance notice; while set, the servers are under inspection.</summary>
        public string Inspect = Settings.Inspect;

        /// <summary>The error code each command is answered with, in place of its answer.</summary>
        public readonly Dictionary<int, int> Errors = Settings.Errors.Split(',', StringSplitOptions.RemoveEmptyEntries)
            .Select(pair => pair.Split(':')).ToDictionary(pair => int.Parse(pair[0]), pair => int.Parse(pair[1]));

        /// <summary>The files (by name, e.g. "sp1.pack") that the CDN answers with 404, as if it lacked them.</summary>
        public readonly HashSet<string> Unserved = new HashSet<string>();

        /// <summary>Whether the uid is one of GAME_WITHDRAWN's, users who withdrew before this start.</summary>
        private static bool WithdrawnInSettings(string uid)
        {
            return Settings.Withdrawn.Split(',', StringSplitOptions.RemoveEmptyEntries).Contains(uid);
        }

        public readonly List<ErrorReport> ErrorReports = new List<ErrorReport>();
    }
}
