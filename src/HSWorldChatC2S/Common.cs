/*
 * Assigns the six world-chat client-to-server calls consecutive RmiIDs from 2001 to 2006 and lists
 * them in RmiIDList, which Proxy.GetRmiIDList returns.
 */
using Nettention.Proud;


namespace HSWorldChatC2S
{
    internal class Common
    {
        public const Nettention.Proud.RmiID RequestRegisterInfo = (Nettention.Proud.RmiID)2001;
        public const Nettention.Proud.RmiID RequestMegaphone = (Nettention.Proud.RmiID)2002;
        public const Nettention.Proud.RmiID RequestJackpot = (Nettention.Proud.RmiID)2003;
        public const Nettention.Proud.RmiID RequestGetItem = (Nettention.Proud.RmiID)2004;
        public const Nettention.Proud.RmiID RequestIntensify = (Nettention.Proud.RmiID)2005;
        public const Nettention.Proud.RmiID RequestGMMessage = (Nettention.Proud.RmiID)2006;
        /// <summary>
        /// A new call needs both a constant above and an entry here, or it is missing from the list
        /// the proxy reports.
        /// </summary>
        public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[]{Common.RequestRegisterInfo,Common.RequestMegaphone,Common.RequestJackpot,Common.RequestGetItem,Common.RequestIntensify,Common.RequestGMMessage};
    }
}
