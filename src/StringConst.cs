namespace StringConstants
{
    /// <summary>
    /// Fixed texts of the system popups and loading screens, and the lookup of a system text by
    /// its number.
    /// </summary>
    public static class StringConst
    {
        /// <summary>
        /// Which part of a system text GetSystemText returns.
        /// </summary>
        public static class SystemTextContain
        {
            public const int Ment = 0;
            public const int Title = 1;
        }

        public static class SystemPopup
        {
            public static readonly string ApplicationQuitTitle = "Quit";
            public static readonly string ApplicationQuit = "Do you want to quit the game?";
            public static readonly string BlockChatTitle = "Chat blocked";
            public static readonly string BlockChat = "Your chat is blocked until [NAME].";
        }

        public static readonly string Ok = "OK";
        public static readonly string Cancel = "Cancel";
        public static readonly string Quit = "Quit";
        public static readonly string Retry = "Retry";
        public static readonly string NetworkError = "Network error";
        public static readonly string NetworkReconnetion = "The connection was lost. Connect again.";
        public static readonly string NetworkInsecurity = "Unstable network";
        public static readonly string NetworkRtry = "The network is unstable. Try again.";
        public static readonly string WWWRtry = "The request failed. Try again.";
        public static readonly string ReConnet = "Reconnect";
        public static readonly string ReConnetServer = "The connection to the server was lost. Returning to the title.";
        public static readonly string DataException = "Data error";
        public static readonly string SensedHacking = "A modified client was detected.";
        public static readonly string RejoinTitle = "Rejoin";
        public static readonly string RejoinMent = "Your account can join again after the waiting time.";
        public static readonly string WidrawalTitle = "Account deletion";
        public static readonly string WidrawalMent = "Your account is waiting for deletion. Cancel the deletion?";
        public static readonly string CheckForDownLoad = "Checking for downloads";
        public static readonly string DownLoading = "Downloading";
        public static readonly string UnpackLoading = "Unpacking";
        public static readonly string[] LoadingTips =
        {
            "Equipment grows stronger at the blacksmith.",
            "Skills are learned at the mercenary guild.",
            "Runes add options to your character.",
        };

        /// <summary>
        /// The system texts the intro shows before the data table loads: {ment, title} by number.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, string[]> _builtInTexts = new System.Collections.Generic.Dictionary<int, string[]>
        {
            { 920890002, new[] { "A network error occurred. Returning to the title.", "Network error" } },
            { 920890014, new[] { "A new version of the game is out. Update it from the store.", "Update" } },
            { 920101003, new[] { "The servers are under maintenance. Please come back later.", "Maintenance" } },
        };

        /// <summary>
        /// The title (SystemTextContain.Title) or the text (SystemTextContain.Ment) of the system
        /// text mentCode; before the data table holds it, the built-in text where there is one.
        /// </summary>
        public static string GetSystemText(int mentCode, int contain)
        {
            string[] builtIn;
            if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(mentCode) && _builtInTexts.TryGetValue(mentCode, out builtIn))
            {
                return builtIn[contain];
            }
            if (contain == SystemTextContain.Title)
            {
                return LocalizationUtil.GetSubTitle(mentCode);
            }
            return LocalizationUtil.GetMent(mentCode);
        }
    }
}
